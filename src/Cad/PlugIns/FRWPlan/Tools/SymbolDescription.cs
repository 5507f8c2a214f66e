/*
 * Plain data holder pairing a country and a name with a description text.
 */
namespace Cad.PlugIns.FRWPlan.Tools
{
  public class SymbolDescription
  {
    public string Country { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }
  }
}

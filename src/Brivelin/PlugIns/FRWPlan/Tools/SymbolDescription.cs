/*
 * Holds a country, a name and a description for one symbol.
 */
namespace Brivelin.PlugIns.FRWPlan.Tools
{
	public class SymbolDescription
	{
		public string Country { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}
}

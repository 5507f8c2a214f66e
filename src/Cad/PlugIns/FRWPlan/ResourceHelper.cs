/*
 * Looks up localized strings by name from the assembly's Strings resources through one shared
 * manager.
 */
namespace Cad.PlugIns.FRWPlan;

public sealed class ResourceHelper
{
	private static readonly global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("Cad.PlugIns.FRWPlan.Resources.Strings", typeof(ResourceHelper).Assembly);

	public static string GetString(string name)
	{
		// Returns null when no resource has this name.
		return resourceManager.GetString(name);
	}
}

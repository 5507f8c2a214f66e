/*
 * Defines seven search options, from All to User, as enum values.
 */
namespace Brivelin.PlugIns.FRWPlan.Export
{
	public enum ItemListSearchOptions
	{
		All,
		Buildings,
		CurrentBuilding,
		CurrentStory,
		SelectedObjects,
		Terrain,
		User
	}
}

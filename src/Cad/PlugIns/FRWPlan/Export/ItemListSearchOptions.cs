/*
 * Names seven search scopes with explicit values 0 to 6, so numeric casts survive reordering.
 */
namespace Cad.PlugIns.FRWPlan.Export
{
    public enum ItemListSearchOptions
    {
        All = 0,
        Buildings = 1,
        CurrentBuilding = 2,
        CurrentStory = 3,
        SelectedObjects = 4,
        Terrain = 5,
        User = 6
    }
}

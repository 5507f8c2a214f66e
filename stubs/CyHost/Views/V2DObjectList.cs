// Stand-in CAD host: the V2D namespace part of the 2D objects: V2DObjectList and V2DObjectBehaviorFlags.

#if BRIVELIN
namespace Brivelin.CyCore.V2D
#else
namespace Cad.CyCore.V2D
#endif
{
    /// <summary>The list of 2D objects a drawing, symbol or legend consists of.</summary>
    [Serializable]
    public class V2DObjectList : V2DObjectCollList
    {
        public V2DObjectList()
        {
        }

        protected override V2DObjectCollList CreateEmpty() => new V2DObjectList();
    }

    /// <summary>How a 2D object behaves in a view (union of both variants' names).</summary>
    [Flags]
    public enum V2DObjectBehaviorFlags
    {
        None = 0,
        AutoCreated = 1 << 0,
        CanDrag = 1 << 1,
        CanMove = 1 << 2,
        CanToggle = 1 << 3,
        ExcludeFromPicking = 1 << 4,
        FullSizeMarker = 1 << 5,
        Highlighting = 1 << 6,
        ScaleWithViewScale = 1 << 7,
        Strong = 1 << 8,
        StrongObject = 1 << 9,
        WorkPlaneClipping = 1 << 10,
        AllowDelete = 1 << 11,
        AllowMove = 1 << 12,
        AllowRename = 1 << 13,
        DefaultFFO = 1 << 14,
        ExposeVertices = 1 << 15,
        Object2D = 1 << 16,
        Selectable = 1 << 17,
        SelectableObject2D = 1 << 18,
        SnappableObject2D = 1 << 19,
        VBFActivated = 1 << 20,
        VBFHighlightable = 1 << 21,
        VBFSelectable = 1 << 22,
        Visible = 1 << 23
    }
}

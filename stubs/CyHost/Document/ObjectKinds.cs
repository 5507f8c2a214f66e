// Part of the stand-in CAD host: stands in for the host's modification flags, type-name cases and the interfaces
// document objects implement (IReshapeable, IToggleOffsetProvider, IGrapics2DElement, ISnapableCursor).
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>Kinds of changes an object is asked about (IsMutableBy); the names of both host variants.</summary>
    [Flags]
    public enum Modifications
    {
        None = 0,
        Transform = 1 << 0,
        Edit = 1 << 1,
        EditExtern = 1 << 2,
        Add = 1 << 3,
        Delete = 1 << 4,
        RemoveFromContainer = 1 << 5,
        CategoryMutatingData = 1 << 6,
        CategoryMutatingParents = 1 << 7,
    }

    /// <summary>Kinds of reshapes an object is asked about (IsModifiableBy); the names of both host variants.</summary>
    [Flags]
    public enum ReshapeModifications
    {
        None = 0,
        PointMoving = 1 << 0,
        PointInserting = 1 << 1,
        PointRemoving = 1 << 2,
        ReshapePoint = 1 << 3,
        ReshapeEdge = 1 << 4,
        ReshapeObject = 1 << 5,
        AddPoints = 1 << 6,
        PointChangingZ = 1 << 7,
        Locked = 1 << 8,
        Move = 1 << 9,
        Scale = 1 << 10,
        MirrorXComp = 1 << 11,
        MirrorYComp = 1 << 12,
        RotateXComp = 1 << 13,
        RotateYComp = 1 << 14,
        RotateAllRef = 1 << 15,
        RotateSelectedRef = 1 << 16,
        ModifyLength = 1 << 17,
        NewStartCoordinate = 1 << 18,
        NewEndCoordinate = 1 << 19,
        DisplaceAll = 1 << 20,
        DisplaceSelected = 1 << 21,
        Angular = 1 << 22,
        Numeric = 1 << 23,
        Vertex = 1 << 24,
        Split = 1 << 25,
        Transform = 1 << 26,
        CategoryMutatingData = 1 << 27,

        /// <summary>Changes of the outline's points and edges in its own plane (what hooks do).</summary>
        Alterable = PointMoving | PointInserting | PointRemoving | ReshapePoint | ReshapeEdge | ReshapeObject | AddPoints,

        /// <summary>Changes of size.</summary>
        ReshapeScaleMask = Scale | ModifyLength,

        All = (1 << 28) - 1,
    }

    /// <summary>The views in which an object may be reshaped.</summary>
    [Flags]
    public enum AllowedReshapeViews
    {
        None = 0,
        TopView = 1 << 0,
        Editor2D = 1 << 1,
        EditView = 1 << 2,
        CrossSectionView = 1 << 3,
        View2D = 1 << 4,
        Planar = 1 << 5,
    }

    /// <summary>The grammatical case of a type name (both variants' spellings: Genetive and Genitive).</summary>
    public enum TypeNameCase
    {
        Singular,
        Plural,
        Genitive,
        Genetive,
        Any,
    }

    /// <summary>An object whose outline can be reshaped through hooks.</summary>
    public interface IReshapeable
    {
        bool IsModifiableBy(ReshapeModifications modification);
        bool AllowsNumericModifications { get; }
        IGeo3D GeometricData { get; }
        Plane ReshapePlane { get; }
        bool IsReshapeableNumeric { get; }
        AllowedReshapeViews AllowedViews { get; set; }
    }

    /// <summary>An object offering offsets the user can toggle through while placing or moving it.</summary>
    public interface IToggleOffsetProvider
    {
        bool AddToggleOffsets(Vector3List toggleOffsets, Modifications modification);
        void TransformToggleOffset(Vector3 toggleOffset);
    }

    /// <summary>A 2D graphical object that can be rotated in its view plane.</summary>
    public interface IGrapics2DElement
    {
        void RotateInViewPlane(Vector3 center, double angle);
    }

    /// <summary>A cursor that offers a hull to snap to.</summary>
    public interface ISnapableCursor
    {
        IGeo3D GetCursorHull(Vector3 point, ViewMapGeo viewMap);
    }
}

// Stand-in CAD host: the view interfaces (IView, IViewMap, IViewMapGeo), a plain View and the view enums.
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>A view of a document: what a window shows and which foil new objects go to.</summary>
    public interface IView
    {
        Document Document { get; }
        IViewMap ViewMap { get; }
        BFoil ActiveFoil { get; }
        bool IsGraphicView { get; }
    }

    /// <summary>The link between one window and its view manager.</summary>
    public interface IViewMap
    {
        ViewMan ViewMan { get; }
        /// <summary>The window (a Form) that shows this view map.</summary>
        Control ViewForm { get; }
        /// <summary>The drawing surface inside <see cref="ViewForm"/>.</summary>
        Control ViewControl { get; }
        /// <summary>The view's own foil (a BView2D), holding the view's properties.</summary>
        BFoil ViewFoil { get; }
        BFoil ActiveFoil { get; }
        ToolStack ToolStack { get; }
        void UpdateView(ViewUpdateReason reason, IViewMap sender);
    }

    /// <summary>A view map with geometry: world and device coordinates can be converted.</summary>
    public interface IViewMapGeo : IViewMap
    {
        /// <summary>World coordinates to window pixels.</summary>
        Point WCtoDC(Vector3 worldPoint);
        /// <summary>Window pixels to world coordinates (on the view plane).</summary>
        Vector3 DCtoWC(Point devicePoint);
    }

    /// <summary>A plain document view: the document, its view map and the foil new objects go to.</summary>
    public class View : IView
    {
        public View(Document document, BFoil activeFoil)
        {
            Document = document;
            ActiveFoil = activeFoil;
        }

        public Document Document { get; set; }
        public IViewMap ViewMap { get; set; }
        public BFoil ActiveFoil { get; set; }
        public bool IsGraphicView { get; set; } = true;
    }

    /// <summary>Why views are updated (union of both variants' names).</summary>
    public enum ViewUpdateReason
    {
        None,
        NoReason,
        NoOp,
        AddTool,
        NewTool,
        ToolChanged,
        CustomManipulationItemsChanged,
        DocumentModified,
        DocumentSync,
        PropertyChanged,
        ViewManSwapped,
        Activity,
        AttributeChanged,
        Attributes,
        BackgroundChanged,
        Full,
        FullEngage,
        ImmediateRedraw,
        ViewMapValueChanged
    }

    /// <summary>How view managers are disabled/enabled around bulk changes (union of both variants).</summary>
    [Flags]
    public enum ViewManEnableToggleFlags
    {
        None = 0,
        EnableArcWorld = 1,
        ShortCircuit = 2,
        LocalActiveAndPassive = 4,
        RedrawNone = 8
    }
}

// Stand-in CAD host: the view map bases (ViewMapCollList, ViewMap, ViewMapGeo) that tie a window to a view manager.
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>An ordered list of view maps; a view manager is one (it knows the windows that show it).</summary>
    [Serializable]
    public class ViewMapCollList : IEnumerable<IViewMap>
    {
        [NonSerialized]
        private List<IViewMap> maps = new List<IViewMap>();

        private List<IViewMap> Maps => maps ?? (maps = new List<IViewMap>());

        /// <summary>Adds a view map once; adding it again changes nothing.</summary>
        public void Add(IViewMap viewMap)
        {
            if (viewMap != null && !Maps.Contains(viewMap))
                Maps.Add(viewMap);
        }

        public bool Remove(IViewMap viewMap) => Maps.Remove(viewMap);
        public int Count => Maps.Count;
        public IViewMap this[int index] => Maps[index];

        public IEnumerator<IViewMap> GetEnumerator() => Maps.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Base of all view maps: the view, its view manager and the window.</summary>
    public abstract class ViewMap : IViewMap
    {
        protected IView view;
        protected ViewMan viewMan;
        protected Control viewForm;
        protected Control viewControl;
        private BFoil viewFoil;

        protected ViewMap(IView view, ViewMan viewMan)
        {
            this.view = view;
            this.viewMan = viewMan;
            viewMan?.Add(this);
        }

        public IView View => view;
        public ViewMan ViewMan => viewMan;

        /// <summary>The window; set by the window that shows this view map.</summary>
        public Control ViewForm { get => viewForm; set => viewForm = value; }

        /// <summary>The drawing surface inside the window.</summary>
        public Control ViewControl { get => viewControl ?? viewForm; set => viewControl = value; }

        /// <summary>The view's own foil; set when the view is created.</summary>
        public BFoil ViewFoil { get => viewFoil; set => viewFoil = value; }

        public BFoil ActiveFoil => view?.ActiveFoil;

        public ToolStack ToolStack => (view?.Document ?? viewMan?.ViewManDoc)?.ToolStack;

        /// <summary>Redraws this view map's window.</summary>
        public virtual void UpdateView(ViewUpdateReason reason, IViewMap sender)
        {
            Control surface = ViewControl;
            if (surface != null && !surface.IsDisposed)
                surface.Invalidate();
        }
    }

    /// <summary>A view map with coordinates: conversions between world and window and zoom to extents.</summary>
    public abstract class ViewMapGeo : ViewMap, IViewMapGeo
    {
        protected ViewMapGeo(IView view, ViewMan viewMan) : base(view, viewMan)
        {
        }

        public abstract Point WCtoDC(Vector3 worldPoint);
        public abstract Vector3 DCtoWC(Point devicePoint);

        /// <summary>Zooms so that everything the view shows fits the window.</summary>
        public abstract void ShowAll();
    }
}

// Stand-in CAD host: the 2D view map (ViewMap2D: zoom, coordinate conversion, hooks, default click and insertion)
// and the hook information of a selected object.
using System.ComponentModel;
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>The hooks (grab points) of an object shown in a 2D view map.</summary>
    public class HookInformation
    {
        /// <summary>The hook points are the geometry's points (if it is a polygon) in view coordinates.</summary>
        public HookInformation(ViewMap2D viewMap, BaseObject baseObject, IGeo3D geometry)
        {
            BaseObject = baseObject;
            Geometry = geometry;
            Is2DInformation = viewMap != null;
            ViewMan2D viewMan = viewMap?.ViewMan2D;
            if (geometry is Poly3 polygon)
            {
                foreach (Vector3 point in polygon.Points)
                {
                    Vector3 v = viewMan != null ? viewMan.WCtoViewManC(point) : point;
                    HookPoints2D.Add(new Vector2(v.x, v.y));
                }
            }
        }

        public BaseObject BaseObject { get; }
        public IGeo3D Geometry { get; }
        /// <summary>The hook points in view coordinates; a hook's index is its position here.</summary>
        public List<Vector2> HookPoints2D { get; } = new List<Vector2>();
        /// <summary>True when the hook points were made in a 2D view.</summary>
        public bool Is2DInformation { get; }
    }

    /// <summary>
    /// A view map of a 2D view manager. View coordinates (y up) map to window pixels (y down) by a zoom
    /// factor and the view coordinates of the window's top-left corner.
    /// </summary>
    public class ViewMap2D : ViewMapGeo
    {
        /// <summary>Hooks shown, per selected object.</summary>
        protected internal Dictionary<BaseObject, HookInformation> objHookInfos = new Dictionary<BaseObject, HookInformation>();

        /// <summary>Pixels per view unit.</summary>
        protected double pixelsPerUnit = 20.0;
        /// <summary>View x at the window's left edge.</summary>
        protected double left = -2.0;
        /// <summary>View y at the window's top edge.</summary>
        protected double top = 25.0;

        private const int HookTolerancePixels = 6;
        private const float CoordinateLimit = 1.0e6f;

        public ViewMap2D(IView view, ViewMan2D viewMan) : base(view, viewMan)
        {
        }

        public ViewMan2D ViewMan2D => viewMan as ViewMan2D;

        public double PixelsPerUnit => pixelsPerUnit;

        public Point ViewManCtoDC(Vector2 viewPoint)
        {
            PointF p = ViewManCtoDCF(viewPoint.x, viewPoint.y);
            return new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
        }

        /// <summary>View coordinates to window pixels, unrounded.</summary>
        public PointF ViewManCtoDCF(double x, double y)
        {
            return new PointF(Limit((x - left) * pixelsPerUnit), Limit((top - y) * pixelsPerUnit));
        }

        public Vector2 DCtoViewManC(Point devicePoint)
        {
            return new Vector2(left + devicePoint.X / pixelsPerUnit, top - devicePoint.Y / pixelsPerUnit);
        }

        public override Point WCtoDC(Vector3 worldPoint)
        {
            PointF p = WCtoDCF(worldPoint);
            return new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
        }

        /// <summary>World coordinates to window pixels, unrounded.</summary>
        public PointF WCtoDCF(Vector3 worldPoint)
        {
            Vector3 v = ViewMan2D != null ? ViewMan2D.WCtoViewManC(worldPoint) : worldPoint;
            return ViewManCtoDCF(v.x, v.y);
        }

        public override Vector3 DCtoWC(Point devicePoint)
        {
            Vector2 v = DCtoViewManC(devicePoint);
            return ViewMan2D != null ? ViewMan2D.ViewManCtoWC(new Vector3(v.x, v.y, 0)) : new Vector3(v.x, v.y, 0);
        }

        private static float Limit(double value) =>
            (float)Math.Max(-CoordinateLimit, Math.Min(CoordinateLimit, value));

        /// <summary>Zooms so that the box (view coordinates) fills a window of the given client size.</summary>
        public void ZoomTo(V2DBoundingBox box, Size clientSize)
        {
            const int margin = 20;
            if (box == null || box.IsEmpty)
                return;
            double width = Math.Max(box.max.x - box.min.x, 1e-6);
            double height = Math.Max(box.max.y - box.min.y, 1e-6);
            double usableWidth = Math.Max(clientSize.Width - 2 * margin, 10);
            double usableHeight = Math.Max(clientSize.Height - 2 * margin, 10);
            pixelsPerUnit = Math.Min(usableWidth / width, usableHeight / height);
            double centerX = (box.min.x + box.max.x) / 2;
            double centerY = (box.min.y + box.max.y) / 2;
            left = centerX - clientSize.Width / 2.0 / pixelsPerUnit;
            top = centerY + clientSize.Height / 2.0 / pixelsPerUnit;
        }

        public override void ShowAll()
        {
            ViewMan2D man = ViewMan2D;
            if (man == null)
                return;
            var shown = new V2DObjectList();
            foreach (BaseObjectV2DObjectListPair pair in man.ObjectV2DDictionary)
            {
                if (man.ViewVisibilities.IsVisible(pair.Key))
                    shown.AddRange(pair.Value);
            }
            if (shown.Count == 0)
                return;
            Control surface = ViewControl;
            ZoomTo(shown.GetBoundingBox(), surface != null ? surface.ClientSize : new Size(800, 600));
            UpdateView(ViewUpdateReason.None, this);
        }

        /// <summary>Finds the shown hook nearest to the point (view coordinates) within a few pixels.</summary>
        public bool HookHitTest(Vector2 point, out HookInformation hookInfo, out int hookIndex)
        {
            hookInfo = null;
            hookIndex = -1;
            double tolerance = HookTolerancePixels / pixelsPerUnit;
            double best = double.MaxValue;
            foreach (HookInformation info in objHookInfos.Values)
            {
                for (int i = 0; i < info.HookPoints2D.Count; i++)
                {
                    Vector2 hook = info.HookPoints2D[i];
                    double distance = Math.Sqrt((hook.x - point.x) * (hook.x - point.x) + (hook.y - point.y) * (hook.y - point.y));
                    if (distance <= tolerance && distance < best)
                    {
                        best = distance;
                        hookInfo = info;
                        hookIndex = i;
                    }
                }
            }
            return hookInfo != null;
        }

        /// <summary>Shows the object as selected with the hooks of its reshape geometry.</summary>
        public virtual void ShowHooks(BaseObject hookObject)
        {
            if (hookObject == null || objHookInfos.ContainsKey(hookObject))
                return;
            IGeo3D geometry = (hookObject as IReshapeable)?.GeometricData;
            objHookInfos.Add(hookObject, new HookInformation(this, hookObject, geometry));
            UpdateView(ViewUpdateReason.None, this);
        }

        /// <summary>Removes all shown hooks (the selection display).</summary>
        public virtual void HideHooks()
        {
            objHookInfos.Clear();
            UpdateView(ViewUpdateReason.None, this);
        }

        /// <summary>
        /// A mouse click while no tool runs: a left click on a hook starts reshaping the object, otherwise a
        /// selection tool takes the click.
        /// </summary>
        public virtual void OnViewClick(object sender, MouseEventArgs e)
        {
            ToolStack toolStack = ToolStack;
            if (toolStack == null || (viewMan != null && !viewMan.ViewManagerEnabled))
                return;
            if (toolStack.IsEmpty)
            {
                if (e.Button == MouseButtons.Left
                    && HookHitTest(DCtoViewManC(new Point(e.X, e.Y)), out HookInformation hookInfo, out int hookIndex)
                    && hookInfo.BaseObject is IReshapeable)
                {
                    BaseObject baseObject = hookInfo.BaseObject;
                    toolStack.Push(new ToolReshapeObject(baseObject.Document, baseObject.Foil, hookInfo, hookIndex, "Punkt verschieben"));
                    return;
                }
                if (e.Button == MouseButtons.Left)
                    toolStack.Push(new ToolSelect(view.Document, ToolSelect.BehaviourFlags.Move));
                else if (e.Button == MouseButtons.Middle)
                    toolStack.Push(new ToolSelect(view.Document, ToolSelect.BehaviourFlags.Scroll | ToolSelect.BehaviourFlags.Pull | ToolSelect.BehaviourFlags.Zoom));
            }
            if (!toolStack.IsEmpty)
                toolStack.OnMouseDown(sender, e, this);
        }

        /// <summary>Called when the window is about to close; set e.Cancel to keep it open.</summary>
        public virtual void OnClosing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>Inserts a 2D drawing file as a symbol that hangs on the cursor until it is placed.</summary>
        public virtual void StartInsertionTool(string fileName, CyFileType fileType, int keyState)
        {
            ToolStack toolStack = ToolStack;
            Document document = view?.Document;
            if (toolStack == null || document == null || string.IsNullOrEmpty(fileName))
                return;
            V2DObjectList drawing = (IOManager.FindLoaderByExtension(fileName) as IGraphics2DLoader)?.Load(fileName);
            if (drawing == null)
                return;
            var symbol = new BSymbol(document, drawing, fileName);
            toolStack.Push(new ToolPlaceSymbol(symbol, document, ActiveFoil, "Symbol einfügen", Tool.ExclusiveMode.None));
            viewMan?.UpdateAllViews(ViewUpdateReason.AddTool, this);
            viewForm?.Focus();
        }
    }
}

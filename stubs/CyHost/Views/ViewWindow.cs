// Stand-in CAD host: the view window, a Form that draws one view map (2D objects, selection, hooks, the tool's
// cursor preview) and passes mouse, keys and dropped files to the tools.
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    public class ViewWindow : Form
    {
        private readonly IViewMap viewMap;
        private readonly ViewCanvas canvas;
        private Point mousePosition;
        private bool mouseInside;
        private bool shownOnce;

        public ViewWindow(IViewMap viewMap)
        {
            this.viewMap = viewMap;
            canvas = new ViewCanvas { Dock = DockStyle.Fill, BackColor = Color.White, AllowDrop = true };
            Controls.Add(canvas);
            ClientSize = new Size(800, 600);
            KeyPreview = true;

            if (viewMap is ViewMap map)
            {
                map.ViewForm = this;
                map.ViewControl = canvas;
            }

            canvas.Paint += OnCanvasPaint;
            canvas.MouseDown += OnCanvasMouseDown;
            canvas.MouseMove += OnCanvasMouseMove;
            canvas.MouseUp += OnCanvasMouseUp;
            canvas.MouseEnter += OnCanvasMouseEnter;
            canvas.MouseLeave += (s, e) => { mouseInside = false; canvas.Invalidate(); };
            canvas.DragEnter += (s, e) => e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
            canvas.DragDrop += OnCanvasDragDrop;
            KeyDown += OnWindowKeyDown;
            Activated += (s, e) => MakeActiveView();
            FormClosing += (s, e) => (viewMap as ViewMap2D)?.OnClosing(this, e);
            FormClosed += (s, e) => viewMap.ViewMan?.Remove(viewMap);
        }

        private ViewMap2D Map2D => viewMap as ViewMap2D;
        private IViewMapGeo Geo => viewMap as IViewMapGeo;

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!shownOnce)
            {
                shownOnce = true;
                (viewMap as ViewMapGeo)?.ShowAll();
            }
        }

        /// <summary>Makes this window's view the application's active view.</summary>
        private void MakeActiveView()
        {
            IView view = (viewMap as ViewMap)?.View;
            if (view == null || Application.ActiveView == view)
                return;
            Application.ActiveView = view;
            Application.DocManager.RaiseActiveViewChanged(view);
        }

        private void OnCanvasMouseDown(object sender, MouseEventArgs e)
        {
            canvas.Focus();
            MakeActiveView();
            mousePosition = e.Location;
            ToolStack toolStack = viewMap.ToolStack;
            if (toolStack == null)
                return;
            if (toolStack.IsEmpty)
                Map2D?.OnViewClick(sender, e);
            else if (Geo != null)
                toolStack.OnMouseDown(sender, e, Geo);
            canvas.Invalidate();
        }

        private void OnCanvasMouseMove(object sender, MouseEventArgs e)
        {
            mousePosition = e.Location;
            mouseInside = true;
            ToolStack toolStack = viewMap.ToolStack;
            if (toolStack != null && !toolStack.IsEmpty && Geo != null)
                toolStack.OnMouseMove(sender, e, Geo);
            canvas.Invalidate();
        }

        private void OnCanvasMouseUp(object sender, MouseEventArgs e)
        {
            ToolStack toolStack = viewMap.ToolStack;
            if (toolStack != null && !toolStack.IsEmpty && Geo != null)
                toolStack.OnMouseUp(sender, e, Geo);
            canvas.Invalidate();
        }

        private void OnCanvasMouseEnter(object sender, EventArgs e)
        {
            mouseInside = true;
            ToolStack toolStack = viewMap.ToolStack;
            if (toolStack != null && !toolStack.IsEmpty && Geo != null)
                toolStack.OnMouseEnter(sender, e, Geo);
        }

        private void OnWindowKeyDown(object sender, KeyEventArgs e)
        {
            ToolStack toolStack = viewMap.ToolStack;
            if (toolStack != null && !toolStack.IsEmpty && Geo != null)
                toolStack.OnKeyDown(sender, e, Geo);
            else if (e.KeyCode == Keys.Escape)
                ToolSelect.ClearSelection((viewMap as ViewMap)?.View?.Document, Map2D);
            canvas.Invalidate();
        }

        /// <summary>A dropped drawing file is inserted through the view map's insertion tool.</summary>
        private void OnCanvasDragDrop(object sender, DragEventArgs e)
        {
            if (!(e.Data.GetData(DataFormats.FileDrop) is string[] files) || Map2D == null)
                return;
            MakeActiveView();
#if BRIVELIN
            const CyFileType fileType = CyFileType.Graphics2D;
#else
            const CyFileType fileType = CyFileType.DWG;
#endif
            // The CAD host is a Windows program: it hands on file names with backslashes.
            foreach (string file in files)
                Map2D.StartInsertionTool(file.Replace('/', '\\'), fileType, e.KeyState);
        }

        private void OnCanvasPaint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.Clear(canvas.BackColor);
            ViewMap2D map = Map2D;
            ViewMan2D viewMan = map?.ViewMan2D;
            if (viewMan == null)
                return;
            try
            {
                foreach (BaseObjectV2DObjectListPair pair in viewMan.ObjectV2DDictionary)
                {
                    if (!viewMan.ViewVisibilities.IsVisible(pair.Key))
                        continue;
                    foreach (V2DObject v2dObject in pair.Value)
                        v2dObject.Draw(map, graphics, V2DObjectDrawingFlags.None);
                }
                DrawSelectionAndHooks(graphics, map, viewMan);
                DrawToolCursor(graphics, map);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Drawing the view failed: " + ex);
            }
        }

        private static void DrawSelectionAndHooks(Graphics graphics, ViewMap2D map, ViewMan2D viewMan)
        {
            const float half = 3.5f;
            foreach (KeyValuePair<BaseObject, HookInformation> entry in map.objHookInfos)
            {
                V2DObjectCollList objects = viewMan.ObjectV2DDictionary[entry.Key];
                if (objects != null)
                {
                    foreach (V2DObject v2dObject in objects)
                        v2dObject.Draw(map, graphics, V2DObjectDrawingFlags.Selected);
                }
                foreach (Vector2 hook in entry.Value.HookPoints2D)
                {
                    PointF p = map.ViewManCtoDCF(hook.x, hook.y);
                    graphics.FillRectangle(Brushes.White, p.X - half, p.Y - half, 2 * half, 2 * half);
                    graphics.DrawRectangle(Pens.Blue, p.X - half, p.Y - half, 2 * half, 2 * half);
                }
            }
        }

        /// <summary>The top tool's cursor preview at the tool's current point, while the mouse is over this window.</summary>
        private void DrawToolCursor(Graphics graphics, ViewMap2D map)
        {
            ToolStack toolStack = map.ToolStack;
            if (!mouseInside || toolStack == null || toolStack.IsEmpty)
                return;
            GraphicsState state = graphics.Save();
            try
            {
                toolStack.Peek()?.DrawCursor(graphics, map);
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        /// <summary>The drawing surface: double-buffered and able to take the keyboard focus.</summary>
        private sealed class ViewCanvas : Panel
        {
            public ViewCanvas()
            {
                DoubleBuffered = true;
                SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint
                    | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
                TabStop = true;
            }
        }
    }
}

// Part of the stand-in CAD host: stands in for the host's View2DControl (a small control that shows lists of 2D objects).
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore.V2D
#else
namespace Cad.CyCore.V2D
#endif
{
    /// <summary>
    /// Shows 2D objects, each drawn by its own <see cref="V2DObject.Draw"/> through a view map of this
    /// control (objects inside object containers are placed by the container's transformation).
    /// <see cref="ZoomAll"/> fits them into the control; redrawing can be held back with
    /// <see cref="DisableUpdate"/>/<see cref="EnableUpdate"/>.
    /// </summary>
    public class View2DControl : Control, ISupportInitialize
    {
        private readonly V2DObjectList objects = new V2DObjectList();
        // The control's own view map: it holds the zoom (view coordinates to pixels); no view, no view manager.
        private readonly ViewMap2D viewMap = new ViewMap2D(null, null);
        private int updateLock;

        public View2DControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        /// <summary>Raised after the control's window has been created (once per creation).</summary>
        public event EventHandler Loaded;

        /// <summary>The scale (1:n) of the view the objects come from.</summary>
        public double ViewManScale { get; set; } = 100;

        /// <summary>Adds the objects to the view; optionally zooms to all objects and redraws.</summary>
        public void Add(V2DObjectCollList objects, bool zoomAll, bool redraw = true)
        {
            if (objects == null)
                return;
            foreach (V2DObject obj in objects)
                AddObject(obj);
            if (zoomAll)
                ZoomAll();
            else if (redraw)
                Redraw();
        }

        /// <summary>Removes every object from the view.</summary>
        public void ClearView()
        {
            objects.Clear();
            Redraw();
        }

        /// <summary>Fits all objects into the control (they stay fitted when it is resized).</summary>
        public void ZoomAll()
        {
            viewMap.ZoomTo(objects.GetBoundingBox(), ClientSize);
            Redraw();
        }

        public void DisableUpdate()
        {
            updateLock++;
        }

        public void EnableUpdate(bool redraw)
        {
            if (updateLock > 0)
                updateLock--;
            if (updateLock == 0 && redraw)
                Invalidate();
        }

        public void BeginInit()
        {
            DisableUpdate();
        }

        public void EndInit()
        {
            EnableUpdate(true);
        }

        private void AddObject(V2DObject obj)
        {
            if (obj is IV2DObjectContainer container)
            {
                V2DObjectCollList inner = container.V2DObjects.Copy();
                inner.Transform(container.Transformation);
                foreach (V2DObject child in inner)
                    AddObject(child);
                return;
            }
            objects.Add(obj);
        }

        private void Redraw()
        {
            if (updateLock == 0)
                Invalidate();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Raised after the code that created the control has finished (a page's initialization).
            BeginInvoke(new Action(() =>
            {
                if (!IsDisposed)
                    Loaded?.Invoke(this, EventArgs.Empty);
            }));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            viewMap.ZoomTo(objects.GetBoundingBox(), ClientSize);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (V2DObject obj in objects)
                obj.Draw(viewMap, e.Graphics, V2DObjectDrawingFlags.None);
        }
    }
}

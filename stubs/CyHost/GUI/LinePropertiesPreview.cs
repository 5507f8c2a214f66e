// Part of the stand-in CAD host: stands in for the host's LinePropertiesPreview (a line sample) and the preview controls' change event.
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyGUI.Drawing
#else
namespace Cad.CyGUI.Drawing
#endif
{
    /// <summary>Raised by the preview controls after the user changed their properties.</summary>
    public class PropertiesPreviewEventArgs : EventArgs
    {
    }

    public delegate void PropertiesChangedEventHandler(object sender, PropertiesPreviewEventArgs e);

    /// <summary>
    /// A sample of properties (the object itself, not a copy). A click lets the user pick the colour; the
    /// object is changed and <see cref="PropertiesChanged"/> is raised.
    /// </summary>
    public abstract class PropertiesPreviewControl : Control
    {
        protected PropertiesPreviewControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Size = new Size(80, 22);
        }

        public event PropertiesChangedEventHandler PropertiesChanged;

        /// <summary>The colour of the shown properties; null when there are none.</summary>
        protected abstract Color? SampleColor { get; set; }

        protected abstract void PaintSample(Graphics graphics, Rectangle bounds);

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (SampleColor == null)
                return;
            using (var dialog = new ColorDialog { Color = SampleColor.Value, FullOpen = true })
            {
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                SampleColor = dialog.Color;
            }
            Invalidate();
            PropertiesChanged?.Invoke(this, new PropertiesPreviewEventArgs());
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.FillRectangle(Brushes.White, r);
            PaintSample(e.Graphics, r);
            e.Graphics.DrawRectangle(Pens.Black, r);
        }
    }

    /// <summary>Shows a sample line drawn with the pen of <see cref="LineProperties"/>.</summary>
    public class LinePropertiesPreview : PropertiesPreviewControl
    {
        private LineProperties lineProperties;

        public LineProperties LineProperties
        {
            get { return lineProperties; }
            set
            {
                lineProperties = value;
                Invalidate();
            }
        }

        protected override Color? SampleColor
        {
            get { return lineProperties?.Color; }
            set { lineProperties.Color = value.Value; }
        }

        protected override void PaintSample(Graphics graphics, Rectangle bounds)
        {
            if (lineProperties == null)
                return;
            using (Pen pen = lineProperties.CreatePen(graphics))
            {
                if (pen != null)
                    graphics.DrawLine(pen, 6, Height / 2, Width - 7, Height / 2);
            }
        }
    }
}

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
    /// Shows a sample line drawn with the pen of <see cref="LineProperties"/> (the object itself, not a
    /// copy). A click lets the user pick the line colour; the object is changed and
    /// <see cref="PropertiesChanged"/> is raised.
    /// </summary>
    public class LinePropertiesPreview : Control
    {
        private LineProperties lineProperties;

        public LinePropertiesPreview()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Size = new Size(80, 22);
        }

        public event PropertiesChangedEventHandler PropertiesChanged;

        public LineProperties LineProperties
        {
            get { return lineProperties; }
            set
            {
                lineProperties = value;
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (lineProperties == null)
                return;
            using (var dialog = new ColorDialog { Color = lineProperties.Color, FullOpen = true })
            {
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                lineProperties.Color = dialog.Color;
            }
            Invalidate();
            PropertiesChanged?.Invoke(this, new PropertiesPreviewEventArgs());
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.FillRectangle(Brushes.White, r);
            if (lineProperties != null)
            {
                using (Pen pen = lineProperties.CreatePen(e.Graphics))
                {
                    if (pen != null)
                        e.Graphics.DrawLine(pen, 6, Height / 2, Width - 7, Height / 2);
                }
            }
            e.Graphics.DrawRectangle(Pens.Black, r);
        }
    }
}

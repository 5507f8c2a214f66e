// Part of the stand-in CAD host: stands in for the host's FillPropertiesPreview (a fill swatch the user can click to change the colour).
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore.Graphics2D
#else
namespace Cad.CyCore.Graphics2D
#endif
{
    /// <summary>
    /// Shows a swatch of <see cref="FillProperties"/> (the object itself, not a copy). A click lets the
    /// user pick the fill colour; the object is changed and <see cref="PropertiesChanged"/> is raised.
    /// </summary>
    public class FillPropertiesPreview : Control
    {
        private HatchFillProperties fillProperties;

        public FillPropertiesPreview()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Size = new Size(80, 22);
        }

        public event PropertiesChangedEventHandler PropertiesChanged;

        public HatchFillProperties FillProperties
        {
            get { return fillProperties; }
            set
            {
                fillProperties = value;
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (fillProperties == null)
                return;
            using (var dialog = new ColorDialog { Color = fillProperties.FillColor, FullOpen = true })
            {
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                fillProperties.FillColor = dialog.Color;
            }
            Invalidate();
            PropertiesChanged?.Invoke(this, new PropertiesPreviewEventArgs());
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
            e.Graphics.FillRectangle(Brushes.White, r);
            if (fillProperties != null)
            {
                using (Brush brush = fillProperties.CreateBrush())
                {
                    if (brush != null)
                        e.Graphics.FillRectangle(brush, r);
                }
            }
            e.Graphics.DrawRectangle(Pens.Black, r);
        }
    }
}

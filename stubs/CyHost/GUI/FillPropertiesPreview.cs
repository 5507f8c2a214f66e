// Part of the stand-in CAD host: stands in for the host's FillPropertiesPreview (a fill swatch the user can click to change the colour).
#if BRIVELIN
namespace Brivelin.CyCore.Graphics2D
#else
namespace Cad.CyCore.Graphics2D
#endif
{
    /// <summary>Shows a swatch of <see cref="FillProperties"/>; a click lets the user pick the fill colour.</summary>
    public class FillPropertiesPreview : PropertiesPreviewControl
    {
        private HatchFillProperties fillProperties;

        public HatchFillProperties FillProperties
        {
            get { return fillProperties; }
            set
            {
                fillProperties = value;
                Invalidate();
            }
        }

        protected override Color? SampleColor
        {
            get { return fillProperties?.FillColor; }
            set { fillProperties.FillColor = value.Value; }
        }

        protected override void PaintSample(Graphics graphics, Rectangle bounds)
        {
            if (fillProperties == null)
                return;
            using (Brush brush = fillProperties.CreateBrush())
            {
                if (brush != null)
                    graphics.FillRectangle(brush, bounds);
            }
        }
    }
}

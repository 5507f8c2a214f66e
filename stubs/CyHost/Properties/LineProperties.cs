// Part of the stand-in CAD host: stands in for LineProperties, the colour, width and dash style of a line.
using System.Drawing.Drawing2D;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>How a line is drawn. <see cref="Width"/> is in millimetres on paper.</summary>
    [Serializable]
    public class LineProperties : CyDialogData, IDisposable
    {
        private Color color = Color.Black;
        private double width = 0.25;
        private DashStyle dashStyle = DashStyle.Solid;

        public LineProperties()
        {
        }

        public LineProperties(LineProperties source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source");
            }
            source.CopyValuesTo(this);
        }

        protected LineProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            color = (Color)info.GetValue("Color", typeof(Color));
            width = info.GetDouble("Width");
            dashStyle = (DashStyle)info.GetValue("DashStyle", typeof(DashStyle));
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>A pen of this colour, dash style and width (converted to pixels of <paramref name="g"/>, at least one).</summary>
        public Pen CreatePen(Graphics g)
        {
            float dpi = g != null ? g.DpiX : 96f;
            float pixels = (float)Math.Max(1.0, width / 25.4 * dpi);
            return new Pen(color, pixels) { DashStyle = dashStyle };
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is LineProperties target)
            {
                target.color = color;
                target.width = width;
                target.dashStyle = dashStyle;
            }
        }

        public override object Clone()
        {
            return new LineProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Color", color);
            info.AddValue("Width", width);
            info.AddValue("DashStyle", dashStyle);
        }

        /// <summary>Reads colour, width and dash style from the event's configuration category; false without one.</summary>
        public bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }
            color = category.GetValue("LineColor", color);
            width = category.GetValue("LineWidth", width);
            dashStyle = category.GetValue("LineDashStyle", dashStyle);
            return true;
        }

        /// <summary>Writes colour, width and dash style into the event's configuration category; false without one.</summary>
        public bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }
            category.SetValue("LineColor", color);
            category.SetValue("LineWidth", width);
            category.SetValue("LineDashStyle", dashStyle);
            return true;
        }

        public void Dispose()
        {
        }
    }
}

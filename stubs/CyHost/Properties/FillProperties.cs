// Part of the stand-in CAD host: stands in for FillProperties, the fill style and colour of an area.
using System.Drawing.Drawing2D;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>How an area is filled: style, colour and hatch pattern.</summary>
    [Serializable]
    public class FillProperties : CyDialogData, IDisposable
    {
        private FillStyle fillStyle = FillStyle.Solid;
        private Color fillColor = Color.White;
        private HatchStyle hatchStyle = HatchStyle.BackwardDiagonal;

        public FillProperties()
        {
        }

        public FillProperties(FillStyle fillStyle, Color fillColor)
        {
            this.fillStyle = fillStyle;
            this.fillColor = fillColor;
        }

        public FillProperties(FillProperties source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source");
            }
            source.CopyValuesTo(this);
        }

        protected FillProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            fillStyle = (FillStyle)info.GetValue("FillStyle", typeof(FillStyle));
            fillColor = (Color)info.GetValue("FillColor", typeof(Color));
            hatchStyle = (HatchStyle)info.GetValue("HatchStyle", typeof(HatchStyle));
        }

        public FillStyle FillStyle
        {
            get { return fillStyle; }
            set { fillStyle = value; }
        }

        public Color FillColor
        {
            get { return fillColor; }
            set { fillColor = value; }
        }

        public HatchStyle HatchStyle
        {
            get { return hatchStyle; }
            set { hatchStyle = value; }
        }

        /// <summary>
        /// A brush for this fill: none (null) for Empty, a HatchBrush for Hatch/Hatched, a SolidBrush of the
        /// fill colour otherwise.
        /// </summary>
        public virtual Brush CreateBrush()
        {
            switch (fillStyle)
            {
                case FillStyle.Empty:
                    return null;
                case FillStyle.Hatch:
                case FillStyle.Hatched:
                    return new HatchBrush(hatchStyle, fillColor, Color.Transparent);
                default:
                    return new SolidBrush(fillColor);
            }
        }

        /// <summary>True for brushes that carry a transformation (texture and gradient brushes).</summary>
        public bool IsTransformableBrush(Brush brush)
        {
            return brush is TextureBrush || brush is LinearGradientBrush;
        }

        /// <summary>
        /// Fits a transformable brush to <paramref name="bounds"/> (moved by <paramref name="origin"/>): its pattern
        /// then starts at the rectangle's corner and spans it. Other brushes are left as they are.
        /// </summary>
        public virtual void TransformBrush(Brush brush, Rectangle bounds, ViewMap2D viewMap, Point origin = default(Point))
        {
            if (brush is TextureBrush texture)
            {
                texture.ResetTransform();
                texture.TranslateTransform(bounds.X + origin.X, bounds.Y + origin.Y);
                Image image = texture.Image;
                if (image != null && image.Width > 0 && image.Height > 0 && bounds.Width > 0 && bounds.Height > 0)
                {
                    texture.ScaleTransform((float)bounds.Width / image.Width, (float)bounds.Height / image.Height);
                }
            }
            else if (brush is LinearGradientBrush gradient)
            {
                gradient.ResetTransform();
                gradient.TranslateTransform(bounds.X + origin.X, bounds.Y + origin.Y);
            }
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is FillProperties target)
            {
                target.fillStyle = fillStyle;
                target.fillColor = fillColor;
                target.hatchStyle = hatchStyle;
            }
        }

        public override object Clone()
        {
            return new FillProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("FillStyle", fillStyle);
            info.AddValue("FillColor", fillColor);
            info.AddValue("HatchStyle", hatchStyle);
        }

        /// <summary>Reads style, colour and hatch pattern from the event's configuration category; false without one.</summary>
        public virtual bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }
            fillStyle = category.GetValue("FillStyle", fillStyle);
            fillColor = category.GetValue("FillColor", fillColor);
            hatchStyle = category.GetValue("FillHatchStyle", hatchStyle);
            return true;
        }

        /// <summary>Writes style, colour and hatch pattern into the event's configuration category; false without one.</summary>
        public virtual bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs)
        {
            CyConfigCategory category = eventArgs?.ConfigCategory;
            if (category == null)
            {
                return false;
            }
            category.SetValue("FillStyle", fillStyle);
            category.SetValue("FillColor", fillColor);
            category.SetValue("FillHatchStyle", hatchStyle);
            return true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

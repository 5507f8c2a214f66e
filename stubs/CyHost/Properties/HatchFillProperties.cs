// Part of the stand-in CAD host: stands in for HatchFillProperties, fill properties with an image and a pattern rotation.
using System.Drawing.Drawing2D;

#if BRIVELIN
namespace Brivelin.CyCore.Hatchures
#else
namespace Cad.CyCore.Hatchures
#endif
{
    /// <summary>Fill properties that may also fill with an image and turn the pattern by <see cref="Rotation"/> (radians).</summary>
    [Serializable]
    public class HatchFillProperties : FillProperties
    {
        private Image image;
        private double rotation;

        public HatchFillProperties()
        {
        }

        public HatchFillProperties(FillStyle fillStyle, Color fillColor) : base(fillStyle, fillColor)
        {
        }

        /// <summary>Takes every value of <paramref name="source"/> (also image and rotation when it is a HatchFillProperties).</summary>
        public HatchFillProperties(FillProperties source) : base(source)
        {
        }

        public HatchFillProperties(HatchFillProperties source) : base(source)
        {
        }

        protected HatchFillProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            image = (Image)info.GetValue("Image", typeof(Image));
            rotation = info.GetDouble("Rotation");
        }

        /// <summary>A new, unfilled fill (style Empty).</summary>
        public static HatchFillProperties Empty
        {
            get { return new HatchFillProperties(FillStyle.Empty, Color.Transparent); }
        }

        /// <summary>The image of an Image/Texture fill (null if none). Copies share the image.</summary>
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        /// <summary>Rotation of the fill pattern in radians.</summary>
        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        /// <summary>A TextureBrush of the image for Image/Texture fills that have one; otherwise as <see cref="FillProperties.CreateBrush"/>.</summary>
        public override Brush CreateBrush()
        {
            if ((FillStyle == FillStyle.Image || FillStyle == FillStyle.Texture) && image != null)
            {
                return new TextureBrush(image, WrapMode.Tile);
            }
            return base.CreateBrush();
        }

        /// <summary>As the base, and then turns a texture or gradient brush by <see cref="Rotation"/>.</summary>
        public override void TransformBrush(Brush brush, Rectangle bounds, ViewMap2D viewMap, Point origin = default(Point))
        {
            base.TransformBrush(brush, bounds, viewMap, origin);
            float degrees = (float)(rotation * 180.0 / Math.PI);
            if (brush is TextureBrush texture)
            {
                texture.RotateTransform(degrees);
            }
            else if (brush is LinearGradientBrush gradient)
            {
                gradient.RotateTransform(degrees);
            }
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is HatchFillProperties target)
            {
                target.image = image;
                target.rotation = rotation;
            }
        }

        public override object Clone()
        {
            return new HatchFillProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Image", image, typeof(Image));
            info.AddValue("Rotation", rotation);
        }
    }
}

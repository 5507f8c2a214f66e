// Part of the stand-in CAD host: stands in for View2DProperties, the properties of a 2D view (its scale).
#if BRIVELIN
namespace Brivelin.CyGUI.Drawing
#else
namespace Cad.CyGUI.Drawing
#endif
{
    /// <summary>Properties of a 2D view: whether it is a section view and its scale (the n of 1:n).</summary>
    [Serializable]
    public class View2DProperties : BaseProperties
    {
        private bool isSectionView;
        private double scale = 100.0;

        public View2DProperties(bool isSectionView) : base(typeof(BView2D), 0)
        {
            this.isSectionView = isSectionView;
        }

        public View2DProperties(View2DProperties source) : base(source)
        {
            isSectionView = source.isSectionView;
            scale = source.scale;
        }

        protected View2DProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            isSectionView = info.GetBoolean("IsSectionView");
            scale = info.GetDouble("Scale");
        }

        /// <summary>The view's scale as the n of 1:n (100 by default).</summary>
        public double Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is View2DProperties target)
            {
                target.isSectionView = isSectionView;
                target.scale = scale;
            }
        }

        public override object Clone()
        {
            return new View2DProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("IsSectionView", isSectionView);
            info.AddValue("Scale", scale);
        }
    }
}

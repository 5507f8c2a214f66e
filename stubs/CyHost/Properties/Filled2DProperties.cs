// Part of the stand-in CAD host: stands in for Filled2DProperties (outline, fill and line of a filled 2D shape) and Filled2DType.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>The kind of a filled 2D shape (the names of both host variants).</summary>
    public enum Filled2DType
    {
        PolyLine,
        Polygon,
        FilledPoly,
        Rectangle,
        RoundRectangle,
        FilledAndBordered,
        Primary,
    }

    /// <summary>Shape kind, line and fill of a filled 2D object.</summary>
    [Serializable]
    public class Filled2DProperties : BaseProperties
    {
        private Filled2DType filled2DType;
        private readonly LineProperties lineProps;
        private readonly HatchFillProperties fillProps;

        public Filled2DProperties(Type baseObjectType, int subType, Filled2DType filled2DType) : base(baseObjectType, subType)
        {
            this.filled2DType = filled2DType;
            lineProps = new LineProperties();
            fillProps = new HatchFillProperties();
        }

        public Filled2DProperties(Filled2DProperties source) : base(source)
        {
            lineProps = new LineProperties();
            fillProps = new HatchFillProperties();
            source.CopyValuesTo(this);
        }

        protected Filled2DProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            filled2DType = (Filled2DType)info.GetValue("Filled2DType", typeof(Filled2DType));
            lineProps = (LineProperties)info.GetValue("LineProps", typeof(LineProperties));
            fillProps = (HatchFillProperties)info.GetValue("FillProps", typeof(HatchFillProperties));
        }

        public LineProperties LineProps
        {
            get { return lineProps; }
        }

        public HatchFillProperties FillProps
        {
            get { return fillProps; }
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is Filled2DProperties target && !ReferenceEquals(target, this))
            {
                target.filled2DType = filled2DType;
                lineProps.CopyValuesTo(target.lineProps);
                fillProps.CopyValuesTo(target.fillProps);
            }
        }

        public override object Clone()
        {
            return new Filled2DProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Filled2DType", filled2DType);
            info.AddValue("LineProps", lineProps);
            info.AddValue("FillProps", fillProps);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lineProps.Dispose();
                fillProps.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

// Part of the stand-in CAD host: stands in for SymbolProperties, the size, fill and line of a symbol object.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>
    /// Size (world units), fill and line of a symbol; <see cref="EmptyFillPropsIndizies"/> lists the symbol's
    /// 2D objects that take the symbol's fill.
    /// </summary>
    [Serializable]
    public class SymbolProperties : BaseProperties
    {
        private double width;
        private double height;
        private readonly HatchFillProperties fillProps;
        private readonly LineProperties lineProps;
        private List<int> emptyFillPropsIndizies;

        public SymbolProperties(Type baseObjectType, int subType) : base(baseObjectType, subType)
        {
            fillProps = new HatchFillProperties();
            lineProps = new LineProperties();
            emptyFillPropsIndizies = new List<int>();
        }

        public SymbolProperties(SymbolProperties source) : base(source)
        {
            fillProps = new HatchFillProperties();
            lineProps = new LineProperties();
            emptyFillPropsIndizies = new List<int>();
            source.CopyValuesTo(this);
        }

        protected SymbolProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            width = info.GetDouble("Width");
            height = info.GetDouble("Height");
            fillProps = (HatchFillProperties)info.GetValue("FillProps", typeof(HatchFillProperties));
            lineProps = (LineProperties)info.GetValue("LineProps", typeof(LineProperties));
            emptyFillPropsIndizies = new List<int>((int[])info.GetValue("EmptyFillPropsIndizies", typeof(int[])));
        }

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        public HatchFillProperties FillProps
        {
            get { return fillProps; }
        }

        public LineProperties LineProps
        {
            get { return lineProps; }
        }

        public List<int> EmptyFillPropsIndizies
        {
            get { return emptyFillPropsIndizies; }
        }

        /// <summary>The symbol these properties belong to (not serialized; the symbol sets it again after loading).</summary>
        public BSymbol Parent { get; set; }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is SymbolProperties target && !ReferenceEquals(target, this))
            {
                target.width = width;
                target.height = height;
                fillProps.CopyValuesTo(target.fillProps);
                lineProps.CopyValuesTo(target.lineProps);
                target.emptyFillPropsIndizies = new List<int>(emptyFillPropsIndizies);
            }
        }

        public override object Clone()
        {
            return new SymbolProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Width", width);
            info.AddValue("Height", height);
            info.AddValue("FillProps", fillProps);
            info.AddValue("LineProps", lineProps);
            info.AddValue("EmptyFillPropsIndizies", emptyFillPropsIndizies.ToArray());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                fillProps.Dispose();
                lineProps.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

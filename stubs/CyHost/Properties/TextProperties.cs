// Part of the stand-in CAD host: stands in for TextProperties (a text and its format), TextData and the HAlign/VAlign enums.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    public enum HAlign
    {
        Left,
        Center,
        Right,
    }

    public enum VAlign
    {
        Bottom,
        Middle,
        Top,
    }

    /// <summary>
    /// The format of a text: font, colour, alignment and size. A <see cref="Scaled"/> text has the fixed world
    /// height <see cref="WorldHeight"/> (metres); any other text has the fixed paper height <see cref="PaperHeight"/>
    /// (millimetres), so its world height follows the view's scale.
    /// </summary>
    [Serializable]
    public class TextData
    {
        public TextData()
        {
        }

        public TextData(TextData source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source");
            }
            FontName = source.FontName;
            FontStyle = source.FontStyle;
            Color = source.Color;
            Scaled = source.Scaled;
            WorldHeight = source.WorldHeight;
            PaperHeight = source.PaperHeight;
            HAlign = source.HAlign;
            VAlign = source.VAlign;
        }

        public string FontName { get; set; } = "Arial";

        public FontStyle FontStyle { get; set; } = FontStyle.Regular;

        public Color Color { get; set; } = Color.Black;

        public bool Scaled { get; set; }

        /// <summary>Text height in metres, used when <see cref="Scaled"/>.</summary>
        public double WorldHeight { get; set; } = 0.25;

        /// <summary>Text height on paper in millimetres, used when not <see cref="Scaled"/>.</summary>
        public double PaperHeight { get; set; } = 3.5;

        public HAlign HAlign { get; set; } = HAlign.Left;

        public VAlign VAlign { get; set; } = VAlign.Bottom;
    }

    /// <summary>A text with its format (<see cref="TextData"/>) and the font made from it.</summary>
    [Serializable]
    public class TextProperties : BaseProperties
    {
        private string text = string.Empty;
        private TextData textData = new TextData();
        [NonSerialized]
        private Font font;

        public TextProperties(Type baseObjectType, int subType) : base(baseObjectType, subType)
        {
        }

        public TextProperties(TextProperties source) : base(source)
        {
            text = source.text;
            textData = new TextData(source.textData);
        }

        protected TextProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            text = info.GetString("Text");
            textData = (TextData)info.GetValue("TextData", typeof(TextData));
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public TextData TextData
        {
            get { return textData; }
        }

        /// <summary>The font made by <see cref="CreateFontObject"/> (made on first use).</summary>
        public Font Font
        {
            get
            {
                if (font == null)
                {
                    CreateFontObject();
                }
                return font;
            }
        }

        public Color Color
        {
            get { return textData.Color; }
        }

        /// <summary>(Re)makes <see cref="Font"/> from the font name and style, sized by the paper height (in points).</summary>
        public void CreateFontObject()
        {
            float points = (float)Math.Max(1.0, textData.PaperHeight * 72.0 / 25.4);
            // The previous font is not disposed: 2D texts made from it may still draw with it.
            font = new Font(textData.FontName, points, textData.FontStyle, GraphicsUnit.Point);
        }

        /// <summary>
        /// The world width and height of <see cref="Text"/> in <paramref name="view"/>: the height from the text data
        /// (for a text that is not scaled: paper height times the view's scale), the width from the measured text.
        /// </summary>
        public void UpdateWorldDimensions(IView view, ref double width, ref double height)
        {
            if (textData.Scaled)
            {
                height = textData.WorldHeight;
            }
            else
            {
                double viewScale = (view?.ViewMap?.ViewMan as ViewMan2D)?.Scale ?? 100.0;
                height = textData.PaperHeight / 1000.0 * viewScale;
            }

            width = 0.0;
            if (!string.IsNullOrEmpty(text))
            {
                using (Bitmap bitmap = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    SizeF size = g.MeasureString(text, Font, PointF.Empty, StringFormat.GenericTypographic);
                    if (size.Height > 0)
                    {
                        width = height * size.Width / size.Height;
                    }
                }
            }
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is TextProperties target && !ReferenceEquals(target, this))
            {
                target.text = text;
                target.textData = new TextData(textData);
                target.font = null;
            }
        }

        public override object Clone()
        {
            return new TextProperties(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Text", text);
            info.AddValue("TextData", textData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && font != null)
            {
                font.Dispose();
                font = null;
            }
            base.Dispose(disposing);
        }
    }
}

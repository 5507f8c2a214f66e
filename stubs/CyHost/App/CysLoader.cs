// Part of the stand-in CAD host: stands in for the host's symbol file loader (`.cys`, the stand-in's own plain text format).
// Format: one 2D primitive a line, numbers with a dot, `#` starts a comment: `polygon x1 y1 x2 y2 ... [fill=#RRGGBB] [line=#RRGGBB]`,
// `line x1 y1 x2 y2 [line=#RRGGBB]`, `circle cx cy r [fill=#RRGGBB] [line=#RRGGBB]`, `text x y height [color=#RRGGBB] string...`.
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>Reads `.cys` files into V2DPolygon/V2DText objects and draws their previews.</summary>
    public class CysLoader : IGraphics2DLoader, ILoaderPreviewProvider
    {
        /// <summary>How many straight segments make a circle.</summary>
        public const int CircleSegments = 48;

        /// <summary>Edge length of a preview image in pixels.</summary>
        public const int PreviewSize = 48;

        public string[] Extensions { get; } = { ".cys" };

        public V2DObjectList Load(string fileName)
        {
            V2DObjectList list = new V2DObjectList();
            foreach (CysPrimitive primitive in Parse(fileName))
                list.Add(primitive.CreateV2DObject());
            return list;
        }

        /// <summary>A picture of the file's primitives and the file's name; null when the file cannot be read.</summary>
        public PreviewInfo CreatePreviewInfo(string fileName)
        {
            List<CysPrimitive> primitives;
            try
            {
                primitives = Parse(fileName);
            }
            catch (Exception ex) when (ex is IOException || ex is FormatException || ex is UnauthorizedAccessException)
            {
                return null;
            }
            return new PreviewInfo(DrawPreview(primitives, PreviewSize, PreviewSize), System.IO.Path.GetFileNameWithoutExtension(LocalPath(fileName)));
        }

        /// <summary>Reads the primitives of a `.cys` file.</summary>
        internal static List<CysPrimitive> Parse(string fileName)
        {
            string path = LocalPath(fileName);
            List<CysPrimitive> result = new List<CysPrimitive>();
            int lineNumber = 0;
            foreach (string rawLine in File.ReadAllLines(path))
            {
                lineNumber++;
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                try
                {
                    result.Add(CysPrimitive.Parse(line));
                }
                catch (FormatException ex)
                {
                    throw new FormatException($"{path}:{lineNumber}: {ex.Message}", ex);
                }
            }
            return result;
        }

        /// <summary>The file name as this system spells it (the plug-in writes Windows backslashes).</summary>
        public static string LocalPath(string fileName)
        {
            if (System.IO.Path.DirectorySeparatorChar != '\\' && !File.Exists(fileName))
                return fileName.Replace('\\', System.IO.Path.DirectorySeparatorChar);
            return fileName;
        }

        /// <summary>Draws the primitives fitted into a white picture of the given size (y up).</summary>
        internal static Bitmap DrawPreview(List<CysPrimitive> primitives, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                List<PointD> all = primitives.SelectMany(p => p.ExtentPoints()).ToList();
                if (all.Count == 0)
                    return bitmap;
                double minX = all.Min(p => p.X), maxX = all.Max(p => p.X);
                double minY = all.Min(p => p.Y), maxY = all.Max(p => p.Y);
                double w = Math.Max(maxX - minX, 1e-9), h = Math.Max(maxY - minY, 1e-9);
                const float margin = 2f;
                double scale = Math.Min((width - 2 * margin) / w, (height - 2 * margin) / h);
                double offX = margin + ((width - 2 * margin) - w * scale) / 2;
                double offY = margin + ((height - 2 * margin) - h * scale) / 2;
                PointF ToPixel(PointD p) => new PointF((float)(offX + (p.X - minX) * scale), (float)(height - offY - (p.Y - minY) * scale));

                foreach (CysPrimitive primitive in primitives)
                {
                    if (primitive.Kind == CysKind.Text)
                    {
                        float pixelHeight = (float)Math.Max(primitive.TextHeight * scale, 1.0);
                        using (Font font = new Font(FontFamily.GenericSansSerif, pixelHeight, GraphicsUnit.Pixel))
                        using (Brush brush = new SolidBrush(primitive.LineColor))
                        {
                            PointF anchor = ToPixel(primitive.Points[0]);
                            g.DrawString(primitive.Text, font, brush, anchor.X, anchor.Y - pixelHeight);
                        }
                        continue;
                    }
                    PointF[] pixels = primitive.Points.Select(ToPixel).ToArray();
                    if (primitive.Kind != CysKind.Line && primitive.FillColor.HasValue && pixels.Length >= 3)
                    {
                        using (Brush brush = new SolidBrush(primitive.FillColor.Value))
                            g.FillPolygon(brush, pixels);
                    }
                    using (Pen pen = new Pen(primitive.LineColor, 1f))
                    {
                        if (primitive.Kind == CysKind.Line || pixels.Length < 3)
                            g.DrawLines(pen, pixels.Length == 1 ? new[] { pixels[0], pixels[0] } : pixels);
                        else
                            g.DrawPolygon(pen, pixels);
                    }
                }
            }
            return bitmap;
        }
    }

    /// <summary>The kinds of line in a `.cys` file.</summary>
    internal enum CysKind
    {
        Polygon,
        Line,
        Circle,
        Text
    }

    /// <summary>A 2D point of a `.cys` file.</summary>
    internal struct PointD
    {
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    /// <summary>One line of a `.cys` file.</summary>
    internal class CysPrimitive
    {
        public CysKind Kind { get; private set; }

        /// <summary>Polygon corners, the two line ends, the circle's outline, or the text's anchor.</summary>
        public List<PointD> Points { get; } = new List<PointD>();

        /// <summary>The fill, or null for none.</summary>
        public Color? FillColor { get; private set; }

        /// <summary>The outline colour (the colour of a text).</summary>
        public Color LineColor { get; private set; } = Color.Black;

        public string Text { get; private set; }
        public double TextHeight { get; private set; }

        /// <summary>The text's width in drawing units at its height.</summary>
        public double TextWidth
        {
            get
            {
                if (string.IsNullOrEmpty(Text))
                    return 0;
                using (Bitmap bitmap = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Font font = new Font(FontFamily.GenericSansSerif, 100f, GraphicsUnit.Pixel))
                {
                    SizeF size = g.MeasureString(Text, font, PointF.Empty, StringFormat.GenericTypographic);
                    return TextHeight * size.Width / 100.0;
                }
            }
        }

        /// <summary>Points that bound the primitive, for fitting a preview.</summary>
        public IEnumerable<PointD> ExtentPoints()
        {
            if (Kind != CysKind.Text)
                return Points;
            PointD p = Points[0];
            return new[] { p, new PointD(p.X + TextWidth, p.Y + TextHeight) };
        }

        public static CysPrimitive Parse(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            CysPrimitive p = new CysPrimitive();
            switch (words[0].ToLowerInvariant())
            {
                case "polygon":
                    {
                        p.Kind = CysKind.Polygon;
                        List<double> numbers = p.ReadNumbersAndOptions(words, 1);
                        if (numbers.Count < 6 || numbers.Count % 2 != 0)
                            throw new FormatException("polygon needs at least three x y pairs");
                        for (int i = 0; i < numbers.Count; i += 2)
                            p.Points.Add(new PointD(numbers[i], numbers[i + 1]));
                        break;
                    }
                case "line":
                    {
                        p.Kind = CysKind.Line;
                        List<double> numbers = p.ReadNumbersAndOptions(words, 1);
                        if (numbers.Count != 4)
                            throw new FormatException("line needs x1 y1 x2 y2");
                        p.Points.Add(new PointD(numbers[0], numbers[1]));
                        p.Points.Add(new PointD(numbers[2], numbers[3]));
                        break;
                    }
                case "circle":
                    {
                        p.Kind = CysKind.Circle;
                        List<double> numbers = p.ReadNumbersAndOptions(words, 1);
                        if (numbers.Count != 3 || numbers[2] <= 0)
                            throw new FormatException("circle needs cx cy r with r > 0");
                        for (int i = 0; i < CysLoader.CircleSegments; i++)
                        {
                            double a = 2 * Math.PI * i / CysLoader.CircleSegments;
                            p.Points.Add(new PointD(numbers[0] + numbers[2] * Math.Cos(a), numbers[1] + numbers[2] * Math.Sin(a)));
                        }
                        break;
                    }
                case "text":
                    {
                        p.Kind = CysKind.Text;
                        if (words.Length < 5)
                            throw new FormatException("text needs x y height string");
                        double x = Number(words[1]), y = Number(words[2]);
                        p.TextHeight = Number(words[3]);
                        int first = 4;
                        if (words[4].StartsWith("color=", StringComparison.OrdinalIgnoreCase))
                        {
                            p.LineColor = ColorOf(words[4].Substring(6));
                            first = 5;
                        }
                        if (first >= words.Length)
                            throw new FormatException("text needs a string");
                        p.Points.Add(new PointD(x, y));
                        p.Text = string.Join(" ", words, first, words.Length - first);
                        break;
                    }
                default:
                    throw new FormatException($"unknown primitive '{words[0]}'");
            }
            return p;
        }

        private List<double> ReadNumbersAndOptions(string[] words, int start)
        {
            List<double> numbers = new List<double>();
            for (int i = start; i < words.Length; i++)
            {
                string word = words[i];
                if (word.StartsWith("fill=", StringComparison.OrdinalIgnoreCase) && Kind != CysKind.Line)
                    FillColor = ColorOf(word.Substring(5));
                else if (word.StartsWith("line=", StringComparison.OrdinalIgnoreCase))
                    LineColor = ColorOf(word.Substring(5));
                else
                    numbers.Add(Number(word));
            }
            return numbers;
        }

        private static double Number(string word)
        {
            if (!double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                throw new FormatException($"'{word}' is not a number");
            return value;
        }

        private static Color ColorOf(string text)
        {
            string hex = text.TrimStart('#');
            if (hex.Length != 6 || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int rgb))
                throw new FormatException($"'{text}' is not a colour #RRGGBB");
            return Color.FromArgb(255, (rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
        }

        /// <summary>The host's 2D object for this primitive.</summary>
        public V2DObject CreateV2DObject()
        {
            const V2DObjectBehaviorFlags flags = V2DObjectBehaviorFlags.Visible;
            if (Kind == CysKind.Text)
            {
                Font font = new Font(FontFamily.GenericSansSerif, 10f);
                return new V2DText(new Vector2(Points[0].X, Points[0].Y), Text, font, TextWidth, TextHeight, false, 0.0,
                    LineColor, 1, HAlign.Left, VAlign.Bottom, flags, 10);
            }
            Poly2 poly = new Poly2();
            foreach (PointD point in Points)
                poly.Points.Add(new Vector2(point.X, point.Y));
            HatchFillProperties fill = FillColor.HasValue
                ? new HatchFillProperties(FillStyle.Solid, FillColor.Value)
                : new HatchFillProperties(FillStyle.Empty, Color.Empty);
            LineProperties lineProps = new LineProperties();
            lineProps.Color = LineColor;
            return new V2DPolygon(poly, fill, lineProps, flags);
        }
    }
}

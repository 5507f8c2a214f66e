// Stand-in CAD host: the 2D display objects (V2DObject, V2DPolygon, V2DText), their list
// (V2DObjectCollList) and bounding box (V2DBoundingBox). Coordinates are view coordinates, y up.
using System.Drawing.Drawing2D;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>How a 2D object is drawn.</summary>
    [Flags]
    public enum V2DObjectDrawingFlags
    {
        None = 0,
        /// <summary>Draw only the selection highlight.</summary>
        Selected = 1
    }

    /// <summary>A 2D object that holds further 2D objects placed by a transformation.</summary>
    public interface IV2DObjectContainer
    {
        V2DObjectCollList V2DObjects { get; }
        Matrix4 Transformation { get; }
    }

    /// <summary>Base of the 2D objects: owner, fill, line and behaviour, drawing, transforming, measuring.</summary>
    [Serializable]
    public abstract class V2DObject : ICloneable
    {
        [NonSerialized]
        private BaseObject owner;

        protected V2DObject(HatchFillProperties fillProps, LineProperties lineProps, V2DObjectBehaviorFlags behaviorFlags)
        {
            // Own copies, so that shared instances (e.g. HatchFillProperties.Empty) are never changed through a 2D object.
            FillProps = fillProps == null ? null : new HatchFillProperties(fillProps);
            LineProps = lineProps == null ? null : new LineProperties(lineProps);
            BehaviorFlags = behaviorFlags;
        }

        /// <summary>The document object this 2D object represents (not serialized; see PromoteOwner).</summary>
        public BaseObject Owner { get => owner; set => owner = value; }
        public HatchFillProperties FillProps { get; set; }
        public LineProperties LineProps { get; set; }
        public V2DObjectBehaviorFlags BehaviorFlags { get; set; }

        public abstract void Draw(ViewMap2D viewMap, Graphics graphics, V2DObjectDrawingFlags flags);
        public abstract void Transform(Matrix4 matrix);
        public abstract void Translate(double dx, double dy);
        /// <summary>Widens the box (minX, minY, maxX, maxY) to contain this object.</summary>
        public abstract void AddToBounds(double[] box);

        /// <summary>A deep copy (own fill, line and geometry); the owner is kept.</summary>
        public virtual object Clone()
        {
            var copy = (V2DObject)MemberwiseClone();
            copy.FillProps = FillProps == null ? null : new HatchFillProperties(FillProps);
            copy.LineProps = LineProps == null ? null : new LineProperties(LineProps);
            return copy;
        }

        protected static bool IsFilled(HatchFillProperties fillProps) =>
            fillProps != null && fillProps.FillStyle != FillStyle.Empty;

        protected static void Fill(Graphics graphics, HatchFillProperties fillProps, Action<Brush> fill)
        {
            if (!IsFilled(fillProps))
                return;
            using (Brush brush = fillProps.CreateBrush())
            {
                if (brush != null)
                    fill(brush);
            }
        }

        protected static void Outline(Graphics graphics, LineProperties lineProps, Action<Pen> draw)
        {
            if (lineProps == null)
                return;
            using (Pen pen = lineProps.CreatePen(graphics))
            {
                if (pen != null)
                    draw(pen);
            }
        }

        protected static Pen CreateSelectionPen() => new Pen(Color.DodgerBlue, 2f) { DashStyle = DashStyle.Dash };

        /// <summary>Transforms x/y pairs (z = 0) by the matrix.</summary>
        protected static double[] TransformXY(Matrix4 matrix, params double[] xy)
        {
            var poly = new Poly3();
            for (int i = 0; i + 1 < xy.Length; i += 2)
                poly.Points.Add(new Vector3(xy[i], xy[i + 1], 0));
            poly.Transform(matrix);
            var result = new double[xy.Length];
            int k = 0;
            foreach (Vector3 p in poly.Points)
            {
                result[k++] = p.x;
                result[k++] = p.y;
            }
            return result;
        }

        protected static void Extend(double[] box, double x, double y)
        {
            box[0] = Math.Min(box[0], x);
            box[1] = Math.Min(box[1], y);
            box[2] = Math.Max(box[2], x);
            box[3] = Math.Max(box[3], y);
        }
    }

    /// <summary>A closed polygon, filled and outlined.</summary>
    [Serializable]
    public class V2DPolygon : V2DObject
    {
        public V2DPolygon(Poly2 polygon, HatchFillProperties fillProps, LineProperties lineProps, V2DObjectBehaviorFlags behaviorFlags)
            : base(fillProps, lineProps, behaviorFlags)
        {
            Polygon = polygon ?? new Poly2();
        }

        public Poly2 Polygon { get; private set; }

        private List<Vector2> Points => Polygon.Points.OfType<Vector2>().ToList();

        public override void Draw(ViewMap2D viewMap, Graphics graphics, V2DObjectDrawingFlags flags)
        {
            PointF[] points = Points.Select(p => viewMap.ViewManCtoDCF(p.x, p.y)).ToArray();
            if (points.Length < 2)
                return;
            if ((flags & V2DObjectDrawingFlags.Selected) != 0)
            {
                using (Pen pen = CreateSelectionPen())
                    graphics.DrawPolygon(pen, points);
                return;
            }
            if (points.Length >= 3)
                Fill(graphics, FillProps, brush => graphics.FillPolygon(brush, points));
            Outline(graphics, LineProps, pen => graphics.DrawPolygon(pen, points));
        }

        public override void Transform(Matrix4 matrix)
        {
            List<Vector2> points = Points;
            double[] xy = TransformXY(matrix, points.SelectMany(p => new[] { p.x, p.y }).ToArray());
            for (int i = 0; i < points.Count; i++)
            {
                points[i].x = xy[2 * i];
                points[i].y = xy[2 * i + 1];
            }
        }

        public override void Translate(double dx, double dy)
        {
            foreach (Vector2 p in Points)
            {
                p.x += dx;
                p.y += dy;
            }
        }

        public override void AddToBounds(double[] box)
        {
            foreach (Vector2 p in Points)
                Extend(box, p.x, p.y);
        }

        public override object Clone()
        {
            var copy = (V2DPolygon)base.Clone();
            copy.Polygon = new Poly2();
            foreach (Vector2 p in Points)
                copy.Polygon.Points.Add(new Vector2(p.x, p.y));
            return copy;
        }
    }

    /// <summary>
    /// A text at a position, with a height (and width) in view units, an angle (radians) and an alignment
    /// of the position on the text's box. A transformation moves the text; its size changes only by Scale.
    /// </summary>
    [Serializable]
    public class V2DText : V2DObject
    {
        public V2DText(Vector2 position, string text, Font font, double width, double height, bool scaled, double angle,
            Color color, int lineCount, HAlign hAlign, VAlign vAlign, V2DObjectBehaviorFlags behaviorFlags, int priority)
            : base(null, null, behaviorFlags)
        {
            Position = new Vector2(position.x, position.y);
            Text = text ?? string.Empty;
            Font = font;
            Width = width;
            Height = height;
            Scaled = scaled;
            Angle = angle;
            Color = color;
            LineCount = lineCount;
            HAlign = hAlign;
            VAlign = vAlign;
            Priority = priority;
        }

        public Vector2 Position { get; private set; }
        public string Text { get; set; }
        public Font Font { get; set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
        /// <summary>True once the text size has been scaled (or was given in scaled units).</summary>
        public bool Scaled { get; private set; }
        public double Angle { get; private set; }
        public Color Color { get; set; }
        public int LineCount { get; }
        public HAlign HAlign { get; }
        public VAlign VAlign { get; }
        public int Priority { get; }

        /// <summary>Multiplies the text size by the factor.</summary>
        public void Scale(double factor)
        {
            Width *= factor;
            Height *= factor;
            Scaled = true;
        }

        /// <summary>0 = left, 1 = centre, 2 = right.</summary>
        private int HIndex => HAlign == HAlign.Right ? 2 : HAlign == HAlign.Center ? 1 : 0;
        /// <summary>0 = top, 1 = middle, 2 = bottom.</summary>
        private int VIndex => VAlign == VAlign.Top ? 0 : VAlign == VAlign.Middle ? 1 : 2;

        /// <summary>The text's box width in view units (estimated from the height if no width was given).</summary>
        private double BoxWidth => Width > 0 ? Width : Height * 0.6 * Text.Length;

        /// <summary>The four corners of the text's box in view coordinates.</summary>
        private double[] Corners()
        {
            double w = BoxWidth, h = Height;
            // Lower left corner relative to the position: a top-aligned text hangs below it.
            double x0 = -w * HIndex / 2.0;
            double y0 = -h + h * VIndex / 2.0;
            double cos = Math.Cos(Angle), sin = Math.Sin(Angle);
            var corners = new double[8];
            double[] local = { x0, y0, x0 + w, y0, x0 + w, y0 + h, x0, y0 + h };
            for (int i = 0; i < 4; i++)
            {
                double lx = local[2 * i], ly = local[2 * i + 1];
                corners[2 * i] = Position.x + lx * cos - ly * sin;
                corners[2 * i + 1] = Position.y + lx * sin + ly * cos;
            }
            return corners;
        }

        public override void Draw(ViewMap2D viewMap, Graphics graphics, V2DObjectDrawingFlags flags)
        {
            if ((flags & V2DObjectDrawingFlags.Selected) != 0)
            {
                double[] c = Corners();
                PointF[] box = Enumerable.Range(0, 4).Select(i => viewMap.ViewManCtoDCF(c[2 * i], c[2 * i + 1])).ToArray();
                using (Pen pen = CreateSelectionPen())
                    graphics.DrawPolygon(pen, box);
                return;
            }
            double pixelHeight = Height * viewMap.PixelsPerUnit;
            if (string.IsNullOrEmpty(Text) || pixelHeight < 1 || pixelHeight > 10000)
                return;
            FontFamily family = Font?.FontFamily ?? FontFamily.GenericSansSerif;
            FontStyle style = Font?.Style ?? FontStyle.Regular;
            using (var font = new Font(family, (float)pixelHeight, style, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(Color))
            {
                SizeF size = graphics.MeasureString(Text, font);
                float dx = -size.Width * HIndex / 2f;
                float dy = -size.Height * VIndex / 2f;
                PointF anchor = viewMap.ViewManCtoDCF(Position.x, Position.y);
                GraphicsState state = graphics.Save();
                graphics.TranslateTransform(anchor.X, anchor.Y);
                graphics.RotateTransform((float)(-Angle * 180.0 / Math.PI));
                graphics.DrawString(Text, font, brush, dx, dy);
                graphics.Restore(state);
            }
        }

        public override void Transform(Matrix4 matrix)
        {
            double[] xy = TransformXY(matrix, Position.x, Position.y, Position.x + Math.Cos(Angle), Position.y + Math.Sin(Angle));
            Position = new Vector2(xy[0], xy[1]);
            Angle = Math.Atan2(xy[3] - xy[1], xy[2] - xy[0]);
        }

        public override void Translate(double dx, double dy)
        {
            Position = new Vector2(Position.x + dx, Position.y + dy);
        }

        public override void AddToBounds(double[] box)
        {
            double[] c = Corners();
            for (int i = 0; i < 4; i++)
                Extend(box, c[2 * i], c[2 * i + 1]);
        }

        public override object Clone()
        {
            var copy = (V2DText)base.Clone();
            copy.Position = new Vector2(Position.x, Position.y);
            return copy;
        }
    }

    /// <summary>An axis-parallel box of 2D objects (view coordinates); empty until it holds points.</summary>
    [Serializable]
    public class V2DBoundingBox : BBox2
    {
        public V2DBoundingBox()
        {
        }

        public V2DBoundingBox(Vector2 min, Vector2 max) : base(min, max)
        {
        }
    }

    /// <summary>A list of 2D objects.</summary>
    [Serializable]
    public class V2DObjectCollList : IEnumerable<V2DObject>
    {
        private readonly List<V2DObject> items = new List<V2DObject>();

        public V2DObjectCollList()
        {
        }

        /// <summary>A new list holding the same objects.</summary>
        public V2DObjectCollList(V2DObjectCollList source)
        {
            if (source != null)
                items.AddRange(source.items);
        }

        public int Count => items.Count;

        public V2DObject this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        public void Add(V2DObject v2dObject)
        {
            if (v2dObject != null)
                items.Add(v2dObject);
        }

        public void AddRange(IEnumerable<V2DObject> objects)
        {
            if (objects != null)
                items.AddRange(objects.Where(o => o != null).ToList());
        }

        public bool Remove(V2DObject v2dObject) => items.Remove(v2dObject);

        public void Clear() => items.Clear();

        /// <summary>An empty list of the same kind.</summary>
        protected virtual V2DObjectCollList CreateEmpty() => new V2DObjectCollList();

        /// <summary>A deep copy: a list of the same kind with copies of all objects.</summary>
        public V2DObjectCollList Copy()
        {
            V2DObjectCollList copy = CreateEmpty();
            foreach (V2DObject v2dObject in items)
                copy.Add((V2DObject)v2dObject.Clone());
            return copy;
        }

        public virtual object Clone() => Copy();

        public void Transform(Matrix4 matrix)
        {
            foreach (V2DObject v2dObject in items)
                v2dObject.Transform(matrix);
        }

        public void Translate(double dx, double dy)
        {
            foreach (V2DObject v2dObject in items)
                v2dObject.Translate(dx, dy);
        }

        public void Translate(Vector2 offset) => Translate(offset.x, offset.y);

        /// <summary>The box around all objects (empty for an empty list).</summary>
        public V2DBoundingBox GetBoundingBox()
        {
            var box = new[] { double.MaxValue, double.MaxValue, double.MinValue, double.MinValue };
            foreach (V2DObject v2dObject in items)
                v2dObject.AddToBounds(box);
            if (box[0] > box[2])
                return new V2DBoundingBox();
            return new V2DBoundingBox(new Vector2(box[0], box[1]), new Vector2(box[2], box[3]));
        }

        /// <summary>The area (view coordinates) the objects cover when drawn in the view map, including line widths.</summary>
        public V2DBoundingBox GetDrawingRect(ViewMan2D viewMan, ViewMap2D viewMap)
        {
            V2DBoundingBox box = GetBoundingBox();
            if (viewMap == null || box.IsEmpty)
                return box;
            double margin = 1.0 / viewMap.PixelsPerUnit;
            return new V2DBoundingBox(new Vector2(box.min.x - margin, box.min.y - margin), new Vector2(box.max.x + margin, box.max.y + margin));
        }

        /// <summary>Makes the object the owner of all 2D objects (after loading, when owners are not stored).</summary>
        public void PromoteOwner(BaseObject owner)
        {
            foreach (V2DObject v2dObject in items)
            {
                v2dObject.Owner = owner;
                (v2dObject as IV2DObjectContainer)?.V2DObjects?.PromoteOwner(owner);
            }
        }

        public IEnumerator<V2DObject> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

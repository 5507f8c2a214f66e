// Part of the stand-in CAD host: stands in for the host's line segments (Line2, Line3), their lists, intersections and Rect3.
#if BRIVELIN
namespace Brivelin.CyMath
#else
namespace Cad.CyMath
#endif
{
    /// <summary>Result of intersecting two segments; both points are null if they do not meet.</summary>
    [Serializable]
    public class LineIntersection
    {
        public Vector2 Intersection2 { get; }
        public Vector3 Intersection3 { get; }

        public LineIntersection(Vector3 point)
        {
            Intersection3 = point;
            Intersection2 = point == null ? null : new Vector2(point);
        }
    }

    /// <summary>A 2D segment from p1 to p2.</summary>
    [Serializable]
    public class Line2
    {
        public Vector2 p1, p2;

        public Line2(Vector2 p1, Vector2 p2) { this.p1 = new Vector2(p1); this.p2 = new Vector2(p2); }

        /// <summary>The segment moved sideways by <paramref name="distance"/>: positive to the right of p1 -> p2, negative to the left.</summary>
        public Line2 CreateParallel(double distance)
        {
            Vector2 offset = (p2 - p1).Normalized().PerpendicularedRight() * distance;
            return new Line2(p1 + offset, p2 + offset);
        }

        /// <summary>Lengthens the segment by lengths[0] before p1 and lengths[1] (default: lengths[0]) beyond p2.</summary>
        public void Extend(params double[] lengths)
        {
            if (lengths == null || lengths.Length == 0) return;
            Vector2 dir = (p2 - p1).Normalized();
            double atEnd = lengths.Length > 1 ? lengths[1] : lengths[0];
            p1 = p1 - dir * lengths[0];
            p2 = p2 + dir * atEnd;
        }

        /// <summary>Where the two segments cross (end points included); no point if they miss or are parallel.</summary>
        public LineIntersection Intersection(Line2 other)
        {
            Vector2 d1 = p2 - p1, d2 = other.p2 - other.p1, w = other.p1 - p1;
            double denom = d1.x * d2.y - d1.y * d2.x;
            if (Math.Abs(denom) <= 1e-12 * d1.Length * d2.Length || denom == 0) return new LineIntersection(null);
            double t = (w.x * d2.y - w.y * d2.x) / denom, u = (w.x * d1.y - w.y * d1.x) / denom;
            const double tol = 1e-9;
            if (t < -tol || t > 1 + tol || u < -tol || u > 1 + tol) return new LineIntersection(null);
            return new LineIntersection(new Vector3(p1 + d1 * t));
        }
    }

    /// <summary>A 3D segment from p1 to p2.</summary>
    [Serializable]
    public class Line3 : IGeo3D
    {
        public Vector3 p1, p2;

        public Line3(Vector3 p1, Vector3 p2) { this.p1 = new Vector3(p1); this.p2 = new Vector3(p2); }
        public Line3(Line3 source) : this(source.p1, source.p2) { }

        private Vector3 Direction => (p2 - p1).Normalized();

        /// <summary>Unit vector in <paramref name="plane"/> to the left of p1 -> p2 seen from the plane normal.</summary>
        private Vector3 LeftIn(Plane plane) => plane.Normal.CrossProduct(Direction).Normalized();

        /// <summary>
        /// Signed distance of <paramref name="point"/> from the line, measured in <paramref name="plane"/>:
        /// positive on the left of p1 -> p2 seen from the plane normal. A plane without normal gives the plain distance.
        /// </summary>
        public double GetDistanceTo(Vector3 point, Plane plane)
        {
            Vector3 left = LeftIn(plane);
            if (left.Length < 0.5) return (point - PerpendicularPoint(point)).Length;
            return (point - p1).DotProduct(left);
        }

        /// <summary>The line moved by <paramref name="distance"/> within <paramref name="plane"/>: positive to the right, so CreateParallel(-GetDistanceTo(p)) passes through p.</summary>
        public Line3 CreateParallel(double distance, Plane plane)
        {
            Vector3 offset = LeftIn(plane) * -distance;
            return new Line3(p1 + offset, p2 + offset);
        }

        /// <summary>Lengthens the segment by lengths[0] before p1 and lengths[1] (default: lengths[0]) beyond p2.</summary>
        public void Extend(params double[] lengths)
        {
            if (lengths == null || lengths.Length == 0) return;
            Vector3 dir = Direction;
            double atEnd = lengths.Length > 1 ? lengths[1] : lengths[0];
            p1 = p1 - dir * lengths[0];
            p2 = p2 + dir * atEnd;
        }

        /// <summary>Foot of the perpendicular from <paramref name="point"/> onto the (unbounded) line.</summary>
        public Vector3 PerpendicularPoint(Vector3 point)
        {
            Vector3 d = p2 - p1;
            double len2 = d.LengthSquared;
            return len2 == 0 ? new Vector3(p1) : p1 + d * ((point - p1).DotProduct(d) / len2);
        }

        /// <summary>Where the two segments meet (end points included); no point if they miss, are skew or parallel.</summary>
        public LineIntersection Intersection(Line3 other)
        {
            Vector3 d1 = p2 - p1, d2 = other.p2 - other.p1, w = p1 - other.p1;
            double a = d1.DotProduct(d1), b = d1.DotProduct(d2), c = d2.DotProduct(d2), d = d1.DotProduct(w), e = d2.DotProduct(w);
            double denom = a * c - b * b;
            if (denom <= 1e-12 * a * c || denom == 0) return new LineIntersection(null);
            double t = (b * e - c * d) / denom, u = (a * e - b * d) / denom;
            const double tol = 1e-9;
            Vector3 p = p1 + d1 * t, q = other.p1 + d2 * u;
            if (t < -tol || t > 1 + tol || u < -tol || u > 1 + tol || !p.NearEqual(q)) return new LineIntersection(null);
            return new LineIntersection(p.MidPoint(q));
        }
    }

    [Serializable]
    public class Line2List : List<Line2>
    {
        public Line2List() { }
        public Line2List(IEnumerable<Line2> lines) : base(lines) { }
    }

    /// <summary>
    /// A rectangle in space: corner 0 = origin, 1 = origin + sideX, 2 = origin + sideX + sideY, 3 = origin + sideY.
    /// </summary>
    [Serializable]
    public class Rect3 : IGeo3D
    {
        public Vector3 origin, sideX, sideY;

        public Rect3(Vector3 origin, Vector3 sideX, Vector3 sideY)
        {
            this.origin = new Vector3(origin); this.sideX = new Vector3(sideX); this.sideY = new Vector3(sideY);
        }
        public Rect3(Rect3 source) : this(source.origin, source.sideX, source.sideY) { }

        private static readonly int[,] cornerST = { { 0, 0 }, { 1, 0 }, { 1, 1 }, { 0, 1 } };

        public Vector3 GetCorner(int index) => origin + sideX * cornerST[index, 0] + sideY * cornerST[index, 1];

        /// <summary>
        /// Drags corner <paramref name="hookIndex"/> (0..3) to <paramref name="point"/> (projected onto the rectangle's
        /// directions) while the opposite corner stays; with <paramref name="keepAspect"/> both sides scale by the larger factor.
        /// </summary>
        public void StretchAtHook(int hookIndex, Vector3 point, bool keepAspect)
        {
            int i = ((hookIndex % 4) + 4) % 4;
            Vector3 opposite = GetCorner((i + 2) % 4), ux = sideX.Normalized(), uy = sideY.Normalized();
            double a = (point - opposite).DotProduct(ux), b = (point - opposite).DotProduct(uy);
            if (keepAspect)
            {
                double a0 = (GetCorner(i) - opposite).DotProduct(ux), b0 = (GetCorner(i) - opposite).DotProduct(uy);
                if (!a0.NearZero() && !b0.NearZero())
                {
                    double f = Math.Max(Math.Abs(a / a0), Math.Abs(b / b0));
                    a = a0 * f; b = b0 * f;
                }
            }
            int s = cornerST[i, 0], t = cornerST[i, 1];
            sideX = ux * ((2 * s - 1) * a);
            sideY = uy * ((2 * t - 1) * b);
            origin = opposite - sideX * (1 - s) - sideY * (1 - t);
        }

        /// <summary>The closed outline through the corners 0..3.</summary>
        public Poly3 CreatePolygon()
        {
            var poly = new Poly3 { Closed = true };
            for (int i = 0; i < 4; i++) poly.Points.Add(GetCorner(i));
            return poly;
        }
    }
}

// Part of the stand-in CAD host: stands in for the host's polygons (Poly2 in the plane, Poly3 in space).
#if BRIVELIN
namespace Brivelin.CyMath
#else
namespace Cad.CyMath
#endif
{
    /// <summary>A 2D polygon (open or closed).</summary>
    [Serializable]
    public class Poly2
    {
        public Vector2List Points { get; } = new Vector2List();
        public bool Closed { get; set; }
        public Vector2 this[int index] { get => Points[index]; set => Points[index] = value; }

        public Poly2() { }

        /// <summary>Projects <paramref name="poly"/> along z onto the XY plane (every AxisType value does this).</summary>
        public Poly2(Poly3 poly, AxisType axis)
        {
            foreach (Vector3 p in poly.Points) Points.Add(new Vector2(p));
            Closed = poly.Closed;
        }

        public void Translate(Vector2 v) { foreach (Vector2 p in Points) { p.x += v.x; p.y += v.y; } }

        /// <summary>Centre of the bounding box.</summary>
        public Vector2 GetCenter()
        {
            var box = new BBox2();
            foreach (Vector2 p in Points) box.Add(p);
            return box.GetCenter();
        }

        /// <summary>Moves every edge outwards by <paramref name="distance"/> (inwards if negative), keeping sharp corners.</summary>
        public void Inflate(double distance)
        {
            double area = 0;
            for (int i = 0; i < Points.Count; i++)
            {
                Vector2 a = Points[i], b = Points[(i + 1) % Points.Count];
                area += a.x * b.y - b.x * a.y;
            }
            var pts3 = Points.Select(p => new Vector3(p)).ToList();
            // Right of each edge is outside for a counter-clockwise polygon seen from +z.
            var moved = Poly3.OffsetEdges(pts3, true, area >= 0 ? Vector3.unitZ : Vector3.negativeUnitZ, distance);
            for (int i = 0; i < Points.Count; i++) { Points[i].x = moved[i].x; Points[i].y = moved[i].y; }
        }

        /// <summary>The edges in point order (including the closing edge of a closed polygon).</summary>
        public Line2List GetEdges()
        {
            var edges = new Line2List();
            int n = Points.Count, count = Closed ? n : n - 1;
            for (int i = 0; i < count && n > 1; i++)
                edges.Add(new Line2(new Vector2(Points[i]), new Vector2(Points[(i + 1) % n])));
            return edges;
        }

        /// <summary>Closed counter-clockwise convex hull of all end points of <paramref name="lines"/>.</summary>
        public static Poly2 ConvexHull(Line2List lines)
        {
            var pts = lines.SelectMany(l => new[] { l.p1, l.p2 }).OrderBy(p => p.x).ThenBy(p => p.y).ToList();
            var result = new Poly2 { Closed = true };
            double Cross(Vector2 o, Vector2 a, Vector2 b) => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
            var hull = new List<Vector2>();
            for (int pass = 0; pass < 2 && pts.Count > 1; pass++)
            {
                int start = hull.Count;
                foreach (Vector2 p in pts)
                {
                    while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 0) hull.RemoveAt(hull.Count - 1);
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
                pts.Reverse();
            }
            if (pts.Count == 1) hull.Add(pts[0]);
            foreach (Vector2 p in hull) result.Points.Add(new Vector2(p));
            return result;
        }
    }

    /// <summary>A 3D polygon (open or closed).</summary>
    [Serializable]
    public class Poly3 : IGeo3D, ICloneable
    {
        public Vector3List Points { get; } = new Vector3List();
        public bool Closed { get; set; }
        public int PointCount => Points.Count;

        public Poly3() { }
        public Poly3(Poly3 source) { CopyValuesFrom(source); }
        /// <summary>The 2D polygon at z = 0.</summary>
        public Poly3(Poly2 source)
        {
            foreach (Vector2 p in source.Points) Points.Add(new Vector3(p));
            Closed = source.Closed;
        }

        public object Clone() => new Poly3(this);

        /// <summary>Makes this a deep copy of <paramref name="source"/>.</summary>
        public void CopyValuesFrom(Poly3 source)
        {
            var copies = source.Points.Select(p => new Vector3(p)).ToList();
            Points.Clear();
            Points.AddRange(copies);
            Closed = source.Closed;
        }

        public void Translate(Vector3 v) { foreach (Vector3 p in Points) { p.x += v.x; p.y += v.y; p.z += v.z; } }

        /// <summary>Rotates by <paramref name="angle"/> radians about the line through <paramref name="center"/> along <paramref name="axis"/>.</summary>
        public void Rotate(Vector3 center, Vector3 axis, double angle) => Transform(Matrix4.Rotation(center, axis, angle));

        /// <summary>Scales the coordinates about the world origin.</summary>
        public void Scale(double x, double y, double z) { foreach (Vector3 p in Points) { p.x *= x; p.y *= y; p.z *= z; } }

        public void Transform(Matrix4 matrix)
        {
            for (int i = 0; i < Points.Count; i++) Points[i] = matrix.TransformPoint(Points[i]);
        }

        public BBox3 GetBBox()
        {
            var box = new BBox3();
            foreach (Vector3 p in Points) box.Add(p);
            return box;
        }

        /// <summary>Centre of the bounding box.</summary>
        public Vector3 GetCenter() => GetBBox().GetCenter();

        /// <summary>
        /// Plane through the first point; the normal follows the point order (Newell), so a
        /// counter-clockwise polygon in the XY plane gets +z. Degenerate polygons get +z.
        /// </summary>
        public Plane GetPolygonPlane()
        {
            var n = new Vector3();
            for (int i = 0; i < Points.Count; i++)
            {
                Vector3 a = Points[i], b = Points[(i + 1) % Points.Count];
                n.x += (a.y - b.y) * (a.z + b.z);
                n.y += (a.z - b.z) * (a.x + b.x);
                n.z += (a.x - b.x) * (a.y + b.y);
            }
            if (n.Length < DoubleExtensions.Epsilon) n = Vector3.unitZ;
            return new Plane(Points.Count > 0 ? Points[0] : new Vector3(), n);
        }

        /// <summary>Extent along the polygon plane's horizontal axis (x for a polygon lying in the XY plane).</summary>
        public double FlatWidth => FlatExtent(true);
        /// <summary>Extent along the polygon plane's other axis (y for a polygon lying in the XY plane, else upwards).</summary>
        public double FlatHeight => FlatExtent(false);

        private double FlatExtent(bool horizontal)
        {
            if (Points.Count == 0) return 0;
            Vector3 n = GetPolygonPlane().Normal, h, v;
            if (Math.Abs(n.z).NearEqual(1)) { h = Vector3.unitX; v = Vector3.unitY; }
            else { h = Vector3.unitZ.CrossProduct(n).Normalized(); v = n.CrossProduct(h).Normalized(); }
            Vector3 axis = horizontal ? h : v;
            var d = Points.Select(p => p.DotProduct(axis)).ToList();
            return d.Max() - d.Min();
        }

        /// <summary>
        /// Moves every edge by <paramref name="distance"/> within <paramref name="plane"/>, to the right of its
        /// direction seen from the plane normal (outwards for a polygon whose own plane is <paramref name="plane"/>),
        /// and puts each point where its two moved edges meet.
        /// </summary>
        public void MoveEdgesParallel(double distance, Plane plane)
        {
            var moved = OffsetEdges(Points, Closed, plane.Normal, distance);
            for (int i = 0; i < Points.Count; i++) Points[i] = moved[i];
        }

        /// <summary>Offsets the edges of a point chain by <paramref name="distance"/> along edge x normal, with mitred corners.</summary>
        internal static List<Vector3> OffsetEdges(IList<Vector3> pts, bool closed, Vector3 normal, double distance)
        {
            int n = pts.Count;
            var right = new Vector3[n];
            for (int i = 0; i < n && n > 1; i++)
                if (closed || i < n - 1)
                {
                    Vector3 r = (pts[(i + 1) % n] - pts[i]).CrossProduct(normal).Normalized();
                    right[i] = r.Length > 0.5 ? r : null;
                }
            var result = new List<Vector3>(n);
            for (int i = 0; i < n; i++)
            {
                Vector3 rIn = closed || i > 0 ? right[(i - 1 + n) % n] : null, rOut = right[i];
                Vector3 shift;
                if (rIn != null && rOut != null && 1 + rIn.DotProduct(rOut) > 1e-9)
                    shift = (rIn + rOut) * (distance / (1 + rIn.DotProduct(rOut)));
                else
                    shift = (rOut ?? rIn ?? new Vector3()) * distance;
                result.Add(pts[i] + shift);
            }
            return result;
        }
    }
}

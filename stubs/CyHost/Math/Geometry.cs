// Part of the stand-in CAD host: stands in for the host's Plane, IGeo3D, AxisType and bounding boxes (BBox2, BBox3).
#if BRIVELIN
namespace Brivelin.CyMath
#else
namespace Cad.CyMath
#endif
{
    /// <summary>Marks 3D geometry (Poly3, Line3, Rect3) handed around by hooks and reshaping.</summary>
    public interface IGeo3D { }

    /// <summary>Projection direction when a Poly3 becomes a Poly2. All members project along z onto the XY plane.</summary>
    public enum AxisType { XA, Z, UnitZ }

    /// <summary>An oriented plane: a point on it and a unit normal.</summary>
    [Serializable]
    public class Plane
    {
        public Vector3 Origin { get; set; }
        public Vector3 Normal { get; set; }

        public Plane(Vector3 origin, Vector3 normal)
        {
            Origin = new Vector3(origin);
            Normal = normal.Normalized();
        }

        /// <summary>Plane through three points; the normal is (p2 - p1) x (p3 - p1), zero if they are collinear.</summary>
        public Plane(Vector3 p1, Vector3 p2, Vector3 p3) : this(p1, (p2 - p1).CrossProduct(p3 - p1)) { }

        /// <summary>Signed distance of <paramref name="p"/> from the plane, positive on the normal's side.</summary>
        public double DistanceTo(Vector3 p) => (p - Origin).DotProduct(Normal);

        /// <summary>Orthogonal projection of <paramref name="p"/> onto the plane.</summary>
        public Vector3 Project(Vector3 p) => p - Normal * DistanceTo(p);
    }

    /// <summary>Axis-aligned 2D box; a new box is empty until points are added.</summary>
    [Serializable]
    public class BBox2
    {
        public Vector2 min = new Vector2(double.MaxValue, double.MaxValue);
        public Vector2 max = new Vector2(double.MinValue, double.MinValue);

        public BBox2() { }
        public BBox2(Vector2 min, Vector2 max) { this.min = new Vector2(min); this.max = new Vector2(max); }

        public bool IsEmpty => min.x > max.x || min.y > max.y;
        public double Width => IsEmpty ? 0 : max.x - min.x;
        public double Height => IsEmpty ? 0 : max.y - min.y;

        public void Add(Vector2 p)
        {
            min.x = Math.Min(min.x, p.x); min.y = Math.Min(min.y, p.y);
            max.x = Math.Max(max.x, p.x); max.y = Math.Max(max.y, p.y);
        }

        public Vector2 GetCenter() => IsEmpty ? new Vector2() : new Vector2((min.x + max.x) / 2, (min.y + max.y) / 2);

        /// <summary>The box outline, counter-clockwise from min, closed.</summary>
        public Poly2 CreatePolygon()
        {
            var p = new Poly2 { Closed = true };
            if (IsEmpty) return p;
            p.Points.Add(new Vector2(min.x, min.y));
            p.Points.Add(new Vector2(max.x, min.y));
            p.Points.Add(new Vector2(max.x, max.y));
            p.Points.Add(new Vector2(min.x, max.y));
            return p;
        }
    }

    /// <summary>Axis-aligned 3D box: Width along x, Depth along y, Height along z.</summary>
    [Serializable]
    public class BBox3
    {
        public Vector3 min = new Vector3(double.MaxValue, double.MaxValue, double.MaxValue);
        public Vector3 max = new Vector3(double.MinValue, double.MinValue, double.MinValue);

        public bool IsEmpty => min.x > max.x || min.y > max.y || min.z > max.z;
        public double Width => IsEmpty ? 0 : max.x - min.x;
        public double Depth => IsEmpty ? 0 : max.y - min.y;

        public void Add(Vector3 p)
        {
            min.x = Math.Min(min.x, p.x); min.y = Math.Min(min.y, p.y); min.z = Math.Min(min.z, p.z);
            max.x = Math.Max(max.x, p.x); max.y = Math.Max(max.y, p.y); max.z = Math.Max(max.z, p.z);
        }

        public Vector3 GetCenter() => IsEmpty ? new Vector3() : min.MidPoint(max);
    }
}

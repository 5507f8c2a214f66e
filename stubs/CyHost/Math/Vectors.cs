// Part of the stand-in CAD host: stands in for the host's vector types (Vector2, Vector3 and their lists).
#if BRIVELIN
namespace Brivelin.CyMath
#else
namespace Cad.CyMath
#endif
{
    /// <summary>A mutable 2D point or direction.</summary>
    [Serializable]
    public class Vector2
    {
        public double x, y;

        public Vector2() { }
        public Vector2(double x, double y) { this.x = x; this.y = y; }
        public Vector2(Vector2 v) { x = v.x; y = v.y; }
        /// <summary>Drops the z coordinate.</summary>
        public Vector2(Vector3 v) { x = v.x; y = v.y; }

        public double Length => Math.Sqrt(x * x + y * y);

        /// <summary>Unit vector in the same direction; a zero vector stays zero.</summary>
        public Vector2 Normalized()
        {
            double l = Length;
            return l < DoubleExtensions.Epsilon ? new Vector2() : new Vector2(x / l, y / l);
        }

        /// <summary>Unit direction from <paramref name="from"/> to this point.</summary>
        public Vector2 SubtractNormalized(Vector2 from) => (this - from).Normalized();
        /// <summary>Turned 90 degrees counter-clockwise (to the left).</summary>
        public Vector2 Perpendiculared() => new Vector2(-y, x);
        /// <summary>Turned 90 degrees clockwise (to the right).</summary>
        public Vector2 PerpendicularedRight() => new Vector2(y, -x);
        /// <summary>This point moved by <paramref name="distance"/> along <paramref name="direction"/>.</summary>
        public Vector2 AddedToPoint(double distance, Vector2 direction) => new Vector2(x + distance * direction.x, y + distance * direction.y);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, double f) => new Vector2(a.x * f, a.y * f);
    }

    /// <summary>A mutable 3D point or direction.</summary>
    [Serializable]
    public class Vector3
    {
        public double x, y, z;

        public Vector3() { }
        public Vector3(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        /// <summary>z = 0.</summary>
        public Vector3(Vector2 v) { x = v.x; y = v.y; }
        public Vector3(Vector3 v) { x = v.x; y = v.y; z = v.z; }

        public static Vector3 zeroVector => new Vector3();
        public static Vector3 unitX => new Vector3(1, 0, 0);
        public static Vector3 unitY => new Vector3(0, 1, 0);
        public static Vector3 unitZ => new Vector3(0, 0, 1);
        public static Vector3 negativeUnitZ => new Vector3(0, 0, -1);

        public double LengthSquared => x * x + y * y + z * z;
        public double Length => Math.Sqrt(LengthSquared);
        /// <summary>Direction angle in the XY plane, radians counter-clockwise from the x axis (Math.Atan2(y, x)).</summary>
        public double Angle => Math.Atan2(y, x);

        /// <summary>Unit vector in the same direction; a zero vector stays zero.</summary>
        public Vector3 Normalized()
        {
            double l = Length;
            return l < DoubleExtensions.Epsilon ? new Vector3() : new Vector3(x / l, y / l, z / l);
        }
        public Vector3 Inverted() => new Vector3(-x, -y, -z);
        public double DotProduct(Vector3 v) => x * v.x + y * v.y + z * v.z;
        public Vector3 CrossProduct(Vector3 v) => new Vector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);
        public Vector3 MidPoint(Vector3 v) => new Vector3((x + v.x) / 2, (y + v.y) / 2, (z + v.z) / 2);
        public bool NearEqual(Vector3 v) => v != null && x.NearEqual(v.x) && y.NearEqual(v.y) && z.NearEqual(v.z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => a.Inverted();
        public static Vector3 operator *(Vector3 a, double f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    /// <summary>List of 2D points.</summary>
    [Serializable]
    public class Vector2List : List<Vector2>
    {
        public Vector2List() { }
    }

    /// <summary>List of 3D points; <see cref="IndexOf"/> compares by value.</summary>
    [Serializable]
    public class Vector3List : List<Vector3>
    {
        public Vector3List() { }

        /// <summary>Index of the first point equal (NearEqual) to <paramref name="v"/>, or -1.</summary>
        public new int IndexOf(Vector3 v) => FindIndex(p => p == v || (p != null && p.NearEqual(v)));
    }
}

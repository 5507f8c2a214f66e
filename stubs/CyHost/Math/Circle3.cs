// Part of the stand-in CAD host: stands in for the host's circle in space (Circle3).
#if BRIVELIN
namespace Brivelin.CyMath.Geo3D
#else
namespace Cad.CyMath.Geo3D
#endif
{
    /// <summary>A circle around a centre, in the plane with the given normal.</summary>
    [Serializable]
    public class Circle3
    {
        /// <summary>Number of points of <see cref="Discretize"/>.</summary>
        public const int Segments = 36;

        public Vector3 Center { get; set; }
        public double Radius { get; set; }
        public Vector3 Normal { get; set; }

        public Circle3(Vector3 center, double radius, Vector3 normal)
        {
            Center = new Vector3(center); Radius = radius; Normal = normal.Normalized();
        }

        /// <summary>Closed polygon of <see cref="Segments"/> points on the circle, counter-clockwise seen from the normal, starting on the +x side for normal +z.</summary>
        public Poly3 Discretize()
        {
            Vector3 n = Normal.Length < 0.5 ? Vector3.unitZ : Normal;
            Vector3 u = Vector3.unitY.CrossProduct(n).Normalized();
            if (u.Length < 0.5) u = n.CrossProduct(Vector3.unitX).Normalized();
            Vector3 v = n.CrossProduct(u);
            var poly = new Poly3 { Closed = true };
            for (int i = 0; i < Segments; i++)
            {
                double a = 2 * Math.PI * i / Segments;
                poly.Points.Add(Center + u * (Radius * Math.Cos(a)) + v * (Radius * Math.Sin(a)));
            }
            return poly;
        }
    }
}

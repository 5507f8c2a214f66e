// Part of the stand-in CAD host: stands in for the host's 4x4 transformation matrix (Matrix4).
#if BRIVELIN
namespace Brivelin.CyMath
#else
namespace Cad.CyMath
#endif
{
    /// <summary>
    /// Affine 4x4 matrix for column vectors: p' = M * p, translation in the last column.
    /// <c>a * b</c> applies b first, then a. Angles are radians.
    /// </summary>
    [Serializable]
    public class Matrix4
    {
        private readonly double[] m = new double[16];

        /// <summary>The identity.</summary>
        public Matrix4() { m[0] = m[5] = m[10] = m[15] = 1; }
        public Matrix4(Matrix4 source) { Array.Copy(source.m, m, 16); }

        public static Matrix4 identityMatrix => new Matrix4();

        public double this[int row, int col] { get => m[row * 4 + col]; set => m[row * 4 + col] = value; }

        /// <summary>This matrix itself (the host exposes transformations through this member).</summary>
        public Matrix4 Matrix => this;

        /// <summary>The translation part: where the local origin lies.</summary>
        public Vector3 Origin
        {
            get => new Vector3(m[3], m[7], m[11]);
            set { m[3] = value.x; m[7] = value.y; m[11] = value.z; }
        }

        public static Matrix4 Scaling(double x, double y, double z)
        {
            var r = new Matrix4();
            r[0, 0] = x; r[1, 1] = y; r[2, 2] = z;
            return r;
        }

        public static Matrix4 Translation(Vector3 v)
        {
            var r = new Matrix4();
            r.Origin = v;
            return r;
        }

        /// <summary>Rotation by <paramref name="angle"/> radians (right-hand rule) about the line through <paramref name="center"/> along <paramref name="axis"/>.</summary>
        public static Matrix4 Rotation(Vector3 center, Vector3 axis, double angle)
        {
            Vector3 a = axis.Normalized();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            var r = new Matrix4();
            r[0, 0] = t * a.x * a.x + c; r[0, 1] = t * a.x * a.y - s * a.z; r[0, 2] = t * a.x * a.z + s * a.y;
            r[1, 0] = t * a.x * a.y + s * a.z; r[1, 1] = t * a.y * a.y + c; r[1, 2] = t * a.y * a.z - s * a.x;
            r[2, 0] = t * a.x * a.z - s * a.y; r[2, 1] = t * a.y * a.z + s * a.x; r[2, 2] = t * a.z * a.z + c;
            return Translation(center) * r * Translation(-center);
        }

        /// <summary>Makes this the reflection in the plane through <paramref name="center"/> whose normal is <paramref name="axis"/>.</summary>
        public void InitMirrored(Vector3 center, Vector3 axis)
        {
            Vector3 n = axis.Normalized();
            var r = new Matrix4();
            double[] v = { n.x, n.y, n.z };
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[i, j] = (i == j ? 1 : 0) - 2 * v[i] * v[j];
            Array.Copy((Translation(center) * r * Translation(-center)).m, m, 16);
        }

        /// <summary>Moves the origin by <paramref name="v"/>.</summary>
        public void Move(Vector3 v) { m[3] += v.x; m[7] += v.y; m[11] += v.z; }
        public void MoveTo(Vector3 p) => Origin = p;
        /// <summary>Sets the origin's x and y; z stays.</summary>
        public void MoveTo(Vector2 p) => MoveTo(p.x, p.y);
        public void MoveTo(double x, double y) { m[3] = x; m[7] = y; }

        /// <summary>Scales the local axes (the origin stays where it is).</summary>
        public void Scale(double x, double y, double z = 1)
        {
            for (int row = 0; row < 3; row++) { m[row * 4] *= x; m[row * 4 + 1] *= y; m[row * 4 + 2] *= z; }
        }

        /// <summary>Applies <paramref name="t"/> after this matrix: this = t * this.</summary>
        public void Transform(Matrix4 t) => Array.Copy((t * this).m, m, 16);

        public Vector3 TransformPoint(Vector3 p) => new Vector3(
            m[0] * p.x + m[1] * p.y + m[2] * p.z + m[3],
            m[4] * p.x + m[5] * p.y + m[6] * p.z + m[7],
            m[8] * p.x + m[9] * p.y + m[10] * p.z + m[11]);

        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            var r = new Matrix4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a.m[i * 4 + k] * b.m[k * 4 + j];
                    r.m[i * 4 + j] = s;
                }
            return r;
        }
    }
}

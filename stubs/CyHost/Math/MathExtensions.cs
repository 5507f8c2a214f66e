// Part of the stand-in CAD host: stands in for the host's extension methods on double (NearZero, NearEqual, Abs).
#if BRIVELIN
namespace Brivelin.CyMath
#else
namespace Cad.CyMath
#endif
{
    /// <summary>Tolerant comparisons on doubles, as used all over the math types.</summary>
    public static class DoubleExtensions
    {
        /// <summary>Absolute tolerance of all "near" comparisons of the stand-in.</summary>
        public const double Epsilon = 1e-6;

        public static bool NearZero(this double value) => Math.Abs(value) < Epsilon;
        public static bool NearEqual(this double value, double other) => Math.Abs(value - other) < Epsilon;
        public static double Abs(this double value) => Math.Abs(value);
    }
}

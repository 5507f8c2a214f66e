// Part of the stand-in CAD host: stands in for the host's static helpers Util and FlagSet and the named WorkingPlane.
#if BRIVELIN
using AxisTypeEnum = Brivelin.CyMath.AxisType;
namespace Brivelin.CyCore
#else
using AxisTypeEnum = Cad.CyMath.AxisType;
namespace Cad.CyCore
#endif
{
    /// <summary>Small numeric helpers.</summary>
    public static class Util
    {
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static bool NearZero(double value) => value.NearZero();
        public static bool NearEqual(double a, double b) => a.NearEqual(b);

        /// <summary>The plug-in also writes <c>Util.AxisType.Z</c>; these are the values of the enum <c>AxisType</c>.</summary>
        public static class AxisType
        {
            public const AxisTypeEnum Z = AxisTypeEnum.Z;
        }
    }

    /// <summary>Flag tests on [Flags] enums.</summary>
    public static class FlagSet
    {
        /// <summary>True if any bit of <paramref name="mask"/> is set in <paramref name="value"/>.</summary>
        public static bool AnyFlagsSet<T>(this T value, T mask) where T : struct, Enum => (Bits(value) & Bits(mask)) != 0;

        private static ulong Bits<T>(T value) where T : struct, Enum
        {
            var c = (IConvertible)value;
            return Type.GetTypeCode(typeof(T)) == TypeCode.UInt64 ? c.ToUInt64(null) : unchecked((ulong)c.ToInt64(null));
        }
    }

    /// <summary>A named plane to work in; the XY plane through the origin.</summary>
    [Serializable]
    public class WorkingPlane : Plane
    {
        public string Name { get; set; }

        public WorkingPlane(string name) : base(Vector3.zeroVector, Vector3.unitZ) { Name = name; }
    }
}

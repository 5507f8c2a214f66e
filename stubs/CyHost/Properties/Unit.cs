// Part of the stand-in CAD host: stands in for Unit, the length unit that formats values for the status bar.
using System.Globalization;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>A length unit: formats a length given in metres (world units) in German notation.</summary>
    public class Unit
    {
        private static readonly CultureInfo German = CultureInfo.GetCultureInfo("de-DE");

        /// <summary>Metres, with three decimals.</summary>
        public Unit() : this("m", 1.0, 3)
        {
        }

        public Unit(string symbol, double unitsPerMetre, int decimals)
        {
            Symbol = symbol;
            UnitsPerMetre = unitsPerMetre;
            Decimals = decimals;
        }

        public string Symbol { get; }

        public double UnitsPerMetre { get; }

        public int Decimals { get; }

        /// <summary>The length <paramref name="value"/> (metres) in this unit, with the unit symbol.</summary>
        public string FormatValue(double value)
        {
            return FormatValue(value, true);
        }

        /// <summary>The length <paramref name="value"/> (metres) in this unit, e.g. "1,250 m" or "1,250".</summary>
        public string FormatValue(double value, bool showUnit)
        {
            string number = (value * UnitsPerMetre).ToString("F" + Decimals, German);
            return showUnit ? number + " " + Symbol : number;
        }
    }
}

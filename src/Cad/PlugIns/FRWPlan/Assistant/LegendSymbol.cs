/*
 * Carries one legend entry as a mutable record whose properties callers set directly.
 */
namespace Cad.PlugIns.FRWPlan.Assistant
{
    public class LegendSymbol
    {
        /// <summary>
        /// Assigns nothing, so SymbolChecked starts false and the two strings and the object list
        /// start null.
        /// </summary>
        public LegendSymbol()
        { }
        public bool SymbolChecked
        {
            get;
            set;
        }
        public string Symbol
        {
            get;
            set;
        }
        public string SymbolDescription
        {
            get;
            set;
        }
        public Cad.CyCore.V2D.V2DObjectList SymbolObjectList
        {
            get;
            set;
        }
    }
}

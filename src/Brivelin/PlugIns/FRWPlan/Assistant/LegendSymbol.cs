/*
 * Plain data holder pairing a symbol and its description with a checked flag and a V2DObjectList.
 */
using Brivelin.CyCore.V2D;

namespace Brivelin.PlugIns.FRWPlan.Assistant
{
	public class LegendSymbol
	{
		public bool SymbolChecked { get; set; }

		public string Symbol { get; set; }

		public string SymbolDescription { get; set; }

		public V2DObjectList SymbolObjectList { get; set; }
	}
}

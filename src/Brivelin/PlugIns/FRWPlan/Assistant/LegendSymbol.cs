using Brivelin.CyCore.V2D;
using System;

namespace Brivelin.PlugIns.FRWPlan.Assistant
{
	/// <summary>
	/// Pairs a legend symbol and its description with a check state and its drawing objects.
	/// </summary>
	public class LegendSymbol
	{
		public bool SymbolChecked { get; set; }

		public string Symbol { get; set; }

		public string SymbolDescription { get; set; }

		public V2DObjectList SymbolObjectList { get; set; }
	}
}
namespace NineRays.Decompiler
{
	internal class NotDecompile : Attribute
	{
	}
}
namespace Brivelin.PlugIns.FRWPlan.Export
{
	/// <summary>
	/// The default value of this enum is All, because All is its first member.
	/// </summary>
	public enum ItemListSearchOptions
	{
		All,
		Buildings,
		CurrentBuilding,
		CurrentStory,
		SelectedObjects,
		Terrain,
		User
	}
}

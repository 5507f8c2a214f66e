using System.Windows.Forms;
using Brivelin.CyCore;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.PlugIns.FRWPlan.View;

namespace Brivelin.PlugIns.FRWPlan.Tools
{
	/// <summary>
	/// Functionality for including of FEP-FEPLegend into a <see cref="CyCore.Document"></see>.
	/// </summary>
	public class ToolEmergencyLegends : ToolPlaceSymbol
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ToolEmergencyLegends"></see> type.
		/// </summary>
		/// <param name="obj">The <see cref="CyCore.BaseObject"></see> to be placed.</param>
		/// <param name="doc">The <see cref="CyCore.Document"></see> instance to modified with this Tool.</param>
		/// <param name="foil">The <see cref="CyCore.BFoil"></see> instance to be modified with this Tool.</param>
		/// <param name="undoText">The text of the <see cref="UndoAction"></see> performed by this Tool.</param>
		/// <param name="exclusiveMode">Value indicating whether the active <see cref="Brivelin.CyCore.Graphics2D.ViewMap"></see> is to be altered exclusively.</param>
		public ToolEmergencyLegends(BaseObject obj, Document doc, BFoil foil, string undoText, ExclusiveMode exclusiveMode) : base(obj, doc, foil, undoText, exclusiveMode) { }
		#region Methods

		/// <inheritdoc></inheritdoc>
		protected override Result TransferPoint(Vector3 point)
		{
			// A clone is inserted, so the dragged preview stays with the tool.
			BaseObject legend = (BaseObject)this.dragObject.Clone();

			// View updates are suspended during the move, rotate and insert, and the finally block
			// turns them back on even if insertion throws.
			bool disabledViewMans = this.document.DisableAllViewMans(legend.ViewManUpdateFlags);

			try
			{
				Vector3 move = point + this.ToggleOffset;

				// Moves shorter than 1e-5 in length, squared below 1e-10, are skipped as no
				// movement.
				if (move.LengthSquared > 1e-10)
					legend.Move(move, false);

				if (!angle.NearZero())
					legend.Rotate(legend.Transformation.Matrix.Origin, Vector3.unitZ, angle, false);

				// The insert is wrapped in one undo entry with the tool's undo text.
				document.DocUndoManager.OpenEntry(UndoManager.UndoType.Redo, undoText);

				// In top views the legend goes on the foil; in other views it is inserted only
				// into the current view.
				if (currentViewMap.ViewMan is ViewManTopView)
				{
					document.Insert(legend, foil, Document.UndoMode.AddAndShow);
				}
				else
				{
					document.InsertExclusively(legend, currentViewMap, Document.UndoMode.AddAndShow);
				}

				document.DocUndoManager.CloseEntry();
			}
			finally
			{
				if(disabledViewMans)
					document.EnableAllViewMans(true);
			}
			return Result.CompleteAndTransfer;
		}

		/// <inheritdoc></inheritdoc>
		public override Result OnMouseEnter(object sender, System.EventArgs e, IViewMapGeo viewMap)
		{
			// Entering a fire brigade view gives it focus so keyboard input reaches the placement
			// tool without an extra click.
			if (viewMap is FEPViewMap2D && !viewMap.ViewForm.Focused)
			{
				viewMap.ViewForm.Focus();
			}

			return base.OnMouseEnter(sender, e, viewMap);
		}
		#endregion

	}
}

using System;
using System.Linq;
using System.Windows.Forms;

using Brivelin.CyCore;
using Brivelin.CyCore.Hatchures;
using Brivelin.CyCore.Tools;
using Brivelin.CyCore.V2D;
using Brivelin.CyMath;
using Brivelin.CyUtil;
using Brivelin.PlugIns.FRWPlan.Resources;
using Brivelin.PlugIns.FRWPlan;
using Brivelin.PlugIns.FRWPlan.View;

namespace Brivelin.PlugIns.FRWPlan.Tools
{
	/// <summary>
	/// Functionality for identifying <see cref="BaseObject"></see>s for the purpose of tagging them.
	/// </summary>
	public class ToolChooseRoom : ToolChooseObject
	{
		private readonly bool _colorRoom;
		private readonly Cursor _colorCursor;
		private readonly Cursor _uncolorCursor;

		/// <summary>
		/// Initializes a new instance of the <see cref="ToolChooseRoom"></see> type.
		/// </summary>
		/// <param name="doc">The <see cref="CyCore.Document"></see> instance the cursor hovers over.</param>
		/// <param name="foil">The <see cref="BFoil"></see> the cursor hovers over.</param>
		/// <param name="undoText">The text of the <see cref="UndoAction"></see> for this tool.</param>
		/// <param name="simplifiedRepresentation">Value indicating whether simplified 3D symbols should be saved with the original object(s).</param>
		/// <param name="colorRoom">Value indicating whether the <see cref="BaseFloor"></see> instance the cursor hovers over should be colored.</param>
		public ToolChooseRoom(Document doc, BFoil foil, string undoText, bool simplifiedRepresentation, bool colorRoom) : base(doc, foil, undoText, simplifiedRepresentation)
		{
			_colorRoom = colorRoom;

			// Only floors can be picked, only on the tool's foil, and only in the view the tool
			// started in.
			this.detectionArgs = new ObjectDetectionArgs(new TypeList(typeof(BaseFloor)));
			this.detectionArgs.ActiveFoil = this.foil;
			this.restrictToStartViewMap = true;

			try
			{
				// A cursor image that cannot be loaded falls back to the cross cursor, so
				// construction never fails over a missing resource.
				this._colorCursor = new Cursor(new System.IO.MemoryStream(Resources.Images.ColorRoom));
			}
			catch
			{
				this._colorCursor = System.Windows.Forms.Cursors.Cross;
			}

			try
			{
				this._uncolorCursor = new Cursor(new System.IO.MemoryStream(Resources.Images.UncolorRoom));
			}
			catch
			{
				this._uncolorCursor = System.Windows.Forms.Cursors.Cross;
			}

			cursor = new ChooseRoomCursors.ChooseRoomCursor(this);
		}
		#region Properties

		/// <summary>
		/// Gets a value indicating whether the <see cref="BaseObject"></see> instance the tool was started with should be 
		/// marked as tagged or untagged room.
		/// </summary>
		public bool IsToBeColored
		{
			get { return _colorRoom; }
		}

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.Cursor"></see> to be displayed when this <see cref="CyCore.Tools.Tool"></see> is
		/// activated and tagging a <see cref="Brivelin.CyAEC.Elements.BaseFloor">floor</see>.
		/// </summary>
		public Cursor ColorCursor
		{
			get { return _colorCursor; }
		}

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.Cursor"></see> to be displayed when this <see cref="CyCore.Tools.Tool"></see> is
		/// activated and untagging a <see cref="Brivelin.CyAEC.Elements.BaseFloor">floor</see>.
		/// </summary>
		public Cursor UncolorCursor
		{
			get { return _uncolorCursor; }
		}
		#endregion

		#region Methods

		/// <inheritdoc></inheritdoc>
		protected override Result TransferPoint(Vector3 point)
		{
			if (!(currentObject is BaseFloor chosenFloor))
				return Tool.Result.NoOp;

			// First throws if the start view's foil lacks fire brigade properties, so the tool
			// needs such a foil.
			var fepFoilProperties = startViewMap.ViewFoil.Properties.OfType<Brivelin.PlugIns.FRWPlan.View.FEPView2DProperties>().First();

			resultingObject = currentObject;

			if (_colorRoom)
			{
				// The contains checks keep the tag list free of duplicates and make tagging or
				// untagging an already set state do nothing.
				if (!fepFoilProperties.TaggedRooms.Contains(chosenFloor.ObjectGuid))
					fepFoilProperties.TaggedRooms.Add(chosenFloor.ObjectGuid);
			}
			else
			{
				if (fepFoilProperties.TaggedRooms.Contains(chosenFloor.ObjectGuid))
					fepFoilProperties.TaggedRooms.Remove(chosenFloor.ObjectGuid);
			}

			// Views redraw so the room fill from the fill properties lookup appears or disappears
			// at once.
			UpdateAllViews(ViewUpdateReason.Attributes);
			// No undo entry is written, so changes to the tag list cannot be undone.
			return Result.NoOp;
		}

		/// <summary>
		/// Is called when the mouse is moved once into a <see cref="Brivelin.CyCore.Graphics2D.ViewMap">ViewMap</see>.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="EventArgs"></see> that contains the event data.</param>
		/// <param name="viewMap"><see cref="CyCore.Graphics2D.ViewMap">ViewMap</see> in which
		/// <see cref="Brivelin.CyCore.Tools.Tool">Tool</see> is active</param>
		/// <returns>Result code</returns>
		public override Result OnMouseEnter(object sender, EventArgs e, IViewMapGeo viewMap)
		{
			// Outside the start view the no-entry cursor is shown and the status text cleared,
			// since clicks there cannot tag anything.
			if (this.restrictToStartViewMap && this.startViewMap != viewMap)
			{
				Brivelin.CyCore.Application.StatusbarText = string.Empty;

				viewMap.ViewForm.Cursor = System.Windows.Forms.Cursors.No;
				this.UpdateAllViews(ViewUpdateReason.NoOp);
			}
			else
			{
				viewMap.ViewForm.Cursor = _colorRoom ? _colorCursor : _uncolorCursor;
				this.UpdateAllViews(ViewUpdateReason.ImmediateRedraw);
			}
			return Result.NoOp;
		}

		public override void OnDeactivate(Result result)
		{
			// Resets the cursor before the base deactivation so the tag cursor does not linger.
			Cursor.Current = System.Windows.Forms.Cursors.Default;
			base.OnDeactivate(result);
			// The cursors loaded from the resources belong to this tool; the shared cross cursor stays.
			if (_colorCursor != System.Windows.Forms.Cursors.Cross)
				_colorCursor.Dispose();
			if (_uncolorCursor != System.Windows.Forms.Cursors.Cross)
				_uncolorCursor.Dispose();
		}
		/// <summary>
		/// Sets a value to be displayed on the statusbar while this instance is being used. 
		/// </summary>
		public override void SetStatusbarText()
		{
			Brivelin.CyCore.Application.StatusbarText = (_colorRoom) ? Strings.strSelectRoom : Strings.strUnselectRoom;
		}
		#endregion
	}
}

/*
 * Places a prepared symbol object, a clone of the drag object, into the document at the clicked
 * point, with the offset and rotation the base placement tool has collected. The insert runs with
 * the document's view managers switched off and inside a single undo entry. In the top view the
 * clone goes onto the tool's foil; in other views it is inserted exclusively for the current view
 * map. On mouse entry a 2D FEP view gets the keyboard focus.
 */
using System;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Tools;
using Cad.CyCore.V2D;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.View;


namespace Cad.PlugIns.FRWPlan.Tools
{
  public class ToolEmergencyLegends : ToolPlaceSymbol
  {
    public ToolEmergencyLegends( BaseObject obj, Document doc, BFoil foil,
      string undoText, Tool.ExclusiveMode exclusiveMode )
      : base( obj, doc, foil, undoText, exclusiveMode )
    {
    }

    /// <summary>
    /// Each click inserts a fresh clone, so the drag object stays available for further placements.
    /// </summary>
    protected override Tool.Result TransferPoint( Vector3 point )
    {
      BaseObject obj = this.dragObject.Clone() as BaseObject;
      // Redraws are suspended while the clone is moved and rotated; the finally block re-enables
      // them only if this call disabled them.
      bool disabledViewMans = this.document.DisableAllViewMans( obj.ViewManUpdateFlags );
      try
      {
        // Moves that are shorter than 1e-5 are skipped, because LengthSquared is compared with
        // 1e-5 squared.
        Vector3 toggleOffset = point + this.ToggleOffset;
        if( toggleOffset.LengthSquared > 1e-5 * 1e-5 )
        {
          obj.Move( toggleOffset, false );
        }
        // Rotation turns about the clone's own origin around the Z axis and is applied after the
        // move.
        if( !Util.NearZero( this.angle ) )
        {
          obj.Rotate( obj.Transformation.Matrix.Origin, Vector3.unitZ, this.angle, false );
        }
        // Opening and closing the entry around the insert makes it a single undo step.
        document.DocUndoManager.OpenEntry( UndoManager.UndoType.Undo, undoText );
        // Top-view inserts land on the foil; every other view map gets a view-exclusive object.
        if( this.currentViewMap.ViewMan is ViewManTopView )
        {
          this.document.Insert( obj, this.foil, Document.UndoMode.Undo );
        }
        else
        {
          this.document.InsertExclusively( obj, this.currentViewMap, Document.UndoMode.Undo );
        }
        document.DocUndoManager.CloseEntry();
      }
      finally
      {

        if( disabledViewMans )
        {
          this.document.EnableAllViewMans( true );
        }
      }
      return Result.Success;
    }

    public override Result OnMouseEnter( object sender, EventArgs e, IViewMapGeo viewMap )
    {
      // The FEP 2D view takes the focus before the base tool handles the mouse entry.
      if( ( viewMap is FEPViewMap2D ) && !( viewMap.ViewForm.Focused ) )
      {
        viewMap.ViewForm.Focus();
      }

      return base.OnMouseEnter( sender, e, viewMap );
    }

  }
}

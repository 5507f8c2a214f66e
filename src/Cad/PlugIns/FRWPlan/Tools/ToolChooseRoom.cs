/*
 * Interactive tool that marks or unmarks rooms (floor objects) for coloring in the 2D view where
 * the tool was started. A click on a floor adds its object GUID to, or removes it from, the
 * TaggedRooms list in that view foil's FEPView2DProperties, depending on the mode fixed at
 * construction. The top-view manager later reads the same list to give tagged floors the room
 * fill. The two mode cursors are loaded from image resources, with the cross cursor as fallback,
 * and are disposed when the tool is deactivated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Cad.CyCore;
using Cad.CyCore.Hatchures;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Resources;
using Cad.PlugIns.FRWPlan.View;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.FRWPlan.Tools
{
  public class ToolChooseRoom : ToolChooseObject
  {
    private readonly bool colorRoom;
    private readonly System.Windows.Forms.Cursor colorCursor;
    private readonly System.Windows.Forms.Cursor uncolorCursor;

    public ToolChooseRoom( Document doc, BFoil foil, string undoText, bool simplifiedRepresentation, bool colorRoom )
      : base( doc, foil, undoText, simplifiedRepresentation )
    {
      this.colorRoom = colorRoom;

      // Object detection only reports BaseFloor objects on the tool's foil, so TransferPoint sees
      // either a floor or nothing.
      detectionArgs = new ObjectDetectionArgs( new TypeList( new Type[] {
          typeof( BaseFloor )
          } ) );
      detectionArgs.ActiveFoil = this.foil;

      // Clicks in other view maps are ignored, because the tagged list belongs to the start view's
      // foil.
      this.restrictToStartViewMap = true;

      // A resource that cannot be turned into a cursor falls back to the shared cross cursor,
      // which OnDeactivate then leaves undisposed.
      try
      {
        this.colorCursor = new Cursor( new System.IO.MemoryStream( Resources.Images.ColorRoom ) );
      }
      catch
      {
        this.colorCursor = System.Windows.Forms.Cursors.Cross;
      }
      try
      {
        this.uncolorCursor = new Cursor( new System.IO.MemoryStream( Resources.Images.UncolorRoom ) );
      }
      catch
      {
        this.uncolorCursor = System.Windows.Forms.Cursors.Cross;
      }

      // The custom cursor object gets this tool so it can read the mode and the two cursors.
      this.cursor = new Cursors.ChooseRoomCursor( this );
    }

    public bool IsToBeColored
    {
      get
      {
        return this.colorRoom;
      }
    }

    public System.Windows.Forms.Cursor ColorCursor
    {
      get
      {
        return this.colorCursor;
      }
    }
    public System.Windows.Forms.Cursor UncolorCursor
    {
      get
      {
        return this.uncolorCursor;
      }
    }

    protected override Result TransferPoint( Vector3 point )
    {
      BaseFloor baseFloor = this.currentObject as BaseFloor;
      if( baseFloor != null )
      {
        // First() throws if the start view foil carries no FEPView2DProperties.
        FEPView2DProperties viewProperties = this.startViewMap.ViewFoil.Properties
         .OfType<FEPView2DProperties>().First();

        // The Contains checks keep the GUID list free of duplicates, so repeated clicks on the
        // same room in either mode change nothing further.
        this.resultingObject = this.currentObject;
        if( this.colorRoom )
        {
          if( !viewProperties.TaggedRooms.Contains( baseFloor.ObjectGuid ) )
          {
            viewProperties.TaggedRooms.Add( baseFloor.ObjectGuid );
          }
        }
        else
        {
          if( viewProperties.TaggedRooms.Contains( baseFloor.ObjectGuid ) )
          {
            viewProperties.TaggedRooms.Remove( baseFloor.ObjectGuid );
          }
        }
        // Views are redrawn so the changed room fill shows at once.
        UpdateAllViews( ViewUpdateReason.CustomManipulationItemsChanged );
        return Result.Success;
      }
      // A click that hits no floor still reports success and leaves the list unchanged.
      return Result.Success;
    }

    public override Result OnMouseEnter( object sender, EventArgs e, IViewMapGeo viewMap )
    {
      // Outside the start view the "No" cursor and an empty status bar show that clicks there are
      // not accepted.
      if( this.restrictToStartViewMap && this.startViewMap != viewMap )
      {
        Application.StatusbarText = string.Empty;
        viewMap.ViewForm.Cursor = System.Windows.Forms.Cursors.No;
        UpdateAllViews( ViewUpdateReason.None );
      }
      else
      {
        // Inside the start view the cursor follows the mode: coloring or uncoloring.
        viewMap.ViewForm.Cursor = this.colorRoom ? this.colorCursor : this.uncolorCursor;
        UpdateAllViews( ViewUpdateReason.NewTool );
      }
      return Result.Success;
    }

    public override void OnDeactivate( Result result )
    {
      // The default cursor is restored before the base deactivation and before the tool's own
      // cursors are disposed.
      Cursor.Current = System.Windows.Forms.Cursors.Default;
      base.OnDeactivate( result );
      // The cursors loaded from the resources belong to this tool; the shared cross cursor stays.
      if( this.colorCursor != System.Windows.Forms.Cursors.Cross )
      {
        this.colorCursor.Dispose();
      }
      if( this.uncolorCursor != System.Windows.Forms.Cursors.Cross )
      {
        this.uncolorCursor.Dispose();
      }
    }

    public override void SetStatusbarText()
    {
      // The status bar prompt matches the mode given at construction.
      Application.StatusbarText = this.colorRoom ? Strings.strSelectRoom : Strings.strUnselectRoom;
    }

  }
}

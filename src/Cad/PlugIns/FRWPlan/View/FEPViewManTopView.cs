/*
 * Top-view manager for fire-plan documents. It creates FEP 2D view maps and decides hatch fills
 * from the view foil's FEPView2DProperties: walls get the wall fill, and floors whose GUID is in
 * the tagged room list get the room fill. The room chooser tool maintains that list.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyCore.Hatchures;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Base;

namespace Cad.PlugIns.FRWPlan.View
{
  [Serializable]
  public class FEPViewManTopView : ViewManTopView
  {
    public FEPViewManTopView( Document doc, Matrix4 viewTrans )
      : base( doc, viewTrans )
    {
    }

    public FEPViewManTopView( ViewManTopView source )
      : base( source )
    {
    }

    public FEPViewManTopView( SerializationInfo info, StreamingContext context )
      : base( info, context )
    {
    }

    #region IViewMan imlementation

    /// <summary>
    /// The copy gets a new GUID so that it is not taken for the source view manager.
    /// </summary>
    public override object Clone()
    {
      return new FEPViewManTopView( this )
      {
        viewManGuid = Guid.NewGuid()
      };
    }

    #endregion

    /// <summary>
    /// Every view of this manager uses the FEP view map with its arrow hooks and symbol insertion.
    /// </summary>
    public override IViewMap CreateViewMap( IView view )
    {
      if( view == null )
      {
        throw new BaseArgumentNullException( "view" );
      }
      return new FEPViewMap2D( view, this );
    }

    /// <summary>
    /// Returns a Hatch properties.
    /// </summary>
    public override HatchFillProperties GetFillProperties( BaseObject baseObject )
    {
      // Without FEPView2DProperties on the view foil, no object gets a special fill.
      FEPView2DProperties properties = ViewMap.ViewFoil.Properties.OfType<FEPView2DProperties>().FirstOrDefault();

      if( properties != null )
      {
        // Walls always get the wall fill here, whether tagged or not.
        if( baseObject is BaseWall )
        {
          return properties.WallRepresentationFillProperties;
        }
        // Only floors whose GUID is tagged get the room fill; untagged floors fall through to
        // null.
        if( baseObject is BaseFloor
          && properties.TaggedRooms.Contains( ( baseObject as BaseFloor ).ObjectGuid ) )
        {
          return properties.RoomRepresentationFillProperties;
        }
      }
      return null;
    }

  }

}

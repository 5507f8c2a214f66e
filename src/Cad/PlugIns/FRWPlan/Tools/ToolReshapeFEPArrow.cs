using System;
using Cad.CyCore;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.Cursors;

namespace Cad.PlugIns.FRWPlan.Tools
{
  /// <summary>
  /// Allows interactive editing of a FEPArrow.
  /// </summary>
  public class ToolReshapeFEPArrow : Cad.CyCore.Tools.Tool
  {

    /// <summary>
    /// Reshapes one hook of an FEPArrow, rebuilding its outline polygon from the moved centre-line
    /// point.
    /// </summary>
    protected bool firstCall = true;
    private readonly HookInformation hookInformation = null; // cannot be null
    private readonly int hookIndex = -1;

    public ToolReshapeFEPArrow( Document doc, BFoil foil, HookInformation hookInformation, int index, string undoText )
      : base( doc, foil, undoText, null, Tool.ExclusiveMode.None )
    {
      if( hookInformation == null )
      {
        throw new BaseArgumentNullException( "hookInformation" );
      }
      if( index < 0 )
      {
        throw new BaseIndexOutOfRangeException( "index" );
      }

      this.restrictToWorkingPlane = false;
      this.restrictToStartViewMap = true;
      this.hookInformation = hookInformation;
      this.hookIndex = index;
      this.cursor = new CursorReshapeFEPArrow( this, hookInformation, this.hookIndex );

      adjustAtObjectFlags = SnapOnObjectFlags.Line | SnapOnObjectFlags.Corner;
    }

    public override Tool.Result Finish( bool aborted )
    {
      return base.Finish( aborted );
    }

    protected override Tool.Result TransferPoint( Vector3 point )
    {
      // The base call is required before rebuilding the geometry.
      base.TransferPoint( point ); // Do not removed.
      try
      {
        IGeo3D newGeometry = this.CreateNewGeometry( point );
        if( newGeometry == null )
        {
          return CyCore.Tools.Tool.Result.FailureTryAgain;
        }
        BaseObjectEventDataReshaped eventData = new BaseObjectEventDataReshaped( this.hookInformation.Geometry,
          newGeometry );
        this.document.ReshapeObject( this.hookInformation.BaseObject, eventData, true );
      }
      catch( Exception e )
      {
        Logging.Log( this, "TransferPoint", e, LoggingType.Error );
        return Result.FailureTryAgain;
      }
      return Result.Finished;
    }

    public override void SetStatusbarText()
    {
      Vector3 movePoint = this.DragVector( currentPoint );
      if( movePoint == null )
      {
        Application.StatusbarText = string.Empty;
        return;
      }
      Unit lengthUnit = Application.DefaultLengthUnit;
      Application.StatusbarText = string.Format( "{0}: dx: {1}, dy: {2}, dz: {3};  {4}: {5})",
        ResourceHelper.GetString( "strStatusReshapeObject" ), lengthUnit.FormatValue( movePoint.x ),
        lengthUnit.FormatValue( movePoint.y ), lengthUnit.FormatValue( movePoint.z ),
        ResourceHelper.GetString( "strStatusToolDistance" ), lengthUnit.FormatValue( movePoint.Length ) );
    }

    public HookInformation HookInformation
    {
      get
      {
        return this.hookInformation;
      }
    }

    public int HookIndex
    {
      get
      {
        return this.hookIndex;
      }
    }

    private IGeo3D CreateNewGeometry( Vector3 point )
    {
      if( point == null || this.hookInformation == null )
      {
        return null;
      }

      FEPArrowProperties arrow1 = this.hookInformation?.BaseObject.Properties[0] as FEPArrowProperties;
      if( arrow1 == null )
      {
        return null;
      }

      ViewMan2D viewMan2D = this.startViewMap.ViewMan as ViewMan2D;
      if( !( viewMan2D != null ) && this.hookInformation.Is2DInformation )
      {
        return null;
      }

      // A copy is reshaped, so the event keeps the hook geometry as the old shape.
      Poly3 geometry = new Poly3( this.hookInformation.Geometry as Poly3 );
      // Half the arrow width is the offset from the centre line to each side.
      double compare = arrow1.Width / 2.0;
      double point3Z = point.z;
      if( this.hookIndex >= 0 && this.hookIndex < geometry.PointCount )
      {
        // Seven points are a straight arrow: two tail corners, two shaft corners at the head, and
        // three head points. Index 0 moves the tail; any other index moves the head base.
        if( geometry.PointCount == 7 )
        {
          Vector3 field_pv3OnCidLine;
          Vector3 field_pv3pointOnCidLine;
          if( hookIndex == 0 )
          {
            field_pv3OnCidLine = point;
            // Centre-line points are recovered as midpoints of opposite outline corners; e.g.
            // corners (0,1) and (0,-1) give (0,0).
            field_pv3pointOnCidLine = new Vector3( geometry.Points[1].MidPoint( geometry.Points[5] ) );
          }
          else
          {
            field_pv3OnCidLine = new Vector3( geometry.Points[0].MidPoint( geometry.Points[6] ) );
            field_pv3pointOnCidLine = point;
          }

          Vector2 firstPoint = new Vector2( field_pv3OnCidLine );
          Vector2 pointOnCidLine = new Vector2( field_pv3pointOnCidLine );
          Vector2 dirLine = pointOnCidLine.SubtractNormalized( firstPoint );
          Vector2 pvClicken = dirLine.Perpendiculared();
          Vector2 pvClicksPoints = dirLine.PerpendicularedRight();
          Vector2 addPps1 = firstPoint.AddedToPoint( compare, pvClicken );
          Vector2 addPps2 = firstPoint.AddedToPoint( compare, pvClicksPoints );
          Vector2 addPps3 = pointOnCidLine.AddedToPoint( compare, pvClicken );
          Vector2 addPps4 = pointOnCidLine.AddedToPoint( compare, pvClicksPoints );
          // Head wings stick out a full width (2 x half) from the centre line, and the tip is a
          // full width beyond the head base.
          Vector2 addPps5 = pointOnCidLine.AddedToPoint( compare * 2.0, pvClicksPoints );
          Vector2 addPps6 = pointOnCidLine.AddedToPoint( compare * 2.0, dirLine );
          Vector2 addPps7 = pointOnCidLine.AddedToPoint( compare * 2.0, pvClicken );
          geometry.Points.Clear();
          geometry.Points.Add( new Vector3( addPps2.x, addPps2.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPps4.x, addPps4.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPps5.x, addPps5.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPps6.x, addPps6.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPps7.x, addPps7.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPps3.x, addPps3.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPps1.x, addPps1.y, point3Z ) );
          geometry.Closed = true;
        }
        else
        {
          // Otherwise a nine-point bent arrow: start, angle and end recovered from corner pairs
          // 0/8, 1/7 and 2/6; hook 0, 1 or 2 moves one of them.
          Vector3 field_pv3StartPoint = new Vector3( geometry.Points[0].MidPoint( geometry.Points[8] ) );
          Vector3 field_pv3AnglePoint = new Vector3( geometry.Points[1].MidPoint( geometry.Points[7] ) );
          Vector3 field_pv3EndPoint = new Vector3( geometry.Points[2].MidPoint( geometry.Points[6] ) );
          switch( hookIndex )
          {
            case 0:
              field_pv3StartPoint = new Vector3( point );
              break;
            case 1:
              field_pv3AnglePoint = new Vector3( point );
              break;
            case 2:
              field_pv3EndPoint = new Vector3( point );
              break;
          }
          Vector2 firstPoint = new Vector2( field_pv3StartPoint );
          Vector2 pointOnCidLine = new Vector2( field_pv3AnglePoint );
          Vector2 vector1 = new Vector2( field_pv3EndPoint );
          Vector2 dirLine1 = pointOnCidLine.SubtractNormalized( firstPoint );
          Vector2 pvClicken1 = dirLine1.Perpendiculared();
          Vector2 pvClicksPoints1 = dirLine1.PerpendicularedRight();
          Vector2 addPPs1 = firstPoint.AddedToPoint( compare, pvClicken1 );
          Vector2 addPPs2 = firstPoint.AddedToPoint( compare, pvClicksPoints1 );
          Vector2 dirLine2 = vector1.SubtractNormalized( pointOnCidLine );
          Vector2 pvClicken2 = dirLine2.Perpendiculared();
          Vector2 pvClicksPoints2 = dirLine2.PerpendicularedRight();
          Vector2 addPPs3 = vector1.AddedToPoint( compare, pvClicken2 );
          Vector2 addPPs4 = vector1.AddedToPoint( compare, pvClicksPoints2 );
          Line2 line1 = new Line2( firstPoint, pointOnCidLine );
          Line2 line2 = new Line2( pointOnCidLine, vector1 );
          // Offset side lines are lengthened by 10 at each end so they still cross at the bend
          // when the segments are short.
          Line2 line3 = line1.CreateParallel( compare );
          line3.Extend( 10.0, 10.0 );
          Line2 line4 = line1.CreateParallel( -compare );
          line4.Extend( 10.0, 10.0 );
          Line2 line5 = line2.CreateParallel( compare );
          line5.Extend( 10.0, 10.0 );
          Line2 line6 = line2.CreateParallel( -compare );
          line6.Extend( 10.0, 10.0 );
          Vector2 pnt1 = line3.Intersection( line5 ).Intersection2;
          Vector2 pnt2 = line4.Intersection( line6 ).Intersection2;
          // Parallel segments give no intersection, and the reshape fails so the user can try
          // again.
          if( pnt2 == null || pnt1 == null )
          {
            return null;
          }
          geometry.Points.Clear();
          // The first point is repeated at the end, so the ring is closed explicitly with 10
          // entries.
          geometry.Points.Add( new Vector3( addPPs2.x, addPPs2.y, point3Z ) );
          geometry.Points.Add( new Vector3( pnt1.x, pnt1.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPPs4.x, addPPs4.y, point3Z ) );
          Vector2 addPp7 = vector1.AddedToPoint( compare * 2.0, pvClicksPoints2 );
          Vector2 addPp8 = vector1.AddedToPoint( compare * 2.0, dirLine2 );
          Vector2 addPp9 = vector1.AddedToPoint( compare * 2.0, pvClicken2 );
          geometry.Points.Add( new Vector3( addPp7.x, addPp7.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPp8.x, addPp8.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPp9.x, addPp9.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPPs3.x, addPPs3.y, point3Z ) );
          geometry.Points.Add( new Vector3( pnt2.x, pnt2.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPPs1.x, addPPs1.y, point3Z ) );
          geometry.Points.Add( new Vector3( addPPs2.x, addPPs2.y, point3Z ) );
        }
      }
      return geometry;
    }

    /// <summary>
    /// Drag offset from the hook's polygon point, projected onto the reshape plane, or flattened to
    /// Z=0 in a top view, for the status bar.
    /// </summary>
    private Vector3 DragVector( Vector3 point )
    {
      if( point == null || this.hookInformation == null )
      {
        return null;
      }
      ViewMan2D viewMan2D = this.startViewMap.ViewMan as ViewMan2D;
      if( viewMan2D == null )
      {
        return null;
      }
      IReshapeable reshapeable = this.hookInformation.BaseObject as IReshapeable;
      Plane plane = null;
      if( reshapeable != null )
      {
        plane = reshapeable.ReshapePlane;
      }
      Vector3 pnt;
      IGeo3D geometry = this.hookInformation.Geometry;
      if( geometry is Poly3 )
      {
        // Indexes the outline points, which for arrows differ from the centre-line hook numbering.
        pnt = ( geometry as Poly3 ).Points[this.hookIndex];
      }
      else
      {
        return null;
      }
      Vector3 first;
      Vector3 second;
      if( plane != null )
      {
        first = plane.Project( pnt );
        second = plane.Project( point );
      }
      else if( viewMan2D.ViewPlane.Normal.NearEqual( Vector3.unitZ ) )
      {
        first = new Vector3( pnt.x, pnt.y, 0.0 );
        second = new Vector3( point.x, point.y, 0.0 );
      }
      else
      {
        first = pnt;
        second = point;
      }
      return second - first;
    }


  }
}

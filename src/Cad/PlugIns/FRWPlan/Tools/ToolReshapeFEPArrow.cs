/*
 * Drag tool that reshapes an FEPArrow outline by one of its hook points. The view map creates it
 * with the arrow's HookInformation and the hit hook index. On a click it rebuilds the whole arrow
 * polygon from the dragged point and the arrow width, then hands the old and new geometry to the
 * document as a reshape event. A straight arrow has a 7-point outline, and hook 0 moves its start
 * while any other hook moves its head end. Any other outline is treated as a bent arrow with
 * start, angle and end hooks. During the drag the status bar shows the displacement of the hooked
 * vertex.
 */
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

    protected bool firstCall = true;
    private readonly HookInformation hookInformation = null; // cannot be null
    /// <summary>
    /// Index of the hook being dragged; the constructor rejects negative values.
    /// </summary>
    private readonly int hookIndex = -1;

    /// <summary>
    /// Missing hook data or a negative index throws at once, so the later code can assume both are
    /// valid.
    /// </summary>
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

      // The point is not bound to the working plane, and only the view where the drag started is
      // used.
      this.restrictToWorkingPlane = false;
      this.restrictToStartViewMap = true;
      this.hookInformation = hookInformation;
      this.hookIndex = index;
      this.cursor = new CursorReshapeFEPArrow( this, hookInformation, this.hookIndex );

      // Snapping is limited to lines and corners of objects.
      adjustAtObjectFlags = SnapOnObjectFlags.Line | SnapOnObjectFlags.Corner;
    }

    public override Tool.Result Finish( bool aborted )
    {
      return base.Finish( aborted );
    }

    protected override Tool.Result TransferPoint( Vector3 point )
    {
      base.TransferPoint( point ); // Do not removed.
      try
      {
        // A null geometry means that the shape could not be built, and the user may try another
        // point.
        IGeo3D newGeometry = this.CreateNewGeometry( point );
        if( newGeometry == null )
        {
          return CyCore.Tools.Tool.Result.FailureTryAgain;
        }
        // The hook geometry is passed as the old shape and the rebuilt copy as the new shape, so
        // the document can apply and undo the change.
        BaseObjectEventDataReshaped eventData = new BaseObjectEventDataReshaped( this.hookInformation.Geometry,
          newGeometry );
        this.document.ReshapeObject( this.hookInformation.BaseObject, eventData, true );
      }
      catch( Exception e )
      {
        // Any exception during reshaping is logged, and the tool stays active for a retry instead
        // of ending.
        Logging.Log( this, "TransferPoint", e, LoggingType.Error );
        return Result.FailureTryAgain;
      }
      // A successful reshape ends the tool.
      return Result.Finished;
    }

    public override void SetStatusbarText()
    {
      // Null from DragVector, for example outside a 2D view, clears the status bar.
      Vector3 movePoint = this.DragVector( currentPoint );
      if( movePoint == null )
      {
        Application.StatusbarText = string.Empty;
        return;
      }
      // All three components and the distance are formatted in the application's default length
      // unit.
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

    /// <summary>
    /// Builds the new outline from the old points: the fixed axis points are taken as midpoints of
    /// opposite outline vertices, the dragged one is replaced by the clicked point, and all
    /// vertices get the clicked point's z.
    /// </summary>
    private IGeo3D CreateNewGeometry( Vector3 point )
    {
      // Returns null when there is no point, no hook data or no arrow properties, or when 2D hook
      // data meets a view that is not 2D.
      if( point == null || this.hookInformation == null )
      {
        return null;
      }

      FEPArrowProperties arrowProperties = this.hookInformation?.BaseObject.Properties[0] as FEPArrowProperties;
      if( arrowProperties == null )
      {
        return null;
      }

      ViewMan2D viewMan2D = this.startViewMap.ViewMan as ViewMan2D;
      if( viewMan2D == null && this.hookInformation.Is2DInformation )
      {
        return null;
      }

      // A copy is reshaped, so the event keeps the hook geometry as the old shape.
      Poly3 geometry = new Poly3( this.hookInformation.Geometry as Poly3 );
      // The shaft extends half the arrow width to each side of the axis, and the head extends a
      // full width.
      double halfWidth = arrowProperties.Width / 2.0;
      double z = point.z;
      // An index beyond the outline's point count returns the unchanged copy.
      if( this.hookIndex >= 0 && this.hookIndex < geometry.PointCount )
      {
        // Seven points make a straight arrow: start right, dock right, head right, tip, head left,
        // dock left, start left.
        if( geometry.PointCount == 7 )
        {
          Vector3 startPoint;
          Vector3 dockPoint;
          // Midpoints of points 1/5 and 0/6 recover the dock and start axis points from the old
          // outline.
          if( hookIndex == 0 )
          {
            startPoint = point;
            dockPoint = new Vector3( geometry.Points[1].MidPoint( geometry.Points[5] ) );
          }
          else
          {
            startPoint = new Vector3( geometry.Points[0].MidPoint( geometry.Points[6] ) );
            dockPoint = point;
          }

          // Example: width 2, start (0,0), dock (10,0): the shaft corners lie 1 unit to either
          // side of both ends, the head corners 2 units to either side of the dock, and the tip at
          // (12,0).
          Vector2 start2D = new Vector2( startPoint );
          Vector2 dock2D = new Vector2( dockPoint );
          // Direction from start to dock, normalized; start and dock must differ for it to be
          // usable.
          Vector2 dirLine = dock2D.SubtractNormalized( start2D );
          Vector2 leftNormal = dirLine.Perpendiculared();
          Vector2 rightNormal = dirLine.PerpendicularedRight();
          Vector2 startLeft = start2D.AddedToPoint( halfWidth, leftNormal );
          Vector2 startRight = start2D.AddedToPoint( halfWidth, rightNormal );
          Vector2 dockLeft = dock2D.AddedToPoint( halfWidth, leftNormal );
          Vector2 dockRight = dock2D.AddedToPoint( halfWidth, rightNormal );
          Vector2 headRight = dock2D.AddedToPoint( halfWidth * 2.0, rightNormal );
          Vector2 headTip = dock2D.AddedToPoint( halfWidth * 2.0, dirLine );
          Vector2 headLeft = dock2D.AddedToPoint( halfWidth * 2.0, leftNormal );
          // Points are written in the same order that the midpoint lookups above expect on the
          // next reshape.
          geometry.Points.Clear();
          geometry.Points.Add( new Vector3( startRight.x, startRight.y, z ) );
          geometry.Points.Add( new Vector3( dockRight.x, dockRight.y, z ) );
          geometry.Points.Add( new Vector3( headRight.x, headRight.y, z ) );
          geometry.Points.Add( new Vector3( headTip.x, headTip.y, z ) );
          geometry.Points.Add( new Vector3( headLeft.x, headLeft.y, z ) );
          geometry.Points.Add( new Vector3( dockLeft.x, dockLeft.y, z ) );
          geometry.Points.Add( new Vector3( startLeft.x, startLeft.y, z ) );
          geometry.Closed = true;
        }
        else
        {
          // Bent arrow: midpoints of points 0/8, 1/7 and 2/6 recover the start, angle and end axis
          // points from the old outline.
          Vector3 startPoint = new Vector3( geometry.Points[0].MidPoint( geometry.Points[8] ) );
          Vector3 anglePoint = new Vector3( geometry.Points[1].MidPoint( geometry.Points[7] ) );
          Vector3 endPoint = new Vector3( geometry.Points[2].MidPoint( geometry.Points[6] ) );
          // Hooks 0, 1 and 2 replace the start, angle and end point; any other index rebuilds the
          // old shape.
          switch( hookIndex )
          {
            case 0:
              startPoint = new Vector3( point );
              break;
            case 1:
              anglePoint = new Vector3( point );
              break;
            case 2:
              endPoint = new Vector3( point );
              break;
          }
          Vector2 start2D = new Vector2( startPoint );
          Vector2 angle2D = new Vector2( anglePoint );
          Vector2 end2D = new Vector2( endPoint );
          // Each of the two segments gets its own direction and normals, so the start and end
          // edges stay square to their segment.
          Vector2 dirLine1 = angle2D.SubtractNormalized( start2D );
          Vector2 leftNormal1 = dirLine1.Perpendiculared();
          Vector2 rightNormal1 = dirLine1.PerpendicularedRight();
          Vector2 startLeft = start2D.AddedToPoint( halfWidth, leftNormal1 );
          Vector2 startRight = start2D.AddedToPoint( halfWidth, rightNormal1 );
          Vector2 dirLine2 = end2D.SubtractNormalized( angle2D );
          Vector2 leftNormal2 = dirLine2.Perpendiculared();
          Vector2 rightNormal2 = dirLine2.PerpendicularedRight();
          Vector2 endLeft = end2D.AddedToPoint( halfWidth, leftNormal2 );
          Vector2 endRight = end2D.AddedToPoint( halfWidth, rightNormal2 );
          // The outer corners at the bend are where the offset lines of the two segments meet.
          Line2 line1 = new Line2( start2D, angle2D );
          Line2 line2 = new Line2( angle2D, end2D );
          // The offset lines are extended by 10 at both ends so that they still meet when the
          // corner lies beyond a segment end.
          Line2 rightLine1 = line1.CreateParallel( halfWidth );
          rightLine1.Extend( 10.0, 10.0 );
          Line2 leftLine1 = line1.CreateParallel( -halfWidth );
          leftLine1.Extend( 10.0, 10.0 );
          Line2 rightLine2 = line2.CreateParallel( halfWidth );
          rightLine2.Extend( 10.0, 10.0 );
          Line2 leftLine2 = line2.CreateParallel( -halfWidth );
          leftLine2.Extend( 10.0, 10.0 );
          // If either pair of offset lines has no intersection, for example collinear segments,
          // the shape is rejected.
          Vector2 rightCorner = rightLine1.Intersection( rightLine2 ).Intersection2;
          Vector2 leftCorner = leftLine1.Intersection( leftLine2 ).Intersection2;
          if( leftCorner == null || rightCorner == null )
          {
            return null;
          }
          // Order: start right, right corner, end right, three head points, end left, left corner,
          // start left, with index 9 repeating start right to close the ring.
          geometry.Points.Clear();
          geometry.Points.Add( new Vector3( startRight.x, startRight.y, z ) );
          geometry.Points.Add( new Vector3( rightCorner.x, rightCorner.y, z ) );
          geometry.Points.Add( new Vector3( endRight.x, endRight.y, z ) );
          // The head is built on the second segment's direction, just as for the straight arrow.
          Vector2 headRight = end2D.AddedToPoint( halfWidth * 2.0, rightNormal2 );
          Vector2 headTip = end2D.AddedToPoint( halfWidth * 2.0, dirLine2 );
          Vector2 headLeft = end2D.AddedToPoint( halfWidth * 2.0, leftNormal2 );
          geometry.Points.Add( new Vector3( headRight.x, headRight.y, z ) );
          geometry.Points.Add( new Vector3( headTip.x, headTip.y, z ) );
          geometry.Points.Add( new Vector3( headLeft.x, headLeft.y, z ) );
          geometry.Points.Add( new Vector3( endLeft.x, endLeft.y, z ) );
          geometry.Points.Add( new Vector3( leftCorner.x, leftCorner.y, z ) );
          geometry.Points.Add( new Vector3( startLeft.x, startLeft.y, z ) );
          geometry.Points.Add( new Vector3( startRight.x, startRight.y, z ) );
        }
      }
      return geometry;
    }

    /// <summary>
    /// Computes the displacement from the hook geometry's vertex at the hook index to the given
    /// point; it returns null outside a 2D view and for geometry that is not a Poly3.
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
      // Only IReshapeable objects supply a reshape plane; without a plane the view orientation
      // decides.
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
        pnt = ( geometry as Poly3 ).Points[this.hookIndex];
      }
      else
      {
        return null;
      }
      Vector3 first;
      Vector3 second;
      // With a plane both points are projected onto it, so the shift is measured within the plane.
      if( plane != null )
      {
        first = plane.Project( pnt );
        second = plane.Project( point );
      }
      else if( viewMan2D.ViewPlane.Normal.NearEqual( Vector3.unitZ ) )
      {
        // In a view along Z the height is dropped, so only the x/y shift counts.
        first = new Vector3( pnt.x, pnt.y, 0.0 );
        second = new Vector3( point.x, point.y, 0.0 );
      }
      else
      {
        // In other views the raw 3D difference is used.
        first = pnt;
        second = point;
      }
      return second - first;
    }


  }
}

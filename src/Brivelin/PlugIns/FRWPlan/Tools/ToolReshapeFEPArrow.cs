/*
 * Implements an interactive tool that moves one point of an arrow outline and passes the reshaped
 * outline to the document. The constructor stores the hooked geometry and point index and gives
 * both to its cursor. On each transferred point, CreateArrowGeometry rebuilds a copy of the hooked
 * polyline from its centre line and the arrow width, either as a straight 7-point arrow or as an
 * arrow bent once at a knee. TransferPoint then wraps the old and new shapes in a reshape event.
 * SetStatusbarText separately reports the displacement from the hooked point to the current point,
 * computed by CreateDifference3D.
 */
using System;

using Brivelin.CyCore;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;

using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.Cursors;


namespace Brivelin.PlugIns.FRWPlan.Tools
{
    /// <summary>
    /// Klasse zum Umformen eines FEP-Pfeils durch Verschieben eines seiner Punkte.
    /// </summary>
    public class ToolReshapeFEPArrow : Tool
    {
        /// <summary>
        /// Owning object and old geometry of the hooked arrow; its Geometry is both the source that
        /// is copied and the old shape in the reshape event.
        /// </summary>
        private readonly HookInformation hookInfo;
        /// <summary>
        /// Dragged point; in the straight form only 0 versus any other value matters, while in the
        /// bent form 0, 1 and 2 select start, knee and end.
        /// </summary>
        private readonly Int32 hookIndex = -1;

        protected Boolean checkCoplanar = true;


        public ToolReshapeFEPArrow(Document doc, BFoil foil, HookInformation hookInformation, Int32 index, String undoText)
            : base(doc, foil, undoText, null, ExclusiveMode.ForceAborted)
        {
            if (hookInformation == null)
                throw new BaseArgumentNullException("hookInformation");

            // The upper bound is not checked here; CreateArrowGeometry skips the rebuild for an
            // index past the point count.
            if (index < 0)
                throw new BaseIndexOutOfRangeException("index");

            this.restrictToWorkingPlane = false;
            this.restrictToStartViewMap = true;

            this.hookInfo = hookInformation;
            this.hookIndex = index;

            this.cursor = new CursorReshapeFEPArrow(this, hookInformation, hookIndex);

            // Snapping is limited to net points and line centre points.
            this.adjustAtObjectFlags = SnapOnObjectFlags.NetPoints | SnapOnObjectFlags.LineCenterPoints;
        }


        public override Result Finish(Boolean aborted)
        { return base.Finish(aborted); }        

        #region TransferPoint

        protected override Result TransferPoint(Vector3 point)
        {
            // A null geometry or any exception ends in Result.Failed, and the document is then not
            // reshaped.
            base.TransferPoint(point);

            try
            {
                IGeo3D g = CreateArrowGeometry(point);
                if (g == null)
                    return Result.Failed;

                // The event pairs the hooked geometry as the old shape with the rebuilt copy as
                // the new one.
                BaseObjectEventDataReshaped e = new BaseObjectEventDataReshaped(hookInfo.Geometry, g);

                document.ReshapeObject(hookInfo.BaseObject, e, true);
            }
            catch (Exception ex)
            {
                Logging.Log(this, "TransferPoint", ex, LoggingType.ErrorMessage);
                return Result.Failed;
            }

            return Result.Success;
        }

        #endregion

        #region Statusbar

        /// <summary>
        /// Setzt den Statusbar-Text mit der Verschiebung und deren Länge.
        /// </summary>
        public override void SetStatusbarText()
        {
            // A null difference, for example when the tool started outside a 2D view, clears the
            // status bar instead of showing stale values.
            Vector3 diff = CreateDifference3D(currentPoint);

            if (diff == null)
            {
                Application.StatusbarText = String.Empty;
                return;
            }

            // All four values are formatted in the application's default length unit.
            Unit u = Application.DefaultLengthUnit;

            Application.StatusbarText = String.Format("{0}: dx: {1}, dy: {2}, dz: {3};  {4}: {5})",
                ResourceHelper.GetString("strStatusReshapeObject"), u.FormatValue(diff.x, false),
                u.FormatValue(diff.y, false), u.FormatValue(diff.z, false), ResourceHelper.GetString("strStatusToolDistance"),
                u.FormatValue(diff.Length, false));
        }

        #endregion

        public HookInformation HookInformation
        { get { return hookInfo; } }


        public Int32 HookIndex
        { get { return hookIndex; } }


        /// <summary>
        /// Berechnung der neuen Poly3. 
        /// </summary>
        private IGeo3D CreateArrowGeometry(Vector3 toPoint)
        {
            // Returns null when no target point exists, the object's first properties are not FEP
            // arrow properties, or 2D hook information is used from a non-2D start view.
            if (toPoint == null || hookInfo == null)
                return null;

            FEPArrowProperties fep = hookInfo?.BaseObject.Properties[0] as FEPArrowProperties;
            if (fep == null)
                return null;
            if (!(startViewMap.ViewMan is ViewMan2D) && hookInfo.Is2DInformation)
                return null;

            // A copy is reshaped, so the event keeps the hook geometry as the old shape.
            Poly3 g = new Poly3(hookInfo.Geometry as Poly3);

            // An index past the point count skips the rebuild and returns the unchanged copy.
            if (hookIndex >= 0 && hookIndex < g.PointCount)
            {
                // The outline lies half the arrow width to each side of the centre line; for
                // example, a width of 2 gives offsets of 1.
                Double half = fep.Width / 2.0;

                // Every rebuilt point takes the target point's z, so the outline ends up at a
                // single height.
                Double z = toPoint.z;
                if (g.PointCount == 7)
                {
                    Vector3 dockPoint;
                    Vector3 startPoint;

                    // Index 0 moves the start centre, and any other index moves the dock centre.
                    // The fixed centre is taken as the midpoint of the opposite corners (0 and 6
                    // at the start, 1 and 5 at the dock), matching the order the points are
                    // written below.
                    if (hookIndex == 0)
                    {
                        startPoint = toPoint;
                        dockPoint = new Vector3(g.Points[1].MidPoint(g.Points[5]));
                    }
                    else
                    {
                        startPoint = new Vector3(g.Points[0].MidPoint(g.Points[6]));
                        dockPoint = toPoint;
                    }

                    Vector2 point0 = new Vector2(startPoint);
                    Vector2 point1 = new Vector2(dockPoint);
                    Vector2 normDirection = point1.SubtractNormalized(point0);
                    Vector2 normLeft = normDirection.Perpendiculared();
                    Vector2 normRight = normDirection.PerpendicularedRight();

                    Vector2 p0l = point0.AddedToPoint(half, normLeft);
                    Vector2 p0r = point0.AddedToPoint(half, normRight);
                    Vector2 p1l = point1.AddedToPoint(half, normLeft);
                    Vector2 p1r = point1.AddedToPoint(half, normRight);

                    // The head points lie a full width to the right, ahead and to the left of the
                    // dock centre; with width 2, dock (10,0) and direction (1,0), the tip is at
                    // (12,0).
                    Vector2 p11r = point1.AddedToPoint(half * 2.0, normRight);
                    Vector2 p11 = point1.AddedToPoint(half * 2.0, normDirection);
                    Vector2 p11l = point1.AddedToPoint(half * 2.0, normLeft);

                    // The outline is rebuilt in the copy: right side from start to dock, then the
                    // head, then back along the left side. Closed joins the last point to the
                    // first.
                    g.Points.Clear();
                    g.Points.Add(new Vector3(p0r.x, p0r.y, z));
                    g.Points.Add(new Vector3(p1r.x, p1r.y, z));
                    g.Points.Add(new Vector3(p11r.x, p11r.y, z));
                    g.Points.Add(new Vector3(p11.x, p11.y, z));
                    g.Points.Add(new Vector3(p11l.x, p11l.y, z));
                    g.Points.Add(new Vector3(p1l.x, p1l.y, z));
                    g.Points.Add(new Vector3(p0l.x, p0l.y, z));
                    g.Closed = true;
                }
                else
                {
                    // The bent form reads three centres from the corner pairs 0/8, 1/7 and 2/6, so
                    // it needs at least nine points.
                    Vector3 startPoint = new Vector3(g.Points[0].MidPoint(g.Points[8]));
                    Vector3 middlePoint = new Vector3(g.Points[1].MidPoint(g.Points[7]));
                    Vector3 endPoint = new Vector3(g.Points[2].MidPoint(g.Points[6]));

                    // Any index other than 0, 1 or 2 leaves all three centres unchanged, and the
                    // outline is rebuilt from the old centre line.
                    switch (hookIndex)
                    {
                        case 0:
                            startPoint = new Vector3(toPoint);
                            break;
                        case 1:
                            middlePoint = new Vector3(toPoint);
                            break;
                        case 2:
                            endPoint = new Vector3(toPoint);
                            break;
                    }

                    Vector2 startpoint2D = new Vector2(startPoint);
                    Vector2 middlepoint2D = new Vector2(middlePoint);
                    Vector2 endpoint2D = new Vector2(endPoint);

                    // The start corners are offset across the first segment's direction, and the
                    // end corners across the second segment's direction.
                    Vector2 normStart = middlepoint2D.SubtractNormalized(startpoint2D);

                    Vector2 normStartLeft = normStart.Perpendiculared();
                    Vector2 normStartRight = normStart.PerpendicularedRight();

                    Vector2 point4 = startpoint2D.AddedToPoint(half, normStartLeft);
                    Vector2 point8 = startpoint2D.AddedToPoint(half, normStartRight);

                    Vector2 normEnd = endpoint2D.SubtractNormalized(middlepoint2D);

                    Vector2 normEndLeft = normEnd.Perpendiculared();
                    Vector2 normEndRight = normEnd.PerpendicularedRight();

                    Vector2 point2 = endpoint2D.AddedToPoint(half, normEndLeft);
                    Vector2 point6 = endpoint2D.AddedToPoint(half, normEndRight);

                    Line2 startLine = new Line2(startpoint2D, middlepoint2D);
                    Line2 endLine = new Line2(middlepoint2D, endpoint2D);

                    // Both segments are offset by half the width to each side and extended by 10
                    // at both ends, so the offset lines still meet near the knee when the segments
                    // are short.
                    Line2 startLineParallelRight = startLine.CreateParallel(half);
                    startLineParallelRight.Extend(10, 10);
                    Line2 startLineParallelLeft = startLine.CreateParallel(-half);
                    startLineParallelLeft.Extend(10.0, 10.0);

                    Line2 endLineParallelRight = endLine.CreateParallel(half);
                    endLineParallelRight.Extend(10.0, 10.0);
                    Line2 endLineParallelLeft = endLine.CreateParallel(-half);
                    endLineParallelLeft.Extend(10.0, 10.0);

                    // The knee corners are where the matching offset lines cross; if a crossing is
                    // missing, the method returns null and the transfer fails.
                    Vector2 point3 = startLineParallelRight.Intersection(endLineParallelRight).Intersection2;
                    Vector2 point7 = startLineParallelLeft.Intersection(endLineParallelLeft).Intersection2;

                    if (point7 == null || point3 == null)
                        return null;

                    g.Points.Clear();
                    g.Points.Add(new Vector3(point8.x, point8.y, z));
                    g.Points.Add(new Vector3(point3.x, point3.y, z));
                    g.Points.Add(new Vector3(point6.x, point6.y, z));

                    // The head is built as in the straight form: a full width right of, ahead of
                    // and left of the end centre along the second segment.
                    Vector2 point1 = endpoint2D.AddedToPoint(half * 2, normEndRight);
                    Vector2 point0 = endpoint2D.AddedToPoint(half * 2, normEnd);
                    Vector2 pointm1 = endpoint2D.AddedToPoint(half * 2, normEndLeft);

                    g.Points.Add(new Vector3(point1.x, point1.y, z));
                    g.Points.Add(new Vector3(point0.x, point0.y, z));
                    g.Points.Add(new Vector3(pointm1.x, pointm1.y, z));
                    g.Points.Add(new Vector3(point2.x, point2.y, z));
                    g.Points.Add(new Vector3(point7.x, point7.y, z));
                    g.Points.Add(new Vector3(point4.x, point4.y, z));
                    // Point 8 is appended again so the point list itself returns to the start.
                    g.Points.Add(new Vector3(point8.x, point8.y, z));
                }
            }

            return g;
        }

        /// <summary>
        /// Computes the displacement shown in the status bar from the hooked outline point to
        /// toPoint. It returns null outside a 2D start view or when the hooked geometry is not a
        /// Poly3.
        /// </summary>
        private Vector3 CreateDifference3D(Vector3 toPoint)
        {
            if (toPoint == null || hookInfo == null)
                return null;

            ViewMan2D vm = startViewMap.ViewMan as ViewMan2D;
            if (vm == null)
                return null;

            IReshapeable reshapable = hookInfo.BaseObject as IReshapeable;

            Plane plane = null;
            if (reshapable != null)
                plane = reshapable.ReshapePlane;

            Vector3 point;

            IGeo3D geo = hookInfo.Geometry;

            if (geo is Poly3)
                point = ((Poly3)geo).Points[hookIndex];
            else
                return null;

            Vector3 point0, point1;

            // Both points are projected onto the object's reshape plane when one exists; in a view
            // looking along Z, z is dropped so dz stays 0; otherwise the raw points are used.
            if (plane != null)
            {
                point0 = plane.Project(point);
                point1 = plane.Project(toPoint);
            }
            else if (vm.ViewPlane.Normal.NearEqual(Vector3.unitZ))
            {
                point0 = new Vector3(point.x, point.y, 0);
                point1 = new Vector3(toPoint.x, toPoint.y, 0);
            }
            else
            {
                point0 = point;
                point1 = toPoint;
            }

            return point1 - point0;
        }
    }
}

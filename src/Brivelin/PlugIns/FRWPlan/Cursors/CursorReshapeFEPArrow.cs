/*
 * Previews the new outline of a floating-end-point arrow while one of its hooks is dragged, and
 * supplies a hull through GetCursorHull. The constructor stores and checks the hook and its index.
 * Draw copies the hook's polygon, takes the half width from the object's first properties entry
 * and rebuilds a seven-point straight arrow or a ten-point bent arrow around the mouse into
 * Lines3D. GetCursorHull picks its result by the hook geometry's type and calls
 * PrepareMoveEdgeDrawing when a line is dragged without a hook index.
 */
using System;
using System.Drawing;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyCore;
using Brivelin.CyCore.Cursors;
using Brivelin.CyCore.Tools;
using Brivelin.CyUtil;
using Brivelin.CyMath;

namespace Brivelin.PlugIns.FRWPlan.Cursors
{
    /// <summary> 
    /// This is the cursor which is displayed when polygon floating-end-point arrows 
    /// are reshaped 
    /// </summary> 
    public class CursorReshapeFEPArrow : Cursor, ISnapableCursor
    {
        /// <summary>
        /// The dragged hook: its BaseObject supplies the properties, and its Geometry is the
        /// outline that Draw and GetCursorHull start from.
        /// </summary>
        private readonly HookInformation hookInfo;
        /// <summary>
        /// Index of the dragged vertex or hook; the constructor rejects negative values.
        /// </summary>
        private readonly int hookIndex;

        /// <summary> 
        /// line which defines the edge which should be moved (is parallel) 
        /// </summary> 
        private readonly Line3 parallelLine;

        /// <summary> 
        /// Polygon which will be moved 
        /// </summary> 
        private IGeo3D hull;

        /// <summary> 
        /// Constructs new myCursorReshape from <paramref name="tool"/> and 
        /// <paramref name="hookInformation"/> and <paramref name="hookIndex"/> 
        /// </summary> 
        /// <param name="tool">The tool of the cursor</param> 
        /// <param name="hookInformation">The hook of the cursor</param> 
        /// <param name="hookIndex">Index of the hook</param> 
        public CursorReshapeFEPArrow(Tool tool, HookInformation hookInformation, int hookIndex) : base(tool)
        {
            // A null hook throws before anything else is read from it.
            if ((hookInfo = hookInformation) == null)
            {
                throw new BaseArgumentNullException("hookInformation");
            }
            if ((this.hookIndex = hookIndex) < 0)
            {
                throw new BaseIndexOutOfRangeException("hookIndex");
            }
            // The hooked object must be IReshapeable, or construction fails with an exception.
            if (!(hookInformation.BaseObject is IReshapeable reshapeable))
            {
                throw new BaseIndexOutOfRangeException("reshapeable");
            }

            // CreateDefaultCursor3D is called only when the object's AllowedViews include View2D.
            if (reshapeable.AllowedViews.HasFlag(AllowedReshapeViews.View2D))
                CreateDefaultCursor3D();
        }

        /// <summary>
        /// This method will draw the cursor on screen.
        /// Its meant to draw the 2D cursor-object, which is in this case a dynamical polygon
        /// With parallel lines and sharp corners.
        ///
        /// In contrast to other cursors it is nessesary to update the lines3D collection in this method.
        /// Because lines have to be resized every time.
        /// </summary>
        /// <param name="graphics">The Graphics object.</param>
        /// <param name="viewMap">The ViewMap amount in use.</param>
        /// <param name="point">The next point.</param>
        public override void Draw(System.Drawing.Graphics graphics, IViewMapGeo viewMap,
            Vector3 point)
        {
            // The arrow's width is read from the first entry of the object's Properties; if that
            // entry is not FEPArrowProperties, nothing is drawn and Lines3D is left as it was.
            if (!(hookInfo?.BaseObject.Properties[0] is Base.FEPArrowProperties _AProps))
                return;

            // Only a Poly3 outline is reshaped here; any other geometry draws nothing.
            if (!(hookInfo.Geometry is Poly3 _HullPolygon))
                return;
            // The preview is built in a copy, so the hook geometry keeps the arrow's outline.
            _HullPolygon = new Poly3(_HullPolygon);

            // A hook index past the outline's last vertex also draws nothing.
            if (_HullPolygon.PointCount <= hookIndex || hookIndex < 0)
                return;

            // half width of floating-end-point arrow
            double _Offset = _AProps.Width / 2;
            // Every rebuilt vertex takes the mouse's z.
            double _Z = point.z;
            Lines3DClear();

            // Seven vertices match the straight outline built below: [0] and [6] are the start
            // corners, [1] and [5] the shaft ends, and [2] to [4] the head. Midpoints of these
            // pairs recover the centre line; for example, corners (0,-2) and (0,2) give the start
            // (0,0).
            if (_HullPolygon.PointCount == 7)
            {
                // this arrow is an ORT arrow
                Vector3 _Start, _End;
                // Hook 0 moves the start to the mouse. Every other hook index, head and side
                // vertices included, moves the end and keeps the start.
                if (hookIndex == 0)
                {
                    _Start = point;
                    _End = new Vector3(_HullPolygon.Points[1].MidPoint(_HullPolygon.Points[5]));
                }
                else
                {
                    _Start = new Vector3(_HullPolygon.Points[0].MidPoint(_HullPolygon.Points[6]));
                    _End = point;
                }
                Vector2 _2DStart = new Vector2(_Start);
                Vector2 _2DEnd = new Vector2(_End);
                // Caps and head are rebuilt square to the new direction, so the whole arrow turns
                // when either end moves; the head again uses twice the offset.
                Vector2 _Diff = _2DEnd.SubtractNormalized(_2DStart);
                Vector2 _PerpL = _Diff.Perpendiculared();
                Vector2 _PerpR = _Diff.PerpendicularedRight();
                Vector2 _StartL = _2DStart.AddedToPoint(_Offset, _PerpL);
                Vector2 _StartR = _2DStart.AddedToPoint(_Offset, _PerpR);
                Vector2 _EndL = _2DEnd.AddedToPoint(_Offset, _PerpL);
                Vector2 _EndR = _2DEnd.AddedToPoint(_Offset, _PerpR);
                Vector2 _HeadR = _2DEnd.AddedToPoint(_Offset * 2, _PerpR);
                Vector2 _HeadTip = _2DEnd.AddedToPoint(_Offset * 2, _Diff);
                Vector2 _HeadL = _2DEnd.AddedToPoint(_Offset * 2, _PerpL);

                // P1 to P7 keep the vertex order read above, so a later reshape finds the start
                // and end pairs at the same indices.
                Vector3 _P1 = new Vector3(_StartR.x, _StartR.y, _Z);
                Vector3 _P2 = new Vector3(_EndR.x, _EndR.y, _Z);
                Vector3 _P3 = new Vector3(_HeadR.x, _HeadR.y, _Z);
                Vector3 _P4 = new Vector3(_HeadTip.x, _HeadTip.y, _Z);
                Vector3 _P5 = new Vector3(_HeadL.x, _HeadL.y, _Z);
                Vector3 _P6 = new Vector3(_EndL.x, _EndL.y, _Z);
                Vector3 _P7 = new Vector3(_StartL.x, _StartL.y, _Z);
                // The copy is rebuilt in place, so the hull follows the mouse while dragging.
                _HullPolygon.Points.Clear();

                _HullPolygon.Points.Add(_P1);
                _HullPolygon.Points.Add(_P2);
                _HullPolygon.Points.Add(_P3);
                _HullPolygon.Points.Add(_P4);
                _HullPolygon.Points.Add(_P5);
                _HullPolygon.Points.Add(_P6);
                _HullPolygon.Points.Add(_P7);
                // There are seven vertices without a repeat of the first, so the Closed flag
                // closes the outline.
                _HullPolygon.Closed = true;

                Lines3DAddPoly(_HullPolygon);
                base.Draw(graphics, viewMap, new Vector3());
            }
            else
            {
                // this is an FEP or an FWP, both are triangle arrows
                Vector3 _StartPoint = new Vector3(_HullPolygon.Points[0].MidPoint(_HullPolygon.Points[8]));
                // Other outlines are read as the ten-vertex bent arrow built below: [0]/[8] are
                // the start corners, [1]/[7] the two mitred bend corners, [2]/[6] the end corners,
                // [3] to [5] the head, and [9] repeats [0]. The two bend corners lie symmetrically
                // about the bend, so their midpoint is the bend point itself.
                Vector3 _MiddlePoint = new Vector3(_HullPolygon.Points[1].MidPoint(_HullPolygon.Points[7]));
                Vector3 _EndPoint = new Vector3(_HullPolygon.Points[2].MidPoint(_HullPolygon.Points[6]));

                // replace the values with the dynamic ones
                switch (hookIndex)
                {
                    // Hooks 0, 1 and 2 move the start, bend and end; a higher index keeps all
                    // three as read, so the arrow is redrawn unchanged.
                    case 0:
                        // up
                        _StartPoint = new Vector3(point);
                        break;
                    case 1:
                        // middle
                        _MiddlePoint = new Vector3(point);
                        break;
                    case 2:
                        _EndPoint = new Vector3(point);
                        break;
                }

                Vector2 _2DStart = new Vector2(_StartPoint);
                Vector2 _2DMiddle = new Vector2(_MiddlePoint);
                Vector2 _2DEnd = new Vector2(_EndPoint);
                // Each segment keeps its own perpendiculars: the start cap is square to the first
                // segment, and the end cap and head are square to the second.
                Vector2 _Direction = _2DMiddle.SubtractNormalized(_2DStart);
                Vector2 _PerpL = _Direction.Perpendiculared();
                Vector2 _PerpR = _Direction.PerpendicularedRight();
                Vector2 _PerpStartL = _2DStart.AddedToPoint(_Offset, _PerpL);
                Vector2 _PerpStartR = _2DStart.AddedToPoint(_Offset, _PerpR);
                Vector2 _Direction2 = _2DEnd.SubtractNormalized(_2DMiddle);
                Vector2 _PerpL2 = _Direction2.Perpendiculared();
                Vector2 _PerpR2 = _Direction2.PerpendicularedRight();
                Vector2 _PerpEndL = _2DEnd.AddedToPoint(_Offset, _PerpL2);
                Vector2 _PerpEndR = _2DEnd.AddedToPoint(_Offset, _PerpR2);

                // calculate the sharp edges of the triangles
                Line2 _FirstLine = new Line2(_2DStart, _2DMiddle);
                Line2 _SecondLine = new Line2(_2DMiddle, _2DEnd);
                Line2 _Temp1A = _FirstLine.CreateParallel(_Offset);
                // Each offset parallel is extended by 10 at both ends, so the pairs still meet
                // when a bend corner lies beyond a segment's end.
                _Temp1A.Extend(10, 10);
                Line2 _Temp1B = _FirstLine.CreateParallel(-_Offset);
                _Temp1B.Extend(10, 10);
                Line2 _Temp2A = _SecondLine.CreateParallel(_Offset);
                _Temp2A.Extend(10, 10);
                Line2 _Temp2B = _SecondLine.CreateParallel(-_Offset);
                _Temp2B.Extend(10, 10);
                Vector2 _TopP1 = _Temp1A.Intersection(_Temp2A).Intersection2;
                Vector2 _TopP2 = _Temp1B.Intersection(_Temp2B).Intersection2;

                // Lines3D was already cleared above, so the preview vanishes until the mouse gives
                // a position where both corners exist.
                if (_TopP2 == null || _TopP1 == null)
                    return;

                // The outline is rebuilt in the same ten-vertex order that the index pairs above
                // read, with the first vertex repeated at the end.
                _HullPolygon.Points.Clear();
                _HullPolygon.Points.Add(new Vector3(_PerpStartR.x, _PerpStartR.y, _Z));
                _HullPolygon.Points.Add(new Vector3(_TopP1.x, _TopP1.y, _Z));
                _HullPolygon.Points.Add(new Vector3(_PerpEndR.x, _PerpEndR.y, _Z));
                Vector2 _HeadR = _2DEnd.AddedToPoint(_Offset * 2, _PerpR2);
                Vector2 _HeadTip = _2DEnd.AddedToPoint(_Offset * 2, _Direction2);
                Vector2 _HeadL = _2DEnd.AddedToPoint(_Offset * 2, _PerpL2);
                _HullPolygon.Points.Add(new Vector3(_HeadR.x, _HeadR.y, _Z));
                _HullPolygon.Points.Add(new Vector3(_HeadTip.x, _HeadTip.y, _Z));
                _HullPolygon.Points.Add(new Vector3(_HeadL.x, _HeadL.y, _Z));
                _HullPolygon.Points.Add(new Vector3(_PerpEndL.x, _PerpEndL.y, _Z));
                _HullPolygon.Points.Add(new Vector3(_TopP2.x, _TopP2.y, _Z));
                _HullPolygon.Points.Add(new Vector3(_PerpStartL.x, _PerpStartL.y, _Z));
                _HullPolygon.Points.Add(new Vector3(_PerpStartR.x, _PerpStartR.y, _Z));

                Lines3DAddPoly(_HullPolygon);
                base.Draw(graphics, viewMap, new Vector3());
            }
        }

        /// <summary> 
        /// Prepares the translation of an edge with <paramref name="point"/> as 
        /// dynamical input value. 
        /// </summary> 
        /// <param name="point">The position of the mouse cursor</param> 
        /// <param name="drawPoly">The polygon which shows the current transformation of the object</param> 
        /// <returns>true, if all was successful, false otherwise</returns> 
        protected bool PrepareMoveEdgeDrawing(Vector3 point, out Poly3 drawPoly)
        {
            // drawPoly stays null unless the tool is a ToolReshapeEdgeTranslation; GetCursorHull
            // answers a true return with a null polygon by falling back to a plain parallel line.
            drawPoly = null;
            // Rejects a missing or zero-length edge and a mouse on either edge end, because the
            // plane below is taken through these three points.
            if (parallelLine == null || parallelLine.p1.NearEqual(parallelLine.p2) ||
                parallelLine.p1.NearEqual(point) || parallelLine.p2.NearEqual(point))
            {
                return false;
            }
            // The plane through the edge and the mouse holds the new parallel edge, set at the
            // mouse's distance from the old one.
            Plane plane = new Plane(parallelLine.p1, parallelLine.p2, point);
            double d = parallelLine.GetDistanceTo(point, plane);
            Line3 newLine = parallelLine.CreateParallel(-d, plane);

            // recreate the draw polygon
            ToolReshapeEdgeTranslation reshape = Tool as ToolReshapeEdgeTranslation;
            if (reshape != null)
            {
                // The preview is a new Poly3 built from the tool's OldPoly, and the edge ends are
                // replaced in that new polygon.
                drawPoly = new Poly3(reshape.OldPoly);
                Line3 newLineExt = new Line3(newLine);
                newLineExt.Extend(100000, 100000);

                // startIndex is the vertex before LineIndex, wrapping to the last vertex for 0:
                // with 5 vertices, LineIndex 0 gives 4 and LineIndex 3 gives 2.
                int startIndex = reshape.LineIndex == 0
                    ? drawPoly.Points.Count - 1
                    : reshape.LineIndex - 1;
                Line3 otherLine = new Line3(
                    drawPoly.Points[startIndex],
                    drawPoly.Points[reshape.LineIndex]);
                otherLine.Extend(100000, 100000);
                otherLine.Intersection(newLineExt);

                // The old edge ends are found with IndexOf and replaced in place by the ends of
                // the parallel edge, so vertex order is kept; an end that is not found is left
                // alone.
                int pointIndex = drawPoly.Points.IndexOf(parallelLine.p1);
                if (pointIndex > -1)
                {
                    drawPoly.Points.RemoveAt(pointIndex);
                    drawPoly.Points.Insert(pointIndex, newLine.p1);
                }
                pointIndex = drawPoly.Points.IndexOf(parallelLine.p2);
                if (pointIndex > -1)
                {
                    drawPoly.Points.RemoveAt(pointIndex);
                    drawPoly.Points.Insert(pointIndex, newLine.p2);
                }
            }
            // Also returns true when the tool has another type; drawPoly is null in that case.
            return true;
        }

        /// <summary>
        /// Draws nothing in 3D views; the preview comes only from Draw.
        /// </summary>
        public override void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
        }

        /// <summary> 
        /// Returns the 3D cursor-hull, if it is created 
        /// </summary> 
        /// <returns>3D cursor-hull, if it is created</returns> 
        public IGeo3D GetCursorHull(Vector3 point, ViewMapGeo viewMap)
        {
            Tool tool = Tool;
            // The result follows the hook geometry's type: a line is redrawn from its fixed end, a
            // rectangle is stretched, and a polygon gives a small hull around the moved vertex or
            // moved edges.
            IGeo3D poly = hookInfo.Geometry;
            if (poly is Line3 line)
            {
                // A negative hook index means the whole edge is dragged rather than one end.
                if (hookIndex < 0)
                {
                    // The edge preview follows Tool.CurrentPoint, while the fallback parallel
                    // below uses the point passed in.
                    if (!PrepareMoveEdgeDrawing(Tool.CurrentPoint, out Poly3 drawPoly))
                    {
                        return null;
                    }
                    if (drawPoly != null)
                    {
                        Point[] p = new Point[drawPoly.PointCount];
                        for (int i = 0; i < drawPoly.PointCount; i++)
                        {
                            p[i] = viewMap.WCtoDC(drawPoly.Points[i]);
                        }
                    }
                    else
                    {
                        // no draw polygon could be created. create a parallel line and return it
                        Plane plane = new Plane(parallelLine.p1, parallelLine.p2, point);
                        double d = parallelLine.GetDistanceTo(point, plane);
                        return parallelLine.CreateParallel(-d, plane);
                    }
                }
                else
                {
                    // The end that is not hooked stays fixed: hook 0 keeps p2, and any other hook
                    // keeps p1.
                    Vector3 end = hookIndex == 0 ? line.p2 : line.p1;
                    Point p = viewMap.WCtoDC(end);
                    // With Shift held, the moving end becomes the point that
                    // line.PerpendicularPoint gives for the mouse, and the new line runs from the
                    // fixed end to it.
                    if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) == System.Windows.Forms.Keys.Shift)
                    {
                        Vector3 v = line.PerpendicularPoint(point);
                        p = viewMap.WCtoDC(v);
                        return new Line3(end, v);
                    }
                    return new Line3(end, point);
                }
            }
            else if (poly is Rect3 rect)
            {
                ToolReshapeObject reshapeTool = tool as ToolReshapeObject;
                // Aspect ratio is kept only when the tool is a ToolReshapeObject whose
                // KeepAspectRatio is set.
                bool keepAspect = reshapeTool != null ? reshapeTool.KeepAspectRatio : false;
                Rect3 newRect = new Rect3(rect);
                // The stretch is applied to a new Rect3 built from the hooked one, and only the
                // returned polygon shows the new size.
                newRect.StretchAtHook(hookIndex, point, keepAspect);
                return newRect.CreatePolygon();
            }
            else if (poly is Poly3 fromPoly)
            {
                Poly2 hull = new Poly2();
                // A hook on a vertex gives a hull of the mouse point and that vertex's neighbours,
                // wrapping round on closed polygons. Worked: a closed 4-vertex polygon with hook 0
                // uses vertices 3 and 1; an open one uses only vertex 1, giving a two-point hull.
                if (hookIndex >= 0 && hookIndex < fromPoly.PointCount)
                {
                    int previous = hookIndex - 1;
                    int next = hookIndex + 1;
                    Vector3 previousPoint = null;
                    Vector3 nextPoint = null;
                    if (hookIndex == 0)
                    {
                        nextPoint = fromPoly.Points[next];
                        if (fromPoly.Closed)
                        {
                            previous = fromPoly.PointCount - 1;
                            previousPoint = fromPoly.Points[previous];
                        }
                    }
                    else if (hookIndex == fromPoly.PointCount - 1)
                    {
                        previousPoint = fromPoly.Points[previous];
                        if (fromPoly.Closed)
                        {
                            next = 0;
                            nextPoint = fromPoly.Points[next];
                        }
                    }
                    else
                    {
                        previousPoint = fromPoly.Points[previous];
                        nextPoint = fromPoly.Points[next];
                    }

                    hull.Points.Add(new Vector2(point));
                    if (previousPoint != null)
                    {
                        hull.Points.Add(new Vector2(previousPoint));
                    }
                    if (nextPoint != null)
                    {
                        hull.Points.Add(new Vector2(nextPoint));
                    }
                }
                // Without an edge to move there is nothing to offset, and the hull stays empty.
                else if (parallelLine != null)
                {
                    // The distance from the edge to the mouse is measured in the polygon's own
                    // plane.
                    Plane plane = fromPoly.GetPolygonPlane();
                    double distance = parallelLine.GetDistanceTo(point, plane);
                    // float normal to top view is negative
                    if (viewMap.ViewMan is ViewManTopView && plane.Normal.NearEqual(Vector3.negativeUnitZ))
                    {
                        distance *= -1;
                    }
                    // Edges are moved on a new Poly3, which is flattened along Z and reduced to
                    // the convex hull of its edges for the return value.
                    Poly3 poly3 = new Poly3(fromPoly);
                    poly3.MoveEdgesParallel(-distance, plane);
                    Point[] p = new Point[poly3.PointCount];
                    for (int i = 0; i < poly3.PointCount; i++)
                    {
                        p[i] = viewMap.WCtoDC(poly3.Points[i]);
                    }
                    hull = Poly2.ConvexHull(new Line2List(new Poly2(poly3, AxisType.UnitZ).GetEdges()));
                }
                // The hull is stored in the field as well as returned.
                this.hull = new Poly3(hull);
            }
            // The final return gives the hull field: freshly set for a polygon, and for a line
            // whose edge preview produced a drawPoly, whatever an earlier call left there, null at
            // first.
            return hull;
        }
    }
}

/*
 * Draws the rubber-band outline of a bent arrow while a ToolCurvyArrow collects points. With one
 * placed point it shows a straight arrow from that point to the mouse. With two it shows a
 * two-segment arrow from the first point through the second to the mouse, mitred at the bend.
 * Shaft width comes from the tool's FEPArrowProperties, and each Draw rebuilds the outline into
 * the inherited Lines3D collection before base.Draw renders it.
 */
using System.Drawing;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyCore;
using Brivelin.CyCore.Cursors;
using Brivelin.CyCore.Tools;
using System;
using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.Tools;

namespace Brivelin.PlugIns.FRWPlan.Cursors
{
    /// <summary> 
    /// this is the cursor which is displayed, when curvy arrows are set into the scene 
    /// </summary> 
    internal class CursorCurvyArrow : Cursor
    {
        /// <summary> 
        /// startpoint of the cursor 
        /// </summary> 
        private Vector3 startPoint;

        /// <summary> 
        /// springpoint, if the cursor is already drawn once 
        /// </summary> 
        private Vector3 springPoint;

        /// <summary> 
        /// endpoint of the cursor 
        /// </summary> 
        private Vector3 middlePoint;

        /// <summary> 
        /// Constructs new myCurvyArrowCursor, which uses the tool <paramref name="tool"/> 
        /// </summary> 
        /// <param name="tool">Tool which uses the cursor</param> 
        public CursorCurvyArrow(Tool tool) : base(tool)
        {
            // All stored points start as null; Draw overwrites startPoint and springPoint from the
            // tool on each call, so they carry nothing between drawings.
            Initialize();
        }

        /// <summary> 
        /// This method will draw the cursor on screen 
        /// </summary> 
        /// <param name="graphics">the graphics object of the CyMapView</param> 
        /// <param name="viewMap">the ViewMap object which will define the 3d/2d state of the view</param> 
        /// <param name="point">The next mousepoint</param> 
        public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
        {
            // Any other tool type makes Draw do nothing, not even base.Draw; a tool with no placed
            // points returns just below with the same result.
            ToolCurvyArrow arrowTool = Tool as ToolCurvyArrow;
            if (arrowTool != null)
            {
                if (arrowTool.Count <= 0)
                {
                    return;
                }

                // The tool's FEPArrowProperties supply the width; when the lookup yields no such
                // object, a fresh default one is used, so a width is always available.
                FEPArrowProperties _AProps = (arrowTool.Properties.GetTypedObject(typeof(FEPArrowProperties)) as Base.FEPArrowProperties ?? new FEPArrowProperties(typeof(FEPArrow), 0));

                // Half the width is the shaft's distance from the centre line, and twice that
                // sizes the head. Worked: Width 4 gives offset 2, a shaft 4 wide, head corners 4
                // out from the centre line and a tip 4 past the end.
                double offset = _AProps.Width / 2;
                // Every outline vertex takes the mouse's height; only x and y of the placed points
                // are used once they are turned into Vector2.
                double z = point.z;

                // case one cusror drawing
                if (arrowTool.Count == 1)
                {
                    startPoint = new Vector3(arrowTool.Points[0]);
                    springPoint = new Vector3(point);

                    // this is only possible, when line has no "dimension"
                    if (startPoint.NearEqual(springPoint))
                    {
                        return;
                    }

                    // The geometry is worked in the XY plane: the segment direction is normalised,
                    // and its two perpendiculars give the two shaft sides.
                    Vector2 start = new Vector2(startPoint);
                    Vector2 middle = new Vector2(springPoint);
                    Vector2 newDirection = middle.SubtractNormalized(start);
                    Vector2 firstPerpL = newDirection.Perpendiculared();
                    Vector2 firstPerpR = newDirection.PerpendicularedRight();

                    Vector2 startTrack = start.AddedToPoint(offset, firstPerpL);
                    Vector2 startBackbone = start.AddedToPoint(offset, firstPerpR);
                    Vector2 middleTrack = middle.AddedToPoint(offset, firstPerpL);
                    Vector2 middleBackbone = middle.AddedToPoint(offset, firstPerpR);
                    // Lines3D is cleared only after the early return, so a degenerate mouse
                    // position leaves the previous outline in the collection without drawing it.
                    Lines3D.Clear();
                    // Outline order: one shaft side from start to end, the head's side corner, tip
                    // and other side corner, back along the other shaft side, then the first
                    // vertex again to close the loop. Worked: start (0,0), mouse (10,0), Width 4
                    // gives shaft corners (0,±2) and (10,±2), head corners (10,±4) and tip (14,0).
                    Poly3 arrowHalf1 = new Poly3();
                    arrowHalf1.Points.Add(new Vector3(startBackbone.x, startBackbone.y, z));
                    arrowHalf1.Points.Add(new Vector3(middleBackbone.x, middleBackbone.y, z));

                    Vector2 middlePointN1 = middle.AddedToPoint(offset * 2, firstPerpR);
                    Vector2 middlePointN2 = middle.AddedToPoint(offset * 2, newDirection);
                    Vector2 middlePointN3 = middle.AddedToPoint(offset * 2, firstPerpL);

                    arrowHalf1.Points.Add(new Vector3(middlePointN1.x, middlePointN1.y, z));
                    arrowHalf1.Points.Add(new Vector3(middlePointN2.x, middlePointN2.y, z));
                    arrowHalf1.Points.Add(new Vector3(middlePointN3.x, middlePointN3.y, z));
                    arrowHalf1.Points.Add(new Vector3(middleTrack.x, middleTrack.y, z));
                    arrowHalf1.Points.Add(new Vector3(startTrack.x, startTrack.y, z));
                    arrowHalf1.Points.Add(new Vector3(startBackbone.x, startBackbone.y, z));
                    Lines3DAddPoly(arrowHalf1);
                }
                // case two dynamical cursor-drawing
                if (arrowTool.Count == 2)
                {
                    // Both placed points are now fixed: the mouse becomes the arrow's end and the
                    // second point the bend.
                    startPoint = new Vector3(arrowTool.Points[0]);
                    springPoint = new Vector3(arrowTool.Points[1]);
                    // return cases: mouse is at startpoint or in the middle of the springpoint and endpoint
                    if (springPoint.NearEqual(startPoint) || springPoint.NearEqual(point))
                    {
                        return;
                    }

                    // Each segment gets its own perpendiculars, so the start cap is square to the
                    // first segment and the end cap and head are square to the second.
                    Vector2 start = new Vector2(startPoint);
                    Vector2 middle = new Vector2(springPoint);
                    Vector2 end = new Vector2(point);
                    Vector2 firstDirection = middle.SubtractNormalized(start);
                    Vector2 firstPerpL = firstDirection.Perpendiculared();
                    Vector2 firstPerpR = firstDirection.PerpendicularedRight();
                    Vector2 startTrack = start.AddedToPoint(offset, firstPerpL);
                    Vector2 startBackbone = start.AddedToPoint(offset, firstPerpR);
                    Vector2 secondDirection = end.SubtractNormalized(middle);
                    Vector2 secondPerpL = secondDirection.Perpendiculared();
                    Vector2 secondPerpR = secondDirection.PerpendicularedRight();
                    Vector2 endTrack = end.AddedToPoint(offset, secondPerpL);
                    Vector2 endBackbone = end.AddedToPoint(offset, secondPerpR);

                    // On each side, the bend corner is where the offset parallels of the two
                    // segments meet. Each parallel is first extended by 10 at both ends, so the
                    // pair still crosses when the corner lies past a segment's end, as at a sharp
                    // bend.
                    Line2 backboneL1 = new Line2(start, middle);
                    Line2 backboneL2 = new Line2(middle, end);
                    Line2 backboneP1 = backboneL1.CreateParallel(offset);
                    backboneP1.Extend(10, 10);
                    Line2 backboneP2 = backboneL1.CreateParallel(-offset);
                    backboneP2.Extend(10, 10);
                    Line2 backboneP3 = backboneL2.CreateParallel(offset);
                    backboneP3.Extend(10, 10);
                    Line2 backboneP4 = backboneL2.CreateParallel(-offset);
                    backboneP4.Extend(10, 10);
                    Vector2 backbonePoint1 = backboneP1.Intersection(backboneP3).Intersection2;
                    Vector2 backbonePoint2 = backboneP2.Intersection(backboneP4).Intersection2;
                    // return case: no lines backbone exists
                    if (backbonePoint2 == null || backbonePoint1 == null)
                    {
                        return;
                    }

                    Lines3D.Clear();

                    // Ten vertices: start side, bend corner, end side, the three head points,
                    // other end side, other bend corner, other start side, and the first vertex
                    // again.
                    Poly3 arrowHalf1 = new Poly3();
                    arrowHalf1.Points.Add(new Vector3(startBackbone.x, startBackbone.y, z));
                    arrowHalf1.Points.Add(new Vector3(backbonePoint1.x, backbonePoint1.y, z));
                    arrowHalf1.Points.Add(new Vector3(endBackbone.x, endBackbone.y, z));

                    Vector2 endPoint1 = end.AddedToPoint(offset * 2, secondPerpR);
                    Vector2 endPoint2 = end.AddedToPoint(offset * 2, secondDirection);
                    Vector2 endPoint3 = end.AddedToPoint(offset * 2, secondPerpL);

                    arrowHalf1.Points.Add(new Vector3(endPoint1.x, endPoint1.y, z));
                    arrowHalf1.Points.Add(new Vector3(endPoint2.x, endPoint2.y, z));
                    arrowHalf1.Points.Add(new Vector3(endPoint3.x, endPoint3.y, z));
                    arrowHalf1.Points.Add(new Vector3(endTrack.x, endTrack.y, z));
                    arrowHalf1.Points.Add(new Vector3(backbonePoint2.x, backbonePoint2.y, z));
                    arrowHalf1.Points.Add(new Vector3(startTrack.x, startTrack.y, z));
                    arrowHalf1.Points.Add(new Vector3(startBackbone.x, startBackbone.y, z));
                    Lines3DAddPoly(arrowHalf1);
                }
                // This line is reached for any count of one or more that did not return early; for
                // counts above two neither block runs, so the outline already in Lines3D is drawn
                // again.
                base.Draw(graphics, viewMap, new Vector3());
            }
        }

        /// <summary> 
        /// Prepares a new start of drawing 
        /// </summary> 
        public void Initialize()
        {
            startPoint = null;
            springPoint = null;
            middlePoint = null;
        }
    }

}

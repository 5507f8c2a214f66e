/*
 * Previews an arrow outline while one of its hooks is dragged. The cursor keeps the hook
 * information and hook index passed in. Each draw copies the hooked outline, recovers the arrow's
 * centerline points as midpoints of opposite outline points, moves the dragged one to the cursor,
 * and rebuilds the outline. A seven-point outline is treated as a straight arrow with two
 * centerline points. Any other outline is treated as a bent arrow with three.
 */
using System.Drawing;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Base;

namespace Cad.PlugIns.FRWPlan.Cursors {
    public class CursorReshapeFEPArrow : Cursor
    {
        private readonly HookInformation _mHookInformation;
        private readonly int _mHookIndex;

        public CursorReshapeFEPArrow(Tool tool, HookInformation hookInformation, int hookIndex) : base(tool)
        {
            // Null hook information and negative hook indexes are rejected, and the hooked object
            // must be reshapeable.
            if ((_mHookInformation = hookInformation) == null)
            {
                throw new BaseArgumentNullException("hookInformation");
            }
            if ((_mHookIndex = hookIndex) < 0)
            {
                throw new BaseIndexOutOfRangeException("hookIndex");
            }
            IReshapeable reshapeable = hookInformation.BaseObject as IReshapeable;
            if (reshapeable == null)
            {
                throw new BaseIndexOutOfRangeException("reshapeable");
            }
            // A default 3D cursor is created only when the object allows planar reshaping.
            if (reshapeable.AllowedViews.HasFlag(AllowedReshapeViews.Planar))
            {
                CreateDefaultCursor3D();
            }
        }

        public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
        {
            // The outline width comes from the hooked object's first properties entry; without
            // arrow properties nothing is drawn.
            FEPArrowProperties arrowProperties = _mHookInformation?.BaseObject.Properties[0] as FEPArrowProperties;
            if (arrowProperties == null)
            {
                return;
            }

            IGeo3D geo3D = _mHookInformation.Geometry;
            if (geo3D is Poly3)
            {
                // The preview is built in a copy, so the hook geometry keeps the arrow's outline.
                Poly3 poly = new Poly3(geo3D as Poly3);
                if (_mHookIndex >= 0 && _mHookIndex < poly.PointCount)
                {
                    // Half the arrow width is the shaft offset on each side; the head extends
                    // twice that.
                    double distance = arrowProperties.Width / 2;
                    double z = point.z;

                    Lines3DClear();
                    Vector3 point1;
                    Vector3 point2;
                    if (poly.PointCount == 7)
                    {
                        // Hook 0 is the start and any other index the end; in the seven-point
                        // layout, points 1 and 5 flank the shaft end and points 0 and 6 the start.
                        if (_mHookIndex == 0)
                        {
                            point1 = point;
                            point2 = new Vector3(poly.Points[1].MidPoint(poly.Points[5]));
                        }
                        else
                        {
                            point1 = new Vector3(poly.Points[0].MidPoint(poly.Points[6]));
                            point2 = point;
                        }

                        Vector2 p1 = new Vector2(point1);
                        Vector2 p2 = new Vector2(point2);
                        Vector2 direction = p2.SubtractNormalized(p1);
                        Vector2 left = direction.Perpendiculared();
                        Vector2 right = direction.PerpendicularedRight();
                        Vector2 p3 = p1.AddedToPoint(distance, left);
                        Vector2 p4 = p1.AddedToPoint(distance, right);
                        Vector2 p5 = p2.AddedToPoint(distance, left);
                        Vector2 p6 = p2.AddedToPoint(distance, right);
                        Vector2 p7 = p2.AddedToPoint(distance * 2, right);
                        Vector2 p8 = p2.AddedToPoint(distance * 2, direction);
                        Vector2 p9 = p2.AddedToPoint(distance * 2, left);

                        // The copy is rebuilt in the same order as the straight arrow
                        // cursor creates the outline.
                        poly.Points.Clear();
                        poly.Points.Add(new Vector3(p4.x, p4.y, z));
                        poly.Points.Add(new Vector3(p6.x, p6.y, z));
                        poly.Points.Add(new Vector3(p7.x, p7.y, z));
                        poly.Points.Add(new Vector3(p8.x, p8.y, z));
                        poly.Points.Add(new Vector3(p9.x, p9.y, z));
                        poly.Points.Add(new Vector3(p5.x, p5.y, z));
                        poly.Points.Add(new Vector3(p3.x, p3.y, z));
                        poly.Closed = true;
                        Lines3DAddPoly(poly);
                        base.Draw(graphics, viewMap, new Vector3());
                    }
                    else
                    {
                        // This branch reads outline points up to index 8, so it relies on the bent
                        // layout built below: start at 0 and 8, bend corners at 1 and 7, and end
                        // at 2 and 6.
                        point1 = new Vector3(poly.Points[0].MidPoint(poly.Points[8]));
                        point2 = new Vector3(poly.Points[1].MidPoint(poly.Points[7]));
                        Vector3 point3 = new Vector3(poly.Points[2].MidPoint(poly.Points[6]));
                        // Hook indexes other than 0 to 2 move no centerline point, so the outline
                        // is redrawn unchanged.
                        switch (_mHookIndex)
                        {
                            case 0:
                                point1 = new Vector3(point);
                                break;
                            case 1:
                                point2 = new Vector3(point);
                                break;
                            case 2:
                                point3 = new Vector3(point);
                                break;
                        }

                        Vector2 p1 = new Vector2(point1);
                        Vector2 p2 = new Vector2(point2);
                        Vector2 p3 = new Vector2(point3);
                        Vector2 p1p2 = p2.SubtractNormalized(p1);
                        Vector2 p1p2p = p1p2.Perpendiculared();
                        Vector2 p1p2pr = p1p2.PerpendicularedRight();

                        Vector2 p1p1 = p1.AddedToPoint(distance, p1p2p);
                        Vector2 p1p2_1 = p1.AddedToPoint(distance, p1p2pr);

                        Vector2 p2p3 = p3.SubtractNormalized(p2);
                        Vector2 p2p3p = p2p3.Perpendiculared();
                        Vector2 p2p3pr = p2p3.PerpendicularedRight();

                        Vector2 p3p1 = p3.AddedToPoint(distance, p2p3p);
                        Vector2 p3p2 = p3.AddedToPoint(distance, p2p3pr);

                        // The offset sides of both segments are extended at both ends before they
                        // are intersected, so the inner and outer bend corners can be found.
                        Line2 l1 = new Line2(p1, p2);
                        Line2 l2 = new Line2(p2, p3);
                        Line2 l3 = l1.CreateParallel(distance);
                        l3.Extend(10, 10);
                        Line2 l4 = l1.CreateParallel(-distance);
                        l4.Extend(10, 10);
                        Line2 l5 = l2.CreateParallel(distance);
                        l5.Extend(10, 10);
                        Line2 l6 = l2.CreateParallel(-distance);
                        l6.Extend(10, 10);
                        Vector2 pa = l3.Intersection(l5).Intersection2;
                        Vector2 pb = l4.Intersection(l6).Intersection2;

                        // If either pair of sides does not intersect, the preview stays cleared
                        // and nothing is drawn.
                        if (pb == null || pa == null)
                        {
                            return;
                        }

                        poly.Points.Clear();
                        poly.Points.Add(new Vector3(p1p2_1.x, p1p2_1.y, z));
                        poly.Points.Add(new Vector3(pa.x, pa.y, z));
                        poly.Points.Add(new Vector3(p3p2.x, p3p2.y, z));

                        Vector2 p3p3 = p3.AddedToPoint(distance * 2, p2p3pr);
                        Vector2 p3p4 = p3.AddedToPoint(distance * 2, p2p3);
                        Vector2 p3p5 = p3.AddedToPoint(distance * 2, p2p3p);
                        poly.Points.Add(new Vector3(p3p3.x, p3p3.y, z));
                        poly.Points.Add(new Vector3(p3p4.x, p3p4.y, z));
                        poly.Points.Add(new Vector3(p3p5.x, p3p5.y, z));
                        poly.Points.Add(new Vector3(p3p1.x, p3p1.y, z));
                        poly.Points.Add(new Vector3(pb.x, pb.y, z));
                        poly.Points.Add(new Vector3(p1p1.x, p1p1.y, z));
                        // The start point is added again, so the outline closes by repetition
                        // rather than by the closed flag used for straight arrows.
                        poly.Points.Add(new Vector3(p1p2_1.x, p1p2_1.y, z));
                        Lines3DAddPoly(poly);
                        base.Draw(graphics, viewMap, new Vector3());
                    }
                }
            }
        }

        /// <summary>
        /// Nothing is drawn in 3D views; the preview appears only through Draw.
        /// </summary>
        public override void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
        }
    }
}

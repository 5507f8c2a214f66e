/*
 * Draws the rubber-band outline of a straight arrow while the straight arrow tool has at least one
 * point. The shaft runs from the tool's start point to the cursor and is as wide as the arrow
 * width. The head is twice as wide and ends one arrow width past the cursor.
 */
using System.Drawing;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.Tools;

namespace Cad.PlugIns.FRWPlan.Cursors {
    public class CursorStraightArrow : Cursor
    {
        #region private fields
        // ---------------------------------------------------------------
        private Vector3 startPoint = null;
        private Vector3 lastPoint = null;
        #endregion private fields

        #region constructor
        // ---------------------------------------------------------------
        public CursorStraightArrow(Tool tool)
            : base(tool)
        {
            Initialize();
        }
        #endregion constructor

        #region public methods
        public void Initialize()
        {
            startPoint = null;
            lastPoint = null;
        }

        public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
        {
            if (Tool is ToolStraightArrow toolStraightArrow) {
                if (toolStraightArrow.Count <= 0) {
                    return;
                }

                FEPArrowProperties arrowProperties = (Tool.Properties.GetTypedObject(typeof(FEPArrowProperties)) as FEPArrowProperties)
                    ?? new FEPArrowProperties(typeof(FEPArrow), 0);

                double distance = arrowProperties.Width / 2;
                double z = point.z;
                if (null != toolStraightArrow.StartPoint) {
                    startPoint = new Vector3(toolStraightArrow.StartPoint);
                    lastPoint = new Vector3(point);
                }

                // A zero-length shaft has no direction, so nothing is drawn.
                if (startPoint.NearEqual(lastPoint)) {
                    return;
                }

                Vector2 p1 = new Vector2(startPoint);
                Vector2 p2 = new Vector2(lastPoint);
                // The stored points are overwritten with their own 2D coordinates.
                startPoint.x = p1.x;
                startPoint.y = p1.y;
                lastPoint.x = p2.x;
                lastPoint.y = p2.y;

                Vector2 p1p2 = p2.SubtractNormalized(p1);

                Vector2 left = p1p2.Perpendiculared();
                Vector2 right = p1p2.PerpendicularedRight();
                Vector2 p1p1 = p1.AddedToPoint(distance, left);
                Vector2 p1p2_1 = p1.AddedToPoint(distance, right);

                Vector2 p2p1 = p2.AddedToPoint(distance, left);
                Vector2 p2p2 = p2.AddedToPoint(distance, right);

                Lines3D.Clear();
                Poly3 poly = new Poly3();
                // With a width of 2, the half width is 1: the shaft is 2 wide, the head base spans
                // 4, and the tip lies 2 past the end point.
                poly.Points.Add(new Vector3(p1p2_1.x, p1p2_1.y, z));
                poly.Points.Add(new Vector3(p2p2.x, p2p2.y, z));

                Vector2 p2p3 = p2.AddedToPoint(distance * 2, right);
                Vector2 p2p4 = p2.AddedToPoint(distance * 2, p1p2);
                Vector2 p2p5 = p2.AddedToPoint(distance * 2, left);
                poly.Points.Add(new Vector3(p2p3.x, p2p3.y, z));
                poly.Points.Add(new Vector3(p2p4.x, p2p4.y, z));
                poly.Points.Add(new Vector3(p2p5.x, p2p5.y, z));
                poly.Points.Add(new Vector3(p2p1.x, p2p1.y, z));
                poly.Points.Add(new Vector3(p1p1.x, p1p1.y, z));
                // The first point is repeated so that the outline closes.
                poly.Points.Add(new Vector3(p1p2_1.x, p1p2_1.y, z));
                Lines3DAddPoly(poly);
                base.Draw(graphics, viewMap, new Vector3());
            }
        }
        #endregion public methods
    }
}

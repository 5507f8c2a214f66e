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
    /// this is the cursor which is displayed, when straight arrows are set into the scene 
    /// </summary> 
    public class CursorStraightArrow : Cursor
    {
        /// <summary> 
        /// startpoint of the cursor 
        /// </summary> 
        private Vector3 start;

        /// <summary> 
        /// endpoint of the cursor 
        /// </summary> 
        private Vector3 end;

        /// <summary> 
        /// Constructs new myStraightArrowCursor, which uses the tool <paramref name="tool"/> 
        /// </summary> 
        /// <param name="tool">Tool which uses the cursor</param> 
        public CursorStraightArrow(Tool tool) : base(tool)
        {
            Initialize();
        }

        /// <summary> 
        /// Prepares a new start of drawing 
        /// </summary> 
        public void Initialize()
        {
            start = null;
            end = null;
        }

        /// <summary> 
        /// This method will draw the cursor on screen 
        /// </summary> 
        /// <param name="graphics">the graphics object of the CyMapView</param> 
        /// <param name="viewMap">the ViewMap object which will define the 3d/2d state of the view</param> 
        /// <param name="point">The next mousepoint</param> 
        public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
        {
            ToolStraightArrow arrowTool = Tool as ToolStraightArrow;
            if (arrowTool != null)
            {
                // Nothing is drawn until the tool holds at least one point.
                if (arrowTool.Count <= 0)
                {
                    return;
                }

                FEPArrowProperties _AProps = (arrowTool.Properties.GetTypedObject(typeof(FEPArrowProperties)) as Base.FEPArrowProperties ?? new FEPArrowProperties(typeof(FEPArrow), 0));

                double offset = _AProps.Width / 2;
                double z = point.z;
                // Without a start point the start and end from the previous draw are reused.
                if (arrowTool.StartPoint != null)
                {
                    start = new Vector3(arrowTool.StartPoint);
                    end = new Vector3(point);
                }
                // this is only possible, when line has no "dimension"
                if (start.NearEqual(end))
                {
                    return;
                }
                Vector2 _2DStart = new Vector2(start);
                Vector2 _2DEnd = new Vector2(end);
                // These assignments copy back the values already held, so only the points' x and y
                // are touched.
                start.x = _2DStart.x;
                start.y = _2DStart.y;
                end.x = _2DEnd.x;
                end.y = _2DEnd.y;
                Vector2 direction = _2DEnd.SubtractNormalized(_2DStart);
                Vector2 perpendicularL = direction.Perpendiculared();
                Vector2 perpendicularR = direction.PerpendicularedRight();
                Vector2 startP1 = _2DStart.AddedToPoint(offset, perpendicularL);
                Vector2 startP2 = _2DStart.AddedToPoint(offset, perpendicularR);
                Vector2 endP1 = _2DEnd.AddedToPoint(offset, perpendicularL);
                Vector2 endP2 = _2DEnd.AddedToPoint(offset, perpendicularR);
                Lines3D.Clear();
                Poly3 arrow = new Poly3();
                arrow.Points.Add(new Vector3(startP2.x, startP2.y, z));
                arrow.Points.Add(new Vector3(endP2.x, endP2.y, z));
                // Head points lie one full width from the end, making the head twice the shaft
                // width; a width of 4 gives a shaft of ±2 and a head of ±4.
                Vector2 endP1a = _2DEnd.AddedToPoint(offset * 2, perpendicularR);
                Vector2 endP2a = _2DEnd.AddedToPoint(offset * 2, direction);
                Vector2 endP3a = _2DEnd.AddedToPoint(offset * 2, perpendicularL);
                arrow.Points.Add(new Vector3(endP1a.x, endP1a.y, z));
                arrow.Points.Add(new Vector3(endP2a.x, endP2a.y, z));
                arrow.Points.Add(new Vector3(endP3a.x, endP3a.y, z));
                arrow.Points.Add(new Vector3(endP1.x, endP1.y, z));
                arrow.Points.Add(new Vector3(startP1.x, startP1.y, z));
                // The start point is repeated to close the outline.
                arrow.Points.Add(new Vector3(startP2.x, startP2.y, z));
                Lines3DAddPoly(arrow);
                base.Draw(graphics, viewMap, new Vector3());
            }
        }
    }
}

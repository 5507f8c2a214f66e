/*
 * Draws the hover feedback of the room-choosing tool in a 2D top view: the contour of the floor
 * the tool currently points at is outlined three pixels wide, and the form's mouse cursor switches
 * to the tool's color or uncolor cursor. Draw first turns away other tools, other view managers
 * and maps that are not 2D. DrawChosenRoom then does the drawing inside a saved and restored
 * graphics state.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cad.CyAEC;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.PlugIns.FRWPlan.Tools;
using Cad.PlugIns.FRWPlan.View;

namespace Cad.PlugIns.FRWPlan.Cursors
{
    internal class ChooseRoomCursor : Cad.CyCore.Cursors.Cursor
    {
        #region Constructor
        public ChooseRoomCursor(Tool tool)
            : base(tool)
        {
        }
        #endregion

        #region Methods
        public override void Draw(System.Drawing.Graphics graphics, IViewMapGeo viewMap, Vector3 point)
        {
            var tool = Tool as ToolChooseRoom;
            if (tool == null)
            {
                return;
            }

            // Only the view manager the tool started in gets the outline, so other windows on the
            // same document draw nothing.
            if (viewMap.ViewMan != tool.StartViewMap.ViewMan)
            {
                return;
            }

            var viewMap2D = viewMap as ViewMap2D;
            if (viewMap2D == null)
            {
                return;
            }

            DrawChosenRoom(graphics, viewMap2D, point);
        }

        private void DrawChosenRoom(Graphics graphicsParam, ViewMap2D viewMap, Vector3 p)
        {
            var viewManTopView = viewMap.ViewMan as FEPViewManTopView;
            if (viewManTopView == null)
            {
                return;
            }

            var graphicsStateBeforeTranformation = graphicsParam.Save();

            try
            {
                var tool = Tool as ToolChooseRoom;
                var baseObj = (BaseFloor)tool?.CurrentObject;
                if (baseObj != null)
                {
                    // The contour's x and y are mapped to device pixels with z set to 0, so the
                    // floor's height never shifts the outline.
                    var points = new PointF[baseObj.Contour.Points.Count];
                    for (int i = 0; i < baseObj.Contour.Points.Count; ++i)
                    {
                        var pt = baseObj.Contour.Points[i];
                        var pt2 = viewMap.WCtoDC(new Vector3(pt.x, pt.y, 0));
                        points[i] = new PointF(pt2.X, pt2.Y);
                    }

                    // Coloring mode draws in the fill color of the first FEPView2DProperties on
                    // the top view's foil; uncoloring mode draws in red.
                    if (tool.IsToBeColored)
                    {
                        viewMap.ViewForm.Cursor = tool.ColorCursor;
                        using (var pen = new Pen(viewManTopView.ViewMap.ViewFoil.Properties.OfType<FEPView2DProperties>().First().RoomRepresentationFillProperties.FillColor, 3))
                            graphicsParam.DrawPolygon(pen, points);
                    }
                    else
                    {
                        viewMap.ViewForm.Cursor = tool.UncolorCursor;
                        using (var pen = new Pen(Color.Red, 3))
                            graphicsParam.DrawPolygon(pen, points);
                    }
                }
                else
                {
                    // With no room under the mouse the default arrow comes back, so a tool cursor
                    // does not linger.
                    viewMap.ViewForm.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
            finally
            {
                // Restoring in finally undoes any change to the graphics state even when drawing
                // throws.
                graphicsParam.Restore(graphicsStateBeforeTranformation);
            }
        }
        #endregion
    }
}

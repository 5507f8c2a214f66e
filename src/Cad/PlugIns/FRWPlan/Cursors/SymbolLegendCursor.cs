/*
 * Shows where a symbol legend will be placed: in the 2D top view the tool started in, a black
 * four-corner outline follows the mouse. Draw lets the base cursor draw first, then turns away
 * other tools, other view managers and non-2D maps. DrawLegendOutline shifts the tool's Poly
 * corners by the mouse point and ToggleOffset, maps them to pixels and draws inside a saved
 * graphics state.
 */
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyMath;
using Cad.PlugIns.FRWPlan.Tools;
using Cad.PlugIns.FRWPlan.View;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace Cad.PlugIns.FRWPlan.Cursors
{
    internal class SymbolLegendCursor : Cursor
    {
        public SymbolLegendCursor(Tool tool) : base(tool)
        {
        }
        public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
        {
            base.Draw(graphics, viewMap, point);
            ToolSymbolLegend legendTool = Tool as ToolSymbolLegend;
            if (legendTool == null)
                return;
            if (((IViewMap)viewMap).ViewMan != legendTool.StartViewMap.ViewMan)
                return;
            ViewMap2D viewMap2D = viewMap as ViewMap2D;
            if (viewMap2D == null)
                return;
            DrawLegendOutline(graphics, viewMap2D, point);
        }
        private void DrawLegendOutline(Graphics graphics, ViewMap2D viewMap, Vector3 point)
        {
            if (!(viewMap.ViewMan is FEPViewManTopView))
                return;
            GraphicsState state = graphics.Save();
            try
            {
                // With no legend symbols configured there is nothing to place, so no outline
                // appears.
                if (FRWPlan.FRWPlanSettingsData.LegendSymbols.Count > 0)
                {
                    ToolSymbolLegend legendTool = Tool as ToolSymbolLegend;
                    if (legendTool != null)
                    {
                        // outline of the legend, placed at the cursor position
                        PointF[] corners = new PointF[4];
                        // Only the first four Poly corners are read. Each corner is shifted by the
                        // mouse point plus ToggleOffset, with z forced to 0. For example, corner
                        // (0,-2), mouse (10,5) and offset (1,0) give (11,3) before mapping to
                        // pixels.
                        for (int i = 0; i < corners.Length; i++)
                        {
                            Point devicePoint = viewMap.WCtoDC(new Vector3(
                                point.x + legendTool.Poly[i].x + legendTool.ToggleOffset.x,
                                point.y + legendTool.Poly[i].y + legendTool.ToggleOffset.y,
                                0.0));
                            corners[i] = new PointF(devicePoint.X, devicePoint.Y);
                        }
                        graphics.DrawPolygon(Pens.Black, corners);
                    }
                }
            }
            finally
            {
                graphics.Restore(state);
            }
        }
    }
}

// Part of the stand-in CAD host: stands in for the host's cursor of a picking tool, which outlines
// the detected object under the mouse.

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class CursorChooseObject : Cursor
  {
    public CursorChooseObject(Tool tool)
      : base(tool)
    {
    }

    public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
    {
      ToolChooseObject tool = Tool as ToolChooseObject;
      ViewMap2D map = viewMap as ViewMap2D;
      ViewMan2D viewMan = ToolViewGeometry.ViewMan2DOf(viewMap);
      BaseObject obj = tool?.CurrentObject;
      if (graphics != null && map != null && viewMan != null && obj != null)
      {
        Poly2 outline = ToolViewGeometry.Outline(obj, ToolViewGeometry.V2DObjectsOf(viewMan, obj), viewMan);
        if (outline != null && outline.Points.Count >= 2)
        {
          Point[] points = new Point[outline.Points.Count];
          for (int i = 0; i < points.Length; i++)
          {
            points[i] = map.ViewManCtoDC(outline.Points[i]);
          }
          using (Pen pen = new Pen(Color.Orange, 3))
          {
            graphics.DrawPolygon(pen, points);
          }
        }
      }
      base.Draw(graphics, viewMap, point);
    }
  }
}

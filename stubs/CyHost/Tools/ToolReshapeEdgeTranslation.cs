// Part of the stand-in CAD host: stands in for the host's tool that moves one edge of an object's
// polygon parallel to itself through the clicked point.

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class ToolReshapeEdgeTranslation : ToolReshapeObject
  {
    private readonly Poly3 oldPoly;

    /// <summary>lineIndex: the edge from point lineIndex - 1 (the last point for 0) to point lineIndex.</summary>
    public ToolReshapeEdgeTranslation(Document doc, BFoil foil, HookInformation hookInformation, int lineIndex, string undoText)
      : base(doc, foil, hookInformation, lineIndex, undoText)
    {
      Poly3 poly = hookInformation.Geometry as Poly3;
      oldPoly = poly != null ? new Poly3(poly) : null;
    }

    public int LineIndex => hookIndex;

    /// <summary>The polygon as it was when the tool started.</summary>
    public Poly3 OldPoly => oldPoly;

    protected override Poly3 Reshaped(Vector3 point)
    {
      if (oldPoly == null || oldPoly.Points.Count < 2 || hookIndex < 0 || hookIndex >= oldPoly.Points.Count)
      {
        return null;
      }
      int start = hookIndex == 0 ? oldPoly.Points.Count - 1 : hookIndex - 1;
      Vector3 a = oldPoly.Points[start];
      Vector3 b = oldPoly.Points[hookIndex];
      double dx = b.x - a.x, dy = b.y - a.y;
      double length = Math.Sqrt(dx * dx + dy * dy);
      if (length < 1e-12)
      {
        return null;
      }
      // Unit normal of the edge in the xy plane and the signed distance of the point from the edge.
      double nx = -dy / length, ny = dx / length;
      double distance = (point.x - a.x) * nx + (point.y - a.y) * ny;
      Poly3 poly = new Poly3();
      for (int i = 0; i < oldPoly.Points.Count; i++)
      {
        Vector3 p = oldPoly.Points[i];
        poly.Points.Add(i == start || i == hookIndex
          ? new Vector3(p.x + nx * distance, p.y + ny * distance, p.z)
          : new Vector3(p));
      }
      poly.Closed = oldPoly.Closed;
      return poly;
    }
  }
}

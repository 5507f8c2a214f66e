// Part of the stand-in CAD host: stands in for the host's tool cursor, the preview a tool shows
// in the views (its lines, Lines3D, are drawn at the mouse position).

#if BRIVELIN
namespace Brivelin.CyCore.Cursors
#else
namespace Cad.CyCore.Cursors
#endif
{
  public class Cursor
  {
    private readonly List<Poly3> lines3D = new List<Poly3>();

    public Cursor(Tool tool)
    {
      Tool = tool;
    }

    public Tool Tool { get; }

    /// <summary>The preview lines in world coordinates, relative to the point given to Draw.</summary>
    public List<Poly3> Lines3D => lines3D;

    public void Lines3DClear()
    {
      lines3D.Clear();
    }

    public void Lines3DAddPoly(Poly3 poly)
    {
      if (poly != null)
      {
        lines3D.Add(new Poly3(poly));
      }
    }

    /// <summary>The default cursor: a cross of unit length along x and y and a short z stroke.</summary>
    public void CreateDefaultCursor3D()
    {
      lines3D.Clear();
      AddLine(new Vector3(-0.5, 0.0, 0.0), new Vector3(0.5, 0.0, 0.0));
      AddLine(new Vector3(0.0, -0.5, 0.0), new Vector3(0.0, 0.5, 0.0));
      AddLine(new Vector3(0.0, 0.0, 0.0), new Vector3(0.0, 0.0, 0.5));
    }

    private void AddLine(Vector3 a, Vector3 b)
    {
      Poly3 line = new Poly3();
      line.Points.Add(a);
      line.Points.Add(b);
      lines3D.Add(line);
    }

    /// <summary>Draws Lines3D shifted by point into a 2D view (black, 1 pixel).</summary>
    public virtual void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
    {
      ViewMap2D map = viewMap as ViewMap2D;
      if (graphics == null || map == null)
      {
        return;
      }
      Vector3 offset = point ?? new Vector3(0.0, 0.0, 0.0);
      foreach (Poly3 poly in lines3D)
      {
        int n = poly.Points.Count;
        if (n < 2)
        {
          continue;
        }
        Point[] dc = new Point[n];
        for (int i = 0; i < n; i++)
        {
          Vector3 p = poly.Points[i];
          dc[i] = map.WCtoDC(new Vector3(p.x + offset.x, p.y + offset.y, p.z + offset.z));
        }
        if (poly.Closed && n > 2)
        {
          graphics.DrawPolygon(Pens.Black, dc);
        }
        else
        {
          graphics.DrawLines(Pens.Black, dc);
        }
      }
    }

    /// <summary>Prepares the cursor for 3D views; the stand-in shows only 2D views, where Draw paints Lines3D.</summary>
    public virtual void Draw3D(IViewMapGeo viewMap, Vector3 point)
    {
    }
  }
}

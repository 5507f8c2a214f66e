// Part of the stand-in CAD host: the view geometry the host's tools need (picking objects under the
// mouse, drawing 2D objects shifted).

#if BRIVELIN
namespace Brivelin.CyCore.Tools
#else
namespace Cad.CyCore.Tools
#endif
{
  internal static class ToolViewGeometry
  {
    internal static ViewMan2D ViewMan2DOf(IViewMapGeo viewMap)
    {
      return (viewMap as IViewMap)?.ViewMan as ViewMan2D;
    }

    /// <summary>Even-odd point-in-polygon test.</summary>
    internal static bool Contains(Poly2 polygon, Vector2 p)
    {
      if (polygon == null || polygon.Points.Count < 3)
      {
        return false;
      }
      bool inside = false;
      int n = polygon.Points.Count;
      for (int i = 0, j = n - 1; i < n; j = i++)
      {
        Vector2 a = polygon.Points[i];
        Vector2 b = polygon.Points[j];
        if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
        {
          inside = !inside;
        }
      }
      return inside;
    }

    internal static double Area(Poly2 polygon)
    {
      double sum = 0.0;
      int n = polygon.Points.Count;
      for (int i = 0, j = n - 1; i < n; j = i++)
      {
        sum += (polygon.Points[j].x + polygon.Points[i].x) * (polygon.Points[j].y - polygon.Points[i].y);
      }
      return Math.Abs(sum / 2.0);
    }

    /// <summary>
    /// The outline of an object in a 2D view manager (view manager coordinates): its own 2D polygon
    /// when it has one, else the bounding box of its 2D objects.
    /// </summary>
    internal static Poly2 Outline(BaseObject obj, V2DObjectCollList v2dObjects, ViewMan2D viewMan)
    {
      Poly2 outline = obj.GetPoly2D(viewMan);
      if (outline != null && outline.Points.Count >= 3)
      {
        return outline;
      }
      if (v2dObjects == null || v2dObjects.Count == 0)
      {
        return null;
      }
      return v2dObjects.GetBoundingBox()?.CreatePolygon();
    }

    /// <summary>
    /// The object under a device point of a 2D view: among the objects of the view manager that pass
    /// the filter and whose outline holds the point, one on the preferred foil first, then the one
    /// with the smallest outline.
    /// </summary>
    internal static BaseObject HitTest(IViewMapGeo viewMap, Point dc, Func<BaseObject, bool> filter, BFoil preferredFoil)
    {
      ViewMap2D map = viewMap as ViewMap2D;
      ViewMan2D viewMan = ViewMan2DOf(viewMap);
      if (map == null || viewMan == null)
      {
        return null;
      }
      Vector2 p = map.DCtoViewManC(dc);
      BaseObject best = null;
      bool bestOnFoil = false;
      double bestArea = double.MaxValue;
      foreach (BaseObjectV2DObjectListPair pair in viewMan.ObjectV2DDictionary)
      {
        BaseObject obj = pair.Key;
        if (obj == null || (filter != null && !filter(obj)))
        {
          continue;
        }
        Poly2 outline = Outline(obj, pair.Value, viewMan);
        if (!Contains(outline, p))
        {
          continue;
        }
        bool onFoil = preferredFoil != null && obj.Foil == preferredFoil;
        double area = Area(outline);
        if (best == null || (onFoil && !bestOnFoil) || (onFoil == bestOnFoil && area < bestArea))
        {
          best = obj;
          bestOnFoil = onFoil;
          bestArea = area;
        }
      }
      return best;
    }

    /// <summary>The 2D objects a view manager holds for an object (null if none).</summary>
    internal static V2DObjectCollList V2DObjectsOf(ViewMan2D viewMan, BaseObject obj)
    {
      if (viewMan == null || obj == null)
      {
        return null;
      }
      foreach (BaseObjectV2DObjectListPair pair in viewMan.ObjectV2DDictionary)
      {
        if (pair.Key == obj)
        {
          return pair.Value;
        }
      }
      return null;
    }

    /// <summary>Draws 2D objects (view manager coordinates) shifted by a world offset.</summary>
    internal static void DrawShifted(Graphics graphics, ViewMap2D viewMap, IEnumerable objects, Vector3 worldOffset)
    {
      if (objects == null)
      {
        return;
      }
      Point origin = viewMap.WCtoDC(new Vector3(0.0, 0.0, 0.0));
      Point target = viewMap.WCtoDC(worldOffset);
      var state = graphics.Save();
      try
      {
        graphics.TranslateTransform(target.X - origin.X, target.Y - origin.Y);
        foreach (object o in objects)
        {
          (o as V2DObject)?.Draw(viewMap, graphics, default(V2DObjectDrawingFlags));
        }
      }
      finally
      {
        graphics.Restore(state);
      }
    }
  }
}

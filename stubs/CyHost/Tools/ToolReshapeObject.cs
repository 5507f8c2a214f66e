// Part of the stand-in CAD host: stands in for the host's tool that moves one hook point of an
// object's polygon to the clicked point (the click after the hook was picked).
using WF = System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class ToolReshapeObject : Tool
  {
    protected internal readonly HookInformation hookInformation;
    protected internal readonly int hookIndex;

    public ToolReshapeObject(Document doc, BFoil foil, HookInformation hookInformation, int hookIndex, string undoText)
      : base(doc, foil, undoText, null, ExclusiveMode.None)
    {
      if (hookInformation == null)
      {
        throw new ArgumentNullException(nameof(hookInformation));
      }
      this.hookInformation = hookInformation;
      this.hookIndex = hookIndex;
      restrictToStartViewMap = true;
      cursor = new WorldLinesCursor(this);
    }

    /// <summary>Whether a stretched rectangle keeps its proportions.</summary>
    public bool KeepAspectRatio { get; set; }

    /// <summary>The hooked polygon with the hook point at the given point (null if not a polygon hook).</summary>
    protected virtual Poly3 Reshaped(Vector3 point)
    {
      Poly3 old = hookInformation.Geometry as Poly3;
      if (old == null || hookIndex < 0 || hookIndex >= old.Points.Count)
      {
        return null;
      }
      Poly3 poly = new Poly3();
      for (int i = 0; i < old.Points.Count; i++)
      {
        poly.Points.Add(i == hookIndex ? new Vector3(point.x, point.y, old.Points[i].z) : new Vector3(old.Points[i]));
      }
      poly.Closed = old.Closed;
      return poly;
    }

    /// <summary>Reshapes the object through the document (one undo step) and ends.</summary>
    protected override Result TransferPoint(Vector3 point)
    {
      base.TransferPoint(point);
      Poly3 poly = Reshaped(point);
      if (poly == null)
      {
        return Result.Cancel;
      }
      document.ReshapeObject(hookInformation.BaseObject,
        new BaseObjectEventDataReshaped(hookInformation.Geometry, poly), true);
      return Result.Success;
    }

    /// <summary>The preview shows the reshaped polygon at the mouse.</summary>
    public override Result OnMouseMove(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      cursor.Lines3DClear();
      if (currentPoint != null)
      {
        cursor.Lines3DAddPoly(Reshaped(currentPoint));
      }
      return base.OnMouseMove(sender, e, viewMap);
    }
  }

  /// <summary>A cursor whose Lines3D hold world coordinates (drawn where they are, not at the mouse).</summary>
  internal sealed class WorldLinesCursor : Cursor
  {
    public WorldLinesCursor(Tool tool)
      : base(tool)
    {
    }

    public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
    {
      base.Draw(graphics, viewMap, new Vector3(0.0, 0.0, 0.0));
    }
  }
}

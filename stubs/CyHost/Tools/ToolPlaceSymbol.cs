// Part of the stand-in CAD host: stands in for the host's tool that drags an object (a symbol) with
// the mouse and inserts a copy of it where the user clicks.

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class ToolPlaceSymbol : ToolOnePoint
  {
    /// <summary>The object that hangs on the mouse; each click inserts a copy of it.</summary>
    protected internal BaseObject dragObject;
    /// <summary>Rotation (radians, about z) of the inserted copy.</summary>
    protected internal double angle;

    public ToolPlaceSymbol(BaseObject dragObject, Document doc, BFoil foil, string undoText, ExclusiveMode exclusiveMode)
      : base(doc, foil, undoText, null, exclusiveMode)
    {
      this.dragObject = dragObject;
      // Space switches between the symbol's centre at the mouse and its origin at the mouse.
      V2DObjectList symbolObjects = (dragObject as BSymbol)?.V2DObjects;
      if (symbolObjects != null && symbolObjects.Count > 0)
      {
        var center = symbolObjects.GetBoundingBox().GetCenter();
        toggleOffsets.Add(new Vector3(-center.x, -center.y, 0.0));
      }
      toggleOffsets.Add(new Vector3(0.0, 0.0, 0.0));
      cursor = new DragCursor(this);
    }

    /// <summary>Inserts a copy of the dragged object moved to the point (plus the toggle offset) on the tool's foil.</summary>
    protected override Result TransferPoint(Vector3 point)
    {
      base.TransferPoint(point);
      BaseObject copy = dragObject?.Clone() as BaseObject;
      if (copy == null)
      {
        return Result.Cancel;
      }
      copy.Move(point + ToggleOffset, false);
      if (Math.Abs(angle) > 1e-12)
      {
        copy.Rotate(point + ToggleOffset, Vector3.unitZ, angle, false);
      }
      document.Insert(copy, foil, undoText);
      return Result.Success;
    }

    /// <summary>Shows the dragged symbol's 2D objects at the mouse.</summary>
    private sealed class DragCursor : Cursor
    {
      public DragCursor(ToolPlaceSymbol tool)
        : base(tool)
      {
      }

      public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
      {
        ToolPlaceSymbol tool = (ToolPlaceSymbol)Tool;
        ViewMap2D map = viewMap as ViewMap2D;
        V2DObjectList objects = (tool.dragObject as BSymbol)?.V2DObjects;
        if (graphics != null && map != null && objects != null && point != null)
        {
          ToolViewGeometry.DrawShifted(graphics, map, objects, point + tool.ToggleOffset);
        }
        base.Draw(graphics, viewMap, point);
      }
    }
  }
}

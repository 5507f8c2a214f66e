// Part of the stand-in CAD host: stands in for the host's selection tool: it picks the object under
// the mouse (showing its hooks), moves it (or a copy) by dragging, and ends with the button release.
using System.Runtime.CompilerServices;
using WF = System.Windows.Forms;
#if BRIVELIN
using ToolContextMenu = System.Windows.Forms.ContextMenu;
#else
using ToolContextMenu = System.Windows.Forms.ContextMenuStrip;
#endif

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
  public class ToolSelect : Tool
  {
    [Flags]
    public enum BehaviourFlags
    {
      None = 0,
      SinglePick = 1,
      Move = 2,
      MoveKeepCopy = 4,
      Scroll = 8,
      Pull = 16,
      Zoom = 32,
    }

    /// <summary>The selected objects of each document.</summary>
    private static readonly ConditionalWeakTable<Document, List<BaseObject>> selections =
      new ConditionalWeakTable<Document, List<BaseObject>>();

    protected internal BehaviourFlags behaviour;
    private BaseObject picked;
    private V2DObjectCollList pickedObjects;
    private Vector3 dragStart;
    private Point downLocation;
    private bool dragging;
    private bool moved;

    public ToolSelect(Document doc, BehaviourFlags behaviour)
      : base(doc, null, "Verschieben", null, ExclusiveMode.None)
    {
      this.behaviour = behaviour;
      cursor = new DragCursor(this);
    }

    /// <summary>The selection of a document (the last picked object).</summary>
    public static List<BaseObject> GetSelection(Document doc)
    {
      return selections.GetValue(doc, d => new List<BaseObject>());
    }

    /// <summary>Empties the selection of a document and hides the hooks in a view map.</summary>
    public static void ClearSelection(Document doc, ViewMap2D viewMap)
    {
      if (doc != null)
      {
        GetSelection(doc).Clear();
      }
      viewMap?.HideHooks();
    }

    private bool Picks => (behaviour & (BehaviourFlags.SinglePick | BehaviourFlags.Move | BehaviourFlags.MoveKeepCopy)) != 0;

    private bool Moves => (behaviour & (BehaviourFlags.Move | BehaviourFlags.MoveKeepCopy)) != 0;

    public override Result OnMouseDown(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      if (e.Button != WF.MouseButtons.Left && e.Button != WF.MouseButtons.Middle)
      {
        return Result.DEFAULT;
      }
      if (!Picks)
      {
        return Result.Success;
      }
      picked = ToolViewGeometry.HitTest(viewMap, e.Location, null, (viewMap as IViewMap)?.ActiveFoil);
      Select(picked, viewMap as ViewMap2D);
      if (picked == null || !Moves || currentPoint == null)
      {
        return Result.Success;
      }
      pickedObjects = ToolViewGeometry.V2DObjectsOf(ToolViewGeometry.ViewMan2DOf(viewMap), picked);
      dragStart = new Vector3(currentPoint);
      downLocation = e.Location;
      dragging = true;
      moved = false;
      return Result.DEFAULT;
    }

    public override Result OnMouseMove(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      if (dragging && !moved)
      {
        moved = Math.Abs(e.X - downLocation.X) > 3 || Math.Abs(e.Y - downLocation.Y) > 3;
      }
      return Result.DEFAULT;
    }

    /// <summary>Releasing the button ends the tool; after a drag the object (or a copy) is moved.</summary>
    public override Result OnMouseUp(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap, ToolContextMenu contextMenu)
    {
      if (e.Button != WF.MouseButtons.Left && e.Button != WF.MouseButtons.Middle)
      {
        return base.OnMouseUp(sender, e, viewMap, contextMenu);
      }
      if (dragging && moved && currentPoint != null && picked != null)
      {
        Vector3 delta = currentPoint - dragStart;
        delta.z = 0.0;
        if ((behaviour & BehaviourFlags.MoveKeepCopy) != 0)
        {
          BaseObject copy = picked.Clone() as BaseObject;
          if (copy != null)
          {
            copy.Move(delta, false);
            document.Insert(copy, picked.Foil, undoText);
            Select(copy, viewMap as ViewMap2D);
          }
        }
        else
        {
          picked.Move(delta, true);
          document.UpdateAllViews(ViewUpdateReason.DocumentModified, viewMap);
          Select(picked, viewMap as ViewMap2D);
        }
      }
      dragging = false;
      return Result.Success;
    }

    private void Select(BaseObject obj, ViewMap2D viewMap)
    {
      ClearSelection(document, viewMap);
      if (obj != null)
      {
        GetSelection(document).Add(obj);
        viewMap?.ShowHooks(obj);
      }
    }

    /// <summary>While dragging, shows the picked object's 2D objects moved with the mouse.</summary>
    private sealed class DragCursor : Cursor
    {
      public DragCursor(ToolSelect tool)
        : base(tool)
      {
      }

      public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
      {
        ToolSelect tool = (ToolSelect)Tool;
        ViewMap2D map = viewMap as ViewMap2D;
        if (graphics != null && map != null && tool.dragging && tool.moved && point != null)
        {
          Vector3 delta = point - tool.dragStart;
          delta.z = 0.0;
          ToolViewGeometry.DrawShifted(graphics, map, tool.pickedObjects, delta);
        }
      }
    }
  }
}

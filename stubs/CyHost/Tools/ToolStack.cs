// Part of the stand-in CAD host: stands in for the host's per-document tool stack, which activates
// tools and passes the mouse and key events of a view window to the top tool.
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
  /// <summary>
  /// The tools of a document; the top one gets the events. A tool leaves the stack when a call
  /// returns an ending result (Success, Finished, CompleteAndTransfer, Cancel, UserForceAbort,
  /// EscWithoutMenu); every other result keeps it active.
  /// </summary>
  public class ToolStack
  {
    private readonly List<Tool> tools = new List<Tool>();

    public ToolStack(Document document)
    {
      Document = document;
    }

    public Document Document { get; }

    public bool IsEmpty => tools.Count == 0;

    /// <summary>The top tool, or null for an empty stack.</summary>
    public Tool Peek()
    {
      return tools.Count == 0 ? null : tools[tools.Count - 1];
    }

    public void Push(Tool tool)
    {
      Push(tool, true);
    }

    /// <summary>Pushes a tool; it is activated at once or, with activate false, at its first event.</summary>
    public void Push(Tool tool, bool activate)
    {
      if (tool == null)
      {
        throw new ArgumentNullException(nameof(tool));
      }
      if (tool.exclusiveMode == Tool.ExclusiveMode.ClearSelection)
      {
        ToolSelect.ClearSelection(tool.document ?? Document, Application.ActiveViewMap as ViewMap2D);
      }
      tools.Add(tool);
      tool.activated = false;
      if (activate)
      {
        Activate(tool);
      }
    }

    /// <summary>Removes the top tool: Finish, OnDeactivate(result), options window closed; the tool below resumes.</summary>
    public Tool Pop(Tool.Result result)
    {
      Tool tool = Peek();
      if (tool == null)
      {
        return null;
      }
      tools.RemoveAt(tools.Count - 1);
      tool.Finish(IsAbort(result));
      tool.OnDeactivate(result);
      tool.activated = false;
      tool.enteredViewMap = null;
      if (tool.optionsControl != null)
      {
        Application.CloseToolOptionsWindow();
      }
      ResetFormCursor(tool.startViewMap);
      ResetFormCursor(tool.currentViewMap);
      Application.StatusbarText = string.Empty;
      Tool next = Peek();
      if (next != null)
      {
        Activate(next);
      }
      tool.UpdateAllViews(ViewUpdateReason.ToolChanged);
      return tool;
    }

    /// <summary>True for the results that end a tool.</summary>
    public static bool Ends(Tool.Result result)
    {
      switch (result)
      {
        case Tool.Result.Success:
        case Tool.Result.Finished:
        case Tool.Result.CompleteAndTransfer:
          return true;
        default:
          return IsAbort(result);
      }
    }

    private static bool IsAbort(Tool.Result result)
    {
      return result == Tool.Result.Cancel || result == Tool.Result.UserForceAbort || result == Tool.Result.EscWithoutMenu;
    }

    public void OnMouseEnter(object sender, EventArgs e, IViewMapGeo viewMap)
    {
      Tool tool = Prepare(viewMap);
      if (tool == null)
      {
        return;
      }
      // The result of OnMouseEnter only reports how the tool took it; it does not end the tool.
      tool.enteredViewMap = viewMap;
      tool.OnMouseEnter(sender, e, viewMap);
      tool.SetStatusbarText();
    }

    public void OnMouseDown(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      Tool tool = Prepare(viewMap);
      if (tool == null)
      {
        return;
      }
      EnterIfNew(tool, sender, viewMap);
      TrackMouse(tool, e, viewMap);
      Handle(tool, tool.OnMouseDown(sender, e, viewMap));
    }

    public void OnMouseMove(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      Tool tool = Prepare(viewMap);
      if (tool == null)
      {
        return;
      }
      EnterIfNew(tool, sender, viewMap);
      TrackMouse(tool, e, viewMap);
      Tool.Result result = tool.OnMouseMove(sender, e, viewMap);
      if (Peek() == tool)
      {
        tool.SetStatusbarText();
      }
      Handle(tool, result);
    }

    public void OnMouseUp(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      Tool tool = Prepare(viewMap);
      if (tool == null)
      {
        return;
      }
      TrackMouse(tool, e, viewMap);
      ToolContextMenu menu = e.Button == WF.MouseButtons.Right ? new ToolContextMenu() : null;
      Handle(tool, tool.OnMouseUp(sender, e, viewMap, menu));
    }

    public void OnKeyDown(object sender, WF.KeyEventArgs e, IViewMapGeo viewMap)
    {
      Tool tool = Prepare(viewMap);
      if (tool == null)
      {
        return;
      }
      Handle(tool, tool.OnKeyDown(sender, e, viewMap));
    }

    private Tool Prepare(IViewMapGeo viewMap)
    {
      Tool tool = Peek();
      if (tool != null && !tool.activated)
      {
        Activate(tool);
      }
      return Peek();
    }

    private void Activate(Tool tool)
    {
      tool.activated = true;
      tool.OnActivate();
      if (tool.optionsControl != null)
      {
        Application.ShowToolOptions(tool.optionsControl);
      }
      tool.UpdateAllViews(ViewUpdateReason.NewTool);
    }

    /// <summary>The first event of a tool in a view counts as the mouse entering it.</summary>
    private void EnterIfNew(Tool tool, object sender, IViewMapGeo viewMap)
    {
      if (!ReferenceEquals(tool.enteredViewMap, viewMap))
      {
        tool.enteredViewMap = viewMap;
        tool.OnMouseEnter(sender, EventArgs.Empty, viewMap);
      }
    }

    /// <summary>Keeps the tool's current view map and world point up to date (not outside its start view when restricted).</summary>
    private static void TrackMouse(Tool tool, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      if (!tool.AcceptsViewMap(viewMap))
      {
        return;
      }
      tool.currentViewMap = viewMap;
      Vector3 world = viewMap.DCtoWC(e.Location);
      if (world != null)
      {
        tool.currentPoint = world;
      }
    }

    private void Handle(Tool tool, Tool.Result result)
    {
      if (Peek() == tool)
      {
        if (Ends(result))
        {
          Pop(result);
        }
        else if (result == Tool.Result.CreateNextOneWithReset)
        {
          tool.ResetPoints();
        }
      }
    }

    /// <summary>Mouse cursors a tool set on a view go back to the default.</summary>
    private static void ResetFormCursor(IViewMap viewMap)
    {
      if (viewMap?.ViewForm != null)
      {
        viewMap.ViewForm.Cursor = WF.Cursors.Default;
      }
      if (viewMap?.ViewControl != null)
      {
        viewMap.ViewControl.Cursor = WF.Cursors.Default;
      }
    }
  }
}

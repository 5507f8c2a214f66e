// Part of the stand-in CAD host: stands in for the host's interactive tool base class (Tool) that the
// tool stack feeds with mouse and key events from a view.
using WF = System.Windows.Forms;
#if BRIVELIN
using ToolContextMenu = System.Windows.Forms.ContextMenu;
#else
using ToolContextMenu = System.Windows.Forms.ContextMenuStrip;
#endif

#if BRIVELIN
namespace Brivelin.CyCore.Tools
#else
namespace Cad.CyCore.Tools
#endif
{
  /// <summary>
  /// An interactive tool. The ToolStack of a document passes the events of a view to its top tool;
  /// a left click becomes a world point handed to <see cref="TransferPoint"/>. The result of each
  /// call tells the stack whether the tool stays (continue results) or ends (see ToolStack.Ends).
  /// </summary>
  public class Tool
  {
    /// <summary>What a tool reports back to the tool stack (union of both hosts' names).</summary>
    public enum Result
    {
      DEFAULT = 0,
      DoDefault = DEFAULT,
      Continue,
      ContinueAll,
      CreateNextOneWithReset,
      NoOp,
      EXEC_REPEAT,
      FailureTryAgain,
      Failed,
      Success,
      Finished,
      CompleteAndTransfer,
      Cancel,
      UserForceAbort,
      EscWithoutMenu,
    }

    /// <summary>How a tool treats the state around it when it is pushed (union of both hosts' names).</summary>
    public enum ExclusiveMode
    {
      None = 0,
      ClearSelection,
      Exclusive,
      ExclusiveShort,
      ContinousReleaseOnAbove,
      ForceAborted,
    }

    protected internal Document document;
    protected internal BFoil foil;
    protected internal string undoText;
    protected internal Cursor cursor;
    protected internal ExclusiveMode exclusiveMode;
    /// <summary>The view map that was active when the tool was created.</summary>
    protected internal IViewMap startViewMap;
    /// <summary>The view map the mouse was last in.</summary>
    protected internal IViewMap currentViewMap;
    /// <summary>The last mouse position in world coordinates (null before the first mouse event).</summary>
    protected internal Vector3 currentPoint;
    protected internal bool restrictToStartViewMap;
    protected internal bool restrictToWorkingPlane = true;
    protected internal SnapOnObjectFlags adjustAtObjectFlags;
    protected internal ToolOptionsControl optionsControl;

    // Tool stack bookkeeping.
    internal bool activated;
    internal IViewMapGeo enteredViewMap;

    public Tool(Document doc, BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode)
    {
      this.document = doc;
      this.foil = foil;
      this.undoText = undoText;
      this.cursor = cursor;
      this.exclusiveMode = exclusiveMode;
      this.startViewMap = Application.ActiveViewMap;
      this.currentViewMap = this.startViewMap;
    }

    public IViewMap StartViewMap => startViewMap;
    public IViewMap CurrentViewMap => currentViewMap;
    public Vector3 CurrentPoint => currentPoint;

    /// <summary>The properties the tool works with; null when it has none.</summary>
    public virtual BasePropertiesCollList Properties => null;

    public void UpdateAllViews()
    {
      UpdateAllViews(ViewUpdateReason.Full);
    }

    public void UpdateAllViews(ViewUpdateReason reason)
    {
      if (document != null)
      {
        document.UpdateAllViews(reason, currentViewMap ?? startViewMap);
      }
    }

    /// <summary>Takes a picked world point; the base keeps it as the current point.</summary>
    protected virtual Result TransferPoint(Vector3 point)
    {
      currentPoint = point;
      return Result.DEFAULT;
    }

    /// <summary>Called by the tool stack when the tool leaves the stack.</summary>
    public virtual Result Finish(bool aborted)
    {
      return aborted ? Result.Cancel : Result.Finished;
    }

    public virtual void SetStatusbarText()
    {
      Application.StatusbarText = undoText ?? string.Empty;
    }

    public virtual void OnActivate()
    {
      SetStatusbarText();
    }

    /// <summary>Called by the tool stack after the tool was popped, with the result that ended it.</summary>
    public virtual void OnDeactivate(Result result)
    {
      cursor?.Lines3DClear();
    }

    public virtual Result OnMouseEnter(object sender, EventArgs e, IViewMapGeo viewMap)
    {
      if (AcceptsViewMap(viewMap))
      {
        currentViewMap = viewMap;
      }
      return Result.DEFAULT;
    }

    /// <summary>A left click in an accepted view hands the current point to TransferPoint.</summary>
    public virtual Result OnMouseDown(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      if (e.Button != WF.MouseButtons.Left || !AcceptsViewMap(viewMap) || currentPoint == null)
      {
        return Result.NoOp;
      }
      return TransferPoint(new Vector3(currentPoint));
    }

    public virtual Result OnMouseMove(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap)
    {
      return Result.DEFAULT;
    }

    /// <summary>A right button release opens the tool's context menu (properties, cancel).</summary>
    public virtual Result OnMouseUp(object sender, WF.MouseEventArgs e, IViewMapGeo viewMap, ToolContextMenu contextMenu)
    {
      if (e.Button != WF.MouseButtons.Right || contextMenu == null)
      {
        return Result.DEFAULT;
      }
      EventHandler properties = (s, a) => Menu_PropertiesClick(this, new DialogEventArgs());
      EventHandler cancel = (s, a) =>
      {
        ToolStack stack = document?.ToolStack;
        if (stack != null && stack.Peek() == this)
        {
          stack.Pop(Result.Cancel);
        }
      };
#if BRIVELIN
      if (Properties != null)
      {
        contextMenu.MenuItems.Add("Eigenschaften...", properties);
      }
      contextMenu.MenuItems.Add("Abbrechen", cancel);
#else
      if (Properties != null)
      {
        contextMenu.Items.Add("Eigenschaften...", null, properties);
      }
      contextMenu.Items.Add("Abbrechen", null, cancel);
#endif
      WF.Control control = (viewMap as IViewMap)?.ViewForm;
      if (control != null && control.IsHandleCreated && control.Visible)
      {
        contextMenu.Show(control, e.Location);
      }
      return Result.DEFAULT;
    }

    /// <summary>Escape cancels the tool.</summary>
    public virtual Result OnKeyDown(object sender, WF.KeyEventArgs e, IViewMapGeo viewMap)
    {
      return e.KeyCode == WF.Keys.Escape ? Result.EscWithoutMenu : Result.DEFAULT;
    }

    public virtual void OnPropertiesChanged(int caseID, DialogEventArgs e)
    {
      if (e.DialogResult == WF.DialogResult.OK)
      {
        UpdateAllViews(ViewUpdateReason.ToolChanged);
      }
    }

    public virtual void Menu_PropertiesClick(object sender, DialogEventArgs e)
    {
      BasePropertiesCollList properties = Properties;
      if (properties != null)
      {
        e.DialogResult = properties.ShowDialog(Application.MDIWindow);
      }
      OnPropertiesChanged(0, e);
    }

    /// <summary>Draws the tool's cursor preview at the current point; called by a view window while painting.</summary>
    public void DrawCursor(Graphics graphics, IViewMapGeo viewMap)
    {
      if (cursor == null || currentPoint == null || graphics == null || viewMap == null)
      {
        return;
      }
      try
      {
        cursor.Draw(graphics, viewMap, new Vector3(currentPoint));
      }
      catch (Exception ex)
      {
        Logging.Log(this, ex);
      }
    }

    /// <summary>False for views other than the start view when the tool is restricted to it.</summary>
    protected internal bool AcceptsViewMap(IViewMapGeo viewMap)
    {
      return !restrictToStartViewMap || startViewMap == null || ReferenceEquals(viewMap, startViewMap);
    }

    /// <summary>Forgets collected points (after Result.CreateNextOneWithReset).</summary>
    internal virtual void ResetPoints()
    {
    }
  }
}

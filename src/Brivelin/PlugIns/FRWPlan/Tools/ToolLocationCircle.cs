/*
 * Places a circular location marker at each clicked point. The marker diameter comes from
 * FEPLocation properties that the constructor finds or creates and keeps in the tool's properties
 * list. For each click, the properties list supplies the properties, the circle is turned into a
 * polygon, and an FEPLocation is inserted on the foil of the view where the tool started. Any
 * failure is logged, and a partly inserted object is removed again.
 */
using System;
using Brivelin.CyCore;
using Brivelin.CyCore.Cursors;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;
using Brivelin.CyUtil.Windows.Forms;
using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.Cursors;
using Brivelin.PlugIns.FRWPlan.View;

namespace Brivelin.PlugIns.FRWPlan.Tools
{
  public class ToolLocationCircle : ToolOnePoint
  {
    private readonly BasePropertiesCollList propertiesList;

    public ToolLocationCircle(Document doc,
                              BFoil foil,
                              String undoText,
                              Cursor cursor,
                              Tool.ExclusiveMode exclusiveMode)
      : base(doc, foil, undoText, cursor, exclusiveMode)
    {
      // Uses the registered FEPLocation properties, or a fresh default instance when none is
      // found.
      FEPLocationProperties locationProperties = (FEPLocationProperties)Application.BaseProps.FindBaseProperties(typeof(FEPLocation), 0) ?? new FEPLocationProperties(typeof(FEPLocation),
                                                                                                                                                       0);
      this.propertiesList = new BasePropertiesCollList();
      this.propertiesList.Add(locationProperties);
      this.cursor = new CursorLocationCircle(this);
    }

    /// <summary>
    /// Each single click produces one marker; the tool never waits for more points.
    /// </summary>
    protected override Result TransferPoint(Vector3 point)
    {
      this.TransferPointIntern(point);
      return Result.Continue;
    }

    private void TransferPointIntern(Vector3 point)
    {
      // View managers are re-enabled in the finally block only if this call was the one that
      // disabled them.
      Boolean viewMansDisabled = this.document.DisableAllViewMans(ViewManEnableToggleFlags.RedrawNone);
      FEPLocation lc = null;
      try
      {
        // The start view's active foil overrides the current view's foil when there is one.
        BFoil foil = this.CurrentViewMap.ActiveFoil;
        if (this.StartViewMap != null)
        {
          foil = this.StartViewMap.ActiveFoil;
        }


        CyAEC.Model.BStory story = CyAEC.AECManager.GetStoryFromFoil(this.document, foil);
        if (story == null)
        {
          throw new BaseNullReferenceException("No current story available!");
        }
        // Properties are read from the tool's propertiesList, the ones its properties panel shows.
        FEPLocationProperties locationProperties = (this.propertiesList.GetTypedObject(typeof(FEPLocationProperties)) as FEPLocationProperties) ?? new FEPLocationProperties(typeof(FEPLocation),
                                                                                                                                                                                                                   0);
        // The clicked point is stored in the shared properties object, so it holds the latest
        // marker's position.
        locationProperties.StartPoint = new Vector2(point);
        // Width is the diameter: for Width 2 the circle has radius 1, centred on the click at its
        // Z, lying in the XY plane.
        Poly3 poly = new Circle3(point,
                                 locationProperties.Width / 2.0,
                                 Vector3.unitZ).Discretize();
        if (poly == null)
        {
          return;
        }
        lc = new FEPLocation(this.document,
                             false,
                             poly,
                             locationProperties,
                             true,
                             true);
        this.document.Insert(lc, foil, this.undoText);
      }
      catch (Exception e)
      {
        Logging.Log(this, e);
        // Rolls back a marker that did reach the document: its undo entry is dropped and it is
        // removed without recording undo.
        if (lc != null && this.document.FindBaseObjectByGuid(lc.ObjectGuid) != null)
        {
          this.document.DocUndoManager.RemoveOneEntry();
          this.document.Remove(lc, Document.UndoMode.NoUndo);
        }
      }
      finally
      {
        if (viewMansDisabled)
        {
          this.document.EnableAllViewMans(true);
        }
      }
    }

    public override BasePropertiesCollList Properties
    {
      get
      {
        return propertiesList;
      }
    }
  }
}

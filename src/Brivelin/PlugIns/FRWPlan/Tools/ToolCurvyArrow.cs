/*
 * Builds an arrow with one bend from three clicked points and inserts it into the document as a
 * closed outline polygon. TransferPoint gathers clicks through the base point tool. When the third
 * point arrives, CreateArrow resolves the foil and story and CreateOutline turns the points into
 * the outline, which becomes an FEPArrow. The tool's properties list holds the arrow properties
 * that CreateArrow reads back. The collected points are then cleared, so the next click starts a
 * new arrow.
 */
using System;
using System.Windows.Forms;
using Brivelin.CyCore;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;
using Brivelin.CyUtil.Windows.Forms;
using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.View;

namespace Brivelin.PlugIns.FRWPlan.Tools
{
  public class ToolCurvyArrow : ToolNPoints
  {
    /// <summary>
    /// Arrow settings held by the tool; it is also the only entry in propertiesList, which is what
    /// CreateArrow reads back.
    /// </summary>
    private readonly FEPArrowProperties arrowProperties;
    private readonly BasePropertiesCollList propertiesList;

    public ToolCurvyArrow(Document doc,
                          BFoil foil,
                          String undoText,
                          Brivelin.CyCore.Cursors.Cursor cursor,
                    Tool.ExclusiveMode exclusiveMode,
                          Int32 numberOfPoints)
      : base(doc, foil, undoText, cursor, exclusiveMode, numberOfPoints)
    {
      // Uses the application's registered FEPArrow properties, or falls back to a fresh default
      // instance when none is found.
      this.arrowProperties = (FEPArrowProperties)CyCore.Application.BaseProps.FindBaseProperties(typeof(FEPArrow), 0) ?? new FEPArrowProperties(typeof(FEPArrow),
                                                                                                                                                 0);
      this.propertiesList = new BasePropertiesCollList();
      this.propertiesList.Add(this.arrowProperties);
      this.cursor = new Cursors.CursorCurvyArrow(this);
    }

    /// <summary>
    /// The base call records the click; the arrow is built only once three points are held.
    /// </summary>
    protected override Result TransferPoint(Vector3 point)
    {
      base.TransferPoint(point);
      if (this.Count == 3)
      {
        this.CreateArrow();
        // Clearing Points and Count together makes the next click become the start point of a new
        // arrow.
        this.Points.Clear();
        this.Count = 0;
      }
      return Result.ContinueAll;
    }

    public override void OnPropertiesChanged(Int32 caseID, DialogEventArgs e)
    {
      if (e.DialogResult == DialogResult.OK)
      {
        this.ApplyProperties();
      }
    }

    private void ApplyProperties()
    {
    }

    private void CreateArrow()
    {
      // View managers stay disabled while the arrow is built and inserted; the finally block
      // re-enables them only if this call actually disabled them.
      Boolean viewMansDisabled = this.document.DisableAllViewMans(ViewManEnableToggleFlags.RedrawNone);
      FEPArrow arrow = null;
      try
      {
        BFoil foil = this.CurrentViewMap.ActiveFoil;
        // The active foil of the view where the tool started takes precedence over the current
        // view's foil.
        if (this.StartViewMap != null)
        {
          foil = this.StartViewMap.ActiveFoil;
        }


        CyAEC.Model.BStory story = CyAEC.AECManager.GetStoryFromFoil(this.document, foil);
        // The thrown exception is caught below and logged, so a missing story means no arrow is
        // created.
        if (story == null)
        {
          throw new BaseNullReferenceException("No current story available!");
        }
        // Normally returns arrowProperties from the constructor; a new default instance is only a
        // fallback.
        FEPArrowProperties properties = this.propertiesList.GetTypedObject(typeof(FEPArrowProperties)) as FEPArrowProperties ?? new FEPArrowProperties(typeof(FEPArrow),
                                                                                                                                                          0);
        // The outline is built at the story's level, so every vertex gets that level as its Z
        // value.
        Poly3 outline = this.CreateOutline(story.Level, properties.Width);
        if (outline == null)
        {
          return;
        }
        // The three clicks are stored in the properties as 2D points, which drops their Z.
        properties.StartPoint = new Vector2(this.Points[0]);
        properties.AnglePoint = new Vector2(this.Points[1]);
        properties.EndPoint = new Vector2(this.Points[2]);
        arrow = new FEPArrow(this.document,
          false,
          outline,
          properties,
          true,
          true);
        this.document.Insert(arrow, foil, this.undoText);
        return;
      }
      catch (Exception e)
      {
        Logging.Log(this, e);
        // If the failure came after the arrow reached the document, the insert is rolled back: its
        // undo entry is dropped and the arrow is removed without recording a new undo step.
        if (arrow != null && this.document.FindBaseObjectByGuid(arrow.ObjectGuid) != null)
        {
          this.document.DocUndoManager.RemoveOneEntry();
          this.document.Remove(arrow, Document.UndoMode.NoUndo);
        }
        return;
      }
      finally
      {
        if (viewMansDisabled)
        {
          this.document.EnableAllViewMans(true);
        }
      }
    }

    /// <summary>
    /// Builds a closed 9-vertex outline: a shaft of width dist along start→bend→end, plus a head at
    /// the end point, with all vertices at Z = level.
    /// </summary>
    private Poly3 CreateOutline(double level, double dist)
    {
      Double halfWidth = dist / 2.0;
      var startPoint = new Vector2(this.Points[0]);
      var anglePoint = new Vector2(this.Points[1]);
      var endPoint = new Vector2(this.Points[2]);
      // Unit direction of each leg; the side offsets and the head are measured along these
      // directions and their perpendiculars.
      Vector2 firstDirection = anglePoint.SubtractNormalized(startPoint);
      Vector2 firstLeft = firstDirection.Perpendiculared();
      Vector2 firstRight = firstDirection.PerpendicularedRight();
      Vector2 startLeft = startPoint.AddedToPoint(halfWidth, firstLeft);
      Vector2 startRight = startPoint.AddedToPoint(halfWidth, firstRight);
      Vector2 secondDirection = endPoint.SubtractNormalized(anglePoint);
      Vector2 secondLeft = secondDirection.Perpendiculared();
      Vector2 secondRight = secondDirection.PerpendicularedRight();
      Vector2 endLeft = endPoint.AddedToPoint(halfWidth, secondLeft);
      Vector2 endRight = endPoint.AddedToPoint(halfWidth, secondRight);
      var firstLine = new Line2(startPoint, anglePoint);
      var secondLine = new Line2(anglePoint, endPoint);
      // Each edge of the shaft is a parallel at ±halfWidth, extended before intersecting so the
      // inner and outer corners at the bend can be found beyond the ends of the segments.
      Line2 firstOffsetLine = firstLine.CreateParallel(halfWidth);
      firstOffsetLine.Extend(new Double[]
                  {
                    10.0,
                    10.0
                  });
      Line2 firstOppositeLine = firstLine.CreateParallel(-halfWidth);
      firstOppositeLine.Extend(new Double[]
                  {
                    10.0,
                    10.0
                  });
      Line2 secondOffsetLine = secondLine.CreateParallel(halfWidth);
      secondOffsetLine.Extend(new Double[]
                  {
                    10.0,
                    10.0
                  });
      Line2 secondOppositeLine = secondLine.CreateParallel(-halfWidth);
      secondOppositeLine.Extend(new Double[]
                  {
                    10.0,
                    10.0
                  });
      // The two parallels on the same side meet at the shaft's corner at the bend.
      Vector2 offsetCorner = firstOffsetLine.Intersection(secondOffsetLine).Intersection2;
      Vector2 oppositeCorner = firstOppositeLine.Intersection(secondOppositeLine).Intersection2;
      // Vertices go up one side, around the head and back down the other side: startRight, bend
      // corner, endRight, head, endLeft, opposite corner, startLeft.
      var poly3 = new Poly3();
      poly3.Points.Add(new Vector3(startRight.x,
                                   startRight.y,
                                   level));
      poly3.Points.Add(new Vector3(offsetCorner.x,
                                   offsetCorner.y,
                                   level));
      poly3.Points.Add(new Vector3(endRight.x,
                                   endRight.y,
                                   level));
      // The head points lie 2*halfWidth from the end point, so for width 1 the shaft edges sit 0.5
      // to each side and the head base reaches 1 to each side, with the tip 1 ahead.
      Vector2 headRight = endPoint.AddedToPoint(halfWidth * 2.0,
                                            secondRight);
      Vector2 headTip = endPoint.AddedToPoint(halfWidth * 2.0,
                                            secondDirection);
      Vector2 headLeft = endPoint.AddedToPoint(halfWidth * 2.0,
                                            secondLeft);
      poly3.Points.Add(new Vector3(headRight.x,
                                   headRight.y,
                                   level));
      poly3.Points.Add(new Vector3(headTip.x,
                                   headTip.y,
                                   level));
      poly3.Points.Add(new Vector3(headLeft.x,
                                   headLeft.y,
                                   level));
      poly3.Points.Add(new Vector3(endLeft.x,
                                   endLeft.y,
                                   level));
      poly3.Points.Add(new Vector3(oppositeCorner.x,
                                   oppositeCorner.y,
                                   level));
      poly3.Points.Add(new Vector3(startLeft.x,
                                   startLeft.y,
                                   level));
      poly3.Closed = true;
      return poly3;
    }

    /// <summary>
    /// Exposes the same list CreateArrow reads, so changes to its entries affect the next arrow.
    /// </summary>
    public override BasePropertiesCollList Properties
    {
      get
      {
        return this.propertiesList;
      }
    }
  }
}

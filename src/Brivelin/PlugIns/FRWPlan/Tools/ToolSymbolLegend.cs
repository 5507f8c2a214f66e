/*
 * Builds a framed legend from the plan settings: a title, then one row per checked legend symbol,
 * each with a scaled symbol and its description. GetPoly lays out the same content only to compute
 * the framing polygon, centred at the origin. From that polygon it fills toggleOffsets with the
 * centre and each corner. Initialize must run first so the options control, polygon and cursor
 * exist. On a click, TransferPointIntern lays out the legend again, adds the frame and centres it.
 * It then inserts the legend as one symbol object at the click plus ToggleOffset, inside its own
 * undo entry. Nothing is built unless the current view is a 2D top view and the settings list at
 * least one legend symbol.
 */
using System;
using System.Linq;
using Brivelin.CyCore;
using Brivelin.CyCore.Cursors;
using Brivelin.CyCore.Hatchures;
using Brivelin.CyCore.Tools;
using Brivelin.CyCore.V2D;
using Brivelin.CyMath;
using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.View;
using Brivelin.PlugIns.FRWPlan.Assistant;
using Brivelin.PlugIns.FRWPlan.Cursors;
using Brivelin.CyGUI.Drawing;
using System.Collections.Generic;

namespace Brivelin.PlugIns.FRWPlan.Tools
{
  public class ToolSymbolLegend : ToolOnePoint
  {
    /// <summary>
    /// Null until GetPoly runs; after that, either an empty polygon or the legend frame centred at
    /// the origin.
    /// </summary>
    private Poly2 legendPoly = null;

    public Poly2 Poly
    {
      get
      {
        return this.legendPoly;
      }
    }

    public ToolSymbolLegend(Document doc,
                            BFoil foil,
                            String undoText,
                            Cursor cursor,
                            Tool.ExclusiveMode exclusiveMode)
      : base(doc, foil, undoText, cursor, exclusiveMode)
    {
    }

    /// <summary>
    /// Repeats TransferPointIntern's layout without inserting anything, so the frame polygon
    /// matches the one the placed legend gets.
    /// </summary>
    public void GetPoly()
    {
      // Reset first, so when the view or settings rule out a legend, Poly is empty rather than
      // stale.
      this.legendPoly = new Poly2();

      // Only create if there's a layout viewmap, and if some symbols should be shown
      if ((this.currentViewMap is CyCore.ViewMap2D) &&
          (this.currentViewMap.ViewMan is FEPViewManTopView) &&
          (FRWPlan.FRWPlanSettingsData.LegendSymbols.Count > 0))
      {
        // Create a legend
        V2DObjectList legend = new V2DObjectList();

        TextProperties titleTextProps = FRWPlan.FRWPlanSettingsData.LegendTitleTextProperties;
        titleTextProps.Text = FRWPlan.FRWPlanSettingsData.LegendName;
        titleTextProps.CreateFontObject();
        Double titleWidth = 0.0;
        Double titleHeight = 0.0;
        // Measures the title in world units for the start view; the result depends on that view's
        // scale.
        titleTextProps.UpdateWorldDimensions(this.startViewMap.ViewMan.View, ref titleWidth, ref titleHeight);
        V2DText title = new V2DText(new Vector2(-(titleHeight / 2), 0),
                                    titleTextProps.Text,
                                    titleTextProps.Font,
                                    titleWidth,
                                    titleHeight,
                                    titleTextProps.TextData.Scaled,
                                    0,
                                    titleTextProps.Color,
                                    1,
                                    titleTextProps.TextData.HAlign,
                                    titleTextProps.TextData.VAlign,
                                    V2DObjectBehaviorFlags.Selectable | V2DObjectBehaviorFlags.Visible,
                                    10);
        legend.Add(title);

        TextProperties lineTextProps = FRWPlan.FRWPlanSettingsData.LegendLineTextProperties;
        // The column is sized by the checked description with the most characters, measured in the
        // line font.
        lineTextProps.Text = GetLongest();
        lineTextProps.CreateFontObject();
        Double lineWidth = 0.0;
        Double lineHeight = 0.0;
        lineTextProps.UpdateWorldDimensions(this.startViewMap.ViewMan.View, ref lineWidth, ref lineHeight);

        Double symbolWidth = GetMaxSymbolWidth(FRWPlan.FRWPlanSettingsData.LegendSymbols);
        symbolWidth = FRWPlan.FRWPlanSettingsData.NewSymbolWidth;

        // Rows start below the title at -titleWidth and move down by NewSymbolWidth per checked
        // symbol.
        Double top = -titleWidth;

        // offsetYindex adds a gap between the symbols
        Int32 offsetYindex = 1;

        for (Int32 i = 0; i < FRWPlan.FRWPlanSettingsData.LegendSymbols.Count; ++i)
        {
          if (FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolChecked)
          {
            lineTextProps.Text = FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolDescription;
            Double localwidth = 0;
            Double localheight = 0;
            lineTextProps.UpdateWorldDimensions(this.startViewMap.ViewMan.View, ref localwidth, ref localheight);
            // Each row is laid out within a box as wide as the symbol column, a 0.5 gap and the
            // widest description, centred on x = 0.
            Double localBBoxWidth = lineWidth + symbolWidth + 0.5;

            // the symbol's height is the symbol width set in the settings
            Double localSymbolheight = FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolObjectList.GetBoundingBox().Height;
            localSymbolheight = FRWPlan.FRWPlanSettingsData.NewSymbolWidth;

            // The text starts 0.5 right of the symbol column, while the symbol sits at the
            // column's centre.
            V2DText line = new V2DText(new Vector2((-localBBoxWidth / 2) + symbolWidth + 0.5, -0.5 + top - (localSymbolheight / 2) - (offsetYindex * 0.04) + (localwidth / 2)),
                                       lineTextProps.Text,
                                       lineTextProps.Font,
                                       localwidth,
                                       localheight,
                                       lineTextProps.TextData.Scaled,
                                       0,
                                       lineTextProps.Color,
                                       1,
                                       lineTextProps.TextData.HAlign,
                                       lineTextProps.TextData.VAlign,
                                       V2DObjectBehaviorFlags.Selectable | V2DObjectBehaviorFlags.Visible,
                                       10);
            legend.Add(line);

            // Scaling and moving act on the list returned by Clone, not on the list held in the
            // settings.
            V2DObjectList localSymbolObjectList = (FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolObjectList.Clone() as V2DObjectList);
            // A symbol with zero bounding-box width, such as a single vertical stroke, is scaled
            // by its height instead.
            BBox2 symbolBox = localSymbolObjectList.GetBoundingBox();
            Double zoom = FRWPlan.FRWPlanSettingsData.NewSymbolWidth / (symbolBox.Width > 0 ? symbolBox.Width : symbolBox.Height);
            // Scales uniformly so the symbol's width becomes NewSymbolWidth; a symbol 4 wide with
            // NewSymbolWidth 1 gets zoom 0.25.
            Matrix4 matrix = Matrix4.Scaling(zoom, zoom, 1.0);
            localSymbolObjectList.Transform(matrix);
            // Row centre y = -0.5 + top - NewSymbolWidth/2 - row*0.04. With titleWidth 2 and
            // NewSymbolWidth 1, row 1 sits at -3.04 and row 2 at -4.08, so each step adds 0.04 to
            // the spacing.
            localSymbolObjectList.Translate(-(localBBoxWidth / 2) + (symbolWidth / 2), -0.5 + top - (localSymbolheight / 2) - (offsetYindex * 0.04));
            legend.AddRange(localSymbolObjectList);

            top -= localSymbolheight;
            ++offsetYindex;
          }
        }

        // The frame is the legend's bounding box with a 0.5 margin, shifted so its centre is at
        // the origin.
        this.legendPoly = legend.GetBoundingBox().CreatePolygon();
        this.legendPoly.Inflate(0.5);
        this.legendPoly.Translate(-(this.legendPoly.GetCenter()));

        // toggleOffsets lists the frame centre first, then each corner; TransferPointIntern adds
        // ToggleOffset to the clicked point when placing the legend.
        this.toggleOffsets.Clear();
        this.toggleOffsets.Add(new Vector3(this.legendPoly.GetCenter()));
        foreach (Vector2 point in this.legendPoly.Points)
        {
          this.toggleOffsets.Add(new Vector3(point));
        }
      }
    }

    /// <summary>
    /// GetPoly runs before the cursor is created, so the polygon and toggleOffsets are in place
    /// once the cursor exists.
    /// </summary>
    public void Initialize()
    {
      this.optionsControl = new LegendOptionsControl(this);

      this.GetPoly();

      this.cursor = new SymbolLegendCursor(this);
    }

    /// <summary>
    /// Returns ContinueAll, so the tool stays active and further clicks place more legends.
    /// </summary>
    protected override Result TransferPoint(Vector3 point)
    {
      base.TransferPoint(point);
      this.TransferPointIntern(point);
      return Result.ContinueAll;
    }

    private void TransferPointIntern(Vector3 point)
    {
      // Refreshes every view before the legend is built and inserted.
      this.UpdateAllViews(ViewUpdateReason.Full);

      // add a new legend object if check it's necessary (in the top view)
      if ((this.currentViewMap is CyCore.ViewMap2D) &&
          (this.currentViewMap.ViewMan is FEPViewManTopView) &&
          (FRWPlan.FRWPlanSettingsData.LegendSymbols.Count > 0))
      {
        // Create a legend
        V2DObjectList legend = new V2DObjectList();

        TextProperties titleTextProps = FRWPlan.FRWPlanSettingsData.LegendTitleTextProperties;
        titleTextProps.Text = FRWPlan.FRWPlanSettingsData.LegendName;
        titleTextProps.CreateFontObject();
        Double titleWidth = 0.0;
        Double titleHeight = 0.0;
        titleTextProps.UpdateWorldDimensions(this.startViewMap.ViewMan.View, ref titleWidth, ref titleHeight);
        V2DText title = new V2DText(new Vector2(-(titleHeight / 2), 0),
                                    titleTextProps.Text,
                                    titleTextProps.Font,
                                    titleWidth,
                                    titleHeight,
                                    titleTextProps.TextData.Scaled,
                                    0,
                                    titleTextProps.Color,
                                    1,
                                    titleTextProps.TextData.HAlign,
                                    titleTextProps.TextData.VAlign,
                                    V2DObjectBehaviorFlags.Selectable | V2DObjectBehaviorFlags.Visible,
                                    10);
        legend.Add(title);

        TextProperties lineTextProps = FRWPlan.FRWPlanSettingsData.LegendLineTextProperties;
        lineTextProps.Text = GetLongest();
        lineTextProps.CreateFontObject();
        Double lineWidth = 0.0;
        Double lineHeight = 0.0;
        lineTextProps.UpdateWorldDimensions(this.startViewMap.ViewMan.View, ref lineWidth, ref lineHeight);

        Double symbolWidth = GetMaxSymbolWidth(FRWPlan.FRWPlanSettingsData.LegendSymbols);
        symbolWidth = FRWPlan.FRWPlanSettingsData.NewSymbolWidth;

        Double top = -titleWidth;

        // offsetYindex adds a gap between the symbols
        Int32 offsetYindex = 1;

        for (Int32 i = 0; i < FRWPlan.FRWPlanSettingsData.LegendSymbols.Count; ++i)
        {
          if (FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolChecked)
          {
            lineTextProps.Text = FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolDescription;
            Double localwidth = 0;
            Double localheight = 0;
            lineTextProps.UpdateWorldDimensions(this.startViewMap.ViewMan.View, ref localwidth, ref localheight);
            Double localBBoxWidth = lineWidth + symbolWidth + 0.5;

            // the symbol's height is the symbol width set in the settings
            Double localSymbolheight = FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolObjectList.GetBoundingBox().Height;
            localSymbolheight = FRWPlan.FRWPlanSettingsData.NewSymbolWidth;

            V2DText line = new V2DText(new Vector2((-localBBoxWidth / 2) + symbolWidth + 0.5, -0.5 + top - (localSymbolheight / 2) - (offsetYindex * 0.04) + (localwidth / 2)),
                                       lineTextProps.Text,
                                       lineTextProps.Font,
                                       localwidth,
                                       localheight,
                                       lineTextProps.TextData.Scaled,
                                       0,
                                       lineTextProps.Color,
                                       1,
                                       lineTextProps.TextData.HAlign,
                                       lineTextProps.TextData.VAlign,
                                       V2DObjectBehaviorFlags.Selectable | V2DObjectBehaviorFlags.Visible,
                                       10);
            legend.Add(line);

            V2DObjectList localSymbolObjectList = (FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolObjectList.Clone() as V2DObjectList);
            BBox2 symbolBox = localSymbolObjectList.GetBoundingBox();
            Double zoom = FRWPlan.FRWPlanSettingsData.NewSymbolWidth / (symbolBox.Width > 0 ? symbolBox.Width : symbolBox.Height);
            Matrix4 matrix = Matrix4.Scaling(zoom, zoom, 1.0);
            localSymbolObjectList.Transform(matrix);
            localSymbolObjectList.Translate(-(localBBoxWidth / 2) + (symbolWidth / 2), -0.5 + top - (localSymbolheight / 2) - (offsetYindex * 0.04));
            legend.AddRange(localSymbolObjectList);

            top -= localSymbolheight;
            ++offsetYindex;
          }
        }

        // The frame polygon becomes part of the legend, so the placed object includes its border
        // with the frame line properties.
        Poly2 poly = legend.GetBoundingBox().CreatePolygon();
        poly.Inflate(0.5);
        legend.Add(new V2DPolygon(poly,
                                  HatchFillProperties.Empty,
                                  new LineProperties(FRWPlan.FRWPlanSettingsData.FrameLineProperties),
                                  V2DObjectBehaviorFlags.Selectable |
                                  V2DObjectBehaviorFlags.ExposeVertices |
                                  V2DObjectBehaviorFlags.Visible));
        // Centring the whole legend puts its bounding-box centre at the object origin, which
        // matches GetPoly's centred polygon.
        legend.Translate(-(legend.GetBoundingBox().GetCenter()));

        BaseObject obj = new BaseFEPSymbol(this.document, legend, "Dummy.cs");
        // The object is moved so its origin, the legend centre, lands on the click plus the
        // selected offset.
        obj.Transformation.MoveTo(point + this.ToggleOffset);
        // The insert is wrapped in its own undo entry labelled with the legend string, so one undo
        // removes the whole legend.
        this.document.DocUndoManager.OpenEntry(UndoManager.UndoType.Default, Resources.Strings.strLegend);
        this.document.Insert(obj, this.startViewMap.ActiveFoil, Document.UndoMode.Undoable);
        this.document.DocUndoManager.CloseEntry();
      }
    }

    /// <summary>
    /// Gives Double.MinValue when no symbol is checked; for each checked symbol it keeps the larger
    /// bounding-box width.
    /// </summary>
    private static Double GetMaxSymbolWidth(List<LegendSymbol> symbols)
    {
      Double result = Double.MinValue;
      foreach (LegendSymbol symbol in symbols.Where(e => e.SymbolChecked))
      {
        Double width = symbol.SymbolObjectList.GetBoundingBox().Width;
        if (width > result)
        {
          result = width;
        }
      }
      return result;
    }

    /// <summary>
    /// Compares character counts, not rendered widths; ties keep the earlier symbol, and the result
    /// is empty when none is checked.
    /// </summary>
    private static String GetLongest()
    {
      String result = String.Empty;
      foreach (LegendSymbol symbol in FRWPlan.FRWPlanSettingsData.LegendSymbols.Where(e => e.SymbolChecked))
      {
        if (symbol.SymbolDescription.Length > result.Length)
        {
          result = symbol.SymbolDescription;
        }
      }
      return result;
    }

    /// <summary>
    /// Gives an FEPViewMap2D view focus as soon as the pointer enters it, then defers to the base
    /// handling.
    /// </summary>
    public override Result OnMouseEnter(object sender, EventArgs e, IViewMapGeo viewMap)
    {
      if (viewMap is View.FEPViewMap2D && viewMap.ViewForm.Focused != true)
      {
        viewMap.ViewForm.Focus();
      }
      return base.OnMouseEnter(sender, e, viewMap);
    }
  }
}

/*
 * Builds a legend from the checked symbols in the plan settings and inserts it as one symbol
 * object at the clicked point. Each legend has a title, then one row per checked symbol: the
 * symbol scaled to NewSymbolWidth, with its description beside it. GetPoly lays the legend out
 * only to get its framed, origin-centred outline, and it fills toggleOffsets with that outline's
 * centre and corners. Initialize calls GetPoly before the cursor is created, so Poly is filled by
 * then. On a click, ZeichneLegend repeats the layout, adds the frame, and inserts the result in
 * its own undo entry. Both act only in a 2-D top view with at least one legend symbol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyAEC;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyCore.V2D;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Assistant;
using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.Resources;
using Cad.PlugIns.FRWPlan.View;

namespace Cad.PlugIns.FRWPlan.Tools {
    public class ToolSymbolLegend : ToolOnePoint {
        private Poly2 _poly;
        public ToolSymbolLegend(Cad.CyCore.Document doc, CyCore.BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode) : base(doc, foil, undoText, cursor, exclusiveMode) {

        }
        public Poly2 Poly => _poly;

        /// <summary>
        /// Leaves an empty Poly2 when the view is not a 2-D top view or there are no legend
        /// symbols.
        /// </summary>
        public void GetPoly() {
            _poly = new Poly2();
            if (currentViewMap is ViewMap2D && currentViewMap.ViewMan is FEPViewManTopView && FRWPlan.FRWPlanSettingsData.LegendSymbols.Count > 0) {
                var legendList = new V2DObjectList();
                var titleProperties = FRWPlan.FRWPlanSettingsData.LegendTitleTextProperties;
                // Text is written onto the properties objects shared through the settings, so they
                // keep the last text set here.
                titleProperties.Text = FRWPlan.FRWPlanSettingsData.LegendName;
                titleProperties.CreateFontObject();
                var legenTextWidth = 0.0;
                var legenTextHeight = 0.0;
                titleProperties.UpdateWorldDimensions(startViewMap.ViewMan.View, ref legenTextWidth, ref legenTextHeight);
                var legendText = new V2DText(new Vector2(-legenTextHeight / 2.0, 0), titleProperties.Text, titleProperties.Font, legenTextWidth, legenTextHeight, titleProperties.TextData.Scaled,
                    0.0, titleProperties.Color, 1, titleProperties.TextData.HAlign, titleProperties.TextData.VAlign,
                    V2DObjectBehaviorFlags.Highlighting | V2DObjectBehaviorFlags.StrongObject, 10);
                legendList.Add(legendText);

                var textProperties = FRWPlan.FRWPlanSettingsData.LegendLineTextProperties;
                // The longest checked description is measured once; its height enters textMaxSpace
                // for every row.
                textProperties.Text = GetLongestSymbolDescription();
                textProperties.CreateFontObject();
                var textWidth = 0.0;
                var textHeight = 0.0;
                textProperties.UpdateWorldDimensions(startViewMap.ViewMan.View, ref textWidth, ref textHeight);
                var maxSymbolWidth = GetMaxLength(FRWPlan.FRWPlanSettingsData.LegendSymbols);
                maxSymbolWidth = FRWPlan.FRWPlanSettingsData.NewSymbolWidth;
                var offsetY = -legenTextWidth;
                var count = 1;
                // Every row is NewSymbolWidth tall and sits 0.04 lower per row number. With
                // NewSymbolWidth 2 and a title width of 3, the first row's y is -0.5 - 3 - 1 -
                // 0.04 = -4.54 and the second row's is -0.5 - 5 - 1 - 0.08 = -6.58.
                for (int i = 0; i < FRWPlan.FRWPlanSettingsData.LegendSymbols.Count; i++) {
                    if (FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolChecked) {
                        textProperties.Text = FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolDescription;
                        var descriptionWidth = 0.0;
                        var descriptionHeight = 0.0;
                        textProperties.UpdateWorldDimensions(startViewMap.ViewMan.View, ref descriptionWidth, ref descriptionHeight);
                        var textMaxSpace = textHeight + maxSymbolWidth + 0.5;
                        var heightOfBBoxSymbol = FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolObjectList.GetBoundingBox().Height;
                        heightOfBBoxSymbol = FRWPlan.FRWPlanSettingsData.NewSymbolWidth;
                        var infoText = new V2DText(new Vector2(-textMaxSpace / 2.0 + maxSymbolWidth + 0.5, -0.5 + offsetY - heightOfBBoxSymbol / 2 - count * 0.04 + descriptionWidth / 2.0), textProperties.Text,
                            textProperties.Font, descriptionWidth, descriptionHeight, textProperties.TextData.Scaled,
                            0.0, textProperties.Color, 1, textProperties.TextData.HAlign, textProperties.TextData.VAlign,
                            V2DObjectBehaviorFlags.Highlighting | V2DObjectBehaviorFlags.StrongObject, 10);
                        legendList.Add(infoText);
                        // The settings' symbol list is cloned so that scaling and moving it leave
                        // the stored symbol unchanged.
                        var symbolList = (FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolObjectList.Clone() as V2DObjectList);
                        // Scaling to NewSymbolWidth keeps the symbol's proportions. A symbol with
                        // a zero-width bounding box is scaled by its height instead.
                        var symbolBox = symbolList.GetBoundingBox();
                        var scaleFactor = FRWPlan.FRWPlanSettingsData.NewSymbolWidth / (symbolBox.Width > 0 ? symbolBox.Width : symbolBox.Height);

                        var transformMatrix = Cad.CyMath.Matrix4.Scaling(scaleFactor, scaleFactor, 1);
                        symbolList.Transform(transformMatrix);
                        symbolList.Translate(-textMaxSpace / 2.0 + maxSymbolWidth / 2.0, -0.5 + offsetY - heightOfBBoxSymbol / 2 - count * 0.04);
                        legendList.AddRange(symbolList);
                        offsetY -= heightOfBBoxSymbol;
                        count++;
                    }
                }

                // The legend's bounding box becomes a polygon, grown by 0.5 and moved so its
                // centre is the origin.
                _poly = legendList.GetBoundingBox().CreatePolygon();
                _poly.Inflate(0.5);

                _poly.Translate(-_poly.GetCenter());

                // The first offset is the centre, which is now the origin, followed by each
                // corner; ZeichneLegend adds the selected ToggleOffset to the click point.
                toggleOffsets.Clear();
                toggleOffsets.Add(new Vector3(_poly.GetCenter()));
                foreach (Vector2 p in _poly.Points)
                    toggleOffsets.Add(new Vector3(p));
            }
        }

        /// <summary>
        /// The options control and GetPoly come before the cursor, which is constructed with this
        /// tool.
        /// </summary>
        public void Initialize() {
            optionsControl = new LegendOptionsControl(this);
            GetPoly();

            cursor = new Cursors.SymbolLegendCursor(this);

        }

        protected override Result TransferPoint(Vector3 point) {
            base.TransferPoint(point);

            // The base tool handles the point first, then the legend is built and inserted at it.
            ZeichneLegend(point);
            return Result.DEFAULT;
        }

        void ZeichneLegend(Vector3 point) {
            // The views are refreshed before the legend is built.
            UpdateAllViews(ViewUpdateReason.ViewManSwapped);

            // Same layout as GetPoly; the two copies must stay in step, or the inserted legend
            // will not match the Poly outline.
            if (currentViewMap is ViewMap2D && currentViewMap.ViewMan is FEPViewManTopView && FRWPlan.FRWPlanSettingsData.LegendSymbols.Count > 0) {
                var legendList = new V2DObjectList();
                var titleProperties = FRWPlan.FRWPlanSettingsData.LegendTitleTextProperties;
                titleProperties.Text = FRWPlan.FRWPlanSettingsData.LegendName;
                titleProperties.CreateFontObject();
                var legenTextWidth = 0.0;
                var legenTextHeight = 0.0;
                titleProperties.UpdateWorldDimensions(startViewMap.ViewMan.View, ref legenTextWidth, ref legenTextHeight);
                var legendText = new V2DText(new Vector2(-legenTextHeight / 2.0, 0), titleProperties.Text, titleProperties.Font, legenTextWidth, legenTextHeight, titleProperties.TextData.Scaled,
                    0.0, titleProperties.Color, 1, titleProperties.TextData.HAlign, titleProperties.TextData.VAlign,
                    V2DObjectBehaviorFlags.Highlighting | V2DObjectBehaviorFlags.StrongObject, 10);
                legendList.Add(legendText);

                var textProperties = FRWPlan.FRWPlanSettingsData.LegendLineTextProperties;
                textProperties.Text = GetLongestSymbolDescription();
                textProperties.CreateFontObject();
                var textWidth = 0.0;
                var textHeight = 0.0;
                textProperties.UpdateWorldDimensions(startViewMap.ViewMan.View, ref textWidth, ref textHeight);
                var maxSymbolWidth = GetMaxLength(FRWPlan.FRWPlanSettingsData.LegendSymbols);
                maxSymbolWidth = FRWPlan.FRWPlanSettingsData.NewSymbolWidth;
                var offsetY = -legenTextWidth;
                var count = 1;
                for (int i = 0; i < FRWPlan.FRWPlanSettingsData.LegendSymbols.Count; i++) {
                    if (FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolChecked) {
                        textProperties.Text = FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolDescription;
                        var descriptionWidth = 0.0;
                        var descriptionHeight = 0.0;
                        textProperties.UpdateWorldDimensions(startViewMap.ViewMan.View, ref descriptionWidth, ref descriptionHeight);
                        var textMaxSpace = textHeight + maxSymbolWidth + 0.5;
                        var heightOfBBoxSymbol = FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolObjectList.GetBoundingBox().Height;
                        heightOfBBoxSymbol = FRWPlan.FRWPlanSettingsData.NewSymbolWidth;
                        var infoText = new V2DText(new Vector2(-textMaxSpace / 2.0 + maxSymbolWidth + 0.5, -0.5 + offsetY - heightOfBBoxSymbol / 2 - count * 0.04 + descriptionWidth / 2.0), textProperties.Text,
                            textProperties.Font, descriptionWidth, descriptionHeight, textProperties.TextData.Scaled,
                            0.0, textProperties.Color, 1, textProperties.TextData.HAlign, textProperties.TextData.VAlign,
                            V2DObjectBehaviorFlags.Highlighting | V2DObjectBehaviorFlags.StrongObject, 10);
                        legendList.Add(infoText);
                        var symbolList = (FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolObjectList.Clone() as V2DObjectList);
                        var symbolBox = symbolList.GetBoundingBox();
                        // Example: a symbol box 4 wide and 2 high with NewSymbolWidth 2 gives a
                        // factor of 0.5, so the symbol becomes 2 by 1.
                        var scaleFactor = FRWPlan.FRWPlanSettingsData.NewSymbolWidth / (symbolBox.Width > 0 ? symbolBox.Width : symbolBox.Height);

                        var transformMatrix = Cad.CyMath.Matrix4.Scaling(scaleFactor, scaleFactor, 1);
                        symbolList.Transform(transformMatrix);
                        symbolList.Translate(-textMaxSpace / 2.0 + maxSymbolWidth / 2.0, -0.5 + offsetY - heightOfBBoxSymbol / 2 - count * 0.04);
                        legendList.AddRange(symbolList);
                        offsetY -= heightOfBBoxSymbol;
                        count++;
                    }
                }
                // The frame is the bounding box grown by 0.5, drawn with the settings' frame line
                // properties.
                var poly = legendList.GetBoundingBox().CreatePolygon();
                poly.Inflate(0.5);
                legendList.Add(new V2DPolygon(poly, CyCore.Hatchures.HatchFillProperties.Empty, new LineProperties(FRWPlan.FRWPlanSettingsData.FrameLineProperties),
                    V2DObjectBehaviorFlags.Strong | V2DObjectBehaviorFlags.StrongObject | V2DObjectBehaviorFlags.Highlighting));

                // Centring the whole list on the origin lets the move below place the legend's
                // centre at the click point plus ToggleOffset.
                legendList.Translate(-legendList.GetBoundingBox().GetCenter());

                var legend = new BaseFEPSymbol(document, legendList, "Dummy.cs");
                legend.Transformation.MoveTo(point + ToggleOffset);

                // Opening and closing an entry around the insert turns the legend into a single
                // undo step named with the legend string.
                document.DocUndoManager.OpenEntry(UndoManager.UndoType.UndoRedo, Strings.strLegend);
                document.Insert(legend, startViewMap.ActiveFoil, Document.UndoMode.WithErrorNotification);
                document.DocUndoManager.CloseEntry();
            }


        }
        /// <summary>
        /// Width of the widest checked symbol's bounding box; when no symbol is checked it returns
        /// double.MinValue.
        /// </summary>
        private static double GetMaxLength(List<LegendSymbol> list) {
            var retval = double.MinValue;
            foreach (var listObj in list.Where(x => x.SymbolChecked)) {
                var width = listObj.SymbolObjectList.GetBoundingBox().Width;
                if (width > retval)
                    retval = width;
            }
            return retval;
        }

        /// <summary>
        /// On equal lengths the first checked description found is kept; with none checked the
        /// result is empty.
        /// </summary>
        private static string GetLongestSymbolDescription() {
            var str = string.Empty;

            foreach (var listObj in FRWPlan.FRWPlanSettingsData.LegendSymbols.Where(x => x.SymbolChecked)) {
                if (listObj.SymbolDescription.Length > str.Length)
                    str = listObj.SymbolDescription;
            }
            return str;
        }


        /// <summary>
        /// When the mouse enters an FEP 2-D view whose form lacks focus, focus is moved to it
        /// before the base handling runs.
        /// </summary>
        public override Result OnMouseEnter(object sender, EventArgs e, IViewMapGeo viewMap) {
            if (viewMap is FEPViewMap2D && !viewMap.ViewForm.Focused)
                viewMap.ViewForm.Focus();
            return base.OnMouseEnter(sender, e, viewMap);
        }

    }
}

/*
 * Property page that edits an arrow's width and fill and shows a live preview of its angled shape.
 * The constructor wires the change events of the fill and line preview controls to handlers that
 * notify the dialog and repaint the preview panel. OnInitDialogPage hands the data object's line
 * and fill properties to those controls. UpdateDialogData moves the width between the numeric
 * editor and the data object in either direction, and on write-back it also copies the fill. The
 * painter reads only the preview controls' current properties, so it shows edits that are not yet
 * written back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Hatchures;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Resources;

namespace Cad.PlugIns.FRWPlan.Base
{
    /// <summary>
    /// Page for FRWPlan arrows.
    /// </summary>
    public class FEPArrowPropertyPage : CyUserDialogPage
    {
        private GroupBox grpFillProps;
        private Panel previewPanel;
        private FillPropertiesPreview prvFillProperties;
        private LinePropertiesPreview prvLineProperties;
        private Label lblFilling;
        private Label lblBorder;
        private GroupBox grpDimensions;
        private NumericEditor numWidth;
        private Label lblWidth;
        private readonly Container components = null;

        public FEPArrowPropertyPage()
        {
            InitializeComponent();
            // The handlers can only be attached after InitializeComponent, because the preview
            // controls are created there.
            prvFillProperties.PropertiesChanged += OnFillingChanged;
            prvLineProperties.PropertiesChanged += OnBorderChanged;
        }

        /// <summary>
        /// Releases the unmanaged resources used and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose ();
            }

            base.Dispose (disposing);
        }

        /// <summary>
        /// Initializes the dialog page with the line and fill properties of the data object.
        /// </summary>
        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            FEPArrowProperties props = Data as FEPArrowProperties;
            if (props != null)
            {
                // These are set before base.OnInitDialogPage, so the preview controls already
                // carry the data object's styles when the base initialization runs.
                prvLineProperties.LineProperties = props.LineProps;
                prvFillProperties.FillProperties = props.FillProps;
            }
			
            base.OnInitDialogPage (sender, e);
        }

        /// <summary>
        /// Updates the dialog page's appearance with values from the data object or the data object with the values from the dialog page.
        /// </summary>
        /// <param name="updateDialogData">true update the data object with values from the dialog page, false to update the dialog page's appearance.</param>
        /// <returns>The result of the dialog update.</returns>
        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            //Avoid multiple calls
            if (this.updatingDialogData)
            {
                // A call that arrives while an update is in progress returns None and changes
                // nothing. The flag is set below and cleared before the method returns.
                return UpdateDialogDataResult.None;
            }

            FEPArrowProperties props = Data as FEPArrowProperties;
            if (props == null)
            {
                return UpdateDialogDataResult.InvalidObject;
            }

            this.updatingDialogData = true;
            UpdateDialogDataResult result = UpdateDialogDataResult.None;
            if (!updateDialogData)
            {
                // In the reading direction only the width goes into the editor, because fill and
                // border already sit in the preview controls from OnInitDialogPage.
                this.numWidth.Value = props.Width;

                result = UpdateDialogDataResult.Updated;
            }
            else
            {
                // In the writing direction the width and the fill are copied back, and
                // ModifiedAndUpdated tells the caller that the data object changed.
                props.Width = this.numWidth.Value;
                
                this.prvFillProperties.FillProperties.CopyValuesTo (props.FillProps);

                result = UpdateDialogDataResult.ModifiedAndUpdated;
            }

            this.updatingDialogData = false;
            return result;
        }

        private void OnFillingChanged(object sender, PropertiesPreviewEventArgs e)
        {
            // A fill edit counts as a non-visual parameter change, and the preview panel is
            // repainted so it shows the new fill.
            this.OnNonVisualParamChanged (sender, e);
            previewPanel.Invalidate ();
        }

        private void OnBorderChanged(object sender, PropertiesPreviewEventArgs e)
        {
            this.OnNonVisualParamChanged (sender, e);
            previewPanel.Invalidate ();
        }

        private void OnPreviewPanelPaint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn unless the page is bound to an FEPArrowProperties object.
            if (!(Data is FEPArrowProperties))
            {
                return;
            }

            Graphics g = e.Graphics;
            RectangleF clipBounds = g.VisibleClipBounds;

            Brush fillBrush = prvFillProperties.FillProperties.CreateBrush ();
            if (fillBrush != null)
            {
                if (prvFillProperties.FillProperties.IsTransformableBrush (fillBrush))
                {
                    // The brush is fitted to the area the fill polygon covers, which is the panel
                    // inset by 11 pixels on each side. For example, a 100×80 panel gives a 78×58
                    // rectangle at (11,11).
                    Rectangle brushBounds = new Rectangle ((int) clipBounds.Left + 11, (int) clipBounds.Top + 11,
                                                           (int) clipBounds.Width - 22, (int) clipBounds.Height - 22);
                    prvFillProperties.FillProperties.TransformBrush (fillBrush, brushBounds, Cad.CyCore.Application.ActiveViewMap as ViewMap2D, new Point ());
                }
                using (fillBrush)
                {
                    int x = (int) clipBounds.Left, y = (int) clipBounds.Top, height = (int) clipBounds.Height, width = (int) clipBounds.Width;
                    // The fill outline is the panel rectangle minus its lower-right quarter, inset
                    // one pixel further than the border so the border drawn afterwards surrounds
                    // it. For a 100×80 panel at the origin the points are (11,11), (11,69),
                    // (49,69), (49,39), (89,39) and (89,11).
                    Point[] points = new Point[]
                        {
                            new Point (x + 11, y + 11),
                            new Point (x + 11, y + height - 11),
                            new Point (x + width / 2 - 1, y + height - 11),
                            new Point (x + width / 2 - 1, y + height / 2 - 1),
                            new Point (x + width - 11, y + height / 2 - 1),
                            new Point (x + width - 11, y + 11)
                        };

                    g.FillPolygon (fillBrush, points);
                }
            }

            // The border is drawn after the fill so it lies on top. A null pen skips only the
            // border, and the fill already painted stays.
            Pen borderPen = prvLineProperties.LineProperties.CreatePen (g);
            if (borderPen == null)
            {
                return;
            }
            using (borderPen)
            {
                int x = (int) clipBounds.Left, y = (int) clipBounds.Top, height = (int) clipBounds.Height, width = (int) clipBounds.Width;
                // This is the same angled shape inset by 10 pixels. For a 100×80 panel it gives
                // (10,10), (10,70), (50,70), (50,40), (90,40) and (90,10).
                Point[] points = new Point[]
                        {
                            new Point (x + 10, y + 10),
                            new Point (x + 10, y + height - 10),
                            new Point (x + width / 2, y + height - 10),
                            new Point (x + width / 2, y + height / 2),
                            new Point (x + width - 10, y + height / 2),
                            new Point (x + width - 10, y + 10)
                        };

                g.DrawPolygon (borderPen, points);
            }
        }

        /// <summary>
        /// Builds the controls, taking their layout and texts from the page's resources. The width
        /// editor accepts lengths from 0.001 to 10000.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FEPArrowPropertyPage));
            this.grpFillProps = new System.Windows.Forms.GroupBox();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.prvFillProperties = new Cad.CyCore.Graphics2D.FillPropertiesPreview();
            this.prvLineProperties = new Cad.CyGUI.Drawing.LinePropertiesPreview();
            this.lblFilling = new System.Windows.Forms.Label();
            this.lblBorder = new System.Windows.Forms.Label();
            this.grpDimensions = new System.Windows.Forms.GroupBox();
            this.numWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.lblWidth = new System.Windows.Forms.Label();
            this.grpFillProps.SuspendLayout();
            this.grpDimensions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            //
            // grpFillProps
            //
            this.grpFillProps.Controls.Add(this.previewPanel);
            this.grpFillProps.Controls.Add(this.prvFillProperties);
            this.grpFillProps.Controls.Add(this.prvLineProperties);
            this.grpFillProps.Controls.Add(this.lblFilling);
            this.grpFillProps.Controls.Add(this.lblBorder);
            resources.ApplyResources(this.grpFillProps, "grpFillProps");
            this.grpFillProps.Name = "grpFillProps";
            this.grpFillProps.TabStop = false;
            //
            // previewPanel
            //
            this.previewPanel.BackColor = System.Drawing.Color.White;
            this.previewPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.previewPanel, "previewPanel");
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPreviewPanelPaint);
            //
            // prvFillProperties
            //
            this.prvFillProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prvFillProperties.FillProperties = null;
            resources.ApplyResources(this.prvFillProperties, "prvFillProperties");
            this.prvFillProperties.Name = "prvFillProperties";
            //
            // prvLineProperties
            //
            this.prvLineProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.prvLineProperties, "prvLineProperties");
            this.prvLineProperties.Name = "prvLineProperties";
            //
            // lblFilling
            //
            resources.ApplyResources(this.lblFilling, "lblFilling");
            this.lblFilling.Name = "lblFilling";
            //
            // lblBorder
            //
            resources.ApplyResources(this.lblBorder, "lblBorder");
            this.lblBorder.Name = "lblBorder";
            //
            // grpDimensions
            //
            this.grpDimensions.Controls.Add(this.numWidth);
            this.grpDimensions.Controls.Add(this.lblWidth);
            resources.ApplyResources(this.grpDimensions, "grpDimensions");
            this.grpDimensions.Name = "grpDimensions";
            this.grpDimensions.TabStop = false;
            //
            // numWidth
            //
            this.numWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numWidth, "numWidth");
            this.numWidth.MaxValue = 10000D;
            this.numWidth.MinValue = 0.001D;
            this.numWidth.Name = "numWidth";
            this.numWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            //
            // lblWidth
            //
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            //
            // FEPArrowPropertyPage
            //
            this.Controls.Add(this.grpDimensions);
            this.Controls.Add(this.grpFillProps);
            this.Name = "FEPArrowPropertyPage";
            resources.ApplyResources(this, "$this");
            this.grpFillProps.ResumeLayout(false);
            this.grpFillProps.PerformLayout();
            this.grpDimensions.ResumeLayout(false);
            this.grpDimensions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    } // End of class FEPArrowPropertyPage
} // End of namespace Cad.PlugIns.FRWPlan.Base

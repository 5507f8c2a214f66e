/*
 * Lets the user edit the shared default appearance of arrow and location elements. The constructor
 * looks up the application's base properties for FEPArrow and FEPLocation, or builds fresh
 * defaults, and loads them into two fill previews, a line preview and two numeric editors. The
 * white preview panel repaints whenever the arrow fill or line preview reports a change, drawing a
 * sample step shape with the current brush and pen. Each numeric editor, on every value change,
 * looks the properties up again and writes its value straight into them. The location size is
 * edited as a radius but stored as a width.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyGUI.Base;
using Cad.PlugIns.FRWPlan.Base;

namespace Cad.PlugIns.FRWPlan.Dialogs
{
    /// <summary>
    /// Dialog for Fill Properties
    /// </summary>
    public class DrawingElementPropertiesDialog : CyDialog
    {
        private IContainer components = null;
        private GroupBox grbFillProperties;
        private Panel pnlPreview;

        /// <summary>
        /// Shows and edits the arrow fill; its changes trigger a repaint of the preview panel
        /// through UpdateFillStyle.
        /// </summary>
        private Cad.CyCore.Graphics2D.FillPropertiesPreview prvArrowFillProperties;
        /// <summary>
        /// Shows and edits the arrow border line; its changes trigger a repaint through
        /// UpdateLineStyle.
        /// </summary>
        private LinePropertiesPreview prvArrowLineProperties;
        private Label lblArrowFilling;
        private Label lblBorder;
        private Label lblArrowWidth;
        private Cad.CyGUI.Controls.NumericEditor numArrowWidth;

        private Label lblLocationRadius;
        /// <summary>
        /// Edits the location size as a radius, half of the stored location width.
        /// </summary>
        private Cad.CyGUI.Controls.NumericEditor numLocationRadius;

        private GroupBox grpLocationProps;

        Label label1;
        private Cad.CyCore.Graphics2D.FillPropertiesPreview prvLocationFillProperties;



        public DrawingElementPropertiesDialog()
        {
            InitializeComponent();

            // Falls back to a new default FEPArrowProperties when the base properties list yields
            // no object of that type.
            FEPArrowProperties arrowProperties =
                CyCore.Application.BaseProps.FindBasePropertiesList(typeof(FEPArrow), 0).GetTypedObject(typeof(FEPArrowProperties)) as FEPArrowProperties ?? new FEPArrowProperties(typeof(FEPArrow), 0);
            this.prvArrowFillProperties.FillProperties = arrowProperties.FillProps;
            this.prvArrowLineProperties.LineProperties = arrowProperties.LineProps;
            this.numArrowWidth.Value = arrowProperties.Width;

            FEPLocationProperties locationProperties =
                CyCore.Application.BaseProps.FindBasePropertiesList(typeof(FEPLocation), 0).GetTypedObject(typeof(FEPLocationProperties)) as FEPLocationProperties ?? new FEPLocationProperties(typeof(FEPLocation), 0);
            // Stored width is a diameter, so the editor shows half of it: a width of 0.5 appears
            // as a radius of 0.25.
            this.numLocationRadius.Value = locationProperties.Width / 2.0;
            this.prvLocationFillProperties.FillProperties = locationProperties.FillProps;
        }


        #region eventhandler for FillStyles and LineStyles

        private void pnlPreview_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;

            RectangleF visibleClipBounds = graphics.VisibleClipBounds;

            // A null brush skips the fill entirely, but the outline below is still drawn.
            using (Brush brush = prvArrowFillProperties.FillProperties.CreateBrush())
            {
                if (brush != null)
                {
                    // Brushes that can be transformed are mapped onto the clip area inset by 11
                    // pixels on every side, the same box the fill polygon spans.
                    if (this.prvArrowFillProperties.FillProperties.IsTransformableBrush(brush))
                    {
                        Rectangle fillBounds = new Rectangle((int)visibleClipBounds.Left + 11, (int)visibleClipBounds.Top + 11, (int)visibleClipBounds.Width - 22, (int)visibleClipBounds.Height - 22);
                        prvArrowFillProperties.FillProperties.TransformBrush(brush, fillBounds, Cad.CyCore.Application.ActiveViewMap as ViewMap2D, new Point());
                    }

                    int fillLeft = (int)visibleClipBounds.Left;
                    int fillTop = (int)visibleClipBounds.Top;
                    int fillHeight = (int)visibleClipBounds.Height;
                    int fillWidth = (int)visibleClipBounds.Width;


                    // Traces a stepped shape, full height on the left half and half height on the
                    // right half, inset 11 pixels. For a 100 by 60 clip at the origin the points
                    // are (11,11), (11,49), (49,49), (49,29), (89,29) and (89,11).
                    Point[] fillPoints = new Point[6];
                    fillPoints[0] = new Point(fillLeft + 11, fillTop + 11);
                    fillPoints[1] = new Point(fillLeft + 11, fillTop + fillHeight - 11);
                    fillPoints[2] = new Point(fillLeft + fillWidth / 2 - 1, fillTop + fillHeight - 11);
                    fillPoints[3] = new Point(fillLeft + fillWidth / 2 - 1, fillTop + fillHeight / 2 - 1);
                    fillPoints[4] = new Point(fillLeft + fillWidth - 11, fillTop + fillHeight / 2 - 1);
                    fillPoints[5] = new Point(fillLeft + fillWidth - 11, fillTop + 11);

                    graphics.FillPolygon(brush, fillPoints);
                }
            }

            using (Pen pen = this.prvArrowLineProperties.LineProperties.CreatePen(graphics))
            {
                if (pen != null)
                {
                    int fillLeft = (int)visibleClipBounds.Left;
                    int fillTop = (int)visibleClipBounds.Top;
                    int fillHeight = (int)visibleClipBounds.Height;
                    int fillWidth = (int)visibleClipBounds.Width;


                    // Same shape as the fill, but inset by 10 instead of 11 and without the minus
                    // one, so the outline sits one pixel outside the filled area.
                    Point[] fillPoints = new Point[6];
                    fillPoints[0] = new Point(fillLeft + 10, fillTop + 10);
                    fillPoints[1] = new Point(fillLeft + 10, fillTop + fillHeight - 10);
                    fillPoints[2] = new Point(fillLeft + fillWidth / 2, fillTop + fillHeight - 10);
                    fillPoints[3] = new Point(fillLeft + fillWidth / 2, fillTop + fillHeight / 2);
                    fillPoints[4] = new Point(fillLeft + fillWidth - 10, fillTop + fillHeight / 2);
                    fillPoints[5] = new Point(fillLeft + fillWidth - 10, fillTop + 10);

                    graphics.DrawPolygon(pen, fillPoints);
                }
            }

        }

        /// <summary>
        /// Invalidating the panel makes pnlPreview_Paint redraw with the updated fill.
        /// </summary>
        private void UpdateFillStyle(object sender, Cad.CyGUI.Drawing.PropertiesPreviewEventArgs e)
        {
            pnlPreview.Invalidate();
        }

        private void UpdateLineStyle(object sender, Cad.CyGUI.Drawing.PropertiesPreviewEventArgs e)
        {
            pnlPreview.Invalidate();
        }

        #endregion

        #region eventhandler for the numeric editor

        /// <summary>
        /// Fires on each change while editing, so the arrow width in the base properties follows
        /// the editor value immediately, not only when the dialog closes.
        /// </summary>
        private void numArrowWidth_ValueChanging(object sender, EventArgs e)
        {
            FEPArrowProperties arrowProperties =
                CyCore.Application.BaseProps.FindBasePropertiesList(typeof(FEPArrow), 0).GetTypedObject(typeof(FEPArrowProperties)) as FEPArrowProperties ?? new FEPArrowProperties(typeof(FEPArrow), 0);
            arrowProperties.Width = this.numArrowWidth.Value;
        }

        private void numLocationRadius_ValueChanging(object sender, EventArgs e)
        {
            FEPLocationProperties locationProperties =
                CyCore.Application.BaseProps.FindBasePropertiesList(typeof(FEPLocation), 0).GetTypedObject(typeof(FEPLocationProperties)) as FEPLocationProperties ?? new FEPLocationProperties(typeof(FEPLocation), 0);
            // Converts the radius back to the stored diameter: a radius of 0.25 stores a width of
            // 0.5.
            locationProperties.Width = this.numLocationRadius.Value * 2.0;
        }

        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the two group boxes and hooks the editor, preview and paint handlers that keep
        /// the preview and the properties in step.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawingElementPropertiesDialog));
            this.grbFillProperties = new System.Windows.Forms.GroupBox();
            this.lblArrowWidth = new System.Windows.Forms.Label();
            this.numArrowWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.pnlPreview = new System.Windows.Forms.Panel();
            this.prvArrowFillProperties = new Cad.CyCore.Graphics2D.FillPropertiesPreview();
            this.prvArrowLineProperties = new Cad.CyGUI.Drawing.LinePropertiesPreview();
            this.lblArrowFilling = new System.Windows.Forms.Label();
            this.lblBorder = new System.Windows.Forms.Label();
            this.lblLocationRadius = new System.Windows.Forms.Label();
            this.numLocationRadius = new Cad.CyGUI.Controls.NumericEditor();
            this.grpLocationProps = new System.Windows.Forms.GroupBox();
            this.prvLocationFillProperties = new Cad.CyCore.Graphics2D.FillPropertiesPreview();
            this.label1 = new System.Windows.Forms.Label();
            this.grbFillProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numArrowWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLocationRadius)).BeginInit();
            this.grpLocationProps.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbFillProperties
            // 
            this.grbFillProperties.Controls.Add(this.lblArrowWidth);
            this.grbFillProperties.Controls.Add(this.numArrowWidth);
            this.grbFillProperties.Controls.Add(this.pnlPreview);
            this.grbFillProperties.Controls.Add(this.prvArrowFillProperties);
            this.grbFillProperties.Controls.Add(this.prvArrowLineProperties);
            this.grbFillProperties.Controls.Add(this.lblArrowFilling);
            this.grbFillProperties.Controls.Add(this.lblBorder);
            resources.ApplyResources(this.grbFillProperties, "grpFillProps");
            this.grbFillProperties.Name = "grpFillProps";
            this.grbFillProperties.TabStop = false;
            // 
            // lblArrowWidth
            // 
            resources.ApplyResources(this.lblArrowWidth, "lblArrowWidth");
            this.lblArrowWidth.Name = "lblArrowWidth";
            // 
            // numArrowWidth
            // 
            this.numArrowWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numArrowWidth, "numArrowWidth");
            this.numArrowWidth.Name = "numArrowWidth";
            this.numArrowWidth.ShowNumericDropDown = false;
            this.numArrowWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Distance;
            this.numArrowWidth.ValueChanging += new System.EventHandler(this.numArrowWidth_ValueChanging);
            // 
            // pnlPreview
            // 
            this.pnlPreview.BackColor = System.Drawing.Color.White;
            this.pnlPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pnlPreview, "previewPanel");
            this.pnlPreview.Name = "previewPanel";
            this.pnlPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPreview_Paint);
            // 
            // prvArrowFillProperties
            // 
            this.prvArrowFillProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prvArrowFillProperties.FillProperties = null;
            resources.ApplyResources(this.prvArrowFillProperties, "prvArrowFillProperties");
            this.prvArrowFillProperties.Name = "prvArrowFillProperties";
            this.prvArrowFillProperties.PropertiesChanged += new Cad.CyGUI.Drawing.PropertiesChangedEventHandler(this.UpdateFillStyle);
            // 
            // prvArrowLineProperties
            // 
            this.prvArrowLineProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.prvArrowLineProperties, "prvArrowLineProperties");
            this.prvArrowLineProperties.Name = "prvArrowLineProperties";
            this.prvArrowLineProperties.PropertiesChanged += new Cad.CyGUI.Drawing.PropertiesChangedEventHandler(this.UpdateLineStyle);
            // 
            // lblArrowFilling
            // 
            resources.ApplyResources(this.lblArrowFilling, "lblLocationFilling");
            this.lblArrowFilling.Name = "lblLocationFilling";
            // 
            // lblBorder
            // 
            resources.ApplyResources(this.lblBorder, "lblBorder");
            this.lblBorder.Name = "lblBorder";
            // 
            // lblLocationRadius
            // 
            resources.ApplyResources(this.lblLocationRadius, "lblLocationRadius");
            this.lblLocationRadius.Name = "lblLocationRadius";
            // 
            // numLocationRadius
            // 
            this.numLocationRadius.BackColor = System.Drawing.Color.Transparent;
            this.numLocationRadius.DecimalPlaces = 2;
            resources.ApplyResources(this.numLocationRadius, "numLocationRadius");
            this.numLocationRadius.Name = "numLocationRadius";
            this.numLocationRadius.ValueType = Cad.CyGUI.Controls.NumericValueType.Distance;
            this.numLocationRadius.ValueChanging += new System.EventHandler(this.numLocationRadius_ValueChanging);
            // 
            // grpLocationProps
            // 
            this.grpLocationProps.Controls.Add(this.prvLocationFillProperties);
            this.grpLocationProps.Controls.Add(this.label1);
            this.grpLocationProps.Controls.Add(this.numLocationRadius);
            this.grpLocationProps.Controls.Add(this.lblLocationRadius);
            resources.ApplyResources(this.grpLocationProps, "grpLocationProps");
            this.grpLocationProps.Name = "grpLocationProps";
            this.grpLocationProps.TabStop = false;
            // 
            // prvLocationFillProperties
            // 
            this.prvLocationFillProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prvLocationFillProperties.FillProperties = null;
            resources.ApplyResources(this.prvLocationFillProperties, "prvLocationFillProperties");
            this.prvLocationFillProperties.Name = "prvLocationFillProperties";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // DrawingElementProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpLocationProps);
            this.Controls.Add(this.grbFillProperties);
            this.Name = "DrawingElementProperties";
            this.Controls.SetChildIndex(this.grbFillProperties, 0);
            this.Controls.SetChildIndex(this.grpLocationProps, 0);
            this.grbFillProperties.ResumeLayout(false);
            this.grbFillProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numArrowWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLocationRadius)).EndInit();
            this.grpLocationProps.ResumeLayout(false);
            this.grpLocationProps.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Edits the application-wide default arrow and location properties held in
 * CyCore.Application.BaseProps, and creates fresh property objects whenever a lookup finds none.
 * The arrow fill and line objects go to preview controls. Their change events invalidate a white
 * panel, which repaints a six-corner sample shape from them. The two numeric editors show arrow
 * width and location radius. Each editor's ValueChanging handler repeats the BaseProps lookup and
 * assigns the edited value to the object it gets back.
 */
using System.ComponentModel;
using System.Drawing;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Controls;
using Brivelin.CyGUI.Drawing;
using Brivelin.PlugIns.FRWPlan.Base;
using System;
using System.Windows.Forms;

namespace Brivelin.PlugIns.FRWPlan.Dialogs
{
    public class DrawingElementPropertiesDialog : CyDialog
    {
        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because it creates the previews and editors that the
        /// following lines fill. It leaves both fill previews' FillProperties null until these
        /// assignments.
        /// </summary>
        public DrawingElementPropertiesDialog()
        {
            InitializeComponent();

            var arrowProps = CyCore.Application.BaseProps.FindBasePropertiesList(typeof (FEPArrow), 0).
                                 GetTypedObject(typeof (FEPArrowProperties)) as FEPArrowProperties ??
                             new FEPArrowProperties(typeof (FEPArrow), 0);
            prvArrowFillProperties.FillProperties = arrowProps.FillProps;
            prvArrowLineProperties.LineProperties = arrowProps.LineProps;
            numArrowWidth.Value = arrowProps.Width;

            var locationProps = CyCore.Application.BaseProps.FindBasePropertiesList(typeof(FEPLocation), 0).GetTypedObject(typeof(FEPLocationProperties)) as FEPLocationProperties ?? new FEPLocationProperties(typeof(FEPLocation), 0);
            // The radius is shown as half the stored Width: a Width of 0.5 shows 0.25.
            // numLocationRadius_ValueChanging applies the inverse.
            numLocationRadius.Value = locationProps.Width/2;
            prvLocationFillProperties.FillProperties = locationProps.FillProps;
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Creates the controls and subscribes five handlers: both ValueChanging events, the
        /// panel's Paint event and the two arrow previews' PropertiesChanged events.
        /// prvLocationFillProperties gets no change handler here.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(DrawingElementPropertiesDialog));
            this.grpFillProps = new GroupBox();
            this.lblArrowWidth = new Label();
            this.numArrowWidth = new NumericEditor();
            this.previewPanel = new Panel();
            this.prvArrowFillProperties = new FillPropertiesPreview();
            this.prvArrowLineProperties = new LinePropertiesPreview();
            this.lblLocationFilling = new Label();
            this.lblBorder = new Label();
            this.lblLocationRadius = new Label();
            this.numLocationRadius = new NumericEditor();
            this.grpLocationProps = new GroupBox();
            this.prvLocationFillProperties = new FillPropertiesPreview();
            this.label1 = new System.Windows.Forms.Label();
            this.grpFillProps.SuspendLayout();
            ((ISupportInitialize)(this.numArrowWidth)).BeginInit();
            ((ISupportInitialize)(this.numLocationRadius)).BeginInit();
            this.grpLocationProps.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFillProps
            // 
            this.grpFillProps.Controls.Add(this.lblArrowWidth);
            this.grpFillProps.Controls.Add(this.numArrowWidth);
            this.grpFillProps.Controls.Add(this.previewPanel);
            this.grpFillProps.Controls.Add(this.prvArrowFillProperties);
            this.grpFillProps.Controls.Add(this.prvArrowLineProperties);
            this.grpFillProps.Controls.Add(this.lblLocationFilling);
            this.grpFillProps.Controls.Add(this.lblBorder);
            resources.ApplyResources(this.grpFillProps, "grpFillProps");
            this.grpFillProps.Name = "grpFillProps";
            this.grpFillProps.TabStop = false;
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
            this.numArrowWidth.ValueType = NumericValueType.Length;
            this.numArrowWidth.ValueChanging += numArrowWidth_ValueChanging;
            // 
            // previewPanel
            // 
            this.previewPanel.BackColor = Color.White;
            this.previewPanel.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.previewPanel, "previewPanel");
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.Paint += PreviewPanelPaint;
            // 
            // prvArrowFillProperties
            // 
            this.prvArrowFillProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prvArrowFillProperties.FillProperties = null;
            resources.ApplyResources(this.prvArrowFillProperties, "prvArrowFillProperties");
            this.prvArrowFillProperties.Name = "prvArrowFillProperties";
            this.prvArrowFillProperties.PropertiesChanged += ArrowFillPropertiesChanged;
            // 
            // prvArrowLineProperties
            // 
            this.prvArrowLineProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.prvArrowLineProperties, "prvArrowLineProperties");
            this.prvArrowLineProperties.Name = "prvArrowLineProperties";
            this.prvArrowLineProperties.PropertiesChanged += ArrowLinePropertiesChanged;
            // 
            // lblLocationFilling
            // 
            resources.ApplyResources(this.lblLocationFilling, "lblLocationFilling");
            this.lblLocationFilling.Name = "lblLocationFilling";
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
            this.numLocationRadius.ValueType = NumericValueType.Length;
            this.numLocationRadius.ValueChanging += numLocationRadius_ValueChanging;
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
            this.Controls.Add(this.grpFillProps);
            this.Name = "DrawingElementProperties";
            this.Controls.SetChildIndex(this.grpFillProps, 0);
            this.Controls.SetChildIndex(this.grpLocationProps, 0);
            this.grpFillProps.ResumeLayout(false);
            this.grpFillProps.PerformLayout();
            ((ISupportInitialize)(this.numArrowWidth)).EndInit();
            ((ISupportInitialize)(this.numLocationRadius)).EndInit();
            this.grpLocationProps.ResumeLayout(false);
            this.grpLocationProps.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Protected members
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Draws the fill first, inset 11 pixels, then the outline, inset 10 pixels, so the stroke
        /// sits one pixel outside the filled area. Both previews' properties are dereferenced
        /// without null checks, so this relies on the constructor having assigned them before the
        /// first paint.
        /// </summary>
        private void PreviewPanelPaint(object sender, PaintEventArgs e)
        {
            var g = e.Graphics;
            var rect = g.VisibleClipBounds;
            var parallelogramFillBrush = prvArrowFillProperties.FillProperties.CreateBrush();
            if (parallelogramFillBrush != null)
            {
                if(prvArrowFillProperties.FillProperties.IsTransformableBrush(parallelogramFillBrush))
                {
                    // A transformable brush is fitted to the clip rectangle shrunk by 11 pixels on
                    // each side, which is the bounding box of the fill polygon. The active view
                    // map is passed as ViewMap2D, which is null when it is another kind.
                    var rectForFillProperties = new Rectangle((int)rect.Left + 11, (int)rect.Top + 11, (int)rect.Width - 22, (int)rect.Height - 22);
                    prvArrowFillProperties.FillProperties.TransformBrush(parallelogramFillBrush, rectForFillProperties, CyCore.Application.ActiveViewMap as ViewMap2D, new Point());
                }
                using (parallelogramFillBrush)
                {
                    var left = (int)rect.Left;
                    var top = (int)rect.Top;
                    var height = (int)rect.Height;
                    var width = (int)rect.Width;
                    // For a 200 by 100 clip at the origin the fill corners are (11,11), (11,89),
                    // (99,89), (99,49), (189,49) and (189,11). That is a full-width top band
                    // joined to a left half that runs down to the bottom.
                    var fillPoints = new[] { new Point(left + 11, top + 11), new Point(left + 11, top + height - 11), new Point(left + (width / 2) - 1, top + height - 11), new Point(left + (width / 2) - 1, top + (height / 2) - 1), new Point(left + width - 11, top + (height / 2) - 1), new Point(left + width - 11, top + 11) };
                    g.FillPolygon(parallelogramFillBrush, fillPoints);
                }
            }
            // A null pen skips drawing, and the using statement accepts the null resource without
            // calling Dispose.
            using (var pen = prvArrowLineProperties.LineProperties.CreatePen(g))
            {
                if (pen != null)
                {
                    var left = (int) rect.Left;
                    var top = (int) rect.Top;
                    var height = (int) rect.Height;
                    var width = (int) rect.Width;
                    // In the same 200 by 100 case the outline runs (10,10), (10,90), (100,90),
                    // (100,50), (190,50), (190,10).
                    var parallelogramPoints = new[]
                                                  {
                                                      new Point(left + 10, top + 10),
                                                      new Point(left + 10, top + height - 10),
                                                      new Point(left + width/2, top + height - 10),
                                                      new Point(left + width/2, top + height/2),
                                                      new Point(left + width - 10, top + height/2),
                                                      new Point(left + width - 10, top + 10)
                                                  };
                    g.DrawPolygon(pen, parallelogramPoints);
                }
            }
        }

        /// <summary>
        /// Invalidate only queues a repaint; PreviewPanelPaint then reads the new settings.
        /// </summary>
        private void ArrowLinePropertiesChanged(object sender, PropertiesPreviewEventArgs e)
        {
            previewPanel.Invalidate();
        }

        private void ArrowFillPropertiesChanged(object sender, PropertiesPreviewEventArgs e)
        {
            previewPanel.Invalidate();
        }

        private void numArrowWidth_ValueChanging(object sender, EventArgs e)
        {
            // The lookup is repeated on each change rather than kept from the constructor, and the
            // edited width goes into whatever object it yields.
            var arrowProps = CyCore.Application.BaseProps.FindBasePropertiesList(typeof(FEPArrow), 0).GetTypedObject(typeof(FEPArrowProperties)) as FEPArrowProperties ?? new FEPArrowProperties(typeof(FEPArrow), 0);
            arrowProps.Width = numArrowWidth.Value;
        }

        private void numLocationRadius_ValueChanging(object sender, EventArgs e)
        {
            var locationProps = CyCore.Application.BaseProps.FindBasePropertiesList(typeof(FEPLocation), 0).GetTypedObject(typeof(FEPLocationProperties)) as FEPLocationProperties ?? new FEPLocationProperties(typeof(FEPLocation), 0); 
            // The stored Width is twice the radius: a radius of 0.3 stores 0.6.
            locationProps.Width = numLocationRadius.Value*2;
        }
        #endregion

        #region Private members
        private IContainer components;
        private GroupBox grpFillProps;
        private Panel previewPanel;
        private GroupBox grpLocationProps;
        private FillPropertiesPreview prvArrowFillProperties;
        private LinePropertiesPreview prvArrowLineProperties;
        private Label lblLocationFilling;
        private Label lblBorder;
        private Label lblLocationRadius;
        private NumericEditor numLocationRadius;
        private Label lblArrowWidth;
        private NumericEditor numArrowWidth;
        private FillPropertiesPreview prvLocationFillProperties;
        private Label label1;
        #endregion
    }
}

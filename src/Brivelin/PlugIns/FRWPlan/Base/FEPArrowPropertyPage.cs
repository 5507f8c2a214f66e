using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;

using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyGUI;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Drawing;

using Brivelin.PlugIns.FRWPlan.Resources;

namespace Brivelin.PlugIns.FRWPlan.Base
{
    /// <summary>
    /// This class defines the user dialog for editing FEP arrow's properties.
    /// </summary>
    public class FEPArrowPropertyPage : CyUserDialogPage
    {
        #region Member variables
        /// <summary>
        /// The group box containing the fill settings.
        /// </summary>
        private System.Windows.Forms.GroupBox grpFillProps;

        /// <summary>
        /// The panel where the preview area is drawn.
        /// </summary>
        private System.Windows.Forms.Panel previewPanel;

        /// <summary>
        /// The fill preview control.
        /// </summary>
        private FillPropertiesPreview prvFillProperties;

        /// <summary>
        /// The line preview control.
        /// </summary>
        private LinePropertiesPreview prvLineProperties;

        /// <summary>
        /// The label for the Filling group.
        /// </summary>
        private System.Windows.Forms.Label lblFilling;

        /// <summary>
        /// The label for the Border group.
        /// </summary>
        private System.Windows.Forms.Label lblBorder;

        /// <summary>
        /// The group box containing the customizable dimensions of the arrow.
        /// </summary>
        private System.Windows.Forms.GroupBox grpDimensions;

        /// <summary>
        /// The numeric editor for the Width value.
        /// </summary>
        private Brivelin.CyGUI.Controls.NumericEditor numWidth;

        /// <summary>
        /// The label for the Width numeric editor.
        /// </summary>
        private System.Windows.Forms.Label lblWidth;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container components = null;
        #endregion

        #region Static members

        #endregion

        #region Constructors
        public FEPArrowPropertyPage()
        {
            InitializeComponent();
            prvFillProperties.PropertiesChanged += prvFillProperties_FillPropertyChanged;
            prvLineProperties.PropertiesChanged += prvLineProperties_LinePropertyChanged;
        }

        #endregion

        #region Operators

        #endregion

        #region Properties

        #endregion

        #region Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released when disposing. The finalizer path leaves them
            // alone.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        } // Dispose

        /// <summary>
        /// Handles the InitDialogPage event of the page hosting this user control, in order to initialize the
        /// user control.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">Information about the event.</param>
        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            // The page edits its data object directly, because AddDialogPages hands over a
            // reference rather than a copy.
            FEPArrowProperties data = Data as FEPArrowProperties;
            // With data of a different type the preview controls keep whatever properties they
            // already had.
            if (data != null)
            {
                // Let the line preview control edit the line properties of the data object.
                prvLineProperties.LineProperties = data.LineProps;

                // Let the fill preview control edit the fill properties of the data object.
                prvFillProperties.FillProperties = data.FillProps;
            }

            // The base initialization runs after the preview controls are bound, so any data
            // refresh it triggers sees the bound properties.
            base.OnInitDialogPage(sender, e);
        } // OnInitDialogPage

        /// <summary>
        /// Should replace the data object in the current user control with the data from the dialog controls
        /// and vice versa.
        /// </summary>
        /// <param name="updateDialogData">True to update the data object from the dialog controls, false to
        /// update the dialog controls from the data object.</param>
        /// <returns>Specifies the result of the operation.</returns>
        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            // If we are currently busy don't continue.
            if (updatingDialogData)
            {
                // This guard stops re-entry when setting a control value raises a change event
                // that calls back in here.
                return UpdateDialogDataResult.NoChange;
            }

            // Update only if the source object is the right type
            FEPArrowProperties data = Data as FEPArrowProperties;
            if (data == null)
            {
                // The page is only valid for arrow properties, and any other data object is
                // reported as an error.
                return UpdateDialogDataResult.Error;
            }

            // Start update.
            updatingDialogData = true;
            // The flag set above is cleared before returning in both branches.
            UpdateDialogDataResult retVal;

            // A false argument loads the controls from the data. Only the width is pushed here,
            // because the preview controls are bound in OnInitDialogPage.
            if (!updateDialogData)
            {
                // Update the visible controls.
                numWidth.Value = data.Width;

                // Loading the controls reports DataChanged, while writing to the object reports
                // ObjectChanged.
                retVal = UpdateDialogDataResult.DataChanged;
            }
            else
            {
                // Update mandatory attributes of all handled dialog object types.
                data.Width = numWidth.Value;

                // Update the object attributes from the controls.
                prvFillProperties.FillProperties.CopyValuesTo(data.FillProps);

                // The line properties are not copied back here. The line preview edits
                // data.LineProps through the reference it was given.
                retVal = UpdateDialogDataResult.ObjectChanged;
            } // if !updateDialogData

            // Finish update.
            updatingDialogData = false;

            // The flag is reset only on the normal path. An exception above would leave it set,
            // and later updates would then return NoChange.
            return retVal;
        } // UpdateDialogData

        /// <summary>
        /// Handles the FillPropertyChanged event of the prvFillProperties control in order to update the
        /// preview of the arrow.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">Contains information about the event as well as the old value and the new one.</param>
        private void prvFillProperties_FillPropertyChanged(object sender, PropertiesPreviewEventArgs e)
        {
            // The host dialog is told about the change before the preview repaints.
            OnNonVisualParamChanged(sender, e);

            // Force the preview panel to redraw itself to display the new settings.
            previewPanel.Invalidate();
        } // prvFillProperties_FillPropertyChanged

        /// <summary>
        /// Handles the LinePropertyChanged event of the prvLineProperties control in order to update the
        /// preview of the arrow.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">Contains information about the event as well as the old value and the new one.</param>
        private void prvLineProperties_LinePropertyChanged(object sender, PropertiesPreviewEventArgs e)
        {
            // Line edits follow the same path as fill edits: first notify, then repaint.
            OnNonVisualParamChanged(sender, e);

            // Force the preview panel to redraw itself to display the new settings.
            previewPanel.Invalidate();
        } // prvLineProperties_LinePropertyChanged

        /// <summary>
        /// Handles the Paint event of the previewPanel control to manually paint its contents.
        /// </summary>
        /// <param name="sender">The object which raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void previewPanel_Paint(object sender, PaintEventArgs e)
        {
            // The preview draws nothing until arrow data is attached.
            FEPArrowProperties data = Data as FEPArrowProperties;
            if (data == null)
            {
                return;
            }

            Graphics targetGraph = e.Graphics;
            // The whole visible panel area is used. The shape is inset from its edges by fixed
            // pixel margins.
            RectangleF rect = targetGraph.VisibleClipBounds;

            // A fill style that yields no brush skips the fill but still draws the outline.
            Brush brush = prvFillProperties.FillProperties.CreateBrush();
            if (brush != null)
            {
                // Transformable brushes, such as gradients or patterns, are mapped onto the inner
                // area so that their extent matches the drawn shape.
                if (prvFillProperties.FillProperties.IsTransformableBrush(brush))
                {
                    // Transform the brush to the inner area of the preview.
                    Rectangle explicitFillClipArea = new Rectangle(((int)rect.Left) + 11, ((int)rect.Top + 11),
                        (int)rect.Width - 22, ((int)rect.Height - 22));
                    // The active view map is cast with 'as', so it may be null when the active
                    // view is not 2D.
                    prvFillProperties.FillProperties.TransformBrush(brush, explicitFillClipArea,
                        Brivelin.CyCore.Application.ActiveViewMap as ViewMap2D);
                }
                // The brush is disposed after filling, whether or not it was transformed.
                using (brush)
                {
                    // For a 200 by 100 panel at the origin, the fill polygon runs from (11,11) to
                    // (11,89), then (99,89), (99,49), (189,49) and (189,11).
                    int l = (int)rect.Left, t = (int)rect.Top, h = (int)rect.Height, w = (int)rect.Width;
                    // Generate the polygon of the arrow shape.
                    Point[] figure = new Point[6];
                    // The fill is inset 11 pixels, one pixel inside the 10 pixel outline, so the
                    // border is not covered by the fill.
                    figure[0] = new Point(l + 11, t + 11);
                    figure[1] = new Point(l + 11, t + h - 11);
                    figure[2] = new Point(l + w / 2 - 1, t + h - 11);
                    // The inner corner sits one pixel up and to the left of the outline's corner
                    // at (w/2, h/2), again to stay inside the border.
                    figure[3] = new Point(l + w / 2 - 1, t + h / 2 - 1);
                    figure[4] = new Point(l + w - 11, t + h / 2 - 1);
                    figure[5] = new Point(l + w - 11, t + 11);
                    // The six points trace an L shape that stands in for the angled arrow.
                    targetGraph.FillPolygon(brush, figure);
                }
            }

            // Paint the arrow outline with the edited line properties.
            Pen pen = prvLineProperties.LineProperties.CreatePen(targetGraph);
            // Without a pen the outline is skipped and only the fill remains.
            if (pen == null)
            {
                return;
            }
            using (pen)
            {
                // The outline uses a 10 pixel inset. For a 200 by 100 panel its corners are
                // (10,10), (10,90), (100,90), (100,50), (190,50) and (190,10).
                int l = (int)rect.Left, t = (int)rect.Top, h = (int)rect.Height, w = (int)rect.Width;
                // Generate the polygon of the arrow shape.
                Point[] figure = new Point[6];
                figure[0] = new Point(l + 10, t + 10);
                figure[1] = new Point(l + 10, t + h - 10);
                figure[2] = new Point(l + w / 2, t + h - 10);
                figure[3] = new Point(l + w / 2, t + h / 2);
                figure[4] = new Point(l + w - 10, t + h / 2);
                figure[5] = new Point(l + w - 10, t + 10);
                // DrawPolygon closes the shape back to the first point, so six points give six
                // edges.
                targetGraph.DrawPolygon(pen, figure);
            }
        } // previewPanel_Paint

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FEPArrowPropertyPage));
            this.grpFillProps = new System.Windows.Forms.GroupBox();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.prvFillProperties = new Brivelin.CyCore.Graphics2D.FillPropertiesPreview();
            this.prvLineProperties = new Brivelin.CyGUI.Drawing.LinePropertiesPreview();
            this.lblFilling = new System.Windows.Forms.Label();
            this.lblBorder = new System.Windows.Forms.Label();
            this.grpDimensions = new System.Windows.Forms.GroupBox();
            this.numWidth = new Brivelin.CyGUI.Controls.NumericEditor();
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
            this.previewPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.previewPanel_Paint);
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
            this.numWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Double;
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

        } // InitializeComponent
        #endregion
    } // FEPArrowPropertyPage
} // Brivelin.PlugIns.FRWPlan.Base

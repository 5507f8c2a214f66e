/*
 * Property page that edits an FEPLocationProperties object held in Data. OnInitDialogPage hands
 * that object's line and fill properties to the two preview controls. UpdateDialogData then moves
 * the width between the numDiameter editor and the object, in whichever direction the caller asks.
 * Edits in either preview mark the page as modified and repaint previewPanel, which draws a
 * filled, bordered circle from the preview controls' current values.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyGUI.Drawing;

namespace Cad.PlugIns.FRWPlan.Base
{
  /// <summary>
  /// Property page for the FEPLocation element
  /// </summary>
  public class FEPLocationPropertyPage : CyUserDialogPage
  {
    private GroupBox grpFillProps;
    private Panel previewPanel;
    private FillPropertiesPreview prvFillProperties;
    private LinePropertiesPreview prvLineProperties;
    private Label lblFilling;
    private Label lblBorder;
    private GroupBox grpDimensions;
    private NumericEditor numDiameter;
    private Label lblDiameter;
    private readonly System.ComponentModel.Container components = null;

    public FEPLocationPropertyPage()
    {
      // The preview controls are created inside InitializeComponent, so the event subscriptions
      // must come after it.
      InitializeComponent();
      prvFillProperties.PropertiesChanged += OnFillPropertiesChanged;
      prvLineProperties.PropertiesChanged += OnLinePropertiesChanged;
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to releases only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
        components?.Dispose();

      base.Dispose(disposing);
    }

    #region CyUserDialogPage Implementation

    /// <summary>
    /// Initializes the page just after the first appearence.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event data.</param>
    protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
    {
      // When Data is not an FEPLocationProperties, the previews keep the designer defaults,
      // including a null FillProperties.
      FEPLocationProperties props = Data as FEPLocationProperties;
      if (props != null)
      {
        prvLineProperties.LineProperties = props.LineProps;
        prvFillProperties.FillProperties = props.FillProps;
      }

      base.OnInitDialogPage(sender, e);
    }

    /// <summary>
    /// Updates the dialog data utilizing the Dialog.Data property.
    /// </summary>
    /// <param name="updateDialogData">
    /// Determines the operation to preform. If false, the page updates its
    /// controls from the values of Dialog.Data, otherwise it updates the
    /// values in Dialog.Data with values from the dialog contents.
    /// </param>
    /// <returns>
    /// The kind of update performed, or WrongDataType if Dialog.Data is of unknown type.
    /// </returns>
    protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
    {
      // Re-entrant calls are ignored while the flag is set, so writing numDiameter.Value cannot
      // start a nested update.
      if (updatingDialogData)
        return UpdateDialogDataResult.Ignored;

      FEPLocationProperties props = Data as FEPLocationProperties;
      if (props == null)
        return UpdateDialogDataResult.WrongDataType;

      updatingDialogData = true;

      UpdateDialogDataResult result;
      if (updateDialogData == false)
      {
        // Only the diameter goes into a control here; the previews already hold the property
        // objects from OnInitDialogPage.
        numDiameter.Value = props.Width;

        result = UpdateDialogDataResult.UpdatedControls;
      }
      else
      {
        props.Width = numDiameter.Value;
        // Fill values are copied into the existing FillProps object instead of replacing the
        // reference.
        prvFillProperties.FillProperties.CopyValuesTo(props.FillProps);

        result = UpdateDialogDataResult.UpdatedData;
      }

      updatingDialogData = false;

      return result;
    }
    #endregion // CyUserDialogPage Implementation

    #region Event Handling

    /// <summary>
    /// Both handlers mark the page modified and invalidate the panel, so previewPanel_Paint redraws
    /// with the edited properties.
    /// </summary>
    private void OnFillPropertiesChanged(object sender, PropertiesPreviewEventArgs e)
    {
      // mark as modified
      OnNonVisualParamChanged(sender, e);

      // update display
      previewPanel.Invalidate();
    }

    private void OnLinePropertiesChanged(object sender, PropertiesPreviewEventArgs e)
    {
      // mark as modified
      OnNonVisualParamChanged(sender, e);

      // update display
      previewPanel.Invalidate();
    }

    private void previewPanel_Paint(object sender, PaintEventArgs e)
    {
      // This check also protects the CreateBrush call below, since FillProperties is null until
      // OnInitDialogPage assigns it.
      if (!(Data is FEPLocationProperties))
        return;

      // fill
      System.Drawing.Graphics g = e.Graphics;
      System.Drawing.RectangleF clpRect = g.VisibleClipBounds;
      using (System.Drawing.Brush br = prvFillProperties.FillProperties.CreateBrush())
      {
        if (br != null)
        {
          if (prvFillProperties.FillProperties.IsTransformableBrush(br))
          {
            // The brush transform area is the clip rectangle inset by 11 pixels on each side, e.g.
            // a 220x130 clip at (0,0) gives (11,11,198,108).
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)clpRect.Left + 11, (int)clpRect.Top + 11, (int)clpRect.Width - 22, (int)clpRect.Height - 22);
            prvFillProperties.FillProperties.TransformBrush(br, rect, CyCore.Application.ActiveViewMap as ViewMap2D);
          }

          // The circle has a fixed diameter of 116 pixels at (52,5), regardless of panel size or
          // the entered diameter.
          g.FillEllipse(br, 52, 5, 116, 116);
        }
      }

      // border
      using (System.Drawing.Pen pen = prvLineProperties.LineProperties.CreatePen(g))
      {
        // The border reuses the fill's bounds so the outline matches the fill; a null pen skips
        // the border.
        if (pen != null)
          g.DrawEllipse(pen, 52, 5, 116, 116);
      }
    }
    #endregion // Event Handling

    #region Generated code

    /// <summary>
    /// The designer limits numDiameter to a length value between 0.001 and 10000.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FEPLocationPropertyPage));
      this.grpFillProps = new System.Windows.Forms.GroupBox();
      this.previewPanel = new System.Windows.Forms.Panel();
      this.prvFillProperties = new Cad.CyCore.Graphics2D.FillPropertiesPreview();
      this.prvLineProperties = new Cad.CyGUI.Drawing.LinePropertiesPreview();
      this.lblFilling = new System.Windows.Forms.Label();
      this.lblBorder = new System.Windows.Forms.Label();
      this.grpDimensions = new System.Windows.Forms.GroupBox();
      this.numDiameter = new Cad.CyGUI.Controls.NumericEditor();
      this.lblDiameter = new System.Windows.Forms.Label();
      this.grpFillProps.SuspendLayout();
      this.grpDimensions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numDiameter)).BeginInit();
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
      this.grpDimensions.Controls.Add(this.numDiameter);
      this.grpDimensions.Controls.Add(this.lblDiameter);
      resources.ApplyResources(this.grpDimensions, "grpDimensions");
      this.grpDimensions.Name = "grpDimensions";
      this.grpDimensions.TabStop = false;
      // 
      // numDiameter
      // 
      this.numDiameter.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.numDiameter, "numDiameter");
      this.numDiameter.MaxValue = 10000D;
      this.numDiameter.MinValue = 0.001D;
      this.numDiameter.Name = "numDiameter";
      this.numDiameter.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
      // 
      // lblDiameter
      // 
      resources.ApplyResources(this.lblDiameter, "lblDiameter");
      this.lblDiameter.Name = "lblDiameter";
      // 
      // FEPLocationPropertyPage
      // 
      this.Controls.Add(this.grpDimensions);
      this.Controls.Add(this.grpFillProps);
      this.Name = "FEPLocationPropertyPage";
      resources.ApplyResources(this, "$this");
      this.grpFillProps.ResumeLayout(false);
      this.grpFillProps.PerformLayout();
      this.grpDimensions.ResumeLayout(false);
      this.grpDimensions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numDiameter)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion // Generated code
  }
}

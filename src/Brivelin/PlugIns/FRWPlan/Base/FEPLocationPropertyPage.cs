/*
 * A dialog page for FEPLocationProperties with a numeric editor for the width and two preview
 * controls for fill and border line. On init, the previews are bound to the data's own line and
 * fill objects. UpdateDialogData moves the width between editor and data in either direction, and
 * on save it also copies the fill back. A change in either preview is reported as a non-visual
 * change and repaints a panel that draws a circle with the current fill and pen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Controls;
using Brivelin.CyGUI.Drawing;

namespace Brivelin.PlugIns.FRWPlan.Base
{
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

		private readonly IContainer components;

		/// <summary>
		/// The preview handlers are attached after InitializeComponent, since the preview controls
		/// exist only from then on.
		/// </summary>
		public FEPLocationPropertyPage()
		{
			InitializeComponent();
			prvFillProperties.PropertiesChanged += OnFillPropertiesChanged;
			prvLineProperties.PropertiesChanged += OnLinePropertiesChanged;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
		{
			// The previews are bound before the base init runs, so they already hold the data's
			// objects when it continues.
			FEPLocationProperties fepLocationProperties = base.Data as FEPLocationProperties;
			if (fepLocationProperties != null)
			{
				this.prvLineProperties.LineProperties = fepLocationProperties.LineProps;
				this.prvFillProperties.FillProperties = fepLocationProperties.FillProps;
			}
			base.OnInitDialogPage(sender, e);
		}

		protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
		{
			UpdateDialogDataResult result;
			// A call arriving while a transfer is running returns NoAction. A page whose data is
			// not FEPLocationProperties reports BadDialogData.
			if (this.updatingDialogData)
			{
				result = UpdateDialogDataResult.NoAction;
			}
			else
			{
				FEPLocationProperties fepLocationProperties = base.Data as FEPLocationProperties;
				if (fepLocationProperties == null)
				{
					result = UpdateDialogDataResult.BadDialogData;
				}
				else
				{
					this.updatingDialogData = true;
					// True writes the editor values into the data; false loads the data's width
					// into the editor.
					if (updateDialogData)
					{
						fepLocationProperties.Width = this.numDiameter.Value;
						// The fill is copied from the preview's object into the data's; line
						// settings are not copied back in this step.
						this.prvFillProperties.FillProperties.CopyValuesTo(fepLocationProperties.FillProps);
						result = UpdateDialogDataResult.Changed;
					}
					else
					{
						this.numDiameter.Value = fepLocationProperties.Width;
						result = UpdateDialogDataResult.Initialized;
					}
					this.updatingDialogData = false;
				}
			}
			return result;
		}

		private void OnFillPropertiesChanged(object sender, PropertiesPreviewEventArgs e)
		{
			this.OnNonVisualParamChanged(sender, e);
			this.previewPanel.Invalidate();
		}

		private void OnLinePropertiesChanged(object sender, PropertiesPreviewEventArgs e)
		{
			this.OnNonVisualParamChanged(sender, e);
			this.previewPanel.Invalidate();
		}

		private void previewPanel_Paint(object sender, PaintEventArgs e)
		{
			// Nothing is drawn unless the page data is FEPLocationProperties. A null brush or pen
			// skips only the fill or the outline.
			if (base.Data is FEPLocationProperties)
			{
				Graphics graphics = e.Graphics;
				RectangleF visibleClipBounds = graphics.VisibleClipBounds;
				Brush brush = this.prvFillProperties.FillProperties.CreateBrush();
				if (brush != null)
				{
					if (this.prvFillProperties.FillProperties.IsTransformableBrush(brush))
					{
						// The brush is fitted to the clip bounds inset by 11 pixels on each side,
						// so a 220 by 130 area gives a 198 by 108 rectangle at (11,11).
						Rectangle bounds = new Rectangle((int)visibleClipBounds.Left + 11, (int)visibleClipBounds.Top + 11, (int)visibleClipBounds.Width - 22, (int)visibleClipBounds.Height - 22);
						this.prvFillProperties.FillProperties.TransformBrush(brush, bounds, global::Brivelin.CyCore.Application.ActiveViewMap as ViewMap2D, default(Point));
					}
					using (brush)
					{
						// Fill and outline share one fixed 116-pixel circle at (52,5), and each
						// brush or pen is disposed after its single use.
						graphics.FillEllipse(brush, 52, 5, 116, 116);
					}
				}
				Pen pen = this.prvLineProperties.LineProperties.CreatePen(graphics);
				if (pen != null)
				{
					using (pen)
					{
						graphics.DrawEllipse(pen, 52, 5, 116, 116);
					}
				}
			}
		}

		/// <summary>
		/// Builds the controls, limits the diameter editor to lengths from 0.001 to 10000, and
		/// wires the preview panel's Paint handler.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FEPLocationPropertyPage));
			this.grpFillProps = new GroupBox();
			this.previewPanel = new Panel();
			this.prvFillProperties = new FillPropertiesPreview();
			this.prvLineProperties = new LinePropertiesPreview();
			this.lblFilling = new Label();
			this.lblBorder = new Label();
			this.grpDimensions = new GroupBox();
			this.numDiameter = new NumericEditor();
			this.lblDiameter = new Label();
			this.grpFillProps.SuspendLayout();
			this.grpDimensions.SuspendLayout();
			((ISupportInitialize)this.numDiameter).BeginInit();
			((ISupportInitialize)this).BeginInit();
			base.SuspendLayout();
			this.grpFillProps.Controls.Add(this.previewPanel);
			this.grpFillProps.Controls.Add(this.prvFillProperties);
			this.grpFillProps.Controls.Add(this.prvLineProperties);
			this.grpFillProps.Controls.Add(this.lblFilling);
			this.grpFillProps.Controls.Add(this.lblBorder);
			componentResourceManager.ApplyResources(this.grpFillProps, "grpFillProps");
			this.grpFillProps.Name = "grpFillProps";
			this.grpFillProps.TabStop = false;
			this.previewPanel.BackColor = Color.White;
			this.previewPanel.BorderStyle = BorderStyle.FixedSingle;
			componentResourceManager.ApplyResources(this.previewPanel, "previewPanel");
			this.previewPanel.Name = "previewPanel";
			this.previewPanel.Paint += this.previewPanel_Paint;
			this.prvFillProperties.Cursor = System.Windows.Forms.Cursors.Hand;
			this.prvFillProperties.FillProperties = null;
			componentResourceManager.ApplyResources(this.prvFillProperties, "prvFillProperties");
			this.prvFillProperties.Name = "prvFillProperties";
			this.prvLineProperties.Cursor = System.Windows.Forms.Cursors.Hand;
			componentResourceManager.ApplyResources(this.prvLineProperties, "prvLineProperties");
			this.prvLineProperties.Name = "prvLineProperties";
			componentResourceManager.ApplyResources(this.lblFilling, "lblFilling");
			this.lblFilling.Name = "lblFilling";
			componentResourceManager.ApplyResources(this.lblBorder, "lblBorder");
			this.lblBorder.Name = "lblBorder";
			this.grpDimensions.Controls.Add(this.numDiameter);
			this.grpDimensions.Controls.Add(this.lblDiameter);
			componentResourceManager.ApplyResources(this.grpDimensions, "grpDimensions");
			this.grpDimensions.Name = "grpDimensions";
			this.grpDimensions.TabStop = false;
			this.numDiameter.BackColor = Color.Transparent;
			componentResourceManager.ApplyResources(this.numDiameter, "numDiameter");
			this.numDiameter.MaxValue = 10000.0;
			this.numDiameter.MinValue = 0.001;
			this.numDiameter.Name = "numDiameter";
			this.numDiameter.ValueType = NumericValueType.Length;
			componentResourceManager.ApplyResources(this.lblDiameter, "lblDiameter");
			this.lblDiameter.Name = "lblDiameter";
			base.Controls.Add(this.grpDimensions);
			base.Controls.Add(this.grpFillProps);
			base.Name = "FEPLocationPropertyPage";
			componentResourceManager.ApplyResources(this, "$this");
			this.grpFillProps.ResumeLayout(false);
			this.grpFillProps.PerformLayout();
			this.grpDimensions.ResumeLayout(false);
			this.grpDimensions.PerformLayout();
			((ISupportInitialize)this.numDiameter).EndInit();
			((ISupportInitialize)this).EndInit();
			base.ResumeLayout(false);
		}
	}
}

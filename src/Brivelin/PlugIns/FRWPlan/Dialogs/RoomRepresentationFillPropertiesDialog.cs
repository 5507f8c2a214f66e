/*
 * Lets the user pick the room representation fill color of one view. The constructor copies the
 * color from the first FEPView2DProperties on the view foil into the selector. On OK,
 * OnFinishingDialog writes the selected color back to the same place and refreshes every view of
 * the active document.
 */
using System.Drawing;
using System.Linq;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Controls.ColorSelection;
using Brivelin.CyGUI.Drawing;
using Brivelin.PlugIns.FRWPlan.View;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brivelin.PlugIns.FRWPlan.Dialogs
{
    public class RoomRepresentationFillPropertiesDialog : CyDialog
    {
        #region Private members
        /// <summary>
        /// Kept so that OnFinishingDialog writes to the view the dialog was opened for.
        /// </summary>
        private readonly IView theStartView;
        #endregion

        #region Constructor
        public RoomRepresentationFillPropertiesDialog(IView startView)
        {
            InitializeComponent();

            theStartView = startView;
            // First throws InvalidOperationException if the view foil has no FEPView2DProperties,
            // so the view must carry one.
            colorSelector.Color = theStartView.ViewMap.ViewFoil.Properties.OfType<FEPView2DProperties>().First().RoomRepresentationFillProperties.FillColor;
        }
        #endregion

        #region Protected methods
        protected override void OnFinishingDialog(object sender, CyFinishDialogEventArgs e)
        {
            if (e.Result == DialogResult.OK)
            {
                theStartView.ViewMap.ViewFoil.Properties.OfType<FEPView2DProperties>().First().RoomRepresentationFillProperties.FillColor = colorSelector.Color;

                // Views are updated only after the color is set, so they repaint with it. Any
                // other result leaves both the properties and the views untouched.
                CyCore.Application.ActiveDocument.UpdateAllViews(ViewUpdateReason.Activity, CyCore.Application.ActiveViewMap);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(RoomRepresentationFillPropertiesDialog));
            this.grpFillProps = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.colorSelector = new ColorSelector();
            this.grpFillProps.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFillProps
            // 
            this.grpFillProps.Controls.Add(this.colorSelector);
            this.grpFillProps.Controls.Add(this.label1);
            resources.ApplyResources(this.grpFillProps, "grpLocationProps");
            this.grpFillProps.Name = "grpLocationProps";
            this.grpFillProps.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // colorSelector
            // 
            this.colorSelector.Color = System.Drawing.Color.White;
            resources.ApplyResources(this.colorSelector, "colorSelector");
            this.colorSelector.Name = "colorSelector";
            // 
            // RoomRepresentationFillPropertiesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpFillProps);
            this.Name = "RoomRepresentationFillPropertiesDialog";
            this.Controls.SetChildIndex(this.grpFillProps, 0);
            this.grpFillProps.ResumeLayout(false);
            this.grpFillProps.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Private members
        private IContainer components;
        private System.Windows.Forms.GroupBox grpFillProps;
        private System.Windows.Forms.Label label1;
        private ColorSelector colorSelector;
        #endregion
    }
}

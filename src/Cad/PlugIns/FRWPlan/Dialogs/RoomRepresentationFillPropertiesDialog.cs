/*
 * Lets the user pick the room fill color for one view. The constructor reads the color from the
 * first FEPView2DProperties on that view's foil. On OK it writes the chosen color back to the same
 * object and refreshes all document views. Cancelling changes nothing, and First() throws if the
 * foil carries no such properties.
 */
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.PlugIns.FRWPlan.View;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Cad.PlugIns.FRWPlan.Dialogs
{
    /// <summary>
    /// Dialog for Fill Properties
    /// </summary>
    public class RoomRepresentationFillPropertiesDialog : CyDialog
    {
        private IContainer components = null;
        GroupBox grpLocationProps;
        Label label1;
        private Cad.CyGUI.Controls.ColorSelection.ColorSelector colorSelector;

        /// <summary>
        /// Kept so the color is written back to the same view it was read from, even if another
        /// view is active when the dialog closes.
        /// </summary>
        private readonly IView startView;

        public RoomRepresentationFillPropertiesDialog(IView startView)
        {
            InitializeComponent();
            this.startView = startView;
            this.colorSelector.Color = startView.ViewMap.ViewFoil.Properties.OfType<FEPView2DProperties>().First().RoomRepresentationFillProperties.FillColor;
        }

        protected override void OnFinishingDialog(object sender, CyFinishDialogEventArgs e)
        {
            // Any result other than OK leaves the stored color untouched.
            if (e.Result == DialogResult.OK)
            {
                startView.ViewMap.ViewFoil.Properties.OfType<FEPView2DProperties>().First().RoomRepresentationFillProperties.FillColor = this.colorSelector.Color;
                // Triggers a document-wide redraw so every view shows the new room fill.
                Cad.CyCore.Application.ActiveDocument.UpdateAllViews(ViewUpdateReason.DocumentSync, Cad.CyCore.Application.ActiveViewMap);

            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoomRepresentationFillPropertiesDialog));
            this.grpLocationProps = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.colorSelector = new Cad.CyGUI.Controls.ColorSelection.ColorSelector();
            this.grpLocationProps.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLocationProps
            // 
            this.grpLocationProps.Controls.Add(this.colorSelector);
            this.grpLocationProps.Controls.Add(this.label1);
            resources.ApplyResources(this.grpLocationProps, "grpLocationProps");
            this.grpLocationProps.Name = "grpLocationProps";
            this.grpLocationProps.TabStop = false;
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
            this.Controls.Add(this.grpLocationProps);
            this.Name = "RoomRepresentationFillPropertiesDialog";
            this.Controls.SetChildIndex(this.grpLocationProps, 0);
            this.grpLocationProps.ResumeLayout(false);
            this.grpLocationProps.PerformLayout();
            this.ResumeLayout(false);

        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

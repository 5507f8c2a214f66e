/*
 * Shows the wall fill properties of one view's first FEPView2DProperties in a fill preview
 * control. The dialog only hands that object to the preview; it has no OK handling and copies
 * nothing back itself. First() throws if the view's foil carries no FEPView2DProperties.
 */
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
    public class WallRepresentationFillPropertiesDialog : CyDialog
    {
        private IContainer components = null;

        Cad.CyCore.Graphics2D.FillPropertiesPreview prvWallRepresentationProperties;
        GroupBox grpLocationProps;
        Label label1;


        public WallRepresentationFillPropertiesDialog(Cad.CyCore.IView startView)
        {
            InitializeComponent();

            this.prvWallRepresentationProperties.FillProperties = startView.ViewMap.ViewFoil.Properties
                .OfType<FEPView2DProperties>()
                .First()
                .WallRepresentationFillProperties;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WallRepresentationFillPropertiesDialog));
            this.grpLocationProps = new System.Windows.Forms.GroupBox();
            this.prvWallRepresentationProperties = new Cad.CyCore.Graphics2D.FillPropertiesPreview();
            this.label1 = new System.Windows.Forms.Label();
            this.grpLocationProps.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpLocationProps
            // 
            this.grpLocationProps.Controls.Add(this.prvWallRepresentationProperties);
            this.grpLocationProps.Controls.Add(this.label1);
            resources.ApplyResources(this.grpLocationProps, "grpLocationProps");
            this.grpLocationProps.Name = "grpLocationProps";
            this.grpLocationProps.TabStop = false;
            // 
            // prvWallRepresentationProperties
            // 
            this.prvWallRepresentationProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prvWallRepresentationProperties.FillProperties = null;
            resources.ApplyResources(this.prvWallRepresentationProperties, "prvWallRepresentationProperties");
            this.prvWallRepresentationProperties.Name = "prvWallRepresentationProperties";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // WallRepresentationFillPropertiesDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpLocationProps);
            this.Name = "WallRepresentationFillPropertiesDialog";
            this.Controls.SetChildIndex(this.grpLocationProps, 0);
            this.grpLocationProps.ResumeLayout(false);
            this.grpLocationProps.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

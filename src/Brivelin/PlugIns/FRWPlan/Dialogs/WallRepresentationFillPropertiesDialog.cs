/*
 * Shows the wall representation fill properties of a view in a fill preview control. The
 * constructor assigns the object read from the view foil's first FEPView2DProperties to the
 * preview, and this class adds no commit step of its own on OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Drawing;
using Brivelin.PlugIns.FRWPlan.View;

namespace Brivelin.PlugIns.FRWPlan.Dialogs
{
    public class WallRepresentationFillPropertiesDialog : CyDialog
    {
        #region Constructor
        public WallRepresentationFillPropertiesDialog(CyCore.IView startView)
        {
            InitializeComponent();

            // First throws InvalidOperationException when the foil has no FEPView2DProperties, so
            // the start view must carry one.
            fillPropertiesPreview.FillProperties = startView.ViewMap.ViewFoil.Properties.OfType<FEPView2DProperties>().First().WallRepresentationFillProperties;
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

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(WallRepresentationFillPropertiesDialog));
            this.grpFillProps = new GroupBox();
            this.fillPropertiesPreview = new FillPropertiesPreview();
            this.label1 = new System.Windows.Forms.Label();
            this.grpFillProps.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFillProps
            // 
            this.grpFillProps.Controls.Add(this.fillPropertiesPreview);
            this.grpFillProps.Controls.Add(this.label1);
            resources.ApplyResources(this.grpFillProps, "grpLocationProps");
            this.grpFillProps.Name = "grpLocationProps";
            this.grpFillProps.TabStop = false;
            // 
            // fillPropertiesPreview
            // 
            this.fillPropertiesPreview.Cursor = System.Windows.Forms.Cursors.Hand;
            this.fillPropertiesPreview.FillProperties = null;
            resources.ApplyResources(this.fillPropertiesPreview, "prvWallRepresentationProperties");
            this.fillPropertiesPreview.Name = "prvWallRepresentationProperties";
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
            this.Controls.Add(this.grpFillProps);
            this.Name = "WallRepresentationFillPropertiesDialog";
            this.Controls.SetChildIndex(this.grpFillProps, 0);
            this.grpFillProps.ResumeLayout(false);
            this.grpFillProps.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Private members
        private IContainer components;
        private GroupBox grpFillProps;
        private Label label1;
        private FillPropertiesPreview fillPropertiesPreview;
        #endregion
    }
}

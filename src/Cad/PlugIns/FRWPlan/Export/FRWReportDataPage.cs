/*
 * Provides the dialog page that edits an FRWReportData. An option set's checked index selects the
 * search options. A ReportDataControl is handed the same data object when the page initializes.
 * UpdateDialogData moves the value in either direction and guards against re-entry.
 */
using System;
using System.ComponentModel;

using Cad.CyCore.Export;
using Cad.CyCore.Views;
using Cad.CyGUI.Base;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace Cad.PlugIns.FRWPlan.Export {
    public partial class FRWReportDataPage : CyUserDialogPage
    {
        private UltraGroupBox uGrpBxListType;
        private UltraOptionSet uOptLstTyp;
        private ReportDataControl uRepDatCtl;
        private IContainer components;

        /// <summary>
        /// Builds the full set of controls.
        /// </summary>
        public FRWReportDataPage()
                : this(false)
        {
        }
        /// <summary>
        /// When preInitialize is true, only the page size and text are read from the resources and
        /// no controls are created; otherwise the controls are built.
        /// </summary>
        public FRWReportDataPage(bool preInitialize)
        {
            if (preInitialize)
            {
                this.preInitialized = true;
                System.Resources.ResourceManager rM = new System.Resources.ResourceManager(typeof(FRWReportDataPage));
                this.preInitSize = (System.Drawing.Size)rM.GetObject("$this.Size");
                this.preInitText = rM.GetString("$this.Text");
            }
            else
            {
                this.InitializeComponent();
            }
        }
        /// <summary>
        /// The component container is released only on an explicit dispose, not on the finalizer
        /// path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// True copies the option set into the data; false copies the data into the option set. The
        /// index maps to the search options by numeric value, so checked index 2 becomes the option
        /// whose value is 2. The option set's items must therefore stay in the same order as those
        /// values. A nested call made during an update returns DialogDataNotChanged.
        /// </summary>
        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            if (this.updatingDialogData)
            {
                return UpdateDialogDataResult.DialogDataNotChanged;
            }
            this.updatingDialogData = true;
            FRWReportData dlgData = this.Data as FRWReportData;
            if (dlgData == null)
            {
                // Clears the guard before leaving so that later updates still run.
                this.updatingDialogData = false;
                return UpdateDialogDataResult.NoDataObject;
            }
            UpdateDialogDataResult result;
            if (updateDialogData)
            {
                dlgData.SearchOptions = (ItemListSearchOptions)this.uOptLstTyp.CheckedIndex;
                result = UpdateDialogDataResult.DialogDataChanged;
            }
            else
            {
                this.uOptLstTyp.CheckedIndex = (Int32)dlgData.SearchOptions;
                result = UpdateDialogDataResult.DataObjectChanged;
            }
            this.updatingDialogData = false;
            return result;
        }
        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            base.OnInitDialogPage(sender, e);

            // Initialize report data page.
            this.uRepDatCtl.ReportSettings = this.Data as FRWReportData;
        }
        protected override void OnDialogPageChanged(object sender, System.EventArgs e)
        {
            base.OnDialogPageChanged(sender, e);
        }
    }
}

/*
 * Dialog page that edits the report's search option through an option set and gives the whole
 * report data object to an embedded report settings control. The preinitialize constructor builds
 * no controls. It only reads the page size and title from the form's resources, so the dialog tree
 * can be sized before the page is built. UpdateDialogData moves the value in either direction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

using Brivelin.CyCore.Export;
using Brivelin.CyGUI.Base;

namespace Brivelin.PlugIns.FRWPlan.Export
{
  public partial class FRWReportDataPage : CyUserDialogPage
  {
    #region Start/Stop

    public FRWReportDataPage() : this(false)
    {
    }

    public FRWReportDataPage(Boolean preInitialize)
    {
      if (preInitialize)
      {
        preInitialized = true;

        // Get the main dialog size in preinitialization mode, so the dialog window in its tree
        // will get the dimension of the original initialized dialog page.
        var resources = new ResourceManager(typeof(FRWReportDataPage));
        preInitSize = (Size)resources.GetObject("$this.Size");
        preInitText = resources.GetString("$this.Text");
        return;
      }

      InitializeComponent();
    }

    protected override void Dispose(Boolean disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    #endregion Start/Stop

    protected override UpdateDialogDataResult UpdateDialogData(Boolean updateDialogData)
    {
      // A nested call made while an update is running returns Updating at once and changes
      // nothing.
      if (updatingDialogData)
        return UpdateDialogDataResult.Updating;
      updatingDialogData = true;

      var reportData = Data as FRWReportData;
      if (reportData == null)
      {
        // The flag must also be cleared on this early exit, or every later call would report
        // Updating.
        updatingDialogData = false;
        return UpdateDialogDataResult.NoData;
      }

      UpdateDialogDataResult updateResult;
      // True copies control to data and false copies data to control. The cast relies on the
      // option order matching the enum values: checked index 2 becomes the enum member whose value
      // is 2.
      if (updateDialogData)
      {
        // Update ItemListReportData values from dialog controls.
        reportData.SearchOptions = (ItemListSearchOptions)uoSearchOptions.CheckedIndex;
        updateResult = UpdateDialogDataResult.ObjectChanged;
      }
      else
      {
        // Update dialog controls from ItemListReportData values.
        uoSearchOptions.CheckedIndex = (Int32)reportData.SearchOptions;
        updateResult = UpdateDialogDataResult.DataChanged;
      }

      updatingDialogData = false;
      return updateResult;
    }

    protected override void OnInitDialogPage(Object sender, CyInitDialogEventArgs e)
    {
      base.OnInitDialogPage(sender, e);
      // The settings control gets the same object, or null when Data is not of this report type.
      reportDataControl.ReportSettings = Data as FRWReportData;
    }

    protected override void OnDialogPageChanged(Object sender, EventArgs e)
    {
      base.OnDialogPageChanged(sender, e);
    }

    #region Windows Forms Designer generated code

    private UltraGroupBox ugbSearchOptions;
    private UltraOptionSet uoSearchOptions;

    private ReportDataControl reportDataControl;

    private global::System.ComponentModel.IContainer components = null;
    #endregion Windows Forms Designer generated code
  }
}

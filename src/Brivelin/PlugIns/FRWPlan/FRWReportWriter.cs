/*
 * Writes the report, first asking for an export file when a print run has PrintDoc set.
 */
using Brivelin.CyAEC;
using Brivelin.CyCore.Export;
using Brivelin.PlugIns.FRWPlan.Export;

namespace Brivelin.PlugIns.FRWPlan
{
  internal class FRWReportWriter : AECReportWriter
  {
    public FRWReportWriter(FRWReportData reportData) : base(reportData, false)
    {
    }

    public override ExportError Write(ExportMode exportMode)
    {
      var reportData = Props as FRWReportData;
      if (reportData == null)
        return ExportError.InvalidReportData;

      if ((reportData.PrintDoc) && (exportMode == ExportMode.Print) && (!GetExportFile()))
        return ExportError.ErrorExportFileNameString;

      // The flag is cleared before writing, so one request applies to one write only.
      reportData.PrintDoc = false;
      return base.Write(exportMode);
    }
  }
}

// Part of the stand-in CAD host: stands in for the host's ReportDataControl (the control that edits report settings).
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyGUI.Base
#else
namespace Cad.CyGUI.Base
#endif
{
    /// <summary>Shows the report settings a report page hands to it.</summary>
    public class ReportDataControl : UserControl
    {
        /// <summary>The report data (a ReportData) shown and edited by this control.</summary>
        public CyDialogData ReportSettings { get; set; }
    }
}

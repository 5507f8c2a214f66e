// Part of the stand-in CAD host: stands in for the host's enum of results of CyUserDialogPage.UpdateDialogData.
#if BRIVELIN
namespace Brivelin.CyGUI.Base
#else
namespace Cad.CyGUI.Base
#endif
{
    /// <summary>Result of a page's UpdateDialogData (the member names of both host versions).</summary>
    public enum UpdateDialogDataResult
    {
        None,
        // Cad
        AlreadyUpdatingDialog,
        DataObjectChanged,
        DialogDataChanged,
        DialogDataNotChanged,
        Failed,
        Ignored,
        InvalidObject,
        ModifiedAndUpdated,
        NoDataObject,
        UpdateAgain,
        Updated,
        UpdatedControls,
        UpdatedData,
        WrongDataType,
        // Brivelin
        BadDialogData,
        Changed,
        DataChanged,
        Error,
        ErrorNonCritical,
        ErrorUpdated,
        Initialized,
        NoAction,
        NoChange,
        NoData,
        ObjectChanged,
        OK,
        Recalculation,
        Refresh,
        Updating,
    }
}

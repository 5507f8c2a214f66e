// Part of the stand-in CAD host: stands in for the dialog-data interfaces and event arguments of the properties dialog.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>Dialog data that adds its own property pages to the properties dialog.</summary>
    public interface ICyDialogPageProvider
    {
        bool AddDialogPages(CyDialogPageArgs args);
    }

    /// <summary>Dialog data that reads and writes its default values in a configuration category.</summary>
    public interface ICyDialogDefaultsProvider
    {
        bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs);

        bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs);
    }

    /// <summary>Raised before and after a properties object adds its dialog pages.</summary>
    public class AddDialogPagesEventArgs : EventArgs
    {
        public AddDialogPagesEventArgs(CyDialogPageArgs pageArgs)
        {
            PageArgs = pageArgs;
        }

        public CyDialogPageArgs PageArgs { get; }
    }

    /// <summary>Passed to <c>BaseObject.OnAppliedData</c> after edited properties were applied to an object.</summary>
    public class AppliedDataEventArgs : EventArgs
    {
        public AppliedDataEventArgs(BasePropertiesCollList appliedData = null)
        {
            AppliedData = appliedData;
        }

        /// <summary>The properties that were applied (may be null).</summary>
        public BasePropertiesCollList AppliedData { get; }
    }
}

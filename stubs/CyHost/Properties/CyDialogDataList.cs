// Part of the stand-in CAD host: stands in for CyDialogDataList, the list of dialog data handed to a wizard.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>A list of dialog data objects (the wizard asks each one for its pages).</summary>
    public class CyDialogDataList : List<CyDialogData>
    {
        /// <summary>Starts with the given items (may be null) and room for <paramref name="capacity"/> more.</summary>
        public CyDialogDataList(IEnumerable<CyDialogData> items, int capacity) : base(Math.Max(0, capacity))
        {
            if (items != null)
            {
                AddRange(items);
            }
        }
    }
}

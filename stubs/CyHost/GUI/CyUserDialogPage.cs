// Part of the stand-in CAD host: stands in for the host's dialog page base CyUserDialogPage and its event arguments.
using System.ComponentModel;
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyGUI.Base
#else
namespace Cad.CyGUI.Base
#endif
{
    /// <summary>
    /// A page of a properties dialog or wizard. It edits the data object given with
    /// <see cref="SetDataReference"/>; the hosting dialog calls <see cref="OnInitDialogPage"/> when the
    /// page is first shown and <see cref="UpdateDialogData"/> with true to write the controls back.
    /// </summary>
    public class CyUserDialogPage : UserControl, ISupportInitialize
    {
        /// <summary>Set while the page moves values between controls and data (guards re-entry).</summary>
        protected bool updatingDialogData;
        /// <summary>When set, the hosting dialog uses <see cref="preInitSize"/> and <see cref="preInitText"/>.</summary>
        protected bool preInitialized;
        protected Size preInitSize;
        protected string preInitText;

        private int initCount;
        private bool pageInitialized;

        /// <summary>The data object this page edits.</summary>
        public CyDialogData Data { get; private set; }

        /// <summary>Image of the page in the dialog's page list.</summary>
        public Image ListImage { get; set; }

        /// <summary>Image of the page in the dialog's page tree.</summary>
        public Image TreeImage { get; set; }

        /// <summary>Lets the page edit this very object (no copy is made).</summary>
        public void SetDataReference(CyDialogData data)
        {
            Data = data;
        }

        /// <summary>
        /// false: fill the controls from <see cref="Data"/>; true: write the controls into <see cref="Data"/>.
        /// The base page has no controls of its own.
        /// </summary>
        protected virtual UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            return UpdateDialogDataResult.None;
        }

        /// <summary>Called when the page is shown the first time: fills the controls from the data.</summary>
        protected virtual void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            UpdateDialogData(false);
        }

        /// <summary>A control of the page changed: the data follows the controls.</summary>
        protected virtual void OnDialogPageChanged(object sender, EventArgs e)
        {
            // Only once the host has initialized the page: before that its controls hold designer values.
            if (pageInitialized && !updatingDialogData && initCount == 0)
                UpdateDialogData(true);
        }

        /// <summary>A value without a control of its own (fill, line) changed on the page.</summary>
        protected void OnNonVisualParamChanged(object sender, EventArgs e)
        {
            OnDialogPageChanged(sender, e);
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0)
                initCount--;
        }

        // Entry points for the host's dialogs (CyWizard, the object properties dialog).
        internal void InitPage(object sender)
        {
            pageInitialized = true;
            OnInitDialogPage(sender, new CyInitDialogEventArgs());
        }

        internal UpdateDialogDataResult UpdatePage(bool updateDialogData)
        {
            return UpdateDialogData(updateDialogData);
        }

        internal string Caption
        {
            get
            {
                if (preInitialized && !string.IsNullOrEmpty(preInitText))
                    return preInitText;
                return string.IsNullOrEmpty(Text) ? Name : Text;
            }
        }

        internal Size PageSize
        {
            get { return preInitialized && !preInitSize.IsEmpty ? preInitSize : Size; }
        }
    }

    /// <summary>Arguments of <see cref="CyUserDialogPage"/>'s OnInitDialogPage.</summary>
    public class CyInitDialogEventArgs : EventArgs
    {
    }
}

// Part of the stand-in CAD host: stands in for DialogEventArgs, which carries the result of a dialog shown for a tool.
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyUtil.Windows.Forms
#else
namespace Cad.CyUtil.Windows.Forms
#endif
{
    /// <summary>Event data of a dialog request; the handler sets <see cref="DialogResult"/>.</summary>
    public class DialogEventArgs : EventArgs
    {
        public DialogEventArgs()
        {
        }

        public DialogResult DialogResult { get; set; } = DialogResult.None;
    }
}

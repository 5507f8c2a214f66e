// Part of the stand-in CAD host: stands in for the host's dialog base form CyDialog (a Form with OK/Cancel).
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyGUI.Base
#else
namespace Cad.CyGUI.Base
#endif
{
    /// <summary>
    /// A dialog form with OK and Cancel buttons in a strip at the bottom. Derived dialogs add their
    /// controls as usual; when the dialog closes, <see cref="OnFinishingDialog"/> gets the result.
    /// </summary>
    public class CyDialog : Form
    {
        private const int ButtonStripHeight = 40;
        private readonly Panel buttonStrip;
        private readonly Button okButton;
        private readonly Button cancelButton;
        private bool finished;

        public CyDialog()
        {
            okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(88, 26) };
            cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Size = new Size(88, 26) };
            okButton.Click += OkButton_Click;
            cancelButton.Click += CancelButton_Click;
            buttonStrip = new Panel { Dock = DockStyle.Bottom, Height = ButtonStripHeight };
            buttonStrip.Controls.Add(okButton);
            buttonStrip.Controls.Add(cancelButton);
            buttonStrip.Resize += (s, e) => LayoutButtons();
            Controls.Add(buttonStrip);
            LayoutButtons();

            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>Called once when the dialog closes; <c>e.Result</c> is OK or Cancel.</summary>
        protected virtual void OnFinishingDialog(object sender, CyFinishDialogEventArgs e)
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            // The derived dialog's controls are laid out for its own client size; the button strip
            // is added below them if they would otherwise overlap it.
            int right = 0, bottom = 0;
            foreach (Control c in Controls)
            {
                if (c == buttonStrip || c.Dock != DockStyle.None)
                    continue;
                right = Math.Max(right, c.Right);
                bottom = Math.Max(bottom, c.Bottom);
            }
            int width = Math.Max(ClientSize.Width, right + 8);
            int height = Math.Max(ClientSize.Height, bottom + 8 + ButtonStripHeight);
            if (width != ClientSize.Width || height != ClientSize.Height)
                ClientSize = new Size(width, height);
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || finished)
                return;
            finished = true;
            OnFinishingDialog(this, new CyFinishDialogEventArgs(DialogResult == DialogResult.OK ? DialogResult.OK : DialogResult.Cancel));
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            if (!Modal)
                Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            if (!Modal)
                Close();
        }

        private void LayoutButtons()
        {
            int y = (buttonStrip.Height - okButton.Height) / 2;
            cancelButton.Location = new Point(buttonStrip.Width - cancelButton.Width - 8, y);
            okButton.Location = new Point(cancelButton.Left - okButton.Width - 8, y);
        }
    }
}

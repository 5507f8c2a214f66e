// Part of the stand-in CAD host: stands in for the host's wizard (CyWizard, CyWizardPage, ICyWizardPageProvider and their arguments).
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>Result of a dialog or wizard that is being closed.</summary>
    public class CyFinishDialogEventArgs : EventArgs
    {
        public CyFinishDialogEventArgs(DialogResult result)
        {
            Result = result;
        }

        public DialogResult Result { get; }
    }

    public delegate void CyFinishDialogEventHandler(object sender, CyFinishDialogEventArgs e);

    /// <summary>A data object that contributes pages to a wizard.</summary>
    public interface ICyWizardPageProvider
    {
        bool AddWizardPages(CyWizardPageArgs args);
    }

    /// <summary>Handed to <see cref="ICyWizardPageProvider.AddWizardPages"/>: the wizard to add pages to.</summary>
    public class CyWizardPageArgs
    {
        public CyWizardPageArgs(CyWizard wizardDialog)
        {
            WizardDialog = wizardDialog;
        }

        public CyWizard WizardDialog { get; }
    }

    /// <summary>A page of a <see cref="CyWizard"/>.</summary>
    public class CyWizardPage : CyUserDialogPage
    {
        /// <summary>Raised when the wizard closes, after <see cref="OnFinishingDialogPage"/>.</summary>
        public event CyFinishDialogEventHandler FinishedWizardPage;

        /// <summary>Called when the wizard closes (Finish: OK, otherwise Cancel).</summary>
        protected virtual void OnFinishingDialogPage(object sender, CyFinishDialogEventArgs e)
        {
        }

        /// <summary>A control of the page changed (usable as a handler of any control event).</summary>
        protected void OnWizardPageChanged(object sender, EventArgs e)
        {
            OnDialogPageChanged(sender, e);
        }

        internal void FinishPage(object sender, DialogResult result)
        {
            var e = new CyFinishDialogEventArgs(result);
            OnFinishingDialogPage(sender, e);
            FinishedWizardPage?.Invoke(this, e);
        }
    }

    /// <summary>
    /// A wizard: every <see cref="ICyWizardPageProvider"/> in the data list adds its pages; the user walks
    /// through them with Back/Next and ends with Finish (OK) or Cancel.
    /// </summary>
    public class CyWizard : Form
    {
        private readonly List<CyWizardPage> pages = new List<CyWizardPage>();
        private readonly HashSet<CyWizardPage> initializedPages = new HashSet<CyWizardPage>();
        private readonly Panel pagePanel;
        private readonly Button backButton, nextButton, finishButton, cancelButton;
        private int current = -1;
        private bool finished;

        public CyWizard()
        {
            Text = "Assistent";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            pagePanel = new Panel { Dock = DockStyle.Fill };
            var strip = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            cancelButton = new Button { Text = "Abbrechen", Size = new Size(96, 26) };
            finishButton = new Button { Text = "Fertig stellen", Size = new Size(96, 26) };
            nextButton = new Button { Text = "Weiter >", Size = new Size(96, 26) };
            backButton = new Button { Text = "< Zurück", Size = new Size(96, 26) };
            strip.Controls.AddRange(new Control[] { cancelButton, finishButton, nextButton, backButton });
            backButton.Click += (s, e) => Go(current - 1);
            nextButton.Click += (s, e) => Go(current + 1);
            finishButton.Click += FinishButton_Click;
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            CancelButton = cancelButton;
            Controls.Add(pagePanel);
            Controls.Add(strip);
        }

        /// <summary>Adds a page (called by the providers through <see cref="CyWizardPageArgs.WizardDialog"/>).</summary>
        public void AddWizardPage(CyWizardPage page)
        {
            if (page == null || pages.Contains(page))
                return;
            pages.Add(page);
            page.Visible = false;
            page.Location = Point.Empty;
            pagePanel.Controls.Add(page);
        }

        /// <summary>Collects the pages of the data objects and shows the wizard modally.</summary>
        public DialogResult ShowDialog(IWin32Window owner, CyDialogDataList dataList)
        {
            if (dataList != null)
            {
                foreach (object data in dataList)
                {
                    if (data is ICyWizardPageProvider provider)
                        provider.AddWizardPages(new CyWizardPageArgs(this));
                }
            }
            if (pages.Count == 0)
                return DialogResult.Cancel;

            int width = 0, height = 0;
            foreach (CyWizardPage page in pages)
            {
                page.Size = page.PageSize;
                width = Math.Max(width, page.Width);
                height = Math.Max(height, page.Height);
            }
            ClientSize = new Size(Math.Max(width, 420), height + 40);
            finished = false;
            current = -1;
            return ShowDialog(owner);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (pages.Count > 0 && current < 0)
                ShowPage(0);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || finished)
                return;
            finished = true;
            DialogResult result = DialogResult == DialogResult.OK ? DialogResult.OK : DialogResult.Cancel;
            foreach (CyWizardPage page in pages)
                page.FinishPage(this, result);
        }

        private void FinishButton_Click(object sender, EventArgs e)
        {
            if (current >= 0)
                pages[current].UpdatePage(true);
            DialogResult = DialogResult.OK;
        }

        private void Go(int index)
        {
            if (index < 0 || index >= pages.Count || index == current)
                return;
            // The page being left writes its controls into its data first.
            if (current >= 0)
                pages[current].UpdatePage(true);
            ShowPage(index);
        }

        private void ShowPage(int index)
        {
            if (current >= 0)
                pages[current].Visible = false;
            current = index;
            CyWizardPage page = pages[index];
            page.Visible = true;
            page.BringToFront();
            if (initializedPages.Add(page))
                page.InitPage(this);
            backButton.Enabled = index > 0;
            nextButton.Enabled = index < pages.Count - 1;
            finishButton.Enabled = index == pages.Count - 1;
        }
    }
}

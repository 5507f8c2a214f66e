// Part of the stand-in CAD host: stands in for the host's main window (menu, ribbon, status bar, tool options, MDI views).
using System.IO;
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>The host's main window. It is the plug-ins' host: plug-ins add their ribbon categories to it.</summary>
    public class MainForm : Form, IPlugInHost
    {
        private const int WM_CLOSE = 0x0010;

        private readonly string[] filesToOpen;
        private readonly MenuStrip menuStrip = new MenuStrip();
        private readonly ToolStripPanel ribbonPanel = new ToolStripPanel();
        private readonly StatusStrip statusStrip = new StatusStrip();
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private readonly Panel toolOptionsPanel = new Panel();
        private readonly List<ToolStrip> ribbonStrips = new List<ToolStrip>();
        private MouseButtons lastRibbonButton = MouseButtons.None;

        /// <summary>Creates the main window; the files given are opened once it is shown.</summary>
        public MainForm(params string[] filesToOpen)
        {
            this.filesToOpen = filesToOpen ?? new string[0];
            Application.MainForm = this;

            IsMdiContainer = true;
#if BRIVELIN
            Text = "Brivelin (Stand-in)";
#else
            Text = "Cad (Stand-in)";
#endif
            Size = new Size(1280, 900);
            StartPosition = FormStartPosition.WindowsDefaultLocation;

            BuildMenu();

            ribbonPanel.Dock = DockStyle.Top;
            ribbonPanel.Orientation = Orientation.Horizontal;

            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusStrip.Items.Add(statusLabel);
            statusStrip.MinimumSize = new Size(0, 22);

            toolOptionsPanel.Dock = DockStyle.Right;
            toolOptionsPanel.Width = 320;
            toolOptionsPanel.BorderStyle = BorderStyle.Fixed3D;
            toolOptionsPanel.AutoScroll = true;
            toolOptionsPanel.Visible = false;

            // Docking runs from the last added control to the first: menu on top, ribbon below it, status at the bottom,
            // tool options on the right, the MDI area fills the rest.
            Controls.Add(toolOptionsPanel);
            Controls.Add(ribbonPanel);
            Controls.Add(statusStrip);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
        }

        /// <summary>True while the main window closes.</summary>
        public bool IsApplicationClosing { get; private set; }

        /// <summary>The control shown in the tool-options panel, or null.</summary>
        public Control ToolOptionsControl => toolOptionsPanel.Controls.Count > 0 ? toolOptionsPanel.Controls[0] : null;

        /// <summary>The ribbon's tool strips, one per category.</summary>
        public IReadOnlyList<ToolStrip> RibbonStrips => ribbonStrips;

        /// <summary>Loads the plug-ins of a folder (or one assembly) with this window as their host.</summary>
        public List<IPlugIn> LoadPlugIns(string folderOrAssembly) => PlugInLoader.Load(folderOrAssembly, this);

        /// <summary>Opens a plan file or a saved document in a new plan view.</summary>
        public Document OpenFile(string path) => DocumentLoader.Open(path);

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadPlugIns(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlugIns"));
            foreach (string file in filesToOpen)
            {
                try
                {
                    OpenFile(file);
                }
                catch (Exception ex) when (ex is IOException || ex is FormatException || ex is SerializationException || ex is UnauthorizedAccessException)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        protected override void OnMdiChildActivate(EventArgs e)
        {
            base.OnMdiChildActivate(e);
            if (!IsApplicationClosing)
                Application.DocManager.SetActiveView(Application.DocManager.FindView(ActiveMdiChild));
        }

        protected override void WndProc(ref Message m)
        {
            // The closing flags must be set before the MDI children hear of the closing.
            if (m.Msg == WM_CLOSE)
            {
                IsApplicationClosing = true;
                Application.DocManager.SetAllDocumentsClosing(true);
                base.WndProc(ref m);
                if (!IsDisposed && Visible)
                {
                    IsApplicationClosing = false;
                    Application.DocManager.SetAllDocumentsClosing(false);
                }
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            IsApplicationClosing = true;
            Application.DocManager.SetAllDocumentsClosing(true);
            base.OnFormClosing(e);
            if (e.Cancel)
            {
                IsApplicationClosing = false;
                Application.DocManager.SetAllDocumentsClosing(false);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            Application.WriteDefaults();
        }

        /// <summary>Shows the status bar text.</summary>
        public void ShowStatusText(string text)
        {
            statusLabel.Text = text ?? string.Empty;
        }

        /// <summary>Shows a tool's options control on the right; null hides the panel.</summary>
        public void ShowToolOptions(Control optionsControl)
        {
            if (ToolOptionsControl == optionsControl && (optionsControl == null) == !toolOptionsPanel.Visible)
                return;
            toolOptionsPanel.Controls.Clear();
            if (optionsControl == null)
            {
                toolOptionsPanel.Visible = false;
                return;
            }
            int wanted = Math.Max(320, optionsControl.Width + 24);
            toolOptionsPanel.Width = ClientSize.Width > 0 ? Math.Min(wanted, ClientSize.Width / 2) : wanted;
            optionsControl.Dock = DockStyle.Fill;
            toolOptionsPanel.Controls.Add(optionsControl);
            toolOptionsPanel.Visible = true;
        }

        #region Ribbon

        /// <summary>Adds a plug-in category as a tool strip: a button per tool, a drop-down for a tool with sub tools.</summary>
        public void CategoryAddTools(CategoryToolsData categoryToolsData, ApplicationRibbonTabs ribbonTab, string tabText)
        {
            if (categoryToolsData == null)
                throw new BaseArgumentNullException("categoryToolsData");
            ImageList images = categoryToolsData.CategoryAndToolsImageList;
            string tabName = ribbonTab.ToString();

            ToolStrip strip = new ToolStrip
            {
                Name = tabName + categoryToolsData.CategoryGuid.ToString("D"),
                Text = tabText,
                GripStyle = ToolStripGripStyle.Hidden,
                Tag = categoryToolsData,
                ImageScalingSize = images?.ImageSize ?? new Size(16, 16)
            };
            ToolStripLabel title = new ToolStripLabel(categoryToolsData.CategoryName ?? tabText)
            {
                Image = ImageAt(images, categoryToolsData.CategoryImageIndex),
                ToolTipText = categoryToolsData.CategoryToolTipText,
                DisplayStyle = ToolStripItemDisplayStyle.ImageAndText
            };
            strip.Items.Add(title);
            strip.Items.Add(new ToolStripSeparator());
            foreach (ToolsData tool in categoryToolsData.CategoryTools ?? new ToolsDataList())
                strip.Items.Add(CreateRibbonItem(tool, tabName, images, false));

            ribbonStrips.Add(strip);
            ribbonPanel.Join(strip, ribbonPanel.Rows.Length);
        }

        /// <summary>Enables or disables every ribbon item of the tool.</summary>
        public void CategoryEnableTool(Guid toolGuid, bool enable)
        {
            foreach (ToolStripItem item in AllRibbonItems().Where(i => (i.Tag as ToolsData)?.ToolGuid == toolGuid))
                item.Enabled = enable;
        }

        /// <summary>Enables or disables the ribbon item named tab name + tool GUID without braces.</summary>
        public void CategoryEnableTool(string elementName, bool enable)
        {
            foreach (ToolStripItem item in AllRibbonItems().Where(i => string.Equals(i.Name, elementName, StringComparison.OrdinalIgnoreCase)))
                item.Enabled = enable;
        }

        private ToolStripItem CreateRibbonItem(ToolsData tool, string tabName, ImageList images, bool inDropDown)
        {
            bool hasSubTools = tool.SubOrHowTools != null && tool.SubOrHowTools.Count > 0;
            ToolStripItem item;
            if (inDropDown)
                item = new ToolStripMenuItem();
            else if (hasSubTools && tool.HasClickHandler)
                item = new ToolStripSplitButton();
            else if (hasSubTools)
                item = new ToolStripDropDownButton();
            else
                item = new ToolStripButton();

            item.Name = tabName + tool.ToolGuid.ToString("D");
            item.Text = tool.ToolName;
            item.ToolTipText = tool.ToolTipText;
            item.Image = ImageAt(images, tool.ToolImageIndex);
            item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            item.Tag = tool;

            if (hasSubTools && item is ToolStripDropDownItem dropDown)
            {
                foreach (ToolsData subTool in tool.SubOrHowTools)
                    dropDown.DropDownItems.Add(CreateRibbonItem(subTool, tabName, images, true));
            }

            item.MouseDown += (sender, e) => lastRibbonButton = e.Button;
            item.MouseUp += (sender, e) =>
            {
                if (e.Button == MouseButtons.Right && item.Enabled)
                    tool.PerformRightClick(Application.ActiveView);
            };
            if (item is ToolStripSplitButton split)
                split.ButtonClick += (sender, e) => OnRibbonClick(tool);
            else if (!hasSubTools)
                item.Click += (sender, e) => OnRibbonClick(tool);
            return item;
        }

        private void OnRibbonClick(ToolsData tool)
        {
            MouseButtons button = lastRibbonButton;
            lastRibbonButton = MouseButtons.None;
            if (button == MouseButtons.Right)
                return;
            tool.PerformClick(Application.ActiveView);
        }

        private IEnumerable<ToolStripItem> AllRibbonItems()
        {
            IEnumerable<ToolStripItem> Walk(ToolStripItemCollection items)
            {
                foreach (ToolStripItem item in items)
                {
                    yield return item;
                    if (item is ToolStripDropDownItem dropDown)
                    {
                        foreach (ToolStripItem child in Walk(dropDown.DropDownItems))
                            yield return child;
                    }
                }
            }
            return ribbonStrips.SelectMany(strip => Walk(strip.Items)).ToList();
        }

        private static Image ImageAt(ImageList images, int index) =>
            images != null && index >= 0 && index < images.Images.Count ? images.Images[index] : null;

        #endregion

        #region Menu

        private void BuildMenu()
        {
            ToolStripMenuItem file = new ToolStripMenuItem("&Datei");
            file.DropDownItems.Add(new ToolStripMenuItem("&Plan öffnen…", null, (s, e) => OpenWithDialog("Plan (*.txt)|*.txt|Alle Dateien (*.*)|*.*")));
            file.DropDownItems.Add(new ToolStripMenuItem("Dokument ö&ffnen…", null, (s, e) => OpenWithDialog(DocumentFilter)));
            file.DropDownItems.Add(new ToolStripMenuItem("Dokument &speichern…", null, (s, e) => SaveWithDialog()));
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add(new ToolStripMenuItem("&Beenden", null, (s, e) => Close()));

            ToolStripMenuItem edit = new ToolStripMenuItem("&Bearbeiten");
            edit.DropDownItems.Add(new ToolStripMenuItem("&Rückgängig", null, (s, e) => Undo()) { ShortcutKeys = Keys.Control | Keys.Z });
            edit.DropDownItems.Add(new ToolStripMenuItem("&Wiederholen", null, (s, e) => Redo()) { ShortcutKeys = Keys.Control | Keys.Y });
            edit.DropDownItems.Add(new ToolStripMenuItem("&Löschen", null, (s, e) => DeleteSelection()) { ShortcutKeys = Keys.Delete });
            edit.DropDownItems.Add(new ToolStripMenuItem("&Drehen", null, (s, e) => ChangeSelection((o, c) => o.Rotate(c, Vector3.unitZ, Math.PI / 2, true))));
            edit.DropDownItems.Add(new ToolStripMenuItem("&Spiegeln", null, (s, e) => ChangeSelection((o, c) => o.Mirror(c, Vector3.unitX, true))));
            edit.DropDownItems.Add(new ToolStripMenuItem("&Eigenschaften…", null, (s, e) => ShowSelectionProperties()));

            menuStrip.Items.Add(file);
            menuStrip.Items.Add(edit);
        }

        private const string DocumentFilter = "Dokument (*.cyd)|*.cyd|Alle Dateien (*.*)|*.*";

        private void OpenWithDialog(string filter)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = filter })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    OpenFile(dialog.FileName);
                }
                catch (Exception ex) when (ex is IOException || ex is FormatException || ex is SerializationException || ex is UnauthorizedAccessException)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void SaveWithDialog()
        {
            Document document = Application.ActiveDocument;
            if (document == null)
                return;
            string current = DocumentLoader.GetPath(document);
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = DocumentFilter, DefaultExt = "cyd" })
            {
                if (current != null && string.Equals(System.IO.Path.GetExtension(current), ".cyd", StringComparison.OrdinalIgnoreCase))
                    dialog.FileName = current;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    DocumentLoader.Save(document, dialog.FileName);
                }
                catch (Exception ex) when (ex is IOException || ex is SerializationException || ex is UnauthorizedAccessException)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void Undo()
        {
            Document document = Application.ActiveDocument;
            if (document == null)
                return;
            document.Undo();
            document.UpdateAllViews(ViewUpdateReason.DocumentModified, Application.ActiveViewMap);
        }

        private void Redo()
        {
            Document document = Application.ActiveDocument;
            if (document == null)
                return;
            document.Redo();
            document.UpdateAllViews(ViewUpdateReason.DocumentModified, Application.ActiveViewMap);
        }

        private void DeleteSelection()
        {
            Document document = Application.ActiveDocument;
            List<BaseObject> selected = SelectedObjects();
            if (document == null || selected.Count == 0)
                return;
            ToolSelect.ClearSelection(document, Application.ActiveViewMap as ViewMap2D);
            BaseObjectCollList objects = new BaseObjectCollList();
            foreach (BaseObject baseObject in selected)
                objects.Add(baseObject);
            document.Remove(objects, Document.UndoMode.Undo);
            document.UpdateAllViews(ViewUpdateReason.DocumentModified, Application.ActiveViewMap);
        }

        /// <summary>Turns or mirrors each selected object (with undo) about the centre of the selection's bounding box.</summary>
        private void ChangeSelection(Action<BaseObject, Vector3> change)
        {
            Document document = Application.ActiveDocument;
            List<BaseObject> selected = SelectedObjects();
            if (document == null || selected.Count == 0)
                return;
            Poly2 outlines = new Poly2();
            foreach (BaseObject baseObject in selected)
                outlines.Points.AddRange(baseObject.GetPoly2D(null).Points);
            Vector3 center = new Vector3(outlines.GetCenter());
            foreach (BaseObject baseObject in selected)
                change(baseObject, center);
            document.UpdateAllViews(ViewUpdateReason.DocumentModified, Application.ActiveViewMap);
        }

        private void ShowSelectionProperties()
        {
            Document document = Application.ActiveDocument;
            BaseObject selected = SelectedObjects().FirstOrDefault();
            if (document == null || selected == null)
                return;
            // The dialog edits a copy of the object's data; OK applies it to the object (OnAppliedData).
            if (selected.GetDataFromObject(true) is BasePropertiesCollList data && data.ShowDialog(this) == DialogResult.OK)
                selected.ApplyData(data);
        }

        private static List<BaseObject> SelectedObjects()
        {
            Document document = Application.ActiveDocument;
            return document == null ? new List<BaseObject>() : ToolSelect.GetSelection(document).ToList();
        }

        #endregion
    }
}

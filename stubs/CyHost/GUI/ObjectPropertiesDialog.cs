// Part of the stand-in CAD host: stands in for the host's object properties dialog (the pages of a properties list in tabs).
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>
    /// The object properties dialog: every <see cref="ICyDialogPageProvider"/> of the list adds its
    /// pages, which are shown in tabs of a <see cref="CyDialog"/>; OK writes every page back into its data.
    /// </summary>
    public static class ObjectPropertiesDialog
    {
        /// <summary>Shows the pages of <paramref name="props"/>; Cancel when no member adds a page.</summary>
        public static DialogResult Show(BasePropertiesCollList props, IWin32Window owner)
        {
            var args = new CyDialogPageArgs();
            if (props != null)
            {
                foreach (object item in props)
                {
                    if (item is ICyDialogPageProvider provider)
                        provider.AddDialogPages(args);
                }
            }

            var pages = new List<CyUserDialogPage>();
            CollectPages(args.PageContainer.PageNodes, pages);
            if (args.ParentPageNode != null && args.ParentPageNode != args.PageContainer)
                CollectPages(args.ParentPageNode.PageNodes, pages);
            if (pages.Count == 0)
                return DialogResult.Cancel;

            using (var dialog = new PagesDialog(pages))
                return dialog.ShowDialog(owner);
        }

        private static void CollectPages(IEnumerable nodes, List<CyUserDialogPage> pages)
        {
            if (nodes == null)
                return;
            foreach (object node in nodes)
            {
                if (node is CyUserDialogPage page && !pages.Contains(page))
                    pages.Add(page);
            }
        }

        private sealed class PagesDialog : CyDialog
        {
            private readonly List<CyUserDialogPage> pages;

            public PagesDialog(List<CyUserDialogPage> pages)
            {
                this.pages = pages;
                Text = "Eigenschaften";
                var tabs = new TabControl { Dock = DockStyle.Fill };
                var images = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
                int width = 0, height = 0;
                foreach (CyUserDialogPage page in pages)
                {
                    var tab = new TabPage(page.Caption) { AutoScroll = true };
                    if (page.ListImage != null)
                    {
                        images.Images.Add(page.ListImage);
                        tab.ImageIndex = images.Images.Count - 1;
                    }
                    page.Size = page.PageSize;
                    page.Location = Point.Empty;
                    tab.Controls.Add(page);
                    tabs.TabPages.Add(tab);
                    width = Math.Max(width, page.Width);
                    height = Math.Max(height, page.Height);
                }
                if (images.Images.Count > 0)
                    tabs.ImageList = images;
                Controls.Add(tabs);
                tabs.BringToFront();
                // Room for the tab headers and borders, and for the OK/Cancel strip.
                ClientSize = new Size(Math.Max(width + 16, 360), height + 40 + 40);
            }

            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);
                foreach (CyUserDialogPage page in pages)
                    page.InitPage(this);
            }

            protected override void OnFinishingDialog(object sender, CyFinishDialogEventArgs e)
            {
                if (e.Result != DialogResult.OK)
                    return;
                foreach (CyUserDialogPage page in pages)
                    page.UpdatePage(true);
            }
        }
    }
}

// Part of the stand-in CAD host: stands in for the page container that dialog data fills with its property pages.
#if BRIVELIN
namespace Brivelin.CyGUI.Base
#else
namespace Cad.CyGUI.Base
#endif
{
    /// <summary>Where <c>AddDialogPages</c> puts its pages: under <see cref="ParentPageNode"/> if there is one, else into <see cref="PageContainer"/>.</summary>
    public class CyDialogPageArgs
    {
        /// <summary>Pages go into <paramref name="pageContainer"/> (a new, empty node if null) unless a parent node is given.</summary>
        public CyDialogPageArgs(PageNode pageContainer = null, PageNode parentPageNode = null)
        {
            PageContainer = pageContainer ?? new PageNode();
            ParentPageNode = parentPageNode;
        }

        public PageNode PageContainer { get; }

        public PageNode ParentPageNode { get; }
    }

    /// <summary>A node of the dialog's page tree; <see cref="PageNodes"/> collects the pages added below it.</summary>
    public class PageNode
    {
        public PageNodeList PageNodes { get; } = new PageNodeList();
    }

    /// <summary>The pages added to a <see cref="PageNode"/>, in the order they were added.</summary>
    public class PageNodeList : List<CyUserDialogPage>
    {
    }
}

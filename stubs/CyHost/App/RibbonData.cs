// Part of the stand-in CAD host: stands in for the host's ribbon description (categories, tools, tabs) that plug-ins fill.
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>Handler of a ribbon tool click: the active view and the tool's key.</summary>
    public delegate void ToolClickEventHandler(IView view, Guid toolGuid);

    /// <summary>The ribbon tabs a plug-in can put its category on (both host versions).</summary>
    public enum ApplicationRibbonTabs
    {
        CyFEP,
        FireEvacPlan
    }

    /// <summary>One ribbon tool: a button, or a drop-down when it has sub tools.</summary>
    public class ToolsData
    {
        /// <summary>The kinds of tool both host versions know.</summary>
        public enum TypeOfTool
        {
            ClickTool,
            SubOrHowTool,
            SubTool,
            Button,
            Menu,
            Flyout
        }

        public ToolsData(Guid toolGuid)
        {
            ToolGuid = toolGuid;
        }

        public Guid ToolGuid { get; }
        public string ToolName { get; set; }
        public string ToolTipText { get; set; }
        public int ToolImageIndex { get; set; } = -1;
        public TypeOfTool ToolType { get; set; }
        public TypeOfTool RibbonToolType { get; set; }
        public ToolsDataList SubOrHowTools { get; set; }

        public event ToolClickEventHandler ToolClickHandler;
        public event ToolClickEventHandler ToolRightClickHandler;

        /// <summary>True when a left click does something.</summary>
        public bool HasClickHandler => ToolClickHandler != null;

        /// <summary>The host calls this on a left click of the tool.</summary>
        public void PerformClick(IView view) => ToolClickHandler?.Invoke(view, ToolGuid);

        /// <summary>The host calls this on a right click of the tool.</summary>
        public void PerformRightClick(IView view) => ToolRightClickHandler?.Invoke(view, ToolGuid);
    }

    /// <summary>A list of ribbon tools.</summary>
    public class ToolsDataList : List<ToolsData>
    {
    }

    /// <summary>A plug-in's ribbon category: its tools and the images they refer to.</summary>
    public class CategoryToolsData
    {
        public CategoryToolsData(Guid categoryGuid)
        {
            CategoryGuid = categoryGuid;
        }

        public Guid CategoryGuid { get; }
        public IPlugIn CategoryPlugIn { get; set; }
        public ImageList CategoryAndToolsImageList { get; set; }
        public int CategoryImageIndex { get; set; } = -1;
        public string CategoryName { get; set; }
        public string CategoryToolTipText { get; set; }
        public bool DocumentRelated { get; set; }
        public ToolsDataList CategoryTools { get; set; } = new ToolsDataList();
    }
}

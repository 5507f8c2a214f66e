// Part of the stand-in CAD host: stands in for the host's static Application (active document/view, registries, main window).
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>The running host: what is active, the registries and the main window.</summary>
    public static class Application
    {
        private static PrintDocument printDocument;
        private static string statusbarText = string.Empty;

        /// <summary>The GUID of the host version stood in for; plug-ins check it.</summary>
#if BRIVELIN
        public static Guid AppGuid { get; internal set; } = new Guid("{E74F4F84-EFA6-46A8-91CD-9DE3ED514807}");
#else
        public static Guid AppGuid { get; internal set; } = new Guid("{B15E3B74-1BD4-4614-BD0A-DBFF149CA8B9}");
#endif

        /// <summary>The host's main window (null until it is created).</summary>
        public static MainForm MainForm { get; set; }

        /// <summary>The MDI parent: the main window, with the ribbon switches.</summary>
        public static MainForm MDIParent => MainForm;

        /// <summary>The owner for dialogs.</summary>
        public static IWin32Window MDIWindow => MainForm;

        public static DocManager DocManager { get; } = new DocManager();

        /// <summary>The view of the active window. Setting it does not raise ActiveViewChanged (see DocManager.RaiseActiveViewChanged).</summary>
        public static IView ActiveView
        {
            get => DocManager.ActiveView;
            set => DocManager.ActiveView = value;
        }

        public static Document ActiveDocument => ActiveView?.Document ?? DocManager.ActiveDocument;

        public static BFoil ActiveFoil => ActiveView?.ActiveFoil;

        public static IViewMap ActiveViewMap => ActiveView?.ViewMap;

        public static ViewMan ActiveViewMan => ActiveViewMap?.ViewMan;

        /// <summary>The registered default properties of the object types.</summary>
        public static BasePropertiesCollList BaseProps { get; } = new BasePropertiesCollList();

        /// <summary>The object categories and the types registered in them.</summary>
        public static BaseObjectCategoryList Categories { get; } = BaseObjectCategoryList.CreateHostCategories();

        /// <summary>The host's printer settings (paper sizes A0 to A4).</summary>
        public static PrintDocument PrintDocument => printDocument ?? (printDocument = new PrintDocument());

        /// <summary>The length unit values are shown in.</summary>
        public static Unit DefaultLengthUnit { get; set; } = new Unit();

        /// <summary>The text of the status bar.</summary>
        public static string StatusbarText
        {
            get => statusbarText;
            set
            {
                statusbarText = value ?? string.Empty;
                MainForm?.ShowStatusText(statusbarText);
            }
        }

        public static void RegisterBaseObjectType(BaseObjectCategory category, Type baseObjectType, string typeName, bool hidden)
        {
            if (category == null)
                throw new BaseArgumentNullException("category");
            if (baseObjectType == null)
                throw new BaseArgumentNullException("baseObjectType");
            category.BaseObjectTypes[baseObjectType] = typeName;
        }

        public static void RegisterBasePropertiesObject(BaseProperties properties)
        {
            if (properties == null)
                throw new BaseArgumentNullException("properties");
            BaseProps.Add(properties);
            // A defaults provider gets the defaults kept from the last run.
            (properties as ICyDialogDefaultsProvider)?.ReadDefaults(DefaultsEventArgs(properties));
        }

        /// <summary>Writes the defaults of every registered defaults provider to the configuration (the program ends).</summary>
        internal static void WriteDefaults()
        {
            foreach (BaseProperties properties in BaseProps.OfType<BaseProperties>())
                (properties as ICyDialogDefaultsProvider)?.WriteDefaults(DefaultsEventArgs(properties));
            CyConfiguration.Default.PersistChanges();
        }

        private static CyDialogDefaultsEventArgs DefaultsEventArgs(BaseProperties properties) =>
            new CyDialogDefaultsEventArgs(CyConfiguration.Default.GetCategory(properties.BaseObjectType.FullName + "." + properties.SubType));

        /// <summary>Shows a tool's options control in the tool-options panel (null hides the panel).</summary>
        public static void ShowToolOptions(Control optionsControl) => MainForm?.ShowToolOptions(optionsControl);

        /// <summary>Hides the tool-options panel.</summary>
        public static void CloseToolOptionsWindow() => MainForm?.ShowToolOptions(null);
    }

    /// <summary>A category of object types (the object filter and the type lists use them).</summary>
    public class BaseObjectCategory
    {
        public BaseObjectCategory(BaseObjectCategory parent, string name, bool visible, bool selectable, bool printable)
        {
            Parent = parent;
            Name = name;
            parent?.SubCategories.Add(this);
        }

        public BaseObjectCategory Parent { get; }
        public string Name { get; }
        public List<BaseObjectCategory> SubCategories { get; } = new List<BaseObjectCategory>();

        /// <summary>The types registered in this category and their display names.</summary>
        public Dictionary<Type, string> BaseObjectTypes { get; } = new Dictionary<Type, string>();

        /// <summary>This category or a sub category holding the type, or null.</summary>
        public BaseObjectCategory FindCategoryByType(Type type)
        {
            if (BaseObjectTypes.ContainsKey(type))
                return this;
            return SubCategories.Select(c => c.FindCategoryByType(type)).FirstOrDefault(c => c != null);
        }
    }

    /// <summary>The host's top-level object categories.</summary>
    public class BaseObjectCategoryList : List<BaseObjectCategory>
    {
        public void AddCategory(BaseObjectCategory category)
        {
            if (category == null)
                throw new BaseArgumentNullException("category");
            if (!Contains(category))
                Add(category);
        }

        /// <summary>The category (at any depth) holding the type, or null.</summary>
        public BaseObjectCategory FindCategoryByType(Type type) =>
            this.Select(c => c.FindCategoryByType(type)).FirstOrDefault(c => c != null);

        /// <summary>The host's own categories: building parts and 2D objects.</summary>
        internal static BaseObjectCategoryList CreateHostCategories()
        {
            BaseObjectCategoryList list = new BaseObjectCategoryList();
            BaseObjectCategory building = new BaseObjectCategory(null, "Bauteile", true, true, true);
            building.BaseObjectTypes[typeof(BaseWall)] = "Wände";
            building.BaseObjectTypes[typeof(BaseFloor)] = "Räume";
            list.AddCategory(building);
            BaseObjectCategory drawing = new BaseObjectCategory(null, "2D-Objekte", true, true, true);
            drawing.BaseObjectTypes[typeof(BasePoly)] = "Polygone";
            list.AddCategory(drawing);
            return list;
        }
    }

    public delegate void ViewEventHandler(ViewEventArgs e);

    public delegate void DocumentEventHandler(DocumentEventArgs e);

    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(IView view)
        {
            View = view;
        }

        public IView View { get; }
    }

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    /// <summary>The "close views" wizard of the host; the stand-in has none, it only says whether it is closing views.</summary>
    public static class CloseViewsWizard
    {
        public static bool IsClosingViews { get; internal set; }
    }
}

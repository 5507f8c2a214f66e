/*
 * Registers a plug-in with the CAD host: it builds a ribbon category of tools, registers its own
 * drawing object types and property objects, and tracks view changes to enable or disable those
 * tools. Tool clicks from the host call the static handlers, which push interactive drawing tools
 * onto the clicked view's document tool stack or open dialogs. The assistant tool counts the
 * objects a new plan view would show, runs a wizard against the shared static FRWPlanSettingsData,
 * and opens a custom top view whose type filter is set up by SetupOpenFRWPlanViewManVisibilities.
 * The host's ViewCreated event reapplies that same filter to every FEPViewMap2D view it opens.
 * Initialize must run before any handler, because it wires the events and the tool tree that route
 * control back here.
 */
using System;
using System.Drawing;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using Cad.CyCore.Tools;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.V2D;


using Cad.CyGUI.Base;

using Cad.CyMath;

using Cad.CyAEC;

using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.View;
using Cad.PlugIns.FRWPlan.Tools;
using Cad.PlugIns.FRWPlan.Dialogs;
using Cad.PlugIns.FRWPlan.Assistant;

using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.FRWPlan
{
    /// <summary>
    /// Implements IPlugIn (construction, Initialize, Dispose and the descriptive properties) and
    /// ILicenseComponent (license file reading and trial queries).
    /// </summary>
    public class FRWPlan : IPlugIn, ILicenseComponent
    {
        /// <summary>
        /// Serves as the key under which ReadLicenseFile stores a license and as the ApplicationID
        /// the host sees.
        /// </summary>
        const string strPlugInKey = "FRWPlan";
        const int intLicVers = 5;

        /// <summary>
        /// TrialExpired and TrialDaysLeft both look up this single key, so they always describe the
        /// same trial.
        /// </summary>
        private static readonly Guid trialKey = new Guid("{3F68D600-20FA-44F4-B830-D41DF174A37D}");

        /// <summary>
        /// A static list shared by every instance; the category and all tools refer to images in it
        /// by the indices stored below.
        /// </summary>
        private static readonly ImageList CategoryImageList = new ImageList();
        static int intCategoryImageIndex;
        static int intNewViewImageIndex;
        static int intAssistantToolImageIndex;
        static int intSymbolLegendToolImageIndex;
        static int intLabelingToolImageIndex;
        static int intDrawingElementsToolImageIndex;
        static int intStraightArrowToolImageIndex;
        static int intCurvyArrowToolImageIndex;
        static int intLocationToolImageIndex;
        static int intWallRepresentationToolImageIndex;
        static int intRoomRepresentationToolImageIndex;
        static int intRoomDataToolImageIndex;
        static int intColorRoomDataToolImageIndex;
        static int intUncolorRoomDataToolImageIndex;

        /// <summary>
        /// Takes Version from the executing assembly and the texts from resources, then fills the
        /// shared image list. Because the list and indices are static, each construction appends
        /// another fourteen images and moves every index to the newest copy.
        /// </summary>
        public FRWPlan()
        {
            this.Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            this.Name = Resources.Strings.strPlugInName;
            this.Author = Resources.Strings.strPlugInAuthor;
            this.Description = Resources.Strings.strPlugInDescription;
            CategoryImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            CategoryImageList.ImageSize = new System.Drawing.Size(16, 16);
            CategoryImageList.TransparentColor = System.Drawing.Color.Transparent;
            
            // ImageCollection.Add returns the new image's position, so on the first construction
            // the category gets index 0, the assistant 1 and so on up to 13 for the uncolor tool.
            intCategoryImageIndex = CategoryImageList.Images.Add(Resources.Images.imgSymbolMenu, CategoryImageList.TransparentColor);

            intAssistantToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgAssistant, CategoryImageList.TransparentColor);
            // Uses the same resource as the category image but stores a separate index.
            intSymbolLegendToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgSymbolMenu, CategoryImageList.TransparentColor);
            intLabelingToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgLegend, CategoryImageList.TransparentColor);
            intDrawingElementsToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgDrawingElements, CategoryImageList.TransparentColor);
            intStraightArrowToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgArrow, CategoryImageList.TransparentColor);
            intCurvyArrowToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgArrowAngled, CategoryImageList.TransparentColor);
            intLocationToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgLocation, CategoryImageList.TransparentColor);
            intNewViewImageIndex = CategoryImageList.Images.Add(Resources.Images.imgNewView, CategoryImageList.TransparentColor);
            intWallRepresentationToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgWallData, CategoryImageList.TransparentColor);
            intRoomRepresentationToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgRoomRep, CategoryImageList.TransparentColor);
            intRoomDataToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgRoomData, CategoryImageList.TransparentColor);
            intColorRoomDataToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgColorRoom, CategoryImageList.TransparentColor);
            intUncolorRoomDataToolImageIndex = CategoryImageList.Images.Add(Resources.Images.imgUncolorRoom, CategoryImageList.TransparentColor);
        }

        /// <summary>
        /// Builds the whole tool tree in memory first and hands it to the host in one
        /// CategoryAddTools call, then registers the drawing object types and their property
        /// objects. Handlers attached here are the only way tool clicks reach this class.
        /// </summary>
        public void Initialize(IPlugInHost plugInHost)
        {
            // The plug-in refuses any host application whose AppGuid differs from this value, and
            // the exception aborts initialization before any event or tool is registered.
            if (!Application.AppGuid.Equals(new Guid("{B15E3B74-1BD4-4614-BD0A-DBFF149CA8B9}")))
                throw new InvalidHostAppException();

            // These three subscriptions keep tool enablement and view setup in step with the host;
            // OnViewChanged and OnDocumentLoaded are instance methods, so this instance stays
            // referenced by the DocManager.
            Application.DocManager.ActiveViewChanged += OnViewChanged;
            Application.DocManager.DocumentLoaded += OnDocumentLoaded;
            Application.DocManager.ViewCreated += OnViewCreated;

            // The category is DocumentRelated, and each top-level tool gets its own ToolsDataList
            // so that sub-tools can be attached to it below.
            CategoryToolsData categoryToolsData = new CategoryToolsData(new Guid(Resources.Guids.FRWPlan));
            categoryToolsData.CategoryPlugIn = this;
            categoryToolsData.CategoryAndToolsImageList = CategoryImageList;
            categoryToolsData.CategoryImageIndex = intCategoryImageIndex;
            categoryToolsData.CategoryName = Resources.Strings.strFireEscapePlan;
            categoryToolsData.CategoryToolTipText = categoryToolsData.CategoryName;
            categoryToolsData.DocumentRelated = true;
            categoryToolsData.CategoryTools = new ToolsDataList();

            ToolsData assistantToolsData = new ToolsData(new Guid(Resources.Guids.OpenAssistant));
            assistantToolsData.ToolName = Resources.Strings.strAssistant;
            assistantToolsData.ToolType = ToolsData.TypeOfTool.ClickTool;
            assistantToolsData.ToolImageIndex = intAssistantToolImageIndex;
            assistantToolsData.ToolTipText = assistantToolsData.ToolName;
            assistantToolsData.ToolClickHandler += OnAssistantTool;
            assistantToolsData.SubOrHowTools = new ToolsDataList();
            categoryToolsData.CategoryTools.Add(assistantToolsData);

            // Labeling has no click handler of its own; its RibbonToolType of SubOrHowTool makes
            // it a container for the symbol legend entry added to its SubOrHowTools.
            ToolsData LabelingToolsData = new ToolsData(new Guid(Resources.Guids.Labeling));
            LabelingToolsData.ToolName = Resources.Strings.strLegends;
            LabelingToolsData.ToolType = ToolsData.TypeOfTool.ClickTool;
            LabelingToolsData.RibbonToolType = ToolsData.TypeOfTool.SubOrHowTool;
            LabelingToolsData.ToolImageIndex = intLabelingToolImageIndex;
            LabelingToolsData.ToolTipText = LabelingToolsData.ToolName;
            LabelingToolsData.SubOrHowTools = new ToolsDataList();
            categoryToolsData.CategoryTools.Add(LabelingToolsData);

            ToolsData symbolLegendToolsData = new ToolsData(new Guid(Resources.Guids.OpenLegend));
            symbolLegendToolsData.ToolName = Resources.Strings.strSymbolLegend;
            symbolLegendToolsData.ToolType = ToolsData.TypeOfTool.ClickTool;
            symbolLegendToolsData.ToolImageIndex = intSymbolLegendToolImageIndex;
            symbolLegendToolsData.ToolTipText = symbolLegendToolsData.ToolName;
            symbolLegendToolsData.ToolClickHandler += OnSymbolLegendTool;
            LabelingToolsData.SubOrHowTools.Add(symbolLegendToolsData);

            ToolsData drawingElementsToolsData = new ToolsData(new Guid(Resources.Guids.DrawingElements));
            drawingElementsToolsData.ToolName = Resources.Strings.strDrawingElements;
            drawingElementsToolsData.ToolType = ToolsData.TypeOfTool.ClickTool;
            drawingElementsToolsData.ToolImageIndex = intDrawingElementsToolImageIndex;
            drawingElementsToolsData.ToolTipText = drawingElementsToolsData.ToolName;
            // Drawing elements reacts only to a right-click, which opens the properties dialog;
            // its three SubTool children below carry the click handlers that start drawing.
            drawingElementsToolsData.ToolRightClickHandler += OnDrawingElementsToolRightClick;
            drawingElementsToolsData.SubOrHowTools = new ToolsDataList();
            categoryToolsData.CategoryTools.Add(drawingElementsToolsData);

            ToolsData StraightArrowToolsData = new ToolsData(new Guid(Resources.Guids.StraightArrow));
            StraightArrowToolsData.ToolName = Resources.Strings.strArrowStraight;
            StraightArrowToolsData.ToolType = ToolsData.TypeOfTool.SubTool;
            StraightArrowToolsData.ToolImageIndex = intStraightArrowToolImageIndex;
            StraightArrowToolsData.ToolTipText = StraightArrowToolsData.ToolName;
            StraightArrowToolsData.ToolClickHandler += OnStraightArrowTool;
            drawingElementsToolsData.SubOrHowTools.Add(StraightArrowToolsData);

            ToolsData CurvyArrowToolsData = new ToolsData(new Guid(Resources.Guids.CurvyArrow));
            CurvyArrowToolsData.ToolName = Resources.Strings.strArrowCurvy;
            CurvyArrowToolsData.ToolType = ToolsData.TypeOfTool.SubTool;
            CurvyArrowToolsData.ToolImageIndex = intCurvyArrowToolImageIndex;
            CurvyArrowToolsData.ToolTipText = CurvyArrowToolsData.ToolName;
            CurvyArrowToolsData.ToolClickHandler += OnCurvyArrowTool;
            drawingElementsToolsData.SubOrHowTools.Add(CurvyArrowToolsData);

            ToolsData LocationToolsData = new ToolsData(new Guid(Resources.Guids.Location));
            LocationToolsData.ToolName = Resources.Strings.strPlacePosition;
            LocationToolsData.ToolType = ToolsData.TypeOfTool.SubTool;
            LocationToolsData.ToolImageIndex = intLocationToolImageIndex;
            LocationToolsData.ToolTipText = LocationToolsData.ToolName;
            LocationToolsData.ToolClickHandler += OnLocationTool;
            drawingElementsToolsData.SubOrHowTools.Add(LocationToolsData);

            // Wall representation is a plain click tool; its SubOrHowTools list is created but
            // nothing is added to it.
            ToolsData wallRepresentationToolsData = new ToolsData(new Guid(Resources.Guids.WallRepresentation));
            wallRepresentationToolsData.ToolName = Resources.Strings.strWallRepresentation;
            wallRepresentationToolsData.ToolType = ToolsData.TypeOfTool.ClickTool;
            wallRepresentationToolsData.ToolImageIndex = intWallRepresentationToolImageIndex;
            wallRepresentationToolsData.RibbonToolType = ToolsData.TypeOfTool.ClickTool;
            wallRepresentationToolsData.ToolTipText = wallRepresentationToolsData.ToolName;
            wallRepresentationToolsData.ToolClickHandler += OnWallRepresentationTool;
            wallRepresentationToolsData.SubOrHowTools = new ToolsDataList();
            categoryToolsData.CategoryTools.Add(wallRepresentationToolsData);

            // Room representation has no click handler; it only groups the room data, color and
            // uncolor tools added beneath it.
            ToolsData roomRepresentationToolsData = new ToolsData(new Guid(Resources.Guids.RoomRepresentation));
            roomRepresentationToolsData.ToolName = Resources.Strings.strRoomRepresentation;
            roomRepresentationToolsData.ToolType = ToolsData.TypeOfTool.ClickTool;
            roomRepresentationToolsData.ToolImageIndex = intRoomRepresentationToolImageIndex;
            roomRepresentationToolsData.ToolTipText = roomRepresentationToolsData.ToolName;
            roomRepresentationToolsData.SubOrHowTools = new ToolsDataList();
            categoryToolsData.CategoryTools.Add(roomRepresentationToolsData);

            ToolsData roomDataToolsData = new ToolsData(new Guid(Resources.Guids.OpenRoomData));
            roomDataToolsData.ToolName = Resources.Strings.strColorSelection;
            roomDataToolsData.ToolType = ToolsData.TypeOfTool.ClickTool;
            roomDataToolsData.ToolImageIndex = intRoomDataToolImageIndex;
            roomDataToolsData.ToolTipText = roomDataToolsData.ToolName;
            roomDataToolsData.ToolClickHandler += OnRoomDataTool;
            roomRepresentationToolsData.SubOrHowTools.Add(roomDataToolsData);

            ToolsData colorRoomDataToolsData = new ToolsData(new Guid(Resources.Guids.ColorRoomData));
            colorRoomDataToolsData.ToolName = Resources.Strings.strColorRooms;
            colorRoomDataToolsData.ToolType = ToolsData.TypeOfTool.ClickTool;
            colorRoomDataToolsData.ToolImageIndex = intColorRoomDataToolImageIndex;
            colorRoomDataToolsData.ToolTipText = colorRoomDataToolsData.ToolName;
            colorRoomDataToolsData.ToolClickHandler += OnColorRoomDataTool;
            roomRepresentationToolsData.SubOrHowTools.Add(colorRoomDataToolsData);

            ToolsData uncolorRoomDataToolsData = new ToolsData(new Guid(Resources.Guids.UncolorRoomData));
            uncolorRoomDataToolsData.ToolName = Resources.Strings.strUncolorRoom;
            uncolorRoomDataToolsData.ToolType = ToolsData.TypeOfTool.ClickTool;
            uncolorRoomDataToolsData.ToolImageIndex = intUncolorRoomDataToolImageIndex;
            uncolorRoomDataToolsData.ToolTipText = uncolorRoomDataToolsData.ToolName;            
            uncolorRoomDataToolsData.ToolClickHandler += OnUncolorRoomDataTool;
            roomRepresentationToolsData.SubOrHowTools.Add(uncolorRoomDataToolsData);

            // Places the finished category on the CyFEP ribbon tab; the same tab name is later
            // combined with element keys in OnViewChanged to address ribbon elements.
            plugInHost.CategoryAddTools(categoryToolsData, ApplicationRibbonTabs.CyFEP, Resources.Strings.strFireEscapePlan);

            // FEPMarkingCategory is built with FEPCategory as its parent, and only the parent is
            // passed to AddCategory.
            BaseObjectCategory FEPCategory = new BaseObjectCategory(null, Resources.Strings.strFireEscapePlan, true, true, true);
            BaseObjectCategory FEPMarkingCategory = new BaseObjectCategory(FEPCategory, Resources.Strings.strMarkings, true, true, true);

            Application.Categories.AddCategory(FEPCategory);

            // Arrows and locations go under the markings sub-category, while frames, legends,
            // texts and symbols go directly under the parent category.
            Application.RegisterBaseObjectType(FEPMarkingCategory, typeof(FEPArrow), Resources.Strings.strArrowPlural, false);
            Application.RegisterBaseObjectType(FEPMarkingCategory, typeof(FEPLocation), Resources.Strings.strLocationSingular, false);
            Application.RegisterBaseObjectType(FEPCategory, typeof(BaseFEPFrame), Resources.Strings.strFrame, false);
            Application.RegisterBaseObjectType(FEPCategory, typeof(BaseFEPLegend), Resources.Strings.strLegend, false);
            Application.RegisterBaseObjectType(FEPCategory, typeof(BaseFEPText), Resources.Strings.strTexts, false);
            Application.RegisterBaseObjectType(FEPCategory, typeof(BaseFEPSymbol), Resources.Strings.strSymbols, false);

            //register the BasePropertiesObjects
            Application.RegisterBasePropertiesObject(new FEPArrowProperties(typeof(FEPArrow), 0));
            // Each property object is registered for its type with key 0;
            // OnDrawingElementsToolRightClick looks up the arrow entry with that same type and
            // key.
            Application.RegisterBasePropertiesObject(new FEPLocationProperties(typeof(FEPLocation), 0));
        }

        public void Dispose()
        {            
        }

        public string Description { get; }

        public string Author { get; }

        public string Name { get; }

        public string Version { get; }

        /// <summary>
        /// Returns 1 when LicenseHelper.AddLicense accepts the file at path under strPlugInKey, and
        /// 0 otherwise.
        /// </summary>
        public int ReadLicenseFile(string path)
        {
            if (LicenseHelper.AddLicense(path, strPlugInKey))
            {
                return 1;
            }

            return 0;
        }

        public string ApplicationID => strPlugInKey;

        public bool IsLicensed => true;

        /// <summary>
        /// Both trial queries go through LicenseHelper with trialKey and hold no state of their
        /// own.
        /// </summary>
        public bool TrialExpired => LicenseHelper.HasExpired(trialKey);

        public int TrialDaysLeft => LicenseHelper.TrialDaysLeft(trialKey);

        /// <summary>
        /// Starts the symbol legend tool only for a graphic view of a document whose view manager
        /// is an FEPViewManTopView, so it does nothing in ordinary top views.
        /// </summary>
        private static void OnSymbolLegendTool(IView pView, Guid pToolGuid)
        {
            if ((pView == null) || (pView.Document == null)) return;
            if (!pView.IsGraphicView) return;
            if (!(pView.ViewMap.ViewMan is FEPViewManTopView)) return;

            ToolSymbolLegend aTool = new ToolSymbolLegend(pView.Document, pView.ActiveFoil, string.Empty, null, Tool.ExclusiveMode.ClearSelection);
            // The legend tool is initialized before it is pushed, unlike the arrow and location
            // tools, which are pushed as constructed.
            aTool.Initialize();

            pView.Document.ToolStack.Push(aTool, true);
        }

        /// <summary>
        /// Starts the curvy arrow tool for graphic views that have a document; no view manager type
        /// is required here.
        /// </summary>
        private static void OnCurvyArrowTool(IView pView, Guid pToolGuid)
        {
            if ((pView == null) || (pView.Document == null)) return;
            if (!pView.IsGraphicView) return;

            // The tool is built for the application's active document and foil but pushed on the
            // stack of the clicked view's document.
            Tool aTool = new ToolCurvyArrow(Application.ActiveDocument, Application.ActiveFoil, string.Empty, null, Tool.ExclusiveMode.ClearSelection, 3);

            pView.Document.ToolStack.Push(aTool, true);
        }

        private static void OnStraightArrowTool(IView pView, Guid pToolGuid)
        {
            if ((pView == null) || (pView.Document == null)) return;
            if (!pView.IsGraphicView) return;

            // Built like the curvy arrow tool, for the active document and foil with
            // ClearSelection as its exclusive mode.
            Tool aTool = new ToolStraightArrow(Application.ActiveDocument, Application.ActiveFoil, string.Empty, null, Tool.ExclusiveMode.ClearSelection);
            pView.Document.ToolStack.Push(aTool, true);
        }

        private static void OnLocationTool(IView pView, Guid pToolGuid)
        {
            if ((pView == null) || (pView.Document == null)) return;
            if (!pView.IsGraphicView) return;

            // Starts the location tool in the same way as the arrow tools.
            Tool aTool = new ToolLocationCircle(Application.ActiveDocument, Application.ActiveFoil, string.Empty, null, Tool.ExclusiveMode.ClearSelection);
            pView.Document.ToolStack.Push(aTool, true);
        }

        /// <summary>
        /// Opens the properties dialog modeless, and only if the registry returns an
        /// FEPArrowProperties for FEPArrow with key 0, as registered in Initialize.
        /// </summary>
        private static void OnDrawingElementsToolRightClick(IView pView, Guid pToolGuid)
        {
            if (Application.BaseProps.FindBaseProperties(typeof(FEPArrow), 0) is FEPArrowProperties)
            {
                DrawingElementPropertiesDialog dialog = new DrawingElementPropertiesDialog();
                dialog.Show();
            }
        }

        /// <summary>
        /// Runs the plan wizard from an ordinary 2D top view and, on OK, opens a new custom view
        /// set up for the plan objects. The checks below each return silently, except the
        /// empty-content case, which explains itself in a message box.
        /// </summary>
        private static void OnAssistantTool(IView pView, Guid pToolGuid)
        {
            // The active foil must belong to the active document, because the foil visibility set
            // later combines the two.
            if ((Application.ActiveDocument == null) || (Application.ActiveFoil == null) || (Application.ActiveFoil.Document != Application.ActiveDocument))
                return;

            // Rejects views that are not 2D, views that are already plan views and view managers
            // that are not top views, matching the condition under which OnViewChanged enables
            // this tool.
            if ((!(pView.ViewMap is ViewMap2D)) || (pView.ViewMap is FEPViewMap2D) || (!(pView.ViewMap.ViewMan is ViewManTopView)))
                return;

            // A count of zero means the new view would contain nothing of the filtered types, so
            // the wizard is not opened at all.
            if (GetNumberOfObjectAvailable() == 0)
            {
                MessageBox.Show(Application.MDIWindow, Resources.Strings.strNoObjectsAvailableForAssistant, Resources.Strings.strAssistant, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            CyWizard myWiz = new CyWizard();
            // The wizard edits the shared static settings instance; after OK a copy of it is
            // added to the document's data objects.
            CyDialogDataList PageData = new CyDialogDataList(null, 0)
            {
                FRWPlanSettingsData
            };

            if (myWiz.ShowDialog(Application.MDIWindow, PageData) == DialogResult.OK)
            {
                Application.ActiveDocument.DataObjects.Add((FRWPlanSettingsData)FRWPlanSettingsData.Clone());

                // The new view manager starts with the plan type filter already applied by
                // CreateFEPViewManTopView.
                ViewMan myVMan = CreateFEPViewManTopView();
                // With AdoptOriginalViewProperties the source view's excluded foils are copied
                // over; otherwise only the active foil is made visible. GetNumberOfObjectAvailable
                // counts with the same choice.
                if (FRWPlanSettingsData.AdoptOriginalViewProperties)
                    myVMan.ViewVisibilities.ExcludedFoils.AddRange(pView.ViewMap.ViewMan.ViewVisibilities.ExcludedFoils);
                else
                {
                    myVMan.ViewVisibilities.SetNoFoilsVisible(Application.ActiveDocument);
                    myVMan.ViewVisibilities.SetFoilVisible(Application.ActiveFoil);
                }

                // The view properties are built from the settings, then the wall fill properties
                // are copied in separately.
                FEPView2DProperties myProp = new FEPView2DProperties(FRWPlanSettingsData.FEPView2DProperties);
                FRWPlanSettingsData.WallRepresentationFillProperties.CopyValuesTo(myProp.WallRepresentationFillProperties);

                // The view is created without a parent and with a fresh working plane, then
                // receives the properties before the host opens it as a custom view.
                FEPBView2D newView = new FEPBView2D(null, Application.ActiveDocument, "FRWPlanViewForm", new WorkingPlane("dummy"));
                newView.Properties.Add(myProp);
                Application.DocManager.NewCustomView(Application.ActiveDocument, myVMan, newView, null, null);
            }
        }

        /// <summary>
        /// Shows the wall fill dialog modally for pView; only on OK are all views of the active
        /// document updated with PropertyChanged for this view's map.
        /// </summary>
        private static void OnWallRepresentationTool(IView pView, Guid pToolGuid)
        {
            WallRepresentationFillPropertiesDialog dialog = new WallRepresentationFillPropertiesDialog(pView);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Application.ActiveDocument.UpdateAllViews(ViewUpdateReason.PropertyChanged, pView.ViewMap);
            }
        }

        /// <summary>
        /// Shows the room fill dialog modally and disposes it afterwards; its result is not used
        /// here.
        /// </summary>
        private static void OnRoomDataTool(IView pView, Guid pToolGuid)
        {
            using (RoomRepresentationFillPropertiesDialog dialog = new RoomRepresentationFillPropertiesDialog(pView))
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Starts room selection in coloring mode, the last constructor argument being true,
        /// against the uncolor tool's false.
        /// </summary>
        private static void OnColorRoomDataTool(IView pView, Guid pToolGuid)
        {
            if ((pView == null) || (pView.Document == null)) return;
            if (!pView.IsGraphicView) return;
            // A room chooser already on top of the active view's stack is aborted first, so
            // repeated clicks, or switching between color and uncolor, leave one chooser instead
            // of stacking them.
            if (Application.ActiveView.Document.ToolStack.Peek() is ToolChooseRoom)
            {
                Application.ActiveView.Document.ToolStack.Pop(Tool.Result.UserForceAbort);
            }
            
            ToolChooseRoom aTool = new ToolChooseRoom(Application.ActiveDocument, Application.ActiveFoil, string.Empty, false, true);
            pView.Document.ToolStack.Push(aTool, true);
        }

        private static void OnUncolorRoomDataTool(IView pView, Guid pToolGuid)
        {
            if ((pView == null) || (pView.Document == null)) return;
            if (!pView.IsGraphicView) return;
            if (Application.ActiveView.Document.ToolStack.Peek() is ToolChooseRoom)
            {
                Application.ActiveView.Document.ToolStack.Pop(Tool.Result.UserForceAbort);
            }
            // Same sequence as the color tool, with the final argument false.
            ToolChooseRoom aTool = new ToolChooseRoom(Application.ActiveDocument, Application.ActiveFoil, string.Empty, false, false);
            pView.Document.ToolStack.Push(aTool, true);
        }

        /// <summary>
        /// A single static instance shared by all documents; the wizard edits it in place, so
        /// values chosen in one run are the starting values of the next, and documents receive
        /// clones of it.
        /// </summary>
        public static FRWPlanSettingsData FRWPlanSettingsData { get; set; } = new FRWPlanSettingsData();

        /// <summary>
        /// Forwards the event's view, or null when there is no event argument, to the enablement
        /// logic.
        /// </summary>
        private void OnViewChanged(ViewEventArgs pViewEventArg)
        {
            OnViewChanged(pViewEventArg?.View);
        }

        /// <summary>
        /// After a document loads, enablement is recomputed for whatever view is active then, since
        /// the loaded document may not raise a view change of its own.
        /// </summary>
        private void OnDocumentLoaded(DocumentEventArgs pDocumentEventArg)
        {
            OnViewChanged(Application.ActiveView);
        }

        /// <summary>
        /// Applies to every view whose map is an FEPViewMap2D, whether opened by the assistant or
        /// by the host: sets the form icon, reapplies the type filter, refreshes the views and
        /// shows all content.
        /// </summary>
        private static void OnViewCreated(ViewEventArgs pViewEventArg)
        {
            if (pViewEventArg?.View.ViewMap is FEPViewMap2D)
            {
                if (pViewEventArg.View.ViewMap.ViewForm is Form aViewForm)
                    aViewForm.Icon = Resources.Images.frwPlan;

                // SetNoTypesVisible inside the setup resets the type exclusions first, so running
                // it again on a view manager already set up yields the same filter.
                SetupOpenFRWPlanViewManVisibilities(pViewEventArg.View.ViewMap.ViewMan);
                Application.ActiveDocument.UpdateAllViews(ViewUpdateReason.PropertyChanged, pViewEventArg.View.ViewMap);
                (pViewEventArg.View.ViewMap as ViewMapGeo).ShowAll();
            }
        }

        /// <summary>
        /// Creates a top view manager for the active document with the identity matrix and the plan
        /// type filter applied; foil visibility is left to the caller.
        /// </summary>
        private static ViewMan CreateFEPViewManTopView()
        {
            FEPViewManTopView fepvman = new FEPViewManTopView(Application.ActiveDocument, Matrix4.identityMatrix);

            SetupOpenFRWPlanViewManVisibilities(fepvman);

            return fepvman;
        }

        /// <summary>
        /// Hides every type, then makes visible a fixed list of building and plan types plus every
        /// type in the category that contains BasePoly.
        /// </summary>
        private static void SetupOpenFRWPlanViewManVisibilities(ViewMan pViewMan)
        {
            pViewMan.ViewVisibilities.SetNoTypesVisible();
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseStair));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWall));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWindowConstruction));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWindow));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseDoor));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFloor));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseSupport));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(FEPArrow));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(FEPLocation));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPFrame));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPLegend));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPText));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPSymbol));
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BChildTextLabel));

            // Types are taken from the category found for BasePoly, so polygon types registered in
            // that category later are shown without changes here.
            foreach (Type aType in Application.Categories.FindCategoryByType(typeof(BasePoly)).BaseObjectTypes.Keys)
                pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(aType);

            // Added after the loop, so measure lines stay hidden even when the BasePoly category
            // would have included them.
            pViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(Cad.CyCore.Measurement.BMeasureLine));
        }

        /// <summary>
        /// Computes two flags from the view: the assistant is enabled for 2D top views, and the
        /// remaining plan tools only for plan views. A null view or a non-top-view manager leaves
        /// both false.
        /// </summary>
        private void OnViewChanged(IView pView)
        {
            bool bAssistant = false;
            bool bFEPMenu = false;

            if (pView?.ViewMap?.ViewMan is ViewManTopView)
            {
                if (pView.ViewMap is ViewMap2D)
                {
                    bAssistant = true;
                }
                // This check runs after the ViewMap2D check, so when both match it turns the
                // assistant off and the plan menu on.
                if (pView.ViewMap is FEPViewMap2D)
                {
                    bAssistant = false;
                    bFEPMenu = true;
                }
            }

            // Assistant and wall representation are addressed by Guid; labeling, drawing elements
            // and room representation by a ribbon element name built from the tab name and the
            // element key.
            string strTabName = ApplicationRibbonTabs.CyFEP.ToString();
            Application.MDIParent.CategoryEnableTool(new Guid(Resources.Guids.OpenAssistant), bAssistant);
            Application.MDIParent.CategoryEnableTool(GetToolstripElementName(strTabName, Resources.Guids.Labeling), bFEPMenu);
            Application.MDIParent.CategoryEnableTool(GetToolstripElementName(strTabName, Resources.Guids.DrawingElements), bFEPMenu);
            Application.MDIParent.CategoryEnableTool(new Guid(Resources.Guids.WallRepresentation), bFEPMenu);
            Application.MDIParent.CategoryEnableTool(GetToolstripElementName(strTabName, Resources.Guids.RoomRepresentation), bFEPMenu);
        }

        /// <summary>
        /// Joins the category key with the element key minus its first and last character. For
        /// example, "Tab" with "{ABC}" gives "TabABC". A key of two characters contributes an empty
        /// string, and a shorter key makes Substring throw.
        /// </summary>
        private static string GetToolstripElementName(string pCategoryKey, string pElementKey)
        {
            return (pCategoryKey + pElementKey.Substring(1, pElementKey.Length-2));
        }

        /// <summary>
        /// Estimates how many 2D objects the assistant's new view would contain, by building a
        /// temporary view manager from the active top view and counting with the plan type filter.
        /// It returns 0 when the active view manager is not a top view.
        /// </summary>
        private static int GetNumberOfObjectAvailable()
        {
            if (Application.ActiveViewMan is ViewManTopView aTop2D)
            {
                // The clone is filled with the same view maps as the original, so the original
                // view manager is not changed by the counting.
                ViewMan2D aViewMan = (ViewMan2D)aTop2D.Clone();
                
                foreach (IViewMap aView in aTop2D)
                   aViewMan.Add(aView);

                // All type exclusions are cleared before InsertAllObjects, so objects of every
                // type are inserted; types are filtered only afterwards, when counting.
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Clear();
                // Applies the same foil choice as OnAssistantTool, so the count matches the foils
                // the new view would show.
                if (!FRWPlanSettingsData.AdoptOriginalViewProperties)
                {                    
                    aViewMan.ViewVisibilities.SetNoFoilsVisible(Application.ActiveDocument);
                    aViewMan.ViewVisibilities.SetFoilVisible(Application.ActiveFoil);
                }

                aViewMan.InsertAllObjects();
                // This list mirrors the filter in SetupOpenFRWPlanViewManVisibilities. Keep both in step,
                // or the count will disagree with what the new view shows.
                aViewMan.ViewVisibilities.SetNoTypesVisible();
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseStair));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWall));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWindowConstruction));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWindow));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseDoor));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFloor));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseSupport));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(FEPArrow));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(FEPLocation));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPFrame));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPLegend));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPText));
                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPSymbol));

                foreach(Type aType in Application.Categories.FindCategoryByType(typeof(BasePoly)).BaseObjectTypes.Keys)
                    aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(aType);

                aViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(Cad.CyCore.Measurement.BMeasureLine));

                // The filter is applied to the exclusion list only now, and the overload below
                // reads that list to skip excluded types.
                return GetNumberOfObjectAvailable(aViewMan);
            }

            return 0;
        }

        /// <summary>
        /// Collects the V2D objects of every base object whose exact runtime type is not excluded
        /// and returns their total. Containers are replaced by transformed copies of their direct
        /// children, so each child counts instead of the container.
        /// </summary>
        private static int GetNumberOfObjectAvailable(ViewMan2D pViewMan2D)
        {
            V2DObjectList aV2DObjectList = new V2DObjectList();

            foreach (BaseObjectV2DObjectListPair aBaseV2DList in pViewMan2D.ObjectV2DDictionary)
            {
                // Contains compares the exact runtime type, so a subtype counts only if it is
                // itself absent from the exclusion list.
                if (!pViewMan2D.ViewVisibilities.ExcludedBaseObjectTypes.Contains(aBaseV2DList.Key.GetType()))
                {
                    V2DObjectCollList aV2DCollList = aBaseV2DList.Value;
                    V2DObjectCollList aV2DContainerCollList = null;
                    // First pass only finds containers; when none are present the original list is
                    // added unchanged, with no copy made.
                    foreach (V2DObject aV2DObject in aV2DCollList)
                    {
                        if (aV2DObject is IV2DObjectContainer)
                        {
                            if (aV2DContainerCollList == null)
                                aV2DContainerCollList = new V2DObjectList();

                            aV2DContainerCollList.Add(aV2DObject);
                        }
                    }

                    if (aV2DContainerCollList != null)
                    {
                        // Works on a copy so that removing containers does not change the list
                        // held in the view manager's dictionary.
                        aV2DCollList = new V2DObjectCollList(aBaseV2DList.Value);
                        foreach (V2DObject aV2D in aV2DContainerCollList)
                        {
                            if (aV2D is IV2DObjectContainer aObjectContainer)
                            {
                                aV2DCollList.Remove(aV2D);
                                // Children are copied before the transform, so the container's own
                                // objects keep their coordinates. Only one level is expanded: a
                                // child that is itself a container counts as one object.
                                V2DObjectCollList aV2DObjectCollList = aObjectContainer.V2DObjects.Copy();
                                aV2DObjectCollList.Transform(aObjectContainer.Transformation);
                                aV2DCollList.AddRange(aV2DObjectCollList);
                            }
                        }
                    }

                    // Example: a base object with three V2D objects, one of them a container
                    // holding four children, adds 2 + 4 = 6 entries here.
                    aV2DObjectList.AddRange(aV2DCollList);
                }
            }

            // Counts V2D objects, not base objects, so one wall drawn as several 2D parts counts
            // several times.
            return aV2DObjectList.Count;
        }
    }
}

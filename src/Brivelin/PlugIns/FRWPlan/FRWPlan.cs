/*
 * Adds a fire escape plan plug-in to the host application. The constructor fills a shared image
 * list, and Initialize checks the host, subscribes to document-manager events, builds a ribbon
 * category of menu and flyout tools, and registers the plug-in's object types and property sets. A
 * tool click either pushes a drawing or selection tool onto a document's tool stack or opens a
 * dialog. The assistant tool runs a wizard over the static settings and then opens a new plan view
 * built from them. Whenever the active view changes or a document loads, UpdateExclusiveTools
 * enables the assistant only for an ordinary 2D top view and the plan tools only for a plan view,
 * while license queries are passed to LicenseHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.Measurement;
using Brivelin.CyCore.Tools;
using Brivelin.CyCore.V2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyMath;
using Brivelin.PlugIns.FRWPlan.Assistant;
using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.Dialogs;
using Brivelin.PlugIns.FRWPlan.Resources;
using Brivelin.PlugIns.FRWPlan.Tools;
using Brivelin.PlugIns.FRWPlan.View;

namespace Brivelin.PlugIns.FRWPlan {
    /// <summary>
    /// Implements both the host's plug-in contract and its license contract. Every tool handler is
    /// static and reads application-wide state such as the active document, foil and view, so only
    /// the view-change and document-load handlers use the instance, through UpdateExclusiveTools.
    /// </summary>
    public class FRWPlan : IPlugIn, ILicenseComponent {
        #region IPlugIn Members

        /// <summary>
        /// Returned as ApplicationID and passed to LicenseHelper.AddLicense when a license file is
        /// read.
        /// </summary>
        const string strUUID = "FRWPlan";

        /// <summary>
        /// Shared by every instance: the constructor appends to it and stores the returned
        /// positions in the static index fields below, which Initialize then assigns as the
        /// category and tool images.
        /// </summary>
        static readonly ImageList imageCategoryAndToolsImageList = new ImageList();

        const int iNumSteps = 5;

        /// <summary>
        /// Each index is the position that Images.Add returned. imgSymbolMenu is added twice, so
        /// the category and the symbol legend tool get different indices for the same picture.
        /// </summary>
        static int iImageCategory;
        static int iImageOpenAssistant;
        static int iImageOpenLegend;
        static int iImageLabeling;
        static int iImageDrawingElements;
        static int iImageStraightArrow;
        static int iImageCurvyArrow;
        static int iImageLocation;
        static int iImageNewView;
        static int iImageWallRepresentation;
        static int iImageRoomRepresentation;
        static int iImageOpenRoomData;
        static int iImageColorRoomData;
        static int iImageUncolorRoomData;

        /// <summary>
        /// One static settings instance is shared by the wizard across all documents. A copy of
        /// it is added to a document each time the wizard finishes.
        /// </summary>
        public static FRWPlanSettingsData FRWPlanSettingsData { get; set; } = new FRWPlanSettingsData();

        /// <summary>
        /// Fills the descriptive properties from the assembly version and resource strings, then
        /// configures the shared 16x16, 32-bit image list and adds one image per tool. Each call
        /// appends a new set of images and overwrites the static indices with the new positions, so
        /// the indices point at the most recently added set.
        /// </summary>
        public FRWPlan() {
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Name = Strings.strPlugInName;
            Author = Strings.strPlugInAuthor;
            Description = Strings.strPlugInDescription;

            imageCategoryAndToolsImageList.ColorDepth = ColorDepth.Depth32Bit;
            imageCategoryAndToolsImageList.ImageSize = new Size(16, 16);
            imageCategoryAndToolsImageList.TransparentColor = Color.Transparent;
            iImageCategory = imageCategoryAndToolsImageList.Images.Add(Images.imgSymbolMenu, imageCategoryAndToolsImageList.TransparentColor);
            iImageOpenAssistant = imageCategoryAndToolsImageList.Images.Add(Images.imgAssistant, imageCategoryAndToolsImageList.TransparentColor);
            iImageOpenLegend = imageCategoryAndToolsImageList.Images.Add(Images.imgSymbolMenu, imageCategoryAndToolsImageList.TransparentColor);
            iImageLabeling = imageCategoryAndToolsImageList.Images.Add(Images.imgLegend, imageCategoryAndToolsImageList.TransparentColor);
            iImageDrawingElements = imageCategoryAndToolsImageList.Images.Add(Images.imgDrawingElements, imageCategoryAndToolsImageList.TransparentColor);
            iImageStraightArrow = imageCategoryAndToolsImageList.Images.Add(Images.imgArrow, imageCategoryAndToolsImageList.TransparentColor);
            iImageCurvyArrow = imageCategoryAndToolsImageList.Images.Add(Images.imgArrowAngled, imageCategoryAndToolsImageList.TransparentColor);
            iImageLocation = imageCategoryAndToolsImageList.Images.Add(Images.imgLocation, imageCategoryAndToolsImageList.TransparentColor);
            iImageNewView = imageCategoryAndToolsImageList.Images.Add(Images.imgNewView, imageCategoryAndToolsImageList.TransparentColor);
            iImageWallRepresentation = imageCategoryAndToolsImageList.Images.Add(Images.imgWallData, imageCategoryAndToolsImageList.TransparentColor);
            iImageRoomRepresentation = imageCategoryAndToolsImageList.Images.Add(Images.imgRoomRep, imageCategoryAndToolsImageList.TransparentColor);
            iImageOpenRoomData = imageCategoryAndToolsImageList.Images.Add(Images.imgRoomData, imageCategoryAndToolsImageList.TransparentColor);
            iImageColorRoomData = imageCategoryAndToolsImageList.Images.Add(Images.imgColorRoom, imageCategoryAndToolsImageList.TransparentColor);
            iImageUncolorRoomData = imageCategoryAndToolsImageList.Images.Add(Images.imgUncolorRoom, imageCategoryAndToolsImageList.TransparentColor);
        }

        /// <summary>
        /// Must run before any tool can be clicked, since it wires every handler. The steps run in
        /// this order: host check, event hookup, tool tree, object categories and types, property
        /// objects. The menu tree it builds is: category → assistant; legends → symbol legend;
        /// drawing elements → straight arrow, curvy arrow, location; wall representation; room
        /// representation → color selection, color rooms, uncolor rooms.
        /// </summary>
        public void Initialize(IPlugInHost plugInHost) {
            //Basic Setup
            //Recognize Host
            if (!Brivelin.CyCore.Application.AppGuid.Equals(new Guid("{E74F4F84-EFA6-46A8-91CD-9DE3ED514807}"))) {
                // Any other host application stops initialization here, before events are
                // subscribed or tools and types are registered.
                throw new InvalidHostAppException();
            }

            // These subscriptions drive tool enablement through UpdateExclusiveTools and the setup
            // of newly created plan views.
            Brivelin.CyCore.Application.DocManager.ActiveViewChanged += DocManager_ActiveViewChanged;
            Brivelin.CyCore.Application.DocManager.DocumentLoaded += DocManager_DocumentLoaded;
            Brivelin.CyCore.Application.DocManager.ViewCreated += DocManager_ViewCreated;

            // Each ToolsData is identified by a GUID parsed from a Guids constant, and
            // UpdateExclusiveTools later enables or disables tools through the same constants.
            CategoryToolsData categoryToolsData = new CategoryToolsData(new Guid(Guids.FRWPlan));
            categoryToolsData.CategoryPlugIn = this;
            categoryToolsData.CategoryAndToolsImageList = imageCategoryAndToolsImageList;
            categoryToolsData.CategoryImageIndex = iImageCategory;
            categoryToolsData.CategoryName = Strings.strFireEscapePlan;
            categoryToolsData.CategoryToolTipText = categoryToolsData.CategoryName;
            categoryToolsData.DocumentRelated = true;

            categoryToolsData.CategoryTools = new ToolsDataList();

            // The assistant is a top-level menu entry with a click handler and an empty sub-tool
            // list.
            ToolsData toolsDataOpenFEPAssistant = new ToolsData(new Guid(Guids.OpenAssistant));
            toolsDataOpenFEPAssistant.ToolName = Strings.strAssistant;
            toolsDataOpenFEPAssistant.ToolType = ToolsData.TypeOfTool.Menu;
            toolsDataOpenFEPAssistant.ToolImageIndex = iImageOpenAssistant;
            toolsDataOpenFEPAssistant.ToolTipText = toolsDataOpenFEPAssistant.ToolName;
            toolsDataOpenFEPAssistant.ToolClickHandler += ToolsDataOpenFEPAssistant_ToolClickHandler;

            toolsDataOpenFEPAssistant.SubOrHowTools = new ToolsDataList();
            categoryToolsData.CategoryTools.Add(toolsDataOpenFEPAssistant);

            // Legends is a button on the ribbon and a menu otherwise. It has no click handler of
            // its own and only groups the symbol legend entry.
            ToolsData toolsDataLabeling = new ToolsData(new Guid(Guids.Labeling));
            toolsDataLabeling.ToolName = Strings.strLegends;
            toolsDataLabeling.ToolType = ToolsData.TypeOfTool.Menu;
            toolsDataLabeling.RibbonToolType = ToolsData.TypeOfTool.Button;
            toolsDataLabeling.ToolImageIndex = iImageLabeling;
            toolsDataLabeling.ToolTipText = toolsDataLabeling.ToolName;
            toolsDataLabeling.SubOrHowTools = new ToolsDataList();
            categoryToolsData.CategoryTools.Add(toolsDataLabeling);

            ToolsData toolsDataOpenLegend = new ToolsData(new Guid(Guids.OpenLegend));
            toolsDataOpenLegend.ToolName = Strings.strSymbolLegend;
            toolsDataOpenLegend.ToolType = ToolsData.TypeOfTool.Menu;
            toolsDataOpenLegend.ToolImageIndex = iImageOpenLegend;
            toolsDataOpenLegend.ToolTipText = toolsDataOpenLegend.ToolName;
            toolsDataOpenLegend.ToolClickHandler += ToolsDataOpenLegend_ToolClickHandler;
            toolsDataLabeling.SubOrHowTools.Add(toolsDataOpenLegend);

            // Drawing elements has no click handler. A right click opens the arrow properties
            // dialog, and its three children are flyouts that each push a drawing tool.
            ToolsData toolsDataDrawingElements = new ToolsData(new Guid(Guids.DrawingElements));
            toolsDataDrawingElements.ToolName = Strings.strDrawingElements;
            toolsDataDrawingElements.ToolType = ToolsData.TypeOfTool.Menu;
            toolsDataDrawingElements.ToolImageIndex = iImageDrawingElements;
            toolsDataDrawingElements.ToolTipText = toolsDataDrawingElements.ToolName;
            toolsDataDrawingElements.ToolRightClickHandler += ToolsDataDrawingElements_ToolRightClickHandler;
            toolsDataDrawingElements.SubOrHowTools = new ToolsDataList();
            categoryToolsData.CategoryTools.Add(toolsDataDrawingElements);

            ToolsData toolsDataStraightArrow = new ToolsData(new Guid(Guids.StraightArrow));
            toolsDataStraightArrow.ToolName = Strings.strArrowStraight;
            toolsDataStraightArrow.ToolType = ToolsData.TypeOfTool.Flyout;
            toolsDataStraightArrow.ToolImageIndex = iImageStraightArrow;
            toolsDataStraightArrow.ToolTipText = toolsDataStraightArrow.ToolName;
            toolsDataStraightArrow.ToolClickHandler += ToolsDataStraightArrow_ToolClickHandler;
            toolsDataDrawingElements.SubOrHowTools.Add(toolsDataStraightArrow);

            ToolsData toolsDataCurvyArrow = new ToolsData(new Guid(Guids.CurvyArrow));
            toolsDataCurvyArrow.ToolName = Strings.strArrowCurvy;
            toolsDataCurvyArrow.ToolType = ToolsData.TypeOfTool.Flyout;
            toolsDataCurvyArrow.ToolImageIndex = iImageCurvyArrow;
            toolsDataCurvyArrow.ToolTipText = toolsDataCurvyArrow.ToolName;
            toolsDataCurvyArrow.ToolClickHandler += ToolsDataCurvedArrow_ToolClickHandler;
            toolsDataDrawingElements.SubOrHowTools.Add(toolsDataCurvyArrow);

            ToolsData toolsDataLocation = new ToolsData(new Guid(Guids.Location));
            toolsDataLocation.ToolName = Strings.strPlacePosition;
            toolsDataLocation.ToolType = ToolsData.TypeOfTool.Flyout;
            toolsDataLocation.ToolImageIndex = iImageLocation;
            toolsDataLocation.ToolTipText = toolsDataLocation.ToolName;
            toolsDataLocation.ToolClickHandler += ToolsDataLocation_ToolClickHandler;
            toolsDataDrawingElements.SubOrHowTools.Add(toolsDataLocation);

            // Wall representation is a menu both in and outside the ribbon and has its own click
            // handler. Its sub-tool list stays empty.
            ToolsData toolsDataWallRepresentation = new ToolsData(new Guid(Guids.WallRepresentation));
            toolsDataWallRepresentation.ToolName = Strings.strWallRepresentation;
            toolsDataWallRepresentation.ToolType = ToolsData.TypeOfTool.Menu;
            toolsDataWallRepresentation.ToolImageIndex = iImageWallRepresentation;
            toolsDataWallRepresentation.RibbonToolType = ToolsData.TypeOfTool.Menu;
            toolsDataWallRepresentation.ToolTipText = toolsDataWallRepresentation.ToolName;
            toolsDataWallRepresentation.ToolClickHandler += ToolsDataWallRepresentation_ToolClickHandler;
            toolsDataWallRepresentation.SubOrHowTools = new ToolsDataList();
            categoryToolsData.CategoryTools.Add(toolsDataWallRepresentation);

            // Room representation only groups its three children. The color and uncolor entries
            // push the same room chooser and differ only in its last constructor argument.
            ToolsData toolsDataRoomRepresentation = new ToolsData(new Guid(Guids.RoomRepresentation));
            toolsDataRoomRepresentation.ToolName = Strings.strRoomRepresentation;
            toolsDataRoomRepresentation.ToolType = ToolsData.TypeOfTool.Menu;
            toolsDataRoomRepresentation.ToolImageIndex = iImageRoomRepresentation;
            toolsDataRoomRepresentation.ToolTipText = toolsDataRoomRepresentation.ToolName;
            toolsDataRoomRepresentation.SubOrHowTools = new ToolsDataList();
            categoryToolsData.CategoryTools.Add(toolsDataRoomRepresentation);

            ToolsData toolsDataOpenRoomData = new ToolsData(new Guid(Guids.OpenRoomData));
            toolsDataOpenRoomData.ToolName = Strings.strColorSelection;
            toolsDataOpenRoomData.ToolType = ToolsData.TypeOfTool.Menu;
            toolsDataOpenRoomData.ToolImageIndex = iImageOpenRoomData;
            toolsDataOpenRoomData.ToolTipText = toolsDataOpenRoomData.ToolName;
            toolsDataOpenRoomData.ToolClickHandler += ToolsDataOpenRoomData_ToolClickHandler;
            toolsDataRoomRepresentation.SubOrHowTools.Add(toolsDataOpenRoomData);

            ToolsData toolsDataColorRoomData = new ToolsData(new Guid(Guids.ColorRoomData));
            toolsDataColorRoomData.ToolName = Strings.strColorRooms;
            toolsDataColorRoomData.ToolType = ToolsData.TypeOfTool.Menu;
            toolsDataColorRoomData.ToolImageIndex = iImageColorRoomData;
            toolsDataColorRoomData.ToolTipText = toolsDataColorRoomData.ToolName;
            toolsDataColorRoomData.ToolClickHandler += ToolsDataColorRoomData_ToolClickHandler;
            toolsDataRoomRepresentation.SubOrHowTools.Add(toolsDataColorRoomData);

            ToolsData toolsDataUncolorRoomData = new ToolsData(new Guid(Guids.UncolorRoomData));
            toolsDataUncolorRoomData.ToolName = Strings.strUncolorRoom;
            toolsDataUncolorRoomData.ToolType = ToolsData.TypeOfTool.Menu;
            toolsDataUncolorRoomData.ToolImageIndex = iImageUncolorRoomData;
            toolsDataUncolorRoomData.ToolTipText = toolsDataUncolorRoomData.ToolName;
            toolsDataUncolorRoomData.ToolClickHandler += ToolsDataUncolorRoomData_ToolClickHandler;
            toolsDataRoomRepresentation.SubOrHowTools.Add(toolsDataUncolorRoomData);

            // Registers the whole tree on the fire evacuation plan ribbon tab. Which of these
            // tools are enabled is set afterwards by UpdateExclusiveTools.
            plugInHost.CategoryAddTools(categoryToolsData, ApplicationRibbonTabs.FireEvacPlan, Strings.strFireEscapePlan);

            //Init BaseObjectTypes
            BaseObjectCategory cateFireEscapePlan = new BaseObjectCategory(null, Strings.strFireEscapePlan, true, true, true);
            // Only the parent category is passed to AddCategory. Markings is linked to it through
            // its constructor argument.
            BaseObjectCategory cateMarkings = new BaseObjectCategory(cateFireEscapePlan, Strings.strMarkings, true, true, true);
            Brivelin.CyCore.Application.Categories.AddCategory(cateFireEscapePlan);

            // Arrows and locations are filed under Markings, and the frame, legend, text and
            // symbol types directly under the plan category. These same types are made visible in
            // plan views by SetupOpenFRWPlanViewManVisibilities.
            Brivelin.CyCore.Application.RegisterBaseObjectType(cateMarkings, typeof(FEPArrow), Strings.strArrowPlural, false);
            Brivelin.CyCore.Application.RegisterBaseObjectType(cateMarkings, typeof(FEPLocation), Strings.strLocationSingular, false);
            Brivelin.CyCore.Application.RegisterBaseObjectType(cateFireEscapePlan, typeof(BaseFEPFrame), Strings.strFrame, false);
            Brivelin.CyCore.Application.RegisterBaseObjectType(cateFireEscapePlan, typeof(BaseFEPLegend), Strings.strLegend, false);
            Brivelin.CyCore.Application.RegisterBaseObjectType(cateFireEscapePlan, typeof(BaseFEPText), Strings.strTexts, false);
            Brivelin.CyCore.Application.RegisterBaseObjectType(cateFireEscapePlan, typeof(BaseFEPSymbol), Strings.strSymbols, false);

            // Index 0 here is the same index that ToolsDataDrawingElements_ToolRightClickHandler
            // passes to FindBaseProperties when it looks up the arrow properties.
            Brivelin.CyCore.Application.RegisterBasePropertiesObject(new FEPArrowProperties(typeof(FEPArrow), 0));
            Brivelin.CyCore.Application.RegisterBasePropertiesObject(new FEPLocationProperties(typeof(FEPLocation), 0));
        }

        /// <summary>
        /// Works only in a graphic view whose ViewMan is FEPViewManTopView, the type
        /// CreateFEPViewManTopView builds. Unlike the arrow and location tools, this tool gets
        /// Initialize called before it is pushed.
        /// </summary>
        private static void ToolsDataOpenLegend_ToolClickHandler(IView view, Guid guidTool) {
            if (view?.Document == null || !view.IsGraphicView || !(view.ViewMap.ViewMan is FEPViewManTopView)) {
                return;
            }

            ToolSymbolLegend tool = new ToolSymbolLegend(view.Document, view.ActiveFoil, string.Empty, null, Tool.ExclusiveMode.ContinousReleaseOnAbove);
            tool.Initialize();
            view.Document.ToolStack.Push(tool, true);
        }

        /// <summary>
        /// The tool is built on the application's active document and foil but pushed on the
        /// clicked view's document stack. The value 3 is passed as ToolCurvyArrow's last
        /// constructor argument.
        /// </summary>
        private static void ToolsDataCurvedArrow_ToolClickHandler(IView view, Guid guidtool) {
            if (view?.Document == null || !view.IsGraphicView) {
                return;
            }

            Tool tool = new ToolCurvyArrow(Brivelin.CyCore.Application.ActiveDocument, Brivelin.CyCore.Application.ActiveFoil, string.Empty, null, Tool.ExclusiveMode.ContinousReleaseOnAbove, 3);

            view.Document.ToolStack.Push(tool, true);
        }

        /// <summary>
        /// Same guard and push pattern as the curvy arrow handler, without the extra constructor
        /// argument.
        /// </summary>
        private static void ToolsDataStraightArrow_ToolClickHandler(IView view, Guid guidtool) {
            if (view?.Document == null || !view.IsGraphicView) {
                return;
            }

            Tool tool = new ToolStraightArrow(Brivelin.CyCore.Application.ActiveDocument, Brivelin.CyCore.Application.ActiveFoil, string.Empty, null, Tool.ExclusiveMode.ContinousReleaseOnAbove);

            view.Document.ToolStack.Push(tool, true);
        }

        /// <summary>
        /// Same guard and push pattern, creating a location circle tool on the active document and
        /// foil.
        /// </summary>
        private static void ToolsDataLocation_ToolClickHandler(IView view, Guid guidtool) {
            if (view?.Document == null || !view.IsGraphicView) {
                return;
            }

            Tool tool = new ToolLocationCircle(Brivelin.CyCore.Application.ActiveDocument, Brivelin.CyCore.Application.ActiveFoil, string.Empty, null, Tool.ExclusiveMode.ContinousReleaseOnAbove);

            view.Document.ToolStack.Push(tool, true);
        }

        /// <summary>
        /// Both parameters are unused. The dialog opens only when the arrow properties registered
        /// in Initialize are found, and Show is modeless, so this returns at once and each right
        /// click can open another dialog.
        /// </summary>
        private static void ToolsDataDrawingElements_ToolRightClickHandler(IView _1, Guid _2) {
            BaseProperties properties = Brivelin.CyCore.Application.BaseProps.FindBaseProperties(typeof(FEPArrow), 0);
            if (properties is FEPArrowProperties) {
                DrawingElementPropertiesDialog form = new DrawingElementPropertiesDialog();
                form.Show();
            }
        }

        /// <summary>
        /// Runs the plan wizard and, on OK, opens a new plan view of the active document. The
        /// guards run in this order: an active document with an active foil that belongs to it; a
        /// 2D top view that is not already a plan view; and at least one object the plan would
        /// show, as counted by GetNumberOfObjectAvailable.
        /// </summary>
        private static void ToolsDataOpenFEPAssistant_ToolClickHandler(IView view, Guid _) {
            if (Brivelin.CyCore.Application.ActiveDocument == null || Brivelin.CyCore.Application.ActiveFoil == null || Brivelin.CyCore.Application.ActiveFoil.Document != Brivelin.CyCore.Application.ActiveDocument) {
                return;
            }

            if (!(view.ViewMap is ViewMap2D) || view.ViewMap is FEPViewMap2D || !(view.ViewMap.ViewMan is ViewManTopView)) {
                return;
            }

            // The count reads AdoptOriginalViewProperties as it stands before the wizard runs, so
            // it uses the foil rule from the previous run of the wizard.
            if (GetNumberOfObjectAvailable() == 0) {
                MessageBox.Show(Brivelin.CyCore.Application.MDIWindow, Strings.strNoObjectsAvailableForAssistant, Strings.strAssistant, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            //Wizard
            CyWizard wizard = new CyWizard();
            // The list is given the static settings object itself, and everything read after OK
            // comes from that same object.
            CyDialogDataList list = new CyDialogDataList(null, 0) {
                FRWPlanSettingsData
            };
            if (wizard.ShowDialog(Brivelin.CyCore.Application.MDIWindow, list) == DialogResult.OK) { //Finished!
                // Stores a copy of the wizard's settings with the document before the view is
                // built from them.
                Brivelin.CyCore.Application.ActiveDocument.DataObjects.Add((FRWPlanSettingsData)FRWPlanSettingsData.Clone());

                //----- Create the ViewManager
                ViewMan viewMan = CreateFEPViewManTopView();
                // Either keeps the source view's foil exclusions or shows only the active foil.
                // The same rule is used in GetNumberOfObjectAvailable.
                if (FRWPlanSettingsData.AdoptOriginalViewProperties) {
                    viewMan.ViewVisibilities.ExcludedFoils.AddRange(view.ViewMap.ViewMan.ViewVisibilities.ExcludedFoils);
                } else {
                    viewMan.ViewVisibilities.SetNoFoilsVisible(Brivelin.CyCore.Application.ActiveDocument);
                    viewMan.ViewVisibilities.SetFoilVisible(Brivelin.CyCore.Application.ActiveFoil);
                }

                //----- Create the ViewMap
                FEPView2DProperties viewProp = new FEPView2DProperties(FRWPlanSettingsData.FEPView2DProperties);
                // The view properties are built from the settings' FEPView2DProperties, then the
                // wall fill values are copied onto them as a separate step.
                FRWPlanSettingsData.WallRepresentationFillProperties.CopyValuesTo(viewProp.WallRepresentationFillProperties);

                // The properties are attached to the new FEPBView2D before NewCustomView pairs it
                // with the view manager prepared above.
                FEPBView2D bView = new FEPBView2D(null, Brivelin.CyCore.Application.ActiveDocument, "FRWPlanViewForm", new WorkingPlane("dummy"));
                bView.Properties.Add(viewProp);

                Brivelin.CyCore.Application.DocManager.NewCustomView(Brivelin.CyCore.Application.ActiveDocument, viewMan, bView, null, null);
            }
        }

        /// <summary>
        /// Opens the wall fill dialog for the clicked view. On OK it refreshes all views of the
        /// active document, passing that view's map as the changed one.
        /// </summary>
        private static void ToolsDataWallRepresentation_ToolClickHandler(IView view, Guid _) {
            if (new WallRepresentationFillPropertiesDialog(view).ShowDialog() == DialogResult.OK) {
                Brivelin.CyCore.Application.ActiveDocument.UpdateAllViews(ViewUpdateReason.ViewMapValueChanged, view.ViewMap);
            }
        }

        /// <summary>
        /// The dialog is modal, and the using block disposes it once it closes. Its result is not
        /// checked.
        /// </summary>
        private static void ToolsDataOpenRoomData_ToolClickHandler(IView view, Guid _) {
            using (RoomRepresentationFillPropertiesDialog form = new RoomRepresentationFillPropertiesDialog(view)) {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Keeps a single room chooser on top of the stack: an existing ToolChooseRoom there is
        /// popped with EscWithoutMenu before a new one is pushed. This handler passes true as the
        /// last constructor argument, and the uncolor handler passes false; otherwise the two are
        /// the same.
        /// </summary>
        private static void ToolsDataColorRoomData_ToolClickHandler(IView view, Guid _) {
            if (view?.Document == null || !view.IsGraphicView) {
                return;
            }

            if (Brivelin.CyCore.Application.ActiveView.Document.ToolStack.Peek() is ToolChooseRoom) {
                Brivelin.CyCore.Application.ActiveView.Document.ToolStack.Pop(Tool.Result.EscWithoutMenu);
            }

            ToolChooseRoom tool = new ToolChooseRoom(Brivelin.CyCore.Application.ActiveDocument, Brivelin.CyCore.Application.ActiveFoil, string.Empty, false, true);
            view.Document.ToolStack.Push(tool, true);
        }

        /// <summary>
        /// Same as the color handler, but passes false as the last ToolChooseRoom argument.
        /// </summary>
        private static void ToolsDataUncolorRoomData_ToolClickHandler(IView view, Guid _) {
            if (view?.Document == null || !view.IsGraphicView) {
                return;
            }

            if (Brivelin.CyCore.Application.ActiveView.Document.ToolStack.Peek() is ToolChooseRoom) {
                Brivelin.CyCore.Application.ActiveView.Document.ToolStack.Pop(Tool.Result.EscWithoutMenu);
            }

            ToolChooseRoom tool = new ToolChooseRoom(Brivelin.CyCore.Application.ActiveDocument, Brivelin.CyCore.Application.ActiveFoil, string.Empty, false, false);
            view.Document.ToolStack.Push(tool, true);
        }

        /// <summary>
        /// Passes the new view, or null when there is no event data. With null,
        /// UpdateExclusiveTools disables the assistant and every plan tool.
        /// </summary>
        private void DocManager_ActiveViewChanged(ViewEventArgs e) {
            UpdateExclusiveTools(e?.View);
        }

        /// <summary>
        /// The event argument is ignored, and enablement is recomputed from the application's
        /// current active view.
        /// </summary>
        private void DocManager_DocumentLoaded(DocumentEventArgs _) {
            UpdateExclusiveTools(Brivelin.CyCore.Application.ActiveView);
        }

        /// <summary>
        /// Applies to each newly created view whose map is FEPViewMap2D. It sets the plan icon when
        /// the view form is a Form, reapplies the plan type filter to its ViewMan, refreshes all
        /// views of the active document and calls ShowAll on the map.
        /// </summary>
        private static void DocManager_ViewCreated(ViewEventArgs e) {
            if (e?.View.ViewMap is FEPViewMap2D) {
                if (e.View.ViewMap.ViewForm is Form form) {
                    form.Icon = Images.frwPlan;
                }

                SetupOpenFRWPlanViewManVisibilities(e.View.ViewMap.ViewMan);
                Brivelin.CyCore.Application.ActiveDocument.UpdateAllViews(ViewUpdateReason.ViewMapValueChanged, e.View.ViewMap);
                (e.View.ViewMap as ViewMapGeo).ShowAll();
            }
        }

        /// <summary>
        /// Builds a plan top-view manager with the identity transform and the plan type filter. The
        /// caller then sets foil visibility.
        /// </summary>
        private static ViewMan CreateFEPViewManTopView() {
            FEPViewManTopView viewMan = new FEPViewManTopView(Brivelin.CyCore.Application.ActiveDocument, Matrix4.identityMatrix);
            SetupOpenFRWPlanViewManVisibilities(viewMan);
            return viewMan;
        }

        /// <summary>
        /// Hides every type, then un-excludes the listed building, plan and label types plus every
        /// type in the category that holds BasePoly, and finally excludes BMeasureLine. Because the
        /// Add comes last, BMeasureLine stays hidden even if it belongs to that category.
        /// GetNumberOfObjectAvailable repeats this filter, so changes here should be mirrored
        /// there.
        /// </summary>
        private static void SetupOpenFRWPlanViewManVisibilities(ViewMan viewMan) {
            viewMan.ViewVisibilities.SetNoTypesVisible();
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseStair));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWall));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWindowConstruction));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWindow));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseDoor));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFloor));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseSupport));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(FEPArrow));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(FEPLocation));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPFrame));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPLegend));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPText));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPSymbol));
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BChildTextLabel));

            // The types are read from the category's BaseObjectTypes keys at call time, so the set
            // can grow as more types are registered in that category.
            foreach (Type type in Brivelin.CyCore.Application.Categories.FindCategoryByType(typeof(BasePoly)).BaseObjectTypes.Keys) {
                viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(type);
            }
            viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(BMeasureLine));
        }

        /// <summary>
        /// Cases: a ViewMap2D in a top view enables only the assistant. An FEPViewMap2D in a top
        /// view disables the assistant and enables the four plan tools, because the second check
        /// runs last and overrides the first. Any other view, or null, disables all five.
        /// </summary>
        private void UpdateExclusiveTools(IView view) {
            bool shouldAssistBeEnabled = false;
            bool isFEPViewMapMode = false;
            if (view?.ViewMap?.ViewMan is ViewManTopView) {
                if (view.ViewMap is Brivelin.CyCore.ViewMap2D) {
                    shouldAssistBeEnabled = true;
                }

                if (view.ViewMap is FEPViewMap2D) {
                    shouldAssistBeEnabled = false;
                    isFEPViewMapMode = true;
                }
            }

            // The assistant and wall representation are addressed by GUID. Labeling, drawing
            // elements and room representation are addressed by a string key: the ribbon tab name
            // followed by the GUID text without its first and last characters.
            string strTabName = ApplicationRibbonTabs.FireEvacPlan.ToString();
            Brivelin.CyCore.Application.MDIParent.CategoryEnableTool(new Guid(Guids.OpenAssistant), shouldAssistBeEnabled);

            Brivelin.CyCore.Application.MDIParent.CategoryEnableTool(StrJoin(strTabName, Guids.Labeling), isFEPViewMapMode);
            Brivelin.CyCore.Application.MDIParent.CategoryEnableTool(StrJoin(strTabName, Guids.DrawingElements), isFEPViewMapMode);
            Brivelin.CyCore.Application.MDIParent.CategoryEnableTool(new Guid(Guids.WallRepresentation), isFEPViewMapMode);
            Brivelin.CyCore.Application.MDIParent.CategoryEnableTool(StrJoin(strTabName, Guids.RoomRepresentation), isFEPViewMapMode);
        }

        /// <summary>
        /// Appends second without its first and last characters, e.g. "X" and "{12}" give "X" +
        /// "12" = "X12". second needs at least two characters: with one or none, Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string StrJoin(string first, string second) {
            return first + second.Substring(1, second.Length - 2);
        }

        /// <summary>
        /// Counts what a plan view of the active view would show, without opening one. It clones
        /// the active ViewMan and adds its maps, clears the type exclusions before
        /// InsertAllObjects, applies the assistant's foil rule, then sets the plan type filter and
        /// counts with the overload below. It returns 0 when the active ViewMan is not a top view.
        /// </summary>
        private static int GetNumberOfObjectAvailable() {
            if (Brivelin.CyCore.Application.ActiveViewMan is ViewManTopView) {
                // The cast requires the clone to be a ViewMan2D; any other type throws
                // InvalidCastException.
                ViewMan2D viewManTmp = (ViewMan2D)Brivelin.CyCore.Application.ActiveViewMan.Clone();
                foreach (IViewMap map in Brivelin.CyCore.Application.ActiveViewMan) {
                    viewManTmp.Add(map);
                }
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Clear();
                if (!FRWPlanSettingsData.AdoptOriginalViewProperties) {
                    viewManTmp.ViewVisibilities.SetNoFoilsVisible(Brivelin.CyCore.Application.ActiveDocument);
                    viewManTmp.ViewVisibilities.SetFoilVisible(Brivelin.CyCore.Application.ActiveFoil);
                }
                viewManTmp.InsertAllObjects();
                // Same filter as SetupOpenFRWPlanViewManVisibilities, except that BChildTextLabel
                // stays excluded here.
                viewManTmp.ViewVisibilities.SetNoTypesVisible();
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseStair));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWall));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWindowConstruction));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWindow));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseDoor));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFloor));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseSupport));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(FEPArrow));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(FEPLocation));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPFrame));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPLegend));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPText));
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPSymbol));

                foreach (Type type in Brivelin.CyCore.Application.Categories.FindCategoryByType(typeof(BasePoly)).BaseObjectTypes.Keys) {
                    viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Remove(type);
                }
                viewManTmp.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(BMeasureLine));

                //Calc the number of selected objects
                return GetNumberOfObjectAvailable(viewManTmp);
            }

            return 0;
        }

        /// <summary>
        /// Totals the V2D objects of every base object whose type is not excluded, flattening
        /// containers one level. Example: entries A and B plus a container C holding four children
        /// give 2 + 4 = 6, and a container nested inside C would still count as one.
        /// </summary>
        private static int GetNumberOfObjectAvailable(ViewMan2D viewMan) {
            V2DObjectList v2DObjectListTotal = new V2DObjectList();
            foreach (BaseObjectV2DObjectListPair pair in viewMan.ObjectV2DDictionary) {
                // Contains compares exact runtime types, so a subclass of a visible type is
                // counted only if it is itself un-excluded.
                if (!viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(pair.Key.GetType())) {
                    V2DObjectCollList v2DObjectCollList = pair.Value;

                    V2DObjectCollList containers = null;
                    foreach (V2DObject objectCont in v2DObjectCollList) {
                        if (objectCont is IV2DObjectContainer) {
                            // The list is created at the first container found, so a base object
                            // without containers skips the rebuild below.
                            containers ??= new V2DObjectList();
                            containers.Add(objectCont);
                        }
                    }

                    if (containers != null) {
                        // Removals and additions go to a new collection built from pair.Value.
                        // Each container is replaced by copies of its children, moved by the
                        // container's transformation.
                        v2DObjectCollList = new V2DObjectCollList(pair.Value);
                        foreach (V2DObject v2DObject in containers) {
                            if (v2DObject is IV2DObjectContainer container) {
                                v2DObjectCollList.Remove(v2DObject);
                                V2DObjectCollList children = container.V2DObjects.Copy();
                                children.Transform(container.Transformation);
                                v2DObjectCollList.AddRange(children);
                            }
                        }
                    }

                    v2DObjectListTotal.AddRange(v2DObjectCollList);
                }
            }

            // Only the total is used; the collected objects are discarded after counting.
            return v2DObjectListTotal.Count;
        }


        /// <summary>
        /// Nothing is released here.
        /// </summary>
        public void Dispose() {
        }

        public string Description { get; }

        public string Author { get; }

        public string Name { get; }

        public string Version { get; }

        #endregion

        #region ILicensComponent Members

        /// <summary>
        /// Trial state is looked up by this GUID, while ReadLicenseFile registers licenses under
        /// strUUID.
        /// </summary>
        static readonly Guid uuidLicense = new Guid("{3F68D600-20FA-44F4-B830-D41DF174A37D}");
        /// <summary>
        /// Returns 1 when LicenseHelper.AddLicense accepts the file at path, else 0.
        /// </summary>
        public int ReadLicenseFile(string path) {
            if (LicenseHelper.AddLicense(path, strUUID)) {
                return 1;
            }
            return 0;
        }

        public string ApplicationID => strUUID;

        public bool IsLicensed => true;

        /// <summary>
        /// Both trial properties query LicenseHelper with uuidLicense on every read; no value is
        /// kept in this class.
        /// </summary>
        public bool TrialExpired => LicenseHelper.HasExpired(uuidLicense);

        public int TrialDaysLeft => LicenseHelper.TrialDaysLeft(uuidLicense);

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Cad.CyCore;
using Cad.CyCore.V2D;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Hatchures;
using Cad.CyCore.Printing;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.View;
using Cad.PlugIns.FRWPlan.Resources;

namespace Cad.PlugIns.FRWPlan.Assistant
{
    /// <summary>Dialogdaten des FEP-Plans.</summary>
    [Serializable()][ClassVersion(1)]
    public class FRWPlanSettingsData : CyDialogData, ICyWizardPageProvider
    {

        /// <summary>Druckdokument des Grundrisses.</summary>
        private PrintDocument printDocument;

        /// <summary>Liste der ausgewählten 2D-Objekte (= Rx's).</summary>
        private V2DObjectList selectedV2DObjects;

        /// <summary>2D-Sichtmanager (= RV).</summary>
        private ViewMan2D refViewMan;

        /// <summary>2D-Eigenschaften der FEP-View des FEP-Plans.</summary>
        private FEPView2DProperties fepView2DProperties = new FEPView2DProperties(false);

        // Planrahmen-Einstellungen
        /// <summary>Planrahmen-Eigenschaft. True, falls ein eigener Maßstab eingestellt ist.</summary>
        private bool ownScale;

        /// <summary>Planrahmen-Eigenschaft. Name der Legende.</summary>
        private string legendName;

        /// <summary>Current language selection for legend export.</summary>
        private string currentLanguage;

        /// <summary>Original view properties will be adopted.</summary>
        private bool adoptOriginalViewProperties;

        /// <summary>Planrahmen-Eigenschaft.</summary>
        private TextProperties legendTitleTextProperties = new TextProperties(typeof(BaseFEPText), 0);

        /// <summary>Planrahmen-Eigenschaft.</summary>
        private TextProperties legendLineTextProperties = new TextProperties(typeof(BaseFEPText), 0);

        /// <summary>Linien-Eigenschaften, mit denen ein FEP-Planrahmen gezeichnet wird.</summary>
        private LineProperties frameLineProperties = new LineProperties();

        /// <summary>Füll-Eigenschaften, mit denen ein Wand-Linienzug gezeichnet wird.</summary>
        private HatchFillProperties wallRepresentationFillProperties = new HatchFillProperties(FillStyle.Solid, System.Drawing.Color.DarkGray);

        /// <summary>Füll-Eigenschaften, mit denen ein Raum-Linienzug gezeichnet wird.</summary>
        private HatchFillProperties roomRepresentationFillProperties = new HatchFillProperties(FillStyle.Solid, System.Drawing.Color.LightGreen);

        /// <summary>Arrow-Eigenschaften, welche zum Anzeigen in einem FRWPlan verwendet wird.</summary>
        private Filled2DProperties filledArrowProperties = new Filled2DProperties(typeof(BasePoly), 0, Filled2DType.Primary);

        /// <summary>Eigenschaften um den Ort einem FRWPlan anzugeben.</summary>
        private Filled2DProperties filledLocationProperties = new Filled2DProperties(typeof(BasePoly), 0, Filled2DType.Primary);

        /// <summary>New width for symbol library in legend.</summary>
        private double newSymbolWidth = 1;

        /// <summary>
        /// The default radius is 1. It is not serialised or copied, so loaded and cloned data
        /// return to this default.
        /// </summary>
        public double LocationRadius { get; set; } = 1;

        /// <summary>
        /// Legend symbols are not serialised or copied either, so each new instance starts with an
        /// empty list.
        /// </summary>
        public List<LegendSymbol> LegendSymbols { get; set; } = new List<LegendSymbol>();

        /// <summary>Initializes a new instance of FRWPlanSettingsData.</summary>
        public FRWPlanSettingsData() {
            // The default plan scale is 50, which is one of the values in SupportedScales.
            this.fepView2DProperties.Scale = 50.0;
            this.LegendTitleTextProperties.TextData.Scaled = true;
            this.LegendTitleTextProperties.TextData.WorldHeight = 0.175;
            this.LegendLineTextProperties.TextData.Scaled = true;
            this.LegendLineTextProperties.TextData.WorldHeight = 0.175;
            // The print document is taken from the running application at construction, as in
            // the deserialising constructor.
            this.printDocument = Application.PrintDocument;
            this.filledArrowProperties.FillProps.FillStyle = FillStyle.Solid;
            this.filledArrowProperties.FillProps.FillColor = System.Drawing.Color.ForestGreen;
            this.filledLocationProperties.FillProps.FillStyle = FillStyle.Solid;
            this.filledLocationProperties.FillProps.FillColor = System.Drawing.Color.Red;
        }

        /// <summary>Initializes a new instance of FRWPlanSettingsData from serialization streams.</summary>
        public FRWPlanSettingsData(SerializationInfo info, StreamingContext context) : base(info, context) {
            // The keys read here must stay the same as those written in GetObjectData, or older
            // files will fail to load.
            this.fepView2DProperties = (FEPView2DProperties)info.GetValue("fepView2DProperties", typeof(FEPView2DProperties));
            this.ownScale = info.GetBoolean("ownScale");
            this.legendName = info.GetString("legendName");
            this.legendTitleTextProperties = (TextProperties) info.GetValue("legendTitleTextProperties", typeof(TextProperties));
            this.legendLineTextProperties = (TextProperties) info.GetValue("legendLineTextProperties", typeof(TextProperties));
            this.frameLineProperties = (LineProperties) info.GetValue("frameLineProperties", typeof(LineProperties));
            this.wallRepresentationFillProperties = (HatchFillProperties)info.GetValue("wallRepresentationFillProperties", typeof(HatchFillProperties));
            this.roomRepresentationFillProperties = (HatchFillProperties)info.GetValue("roomRepresentationFillProperties", typeof(HatchFillProperties));
            // The tagged-room list is read from the stream, so a saved null stays null and the
            // copy constructor will then throw.
            this.taggedRooms = (List<Guid>) info.GetValue("taggedRooms", typeof(List<Guid>));
            this.currentLanguage = info.GetString("currentLanguage");
            this.adoptOriginalViewProperties = info.GetBoolean("adoptOriginalViewProperties");
            this.filledArrowProperties = (Filled2DProperties)info.GetValue("filledArrowProperties", typeof(Filled2DProperties));
            this.filledLocationProperties = (Filled2DProperties)info.GetValue("filledLocationProperties", typeof(Filled2DProperties));
            this.printDocument = Application.PrintDocument;
        }

        /// <summary>Initializes a new instance of FRWPlanSettingsData as a copy of another such dialog data.</summary>
        public FRWPlanSettingsData(FRWPlanSettingsData source) {
            // The view properties are taken by reference here; CopyMembersTo below replaces them
            // with a copy.
            this.fepView2DProperties = source.fepView2DProperties;
            this.ownScale = source.ownScale;
            this.legendName = source.legendName;
            this.legendTitleTextProperties = new TextProperties(source.legendTitleTextProperties);
            this.legendLineTextProperties = new TextProperties(source.legendLineTextProperties);
            this.frameLineProperties = new LineProperties(source.frameLineProperties);
            this.wallRepresentationFillProperties = new HatchFillProperties(source.wallRepresentationFillProperties);
            this.roomRepresentationFillProperties = new HatchFillProperties(source.roomRepresentationFillProperties);
            this.taggedRooms = new List<Guid>(source.taggedRooms);
            this.currentLanguage = source.currentLanguage;
            this.adoptOriginalViewProperties = source.adoptOriginalViewProperties;
            // CopyMembersTo repeats the assignments above and also hands over the print document.
            // It runs last, so its values win.
            source.CopyMembersTo(this);
        }

        /// <summary>Populates a SerializationInfo with the data needed to serialize the target object.</summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // The base data is written first, matching the base call in the deserialising
            // constructor.
            base.GetObjectData(info, context);
            info.AddValue("fepView2DProperties", this.fepView2DProperties);
            info.AddValue("ownScale", this.ownScale);
            info.AddValue("legendName", this.legendName);
            info.AddValue("legendTitleTextProperties", this.legendTitleTextProperties);
            info.AddValue("legendLineTextProperties", this.legendLineTextProperties);
            info.AddValue("frameLineProperties", this.frameLineProperties);
            info.AddValue("wallRepresentationFillProperties", this.wallRepresentationFillProperties);
            info.AddValue("roomRepresentationFillProperties", this.roomRepresentationFillProperties);
            info.AddValue("taggedRooms", this.taggedRooms);
            info.AddValue("currentLanguage", this.currentLanguage);
            info.AddValue("adoptOriginalViewProperties", this.adoptOriginalViewProperties);
            info.AddValue("filledArrowProperties", this.filledArrowProperties);
            // newSymbolWidth, LocationRadius and LegendSymbols are not written, so they fall back
            // to their defaults after loading.
            info.AddValue("filledLocationProperties", this.filledLocationProperties);
        }

        /// <summary>Copies all data of this DialogData to a specific destination, typically of the same type.
        /// Part of the ICloneable emulation.</summary>
        /// <param name="destination">Ziel, auf das die Daten dieses Dialogdaten-Objektes übertragen werden.</param>
        public override void CopyValuesTo(CyDialogData destination) {
            FRWPlanSettingsData specDestination = destination as FRWPlanSettingsData;
            // A destination of any other type is ignored and nothing is copied.
            if (specDestination == null) return;
            this.CopyMembersTo(specDestination);
        }

        /// <summary>Copies all member variables of this dialog data to the destination dialog data.</summary>
        /// <param name="destination">Das Ziel der Kopie.</param>
        private void CopyMembersTo(FRWPlanSettingsData destination) {
            // View, text, line and fill properties and the room list are copied as new objects.
            destination.fepView2DProperties = (FEPView2DProperties)this.fepView2DProperties.Clone();
            destination.ownScale = this.ownScale;
            destination.legendName = this.legendName;
            destination.legendTitleTextProperties = new TextProperties(this.legendTitleTextProperties);
            destination.legendLineTextProperties = new TextProperties(this.legendLineTextProperties);
            destination.frameLineProperties = new LineProperties(this.frameLineProperties);
            destination.wallRepresentationFillProperties = new HatchFillProperties(this.wallRepresentationFillProperties);
            destination.roomRepresentationFillProperties = new HatchFillProperties(this.roomRepresentationFillProperties);
            destination.taggedRooms = new List<Guid>(this.taggedRooms);
            destination.currentLanguage = this.currentLanguage;
            destination.adoptOriginalViewProperties = this.adoptOriginalViewProperties;
            destination.filledArrowProperties = new Filled2DProperties(this.filledArrowProperties);
            destination.filledLocationProperties = new Filled2DProperties(this.filledLocationProperties);
            // The print document is shared, not copied.
            destination.printDocument = this.printDocument;
        }

        /// <summary>Clones this DialogData. Part of the ICloneable emulation.</summary>
        public override object Clone() {
            // Cloning goes through the copy constructor, so it keeps the same shared-reference
            // rules.
            return new FRWPlanSettingsData(this);
        }

        #region ICyWizardPageProvider Members

        /// <summary>Fügt dem angegebenen Wizard Seiten hinzu.</summary>
        /// <param name="args">Info on the wizard.</param>
        public bool AddWizardPages(CyWizardPageArgs args) {
            // A null argument adds no pages and returns false.
            if (args == null) return false;
            LayoutImportPage layoutImportPage = new LayoutImportPage();
            // The page gets this instance itself, so edits on the page change these settings
            // directly.
            layoutImportPage.SetDataReference(this);
            args.WizardDialog.AddWizardPage(layoutImportPage);
            return true;
        }

        #endregion

        #region Public Properties

        /// <summary>Druckdokument des Grundrisses.</summary>
        public PrintDocument PrintDocument {
            get { return this.printDocument; }
            set { this.printDocument = value; }
        }

        /// <summary>Liste der ausgewählten 2D-Objekte (= Rx's).</summary>
        public V2DObjectList SelectedV2DObjects {
            get { return this.selectedV2DObjects; }
            set { this.selectedV2DObjects = value; }
        }

        /// <summary>2D-Sichtmanager (= RV).</summary>
        public ViewMan2D RefViewMan {
            get { return this.refViewMan; }
            set { this.refViewMan = value; }
        }

        /// <summary>2D-Eigenschaften der FEP-View des FEP-Plans.</summary>
        public FEPView2DProperties FEPView2DProperties {
            get { return this.fepView2DProperties; }
            set { this.fepView2DProperties = value; }
        }

        /// <summary>Planrahmen-Eigenschaft. True, falls ein eigener Maßstab eingestellt ist.</summary>
        public bool OwnScale {
            get { return this.ownScale; }
            set { this.ownScale = value; }
        }

        /// <summary>Planrahmen-Eigenschaft. Name der Legende.</summary>
        public string LegendName {
            get { return this.legendName; }
            set { this.legendName = value; }
        }

        /// <summary>Planrahmen-Eigenschaft.</summary>
        public TextProperties LegendTitleTextProperties {
            get { return this.legendTitleTextProperties; }
            set { this.legendTitleTextProperties = value; }
        }

        /// <summary>Planrahmen-Eigenschaft.</summary>
        public TextProperties LegendLineTextProperties {
            get { return this.legendLineTextProperties; }
            set { this.legendLineTextProperties = value; }
        }

        /// <summary>Linien-Eigenschaften, mit denen ein FEP-Planrahmen gezeichnet wird.</summary>
        public LineProperties FrameLineProperties {
            get { return this.frameLineProperties; }
            set { this.frameLineProperties = value; }
        }

        /// <summary>Füll-Eigenschaften, mit denen ein Wand-Linienzug gezeichnet wird.</summary>
        public HatchFillProperties WallRepresentationFillProperties {
            get { return this.wallRepresentationFillProperties; }
            set { this.wallRepresentationFillProperties = value; }
        }

        /// <summary>New width for symbol library in legend.</summary>
        public double NewSymbolWidth {
            get { return this.newSymbolWidth; }
            set { this.newSymbolWidth = value; }
        }

        /// <summary>Original view properties will be adopted.</summary>
        public bool AdoptOriginalViewProperties {
            get { return this.adoptOriginalViewProperties; }
            set { this.adoptOriginalViewProperties = value; }
        }

        /// <summary>Current language selection for legend export.</summary>
        public string CurrentLanguage {
            get { return this.currentLanguage; }
            set { this.currentLanguage = value; }
        }

        /// <summary>Supported scale factors.</summary>
        private int[] supportedScales = {25, 50, 75, 100, 125, 150, 175, 200};
        /// <summary>
        /// The caller gets the internal array, so writing to it changes the scales for this
        /// instance.
        /// </summary>
        public int[] SupportedScales {
            get { return this.supportedScales; }
        }

        /// <summary>List of tagged rooms for room sheet production.</summary>
        private List<Guid> taggedRooms = new List<Guid>();
        public List<Guid> TaggedRooms {
            get { return this.taggedRooms; }
            set { this.taggedRooms = value; }
        }

        /// <summary>Füll-Eigenschaften, mit denen ein Raum-Linienzug gezeichnet wird.</summary>
        public HatchFillProperties RoomRepresentationFillProperties {
            get { return this.roomRepresentationFillProperties; }
            set { this.roomRepresentationFillProperties = value; }
        }

        #endregion

        #region Overridden Methods

        /// <summary>Implementiert IDeserializationCallback.OnDeserialization.</summary>
        public override void OnDeserialization(Object sender) {
            // After loading, the values are pushed into the module-wide default settings, so the
            // last file loaded sets the defaults.
            base.OnDeserialization(sender);
            // Übernehmen der Dialog-Identifikationsdaten in den Standard-DialogData des Moduls.
            FRWPlan.FRWPlanSettingsData.CopyValuesFrom(this);
        }

        #endregion

    }

}

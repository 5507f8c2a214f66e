/*
 * Runs a wizard page that places a drawing frame around the plan objects of the active top view
 * and lets the user pick paper, scale, orientation, language, wall fill and frame offset.
 * OnInitDialogPage fills the controls from the FRWPlanSettingsData in Data, builds a reference
 * view with UpdateRefViewMan and inserts a frame if the active foil has none. The control handlers
 * change plan data and then call UpdateDialogData(true). That call deletes the foil's frames,
 * rebuilds the reference view, inserts a newly scaled frame at the selection center plus mOffset2D
 * and refreshes the preview. The updatingDialogData flag stops handlers from running while code
 * sets control values.
 */
using NineRays.Obfuscator;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

using Brivelin.CyAEC;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.Hatchures;
using Brivelin.CyCore.Measurement;
using Brivelin.CyCore.Printing;
using Brivelin.CyCore.V2D;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Drawing;
using Brivelin.CyMath;
using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.Resources;

using Infragistics.Win.UltraWinEditors;

using Application = Brivelin.CyCore.Application;

namespace Brivelin.PlugIns.FRWPlan.Assistant
{
    /// <summary>
    /// Defines the layout import page.
    /// </summary>
    public sealed class LayoutImportPage : CyWizardPage
    {
        private double[] mCboScaleValues;

        /// <summary>
        /// Sheet sizes for the names at the same index in mPaperSizeNames, as short side then long
        /// side, in millimetres times 0.001; for example, A3 is 0.297 by 0.42. The fitting code
        /// divides bounding-box extents by these numbers, so both must use the same unit for the
        /// fit to match.
        /// </summary>
        private readonly double[,] mPaperSizes = new double[,] { { 841 * 0.001, 1189 * 0.001 }, { 594 * 0.001, 841 * 0.001 }, { 420 * 0.001, 594 * 0.001 }, { 297 * 0.001, 420 * 0.001 }, { 210 * 0.001, 297 * 0.001 } };
        /// <summary>
        /// Only these five names are compared with the printer's PaperName. For any other paper,
        /// the fit methods leave the scale unchanged.
        /// </summary>
        private readonly string[] mPaperSizeNames = new string[] { "A0", "A1", "A2", "A3", "A4" };

        /// <summary>
        /// This is an additional offset of the leaysout relative to the center of the import view.
        /// </summary>
        private Vector2 mOffset2D = new Vector2();

        /// <summary>
        /// Designer container that Dispose releases when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Brivelin.CyCore.V2D.View2DControl view2DControl;
        private System.Windows.Forms.TextBox edtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox gbViewScale;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkScaleEdit;
        private System.Windows.Forms.ComboBox cboScale;
        private System.Windows.Forms.Label lblScale;
        private System.Windows.Forms.GroupBox gbPaperProperties;
        private System.Windows.Forms.ComboBox cboOrientation;
        private System.Windows.Forms.Label lblOrientation;
        private System.Windows.Forms.ComboBox cboPaperSize;
        private System.Windows.Forms.Label lblPaperSize;
        private System.Windows.Forms.GroupBox gbViewProperties;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet uoViewSelection;
        private System.Windows.Forms.GroupBox gbPreview;
        private System.Windows.Forms.GroupBox gbWallProperties;
        private Brivelin.CyCore.Graphics2D.FillPropertiesPreview prvWallRepresentationProperties;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Its Click runs FitPaperToScale_Click.
        /// </summary>
        private System.Windows.Forms.Button btnMax_;
        /// <summary>
        /// Its Click runs FitScaleToPaper_Click. OnInitDialogPage also calls that method directly.
        /// </summary>
        private System.Windows.Forms.Button btnPriceConform_;
        private System.Windows.Forms.NumericUpDown numScale;
        private System.Windows.Forms.GroupBox gbLanguage;
        private System.Windows.Forms.ComboBox cboLanguageSelection;
        private System.Windows.Forms.Label lblLanguageSelection;
        private System.Windows.Forms.Button btnCancelMove;
        private System.Windows.Forms.GroupBox gbFramePositioning;
        private System.Windows.Forms.Button btnLeft;
        private System.Windows.Forms.Button btnRight;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Label lblOffset;
        /// <summary>
        /// Step for the four move buttons; the designer sets it to 0.25 as a measurement value.
        /// </summary>
        private Brivelin.CyGUI.Controls.NumericEditor numOffset;

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutImportPage"/> class.
        /// </summary>
        public LayoutImportPage()
        {
            // The designer sets FillProperties of the wall preview to null, so the
            // HatchFillProperties assignment below must come after this call.
            InitializeComponent();

            this.btnLeft.Image = Resources.Images.btnLeft;
            this.btnRight.Image = Resources.Images.btnRight;
            this.btnDown.Image = Resources.Images.btnDown;
            this.btnUp.Image = Resources.Images.btnUp;

            // Fills the preview once the control is loaded; the handler unsubscribes itself after
            // it runs with plan data.
            this.view2DControl.Loaded += view2DControl_Loaded;

            // These changes go to the base page's OnWizardPageChanged, not to UpdateDialogData, so
            // they do not rebuild the frame directly.
            this.cboOrientation.SelectedIndexChanged += new System.EventHandler(this.OnWizardPageChanged);
            this.chkScaleEdit.CheckedChanged += new System.EventHandler(this.OnWizardPageChanged);
            prvWallRepresentationProperties.PropertiesChanged += new PropertiesChangedEventHandler(this.OnWizardPageChanged);
            this.cboLanguageSelection.SelectedIndexChanged += new System.EventHandler(this.OnWizardPageChanged);

            this.prvWallRepresentationProperties.FillProperties = new HatchFillProperties();

            // Together with OnFinishingDialogPage, this makes sure a cancelled wizard leaves no
            // frame on the active foil.
            this.FinishedWizardPage += layoutImportPage_FinishedWizardPage;
        }

        /// <summary>
        /// Overrides the OnFinishingDialogPage method.
        /// </summary>
        protected override void OnFinishingDialogPage(object sender, CyFinishDialogEventArgs e)
        {
            // Any result other than OK removes every frame on the active foil, including the one
            // placed by OnInitDialogPage.
            if (e.Result != System.Windows.Forms.DialogResult.OK)
            {
                this.DeleteFrames();
            }
            return;
        }

        /// <summary>
        /// layoutImportPage_FinishedWizardPage
        /// </summary>
        private void layoutImportPage_FinishedWizardPage(object sender, CyFinishDialogEventArgs e)
        {
            // Same cleanup as OnFinishingDialogPage, bound to the FinishedWizardPage event.
            if (e.Result != System.Windows.Forms.DialogResult.OK)
            {
                this.DeleteFrames();
            }
            return;
        }
        /// <summary>
        /// Overrides the UpdateDialogData method.
        /// </summary>
        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            // Re-entrancy guard: handlers such as numScale_ValueChanged call back into this method
            // when code changes a control during an update, and this return stops that loop.
            if (this.updatingDialogData)
            {
                // If data update is active, skip update dialog data.
                return UpdateDialogDataResult.None;
            }

            FRWPlanSettingsData planData = Data as FRWPlanSettingsData;
            // Without a print document there is no paper to read or write, so the page reports OK
            // and changes nothing.
            if (planData?.PrintDocument == null)
            {
                return UpdateDialogDataResult.OK; // if data isn't available yet, initialize dialog properly
            }

            // The try/finally below clears this flag even if frame insertion throws, so later
            // handler calls still run.
            this.updatingDialogData = true;

            try
            {
                if (updateDialogData == false)
                {
                    // Transfer data into dialog fields.

                    List<PaperSize> paperSizes;
                    // Becomes the position of the printer paper that matches the document's
                    // default paper by width, height, name and RawKind, or stays -1 if none
                    // matches. In that case the combo shows no selection.
                    int indexPaperSize;
                    PaperSize paperSize;

                    // The items are built anew, so a repeated transfer adds no second set.
                    this.cboPaperSize.Items.Clear();
                    foreach (PaperSize size in planData.PrintDocument.PrinterSettings.PaperSizes)
                        this.cboPaperSize.Items.Add(PageSetupSettings.GetFormattedPaperSizeName(size));

                    paperSizes = planData.PrintDocument.PrinterSettings.PaperSizes.OfType<PaperSize>().ToList();
                    indexPaperSize = -1;
                    paperSize = planData.PrintDocument.DefaultPageSettings.PaperSize;
                    for (int i = 0; i < paperSizes.Count; i++)
                    {
                        if (paperSizes[i].Width == paperSize.Width &&
                            paperSizes[i].Height == paperSize.Height &&
                            paperSizes[i].PaperName == paperSize.PaperName &&
                            paperSizes[i].RawKind == paperSize.RawKind)
                        {
                            indexPaperSize = i;
                            break;
                        }
                    }

                    // The flag is set, so cboPaperSize_SelectedIndexChanged returns early and does
                    // not refit the scale.
                    this.cboPaperSize.SelectedIndex = indexPaperSize;
                    // Orientation index 1 means landscape and 0 means portrait, both here and when
                    // reading back.
                    this.cboOrientation.SelectedIndex = (planData.PrintDocument.DefaultPageSettings.Landscape == true ? 1 : 0);

                    // Picks the nearest preset. If that preset is not an integer, the index is -1
                    // and the check below turns on own scale.
                    this.cboScale.SelectedIndex = getScaleArrayID(planData.FEPView2DProperties.Scale);
                    this.chkScaleEdit.Checked = planData.OwnScale;

                    // numScale's Maximum is 10000. A stored scale of 15000 shows 10000 in the box,
                    // but the plan data keeps 15000 until the fields are read back.
                    if ((decimal)planData.FEPView2DProperties.Scale > this.numScale.Maximum)
                        this.numScale.Value = this.numScale.Maximum;
                    else
                        this.numScale.Value = (decimal)planData.FEPView2DProperties.Scale;

                    if (this.cboScale.SelectedIndex < 0)
                        this.chkScaleEdit.Checked = true;

                    // Tells the caller the fields were loaded and that a recalculation is due. The
                    // read-back branch returns Refresh instead.
                    return UpdateDialogDataResult.Recalculation;
                }
                else
                {
                    // Retrieve data from dialog fields.
                    DeleteFrames();

                    // Frames are deleted first, so UpdateRefViewMan below builds the reference
                    // view and bounding box without the old frame.
                    planData.FEPView2DProperties.ObjectName = this.edtName.Text;

                    // With own scale, numScale is the source and cboScale moves to the nearest
                    // preset while the flag keeps its handler quiet. Without own scale, the combo
                    // value is used.
                    if (this.chkScaleEdit.Checked == true)
                    {
                        planData.FEPView2DProperties.Scale = (double)this.numScale.Value;
                        planData.OwnScale = true;
                        this.cboScale.SelectedIndex = getScaleArrayID(planData.FEPView2DProperties.Scale);
                    }
                    else
                    {
                        planData.FEPView2DProperties.Scale = this.mCboScaleValues[this.cboScale.SelectedIndex];
                        planData.OwnScale = false;
                    }

                    // The paper is taken from the printer's list at the combo index; the two lists
                    // were filled in the same order. An empty combo keeps the current paper.
                    if (this.cboPaperSize.SelectedIndex >= 0)
                        planData.PrintDocument.DefaultPageSettings.PaperSize = planData.PrintDocument.PrinterSettings.PaperSizes[this.cboPaperSize.SelectedIndex];
                    // Index 0 gives portrait; every other index gives landscape.
                    planData.PrintDocument.DefaultPageSettings.Landscape = this.cboOrientation.SelectedIndex == 0 ? false : true;

                    // Option 0 keeps the original foil visibility in UpdateRefViewMan. Otherwise
                    // only the active foil is shown.
                    planData.AdoptOriginalViewProperties = (this.uoViewSelection.CheckedIndex == 0);
                    // The language code also selects the folder the frame file is loaded from
                    // below.
                    planData.CurrentLanguage = (this.cboLanguageSelection.SelectedIndex == 0) ? "de-DE" : "en-GB";

                    // Wall fill changes in the preview control reach the plan data only here.
                    this.prvWallRepresentationProperties.FillProperties.CopyValuesTo(planData.WallRepresentationFillProperties);

                    UpdateRefViewMan();

                    // Frame placement is based on the center of the selection, computed after the
                    // old frame was removed.
                    Vector2 center = planData.SelectedV2DObjects.GetBoundingBox().GetCenter();

                    // The frame file is chosen from language and paper name; with en-GB and paper
                    // A3 the last parts are en-GB and DIN_A3-1_100.cys under 1_FR and
                    // Zeichnungsrahmen in the common resource path.
                    string fileName = System.IO.Path.Combine(IOManager.IORegistry[CyFileType.CommonResource].DefaultPaths.GetDefaultPath(), "1_FR", "Zeichnungsrahmen", planData.CurrentLanguage, "DIN_" + planData.PrintDocument.DefaultPageSettings.PaperSize.PaperName + "-1_100.cys");
                    Base.BaseFEPFrame frame = new Base.BaseFEPFrame(Application.ActiveDocument, null, fileName);
                    // The frame is inserted without undo, so DeleteFrames can remove it again the
                    // same way.
                    Application.ActiveDocument.Insert(frame, Application.ActiveFoil, Brivelin.CyCore.Document.UndoMode.No);

                    // The returned flag is passed back to FinalizeUpdate, which closes the update
                    // started here.
                    bool initialized = frame.InitializeUpdate();

                    // The frame file is drawn for scale 100, so it is scaled by scale/100. At
                    // scale 50, the transformation halves it, and Height and Width below are
                    // halved as well.
                    frame.Transformation.Scale(planData.FEPView2DProperties.Scale / 100, planData.FEPView2DProperties.Scale / 100);
                    // mOffset2D moves the frame away from the selection center. The move buttons
                    // change it, and a paper change, view change or cancel resets it.
                    frame.Transformation.MoveTo(center + this.mOffset2D);
                    frame.Props.Height = frame.Props.Height / 100 * planData.FEPView2DProperties.Scale;
                    frame.Props.Width = frame.Props.Width / 100 * planData.FEPView2DProperties.Scale;
                    // Texts get an extra factor of 0.98 times scale/100. At scale 200, each text
                    // is scaled by 1.96.
                    foreach (V2DText text in frame.V2DObjects.OfType<V2DText>())
                        text.Scale(0.98 * planData.FEPView2DProperties.Scale / 100);

                    frame.FinalizeUpdate(initialized);

                    // A second rebuild brings the new frame into SelectedV2DObjects, because
                    // BaseFEPFrame is one of the visible types, so the preview below shows it.
                    UpdateRefViewMan();

                    // The control is hidden and updates are disabled while the view is cleared and
                    // refilled, then it is zoomed to fit and shown again.
                    this.view2DControl.Hide();

                    this.view2DControl.DisableUpdate();
                    this.view2DControl.ClearView();
                    this.view2DControl.Add(planData.SelectedV2DObjects.Copy(), false);
                    this.view2DControl.EnableUpdate(false);

                    this.view2DControl.ZoomAll();
                    this.view2DControl.Refresh();
                    this.view2DControl.Show();

                    // Refresh tells the caller that the plan data was written and the frame
                    // rebuilt.
                    return UpdateDialogDataResult.Refresh;
                }
            }
            finally
            {
                this.updatingDialogData = false;
            }
        }

        /// <summary>
        /// Overrides the OnInitDialogPage method.
        /// </summary>
        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {

            // The page only works on a top view with an AEC foil active; otherwise it returns with
            // the controls empty.
            if (Application.ActiveViewMan is ViewManTopView == false)
                return;
            IBaseObject activeFoil = Brivelin.CyCore.Application.ActiveFoil;
            if (!(activeFoil is BFoilAEC))
                return;

            BFoilAEC foil = activeFoil as BFoilAEC;
            FRWPlanSettingsData planData = Data as FRWPlanSettingsData;

            if (planData != null)
            {
                // Falls back to the application's print document when plan data has none yet.
                if (planData.PrintDocument == null)
                    planData.PrintDocument = Brivelin.CyCore.Application.PrintDocument;

                if (planData.PrintDocument != null)
                {
                    // Set while the controls are filled, so their change handlers return early and
                    // nothing is rebuilt in between.
                    this.updatingDialogData = true;

                    List<PaperSize> paperSizes;
                    int indexPaperSize;
                    PaperSize paperSize;

                    // Items are appended without clearing. UpdateDialogData(false) clears them
                    // before refilling.
                    foreach (PaperSize size in planData.PrintDocument.PrinterSettings.PaperSizes)
                        this.cboPaperSize.Items.Add(Brivelin.CyCore.Printing.PageSetupSettings.GetFormattedPaperSizeName(size));

                    paperSizes = planData.PrintDocument.PrinterSettings.PaperSizes.OfType<PaperSize>().ToList();
                    indexPaperSize = -1;
                    paperSize = planData.PrintDocument.DefaultPageSettings.PaperSize;
                    for (int i = 0; i < paperSizes.Count; i++)
                    {
                        if (paperSizes[i].Width == paperSize.Width &&
                            paperSizes[i].Height == paperSize.Height &&
                            paperSizes[i].PaperName == paperSize.PaperName &&
                            paperSizes[i].RawKind == paperSize.RawKind)
                        {
                            indexPaperSize = i;
                            break;
                        }
                    }

                    // Filled before cboScale.SelectedIndex is set and before any update reads it.
                    this.mCboScaleValues = new double[cboScale.Items.Count];
                    for (int i = 0; i < cboScale.Items.Count; i++)
                    {
                        this.mCboScaleValues[i] = Convert.ToDouble(cboScale.Items[i]);
                    }

                    // The position matches the printer's list because both lists were filled in
                    // the same order; -1 leaves the combo empty.
                    this.cboPaperSize.SelectedIndex = indexPaperSize;
                    // The plan always starts in landscape, whatever paper setting it had before.
                    planData.PrintDocument.DefaultPageSettings.Landscape = true; // set always to landscape

                    planData.WallRepresentationFillProperties.CopyValuesTo(this.prvWallRepresentationProperties.FillProperties);
                    this.cboOrientation.SelectedIndex = (planData.PrintDocument.DefaultPageSettings.Landscape == true ? 1 : 0);

                    this.chkScaleEdit.Checked = planData.OwnScale;
                    if ((decimal)planData.FEPView2DProperties.Scale > this.numScale.Maximum)
                        this.numScale.Value = this.numScale.Maximum;
                    else
                        this.numScale.Value = (decimal)planData.FEPView2DProperties.Scale;

                    this.cboScale.SelectedIndex = 0;
                    // The default frame name is the building name and the story name of the active
                    // foil, joined by " - ".
                    this.edtName.Text = string.Format("{0} - {1}", foil.Story.Building.Props.ObjectName, foil.Story.Props.ObjectName);

                    this.cboLanguageSelection.Items.Add(Resources.Strings.strGerman);
                    this.cboLanguageSelection.Items.Add(Resources.Strings.strEnglish);
                    // German is preselected only for the de-DE culture; every other culture starts
                    // with English.
                    if(System.Threading.Thread.CurrentThread.CurrentCulture.Name == "de-DE")
                        this.cboLanguageSelection.SelectedIndex = 0;
                    else
                        this.cboLanguageSelection.SelectedIndex = 1;

                    planData.CurrentLanguage = (this.cboLanguageSelection.SelectedIndex == 0) ? "de-DE" : "en-GB";

                    // Cleared before UpdateRefViewMan, because the handlers that run later must
                    // react again.
                    this.updatingDialogData = false;

                    UpdateRefViewMan();

                    // A frame is inserted only when no frame in the document lies on the active
                    // foil; with no frames at all, All is true. Unlike UpdateDialogData, this
                    // placement uses no offset and does not rescale texts.
                    if (Application.ActiveDocument.FindBaseObjectsByType<BaseFEPFrame>(false).All(baseFrame => baseFrame.Foil != Application.ActiveFoil))
                    {

                        Vector2 center = planData.SelectedV2DObjects.GetBoundingBox().GetCenter();

                        string fileName = System.IO.Path.Combine(IOManager.IORegistry[CyFileType.CommonResource].DefaultPaths.GetDefaultPath(), "1_FR", "Zeichnungsrahmen", planData.CurrentLanguage, "DIN_" + planData.PrintDocument.DefaultPageSettings.PaperSize.PaperName + "-1_100.cys");
                        Base.BaseFEPFrame frame = new Base.BaseFEPFrame(Application.ActiveDocument, null, fileName);
                        Application.ActiveDocument.Insert(frame, Application.ActiveFoil, Brivelin.CyCore.Document.UndoMode.No);

                        bool initialized = frame.InitializeUpdate();

                        frame.Transformation.Scale(planData.FEPView2DProperties.Scale / 100, planData.FEPView2DProperties.Scale / 100);
                        frame.Transformation.MoveTo(center);
                        frame.Props.Height = frame.Props.Height / 100 * planData.FEPView2DProperties.Scale;
                        frame.Props.Width = frame.Props.Width / 100 * planData.FEPView2DProperties.Scale;

                        frame.FinalizeUpdate(initialized);

                        UpdateRefViewMan();
                    }
                }

                // The preview is filled even when there is no print document, as long as plan data
                // exists.
                this.view2DControl.DisableUpdate();
                this.view2DControl.ClearView();
                this.view2DControl.Add(planData.SelectedV2DObjects.Copy(), false);
                this.view2DControl.EnableUpdate(false);

                this.view2DControl.ZoomAll();
                this.view2DControl.Refresh();

                // Each call deletes the foil's frames, fits the scale to the current paper and,
                // for A0–A4, rebuilds the frame through UpdateDialogData(true).
                this.FitScaleToPaper_Click(null, null);
                this.FitScaleToPaper_Click(null, null);
            }
        }

        /// <summary>
        /// Selects the smallest paper size on which the selected objects fit at the current scale.
        /// </summary>
        private void FitPaperToScale_Click(object sender, EventArgs e)
        {
            // The old frame is removed first, so it does not enlarge the bounding box used below.
            DeleteFrames();
            UpdateRefViewMan();

            FRWPlanSettingsData planData = Data as FRWPlanSettingsData;
            if (planData != null)
            {
                BBox2 bbox = planData.SelectedV2DObjects.GetBoundingBox();
                double height = bbox.Height;
                double width = bbox.Width;
                // A bounding box with a height or width of negative infinity ends the method
                // without changes or a message.
                if (double.IsNegativeInfinity(height) || double.IsNegativeInfinity(width))
                    return;

                double scale = planData.FEPView2DProperties.Scale;
                int pos = -1;
                bool landscape = false;
                // Runs from A4 (index 4) down to A0 and stops at the first paper that fits, so it
                // picks the smallest one. Each paper is tried upright first, then turned. Example:
                // a selection of 20 by 12 at scale 50 gives 0.4 by 0.24; A4 fails both ways, and
                // A3 fits turned (0.297 > 0.24 and 0.42 > 0.4), so it picks A3 in landscape.
                for (int i = this.mPaperSizeNames.Length - 1; i >= 0 && pos < 0; i--)
                {
                    if (this.mPaperSizes[i, 0] > width / scale && this.mPaperSizes[i, 1] > height / scale)
                    {
                        pos = i;
                        landscape = false;
                    }
                    else if (this.mPaperSizes[i, 0] > height / scale && this.mPaperSizes[i, 1] > width / scale)
                    {
                        pos = i;
                        landscape = true;
                    }
                }

                if (pos >= 0)
                {
                    string newPaperName = this.mPaperSizeNames[pos];
                    List<PaperSize> paperSizes = planData.PrintDocument.PrinterSettings.PaperSizes.OfType<PaperSize>().ToList();
                    // The chosen name must also appear in the printer's paper list. If it does
                    // not, nothing is changed, but UpdateDialogData still runs below.
                    int indexPaperSize = paperSizes.FindIndex(size => size.PaperName == newPaperName);
                    if (indexPaperSize >= 0)
                    {
                        // The flag keeps the paper box's own handler from refitting the scale that is kept here.
                        this.updatingDialogData = true;
                        this.cboPaperSize.SelectedIndex = indexPaperSize;
                        this.updatingDialogData = false;
                        planData.PrintDocument.DefaultPageSettings.PaperSize = paperSizes[indexPaperSize];
                        planData.PrintDocument.DefaultPageSettings.Landscape = landscape;
                        this.cboOrientation.SelectedIndex = (planData.PrintDocument.DefaultPageSettings.Landscape == true ? 1 : 0);
                    }
                }
                else
                {
                    // No A-size up to A0 holds the selection at this scale; the paper stays as it
                    // was.
                    MessageBox.Show(Resources.Strings.strNoPaperSizeForScaleAvailable);
                }

                // Writes the fields back and places a new frame for the chosen paper and
                // orientation.
                UpdateDialogData(true);
            }
        }

        /// <summary>
        /// Computes the smallest whole scale at which the selection fits on the current paper and
        /// orientation, switches to own scale and rebuilds the frame. Example: a 20 by 12 selection
        /// on A3 landscape gives 12/0.297 = 40.4 and 20/0.42 = 47.6, which round up to 41 and 48,
        /// so the scale is 48.
        /// </summary>
        private void FitScaleToPaper_Click(object sender, EventArgs e)
        {
            DeleteFrames();
            UpdateRefViewMan();

            FRWPlanSettingsData planData = Data as FRWPlanSettingsData;
            if (planData != null)
            {
                BBox2 bbox = planData.SelectedV2DObjects.GetBoundingBox();
                double height = bbox.Height;
                double width = bbox.Width;

                // The fit uses only A0–A4. For any other printer paper name, or without a print
                // document, pos is -1 and the scale is left as it is.
                int pos = this.mPaperSizeNames.ToList().IndexOf(planData.PrintDocument?.DefaultPageSettings.PaperSize.PaperName);
                if (pos >= 0)
                {
                    double hDiv;
                    double wDiv;
                    // In landscape, the selection's height is measured against the short side and
                    // its width against the long side; in portrait, it is the other way round.
                    if (planData.PrintDocument.DefaultPageSettings.Landscape == true)
                    {
                        hDiv = height / this.mPaperSizes[pos, 0];
                        wDiv = width / this.mPaperSizes[pos, 1];
                    }
                    else
                    {
                        hDiv = height / this.mPaperSizes[pos, 1];
                        wDiv = width / this.mPaperSizes[pos, 0];
                    }

                    // Each ratio is rounded up so the selection stays inside the sheet, and the
                    // larger ratio wins so both directions fit.
                    double newScale = Math.Max(Math.Ceiling(hDiv), Math.Ceiling(wDiv));

                    this.chkScaleEdit.Checked = true;
                    // The result is capped at numScale's Maximum of 10000, so a result of 12000
                    // becomes 10000 in both the box and the plan data.
                    if ((decimal)newScale > this.numScale.Maximum)
                    {
                        this.numScale.Value = this.numScale.Maximum;
                        newScale = (double)this.numScale.Maximum;
                    }
                    else
                        this.numScale.Value = (decimal)newScale;

                    planData.OwnScale = true;
                    planData.FEPView2DProperties.Scale = newScale;

                    // Places the frame for the new scale; the preceding UpdateDialogData call
                    // already wrote OwnScale and Scale back from the fields.
                    UpdateDialogData(true);
                }
            }
            return;
        }
        /// <summary>
        /// view2DControl Loaded Event
        /// </summary>
        private void view2DControl_Loaded(object sender, EventArgs e)
        {
            FRWPlanSettingsData planData = Data as FRWPlanSettingsData;
            if (planData != null)
            {
                // The preview starts at the stored plan scale before it is zoomed to fit.
                this.view2DControl.ViewManScale = planData.FEPView2DProperties.Scale;

                this.view2DControl.DisableUpdate();
                this.view2DControl.ClearView();
                this.view2DControl.Add(planData.SelectedV2DObjects.Copy(), false);
                this.view2DControl.EnableUpdate(false);

                this.view2DControl.ZoomAll();
                this.view2DControl.Refresh();

                // The handler only unsubscribes when plan data exists; otherwise it stays attached
                // for the next Loaded event.
                this.view2DControl.Loaded -= view2DControl_Loaded;
            }
        }

        private void cboPaperSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selection set from code while the fields are filled keeps the stored scale.
            if (this.updatingDialogData)
                return;
            // A new paper size starts centered again.
            this.mOffset2D = new Vector2();
            // This first write-back stores the newly selected paper in the print document, so the
            // PaperName lookup below sees it.
            this.UpdateDialogData(true);
            DeleteFrames();
            UpdateRefViewMan();

            FRWPlanSettingsData planData = Data as FRWPlanSettingsData;
            if (planData != null)
            {
                BBox2 bbox = planData.SelectedV2DObjects.GetBoundingBox();
                double height = bbox.Height;
                double width = bbox.Width;

                // Same fit as FitScaleToPaper_Click, for the newly selected paper. Papers other
                // than A0–A4 keep the scale chosen by the first write-back.
                int pos = this.mPaperSizeNames.ToList().IndexOf(planData.PrintDocument.DefaultPageSettings.PaperSize.PaperName);
                if (pos >= 0)
                {
                    double hDiv;
                    double wDiv;
                    if (planData.PrintDocument.DefaultPageSettings.Landscape == true)
                    {
                        hDiv = height / this.mPaperSizes[pos, 0];
                        wDiv = width / this.mPaperSizes[pos, 1];
                    }
                    else
                    {
                        hDiv = height / this.mPaperSizes[pos, 1];
                        wDiv = width / this.mPaperSizes[pos, 0];
                    }

                    double newScale = Math.Max(Math.Ceiling(hDiv), Math.Ceiling(wDiv));

                    this.chkScaleEdit.Checked = true;
                    if ((decimal)newScale > this.numScale.Maximum)
                    {
                        this.numScale.Value = this.numScale.Maximum;
                        newScale = (double)this.numScale.Maximum;
                    }
                    else
                        this.numScale.Value = (decimal)newScale;

                    planData.OwnScale = true;
                    planData.FEPView2DProperties.Scale = newScale;

                    UpdateDialogData(true);
                }
            }
            return;
        }
        private void edtName_TextChanged(object sender, EventArgs e)
        {
            FRWPlanSettingsData planData = Data as FRWPlanSettingsData;

            if (planData != null)
            {
                // Keeps the frame name in step with each keystroke; UpdateDialogData(true) also
                // writes it when the fields are read back.
                planData.FEPView2DProperties.ObjectName = this.edtName.Text;
            }
            return;
        }
        private void uoViewSelection_ValueChanged(object sender, EventArgs e)
        {
            FRWPlanSettingsData planData = Data as FRWPlanSettingsData;

            if (planData != null)
            {
                // Switching views resets the manual frame offset.
                this.mOffset2D = new Vector2();

                // The flag is set around the assignment; UpdateRefViewMan below reads the new
                // AdoptOriginalViewProperties value.
                this.updatingDialogData = true;
                planData.AdoptOriginalViewProperties = (this.uoViewSelection.CheckedIndex == 0);
                this.updatingDialogData = false;

                DeleteFrames();
                UpdateRefViewMan();

                BBox2 bbox = planData.SelectedV2DObjects.GetBoundingBox();
                double height = bbox.Height;
                double width = bbox.Width;

                // Refits the scale to the current paper, because the set of visible objects, and
                // so the bounding box, may have changed with the view option.
                int pos = this.mPaperSizeNames.ToList().IndexOf(planData.PrintDocument.DefaultPageSettings.PaperSize.PaperName);
                if (pos >= 0)
                {
                    double hDiv;
                    double wDiv;
                    if (planData.PrintDocument.DefaultPageSettings.Landscape == true)
                    {
                        hDiv = height / this.mPaperSizes[pos, 0];
                        wDiv = width / this.mPaperSizes[pos, 1];
                    }
                    else
                    {
                        hDiv = height / this.mPaperSizes[pos, 1];
                        wDiv = width / this.mPaperSizes[pos, 0];
                    }

                    double newScale = Math.Max(Math.Ceiling(hDiv), Math.Ceiling(wDiv));

                    this.chkScaleEdit.Checked = true;
                    if ((decimal)newScale > this.numScale.Maximum)
                    {
                        this.numScale.Value = this.numScale.Maximum;
                        newScale = (double)this.numScale.Maximum;
                    }
                    else
                        this.numScale.Value = (decimal)newScale;

                    planData.OwnScale = true;
                    planData.FEPView2DProperties.Scale = newScale;

                    UpdateDialogData(true);
                }
            }
        }
        /// <summary>
        /// Each move button shifts mOffset2D by numOffset.Value and rebuilds the frame. btnLeft and
        /// btnDown add the step, while btnRight and btnUp subtract it. With the default 0.25, two
        /// btnLeft clicks give x = 0.5.
        /// </summary>
        private void MoveFrame_Click(object sender, EventArgs e)
        {
            Button direction = sender as Button;
            if (direction == null)
                return;

            // The case labels match the Name values set in InitializeComponent. A sender with any
            // other name changes nothing but still triggers the rebuild.
            switch (direction.Name)
            {
                case "btnLeft":
                    this.mOffset2D.x += this.numOffset.Value;
                    break;
                case "btnRight":
                    this.mOffset2D.x -= this.numOffset.Value;
                    break;
                case "btnDown":
                    this.mOffset2D.y += this.numOffset.Value;
                    break;
                case "btnUp":
                    this.mOffset2D.y -= this.numOffset.Value;
                    break;
            }
            this.UpdateDialogData(true);
        }
        private void btnCancelMove_Click(object sender, EventArgs e)
        {
            // Returns the frame to the selection center.
            this.mOffset2D = new Vector2();
            this.UpdateDialogData(true);
        }
        private void numScale_ValueChanged(object sender, EventArgs e)
        {
            // Values set by code while the flag is on are ignored here.
            if (this.updatingDialogData)
                return;
            // Typing a scale switches to own scale, so UpdateDialogData reads numScale instead of
            // the combo.
            this.chkScaleEdit.Checked = true;
            this.UpdateDialogData(true);
        }
        private void cboScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.updatingDialogData)
                return;

            // The flag keeps numScale_ValueChanged from turning own scale back on while the combo
            // value is copied over.
            this.updatingDialogData = true;

            this.chkScaleEdit.Checked = false;
            // The int cast drops any fraction of the preset before it goes into numScale.
            this.numScale.Value = (int)this.mCboScaleValues[this.cboScale.SelectedIndex];
            this.updatingDialogData = false;

            this.UpdateDialogData(true);
        }
        private int getScaleArrayID(double currentValue)
        {
            // Picks the combo value nearest to currentValue and returns its index. The int cast means a
            // non-integer combo value is not found, and the method returns -1.
            return this.mCboScaleValues.ToList().IndexOf((int)this.mCboScaleValues.OrderBy(e => Math.Abs(e - currentValue)).First());
        }

        /// <summary>
        /// Collects the 2D objects of the visible objects of the reference view, resolving object containers.
        /// </summary>
        private void UpdateSelectedV2DObjects()
        {
            // Rebuilds SelectedV2DObjects from the reference view, reusing the existing list
            // object when there is one.
            FRWPlanSettingsData planData = Data as FRWPlanSettingsData;
            if (planData == null)
                return;

            if (planData.SelectedV2DObjects == null)
                planData.SelectedV2DObjects = new V2DObjectList();
            else
                planData.SelectedV2DObjects.Clear();

            foreach (BaseObjectV2DObjectListPair pair in planData.RefViewMan.ObjectV2DDictionary)
            {
                // Types left in the exclusion list by UpdateRefViewMan add no objects to the
                // selection.
                if (planData.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(pair.Key.GetType()))
                    continue;

                V2DObjectCollList v2dObjects = pair.Value;
                V2DObjectCollList containers = null;
                foreach (V2DObject v2dObject in v2dObjects)
                {
                    if (v2dObject is IV2DObjectContainer)
                    {
                        if (containers == null)
                            containers = new V2DObjectList();
                        containers.Add(v2dObject);
                    }
                }

                if (containers != null)
                {
                    // The container list belongs to the view's dictionary, so the work is done on
                    // a new list built from it, and the dictionary's entry is left unchanged.
                    v2dObjects = new V2DObjectCollList(pair.Value);
                    foreach (V2DObject v2dObject in containers)
                    {
                        IV2DObjectContainer container = v2dObject as IV2DObjectContainer;
                        if (container != null)
                        {
                            // Each container is replaced by a copy of its children, transformed by
                            // the container's transformation into the outer coordinates. Only one
                            // level is resolved, so containers among those children stay as they
                            // are.
                            v2dObjects.Remove(v2dObject);
                            V2DObjectCollList containedObjects = container.V2DObjects.Copy();
                            containedObjects.Transform(container.Transformation);
                            v2dObjects.AddRange(containedObjects);
                        }
                    }
                }

                planData.SelectedV2DObjects.AddRange(v2dObjects);
            }
        }

        /// <summary>
        /// Rebuilds the reference view from the active top view, showing only the types relevant for the plan.
        /// </summary>
        private void UpdateRefViewMan()
        {
            // Outside a top view, the previous reference view and selection stay unchanged.
            if (Application.ActiveViewMan is ViewManTopView == false)
                return;

            FRWPlanSettingsData planData = Data as FRWPlanSettingsData;
            if (planData == null)
                return;

            // The clone receives each view map of the active view manager, and this page then
            // changes its visibility without touching the active view.
            planData.RefViewMan = (ViewMan2D)Application.ActiveViewMan.Clone();
            foreach (IViewMap viewMap in Application.ActiveViewMan)
                planData.RefViewMan.Add(viewMap);

            planData.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Clear();
            // Unless the original view properties are adopted, only the active foil is visible in
            // the reference view.
            if (!planData.AdoptOriginalViewProperties)
            {
                planData.RefViewMan.ViewVisibilities.SetNoFoilsVisible(Application.ActiveDocument);
                planData.RefViewMan.ViewVisibilities.SetFoilVisible(Application.ActiveFoil);
            }

            planData.RefViewMan.InsertAllObjects();
            // After SetNoTypesVisible, the listed types and every type in the BasePoly category
            // are removed from the exclusion list, and BMeasureLine is then added so it stays
            // hidden.
            planData.RefViewMan.ViewVisibilities.SetNoTypesVisible();

            Type[] visibleTypes = new Type[]
            {
                typeof(BaseStair),
                typeof(BaseWall),
                typeof(BaseWindowConstruction),
                typeof(BaseWindow),
                typeof(BaseDoor),
                typeof(BaseFloor),
                typeof(BaseSupport),
                typeof(FEPArrow),
                typeof(FEPLocation),
                typeof(BaseFEPFrame),
                typeof(BaseFEPLegend),
                typeof(BaseFEPText),
                typeof(BaseFEPSymbol)
            };
            foreach (Type type in visibleTypes)
                planData.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(type);

            foreach (Type type in Application.Categories.FindCategoryByType(typeof(BasePoly)).BaseObjectTypes.Keys)
                planData.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(type);

            planData.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(BMeasureLine));

            // Every caller of this method also gets a refreshed SelectedV2DObjects, whose bounding
            // box drives frame placement and the scale fit.
            UpdateSelectedV2DObjects();
        }

        /// <summary>
        /// This method removes all FRWPlan frames, which are on the active foil.
        /// </summary>
        private void DeleteFrames()
        {
            // Frames on other foils are kept; all matching frames go in one Remove call without
            // undo.
            List<BaseFEPFrame> frames = Application.ActiveDocument.FindBaseObjectsByType<BaseFEPFrame>(false);
            BaseObjectCollList collList = new BaseObjectCollList();
            foreach (BaseFEPFrame frame in frames.Where(e => e.Foil == Application.ActiveFoil))
                collList.Add(frame);
            Application.ActiveDocument.Remove(collList, Brivelin.CyCore.Document.UndoMode.No);
            return;
        }

        /// <summary>
        /// Disposes the dialog page.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container before the base page disposes the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies the localized texts and layouts from the resources, sets
        /// numScale's Maximum to 10000 and numOffset's default to 0.25, and attaches the click and
        /// change handlers. The scale presets in cboScale come from the resources, so their count
        /// and values set the length of mCboScaleValues.
        /// </summary>
        [NotObfuscate]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutImportPage));
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            this.view2DControl = new Brivelin.CyCore.V2D.View2DControl();
            this.edtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbViewScale = new System.Windows.Forms.GroupBox();
            this.numScale = new System.Windows.Forms.NumericUpDown();
            this.chkScaleEdit = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cboScale = new System.Windows.Forms.ComboBox();
            this.lblScale = new System.Windows.Forms.Label();
            this.gbPaperProperties = new System.Windows.Forms.GroupBox();
            this.cboOrientation = new System.Windows.Forms.ComboBox();
            this.lblOrientation = new System.Windows.Forms.Label();
            this.cboPaperSize = new System.Windows.Forms.ComboBox();
            this.lblPaperSize = new System.Windows.Forms.Label();
            this.gbViewProperties = new System.Windows.Forms.GroupBox();
            this.uoViewSelection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.gbPreview = new System.Windows.Forms.GroupBox();
            this.gbWallProperties = new System.Windows.Forms.GroupBox();
            this.prvWallRepresentationProperties = new Brivelin.CyCore.Graphics2D.FillPropertiesPreview();
            this.label3 = new System.Windows.Forms.Label();
            this.btnMax_ = new System.Windows.Forms.Button();
            this.btnPriceConform_ = new System.Windows.Forms.Button();
            this.gbLanguage = new System.Windows.Forms.GroupBox();
            this.cboLanguageSelection = new System.Windows.Forms.ComboBox();
            this.lblLanguageSelection = new System.Windows.Forms.Label();
            this.btnCancelMove = new System.Windows.Forms.Button();
            this.gbFramePositioning = new System.Windows.Forms.GroupBox();
            this.numOffset = new Brivelin.CyGUI.Controls.NumericEditor();
            this.lblOffset = new System.Windows.Forms.Label();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnLeft = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnRight = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.view2DControl)).BeginInit();
            this.gbViewScale.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkScaleEdit)).BeginInit();
            this.gbPaperProperties.SuspendLayout();
            this.gbViewProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uoViewSelection)).BeginInit();
            this.gbPreview.SuspendLayout();
            this.gbWallProperties.SuspendLayout();
            this.gbLanguage.SuspendLayout();
            this.gbFramePositioning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numOffset)).BeginInit();
            this.SuspendLayout();
            // 
            // view2DControl
            // 
            this.view2DControl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.view2DControl, "view2DControl");
            this.view2DControl.Name = "view2DControl";
            // 
            // edtName
            // 
            resources.ApplyResources(this.edtName, "edtName");
            this.edtName.Name = "edtName";
            this.edtName.TextChanged += new System.EventHandler(this.edtName_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gbViewScale
            // 
            this.gbViewScale.Controls.Add(this.numScale);
            this.gbViewScale.Controls.Add(this.chkScaleEdit);
            this.gbViewScale.Controls.Add(this.cboScale);
            this.gbViewScale.Controls.Add(this.lblScale);
            resources.ApplyResources(this.gbViewScale, "gbViewScale");
            this.gbViewScale.Name = "gbViewScale";
            this.gbViewScale.TabStop = false;
            // 
            // numScale
            // 
            resources.ApplyResources(this.numScale, "numScale");
            this.numScale.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numScale.Name = "numScale";
            this.numScale.ValueChanged += new System.EventHandler(this.numScale_ValueChanged);
            // 
            // chkScaleEdit
            // 
            resources.ApplyResources(this.chkScaleEdit, "chkScaleEdit");
            this.chkScaleEdit.Name = "chkScaleEdit";
            // 
            // cboScale
            // 
            this.cboScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboScale, "cboScale");
            this.cboScale.Items.AddRange(new object[] {
            resources.GetString("cboScale.Items"),
            resources.GetString("cboScale.Items1"),
            resources.GetString("cboScale.Items2"),
            resources.GetString("cboScale.Items3"),
            resources.GetString("cboScale.Items4"),
            resources.GetString("cboScale.Items5")});
            this.cboScale.Name = "cboScale";
            this.cboScale.SelectedIndexChanged += new System.EventHandler(this.cboScale_SelectedIndexChanged);
            // 
            // lblScale
            // 
            resources.ApplyResources(this.lblScale, "lblScale");
            this.lblScale.Name = "lblScale";
            // 
            // gbPaperProperties
            // 
            this.gbPaperProperties.Controls.Add(this.cboOrientation);
            this.gbPaperProperties.Controls.Add(this.lblOrientation);
            this.gbPaperProperties.Controls.Add(this.cboPaperSize);
            this.gbPaperProperties.Controls.Add(this.lblPaperSize);
            resources.ApplyResources(this.gbPaperProperties, "gbPaperProperties");
            this.gbPaperProperties.Name = "gbPaperProperties";
            this.gbPaperProperties.TabStop = false;
            // 
            // cboOrientation
            // 
            this.cboOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboOrientation, "cboOrientation");
            this.cboOrientation.FormattingEnabled = true;
            this.cboOrientation.Items.AddRange(new object[] {
            resources.GetString("cboOrientation.Items"),
            resources.GetString("cboOrientation.Items1")});
            this.cboOrientation.Name = "cboOrientation";
            // 
            // lblOrientation
            // 
            resources.ApplyResources(this.lblOrientation, "lblOrientation");
            this.lblOrientation.Name = "lblOrientation";
            // 
            // cboPaperSize
            // 
            this.cboPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPaperSize.FormattingEnabled = true;
            resources.ApplyResources(this.cboPaperSize, "cboPaperSize");
            this.cboPaperSize.Name = "cboPaperSize";
            this.cboPaperSize.SelectedIndexChanged += new System.EventHandler(this.cboPaperSize_SelectedIndexChanged);
            // 
            // lblPaperSize
            // 
            resources.ApplyResources(this.lblPaperSize, "lblPaperSize");
            this.lblPaperSize.Name = "lblPaperSize";
            // 
            // gbViewProperties
            // 
            this.gbViewProperties.Controls.Add(this.edtName);
            this.gbViewProperties.Controls.Add(this.label1);
            this.gbViewProperties.Controls.Add(this.uoViewSelection);
            resources.ApplyResources(this.gbViewProperties, "gbViewProperties");
            this.gbViewProperties.Name = "gbViewProperties";
            this.gbViewProperties.TabStop = false;
            // 
            // uoViewSelection
            // 
            this.uoViewSelection.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.uoViewSelection.CheckedIndex = 0;
            valueListItem2.CheckState = System.Windows.Forms.CheckState.Checked;
            valueListItem2.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            valueListItem1.CheckState = System.Windows.Forms.CheckState.Checked;
            valueListItem1.DataValue = "ValueListItem2";
            resources.ApplyResources(valueListItem1, "valueListItem1");
            valueListItem1.ForceApplyResources = "";
            this.uoViewSelection.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem2,
            valueListItem1});
            this.uoViewSelection.ItemSpacingVertical = 10;
            resources.ApplyResources(this.uoViewSelection, "uoViewSelection");
            this.uoViewSelection.Name = "uoViewSelection";
            this.uoViewSelection.ValueChanged += new System.EventHandler(this.uoViewSelection_ValueChanged);
            // 
            // gbPreview
            // 
            this.gbPreview.Controls.Add(this.view2DControl);
            resources.ApplyResources(this.gbPreview, "gbPreview");
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.TabStop = false;
            // 
            // gbWallProperties
            // 
            this.gbWallProperties.Controls.Add(this.prvWallRepresentationProperties);
            this.gbWallProperties.Controls.Add(this.label3);
            resources.ApplyResources(this.gbWallProperties, "gbWallProperties");
            this.gbWallProperties.Name = "gbWallProperties";
            this.gbWallProperties.TabStop = false;
            // 
            // prvWallRepresentationProperties
            // 
            this.prvWallRepresentationProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            this.prvWallRepresentationProperties.FillProperties = null;
            resources.ApplyResources(this.prvWallRepresentationProperties, "prvWallRepresentationProperties");
            this.prvWallRepresentationProperties.Name = "prvWallRepresentationProperties";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnMax_
            // 
            resources.ApplyResources(this.btnMax_, "button2");
            this.btnMax_.Name = "button2";
            this.btnMax_.TabStop = false;
            this.btnMax_.UseVisualStyleBackColor = true;
            this.btnMax_.Click += new System.EventHandler(this.FitPaperToScale_Click);
            // 
            // btnPriceConform_
            // 
            resources.ApplyResources(this.btnPriceConform_, "button3");
            this.btnPriceConform_.Name = "button3";
            this.btnPriceConform_.TabStop = false;
            this.btnPriceConform_.UseVisualStyleBackColor = true;
            this.btnPriceConform_.Click += new System.EventHandler(this.FitScaleToPaper_Click);
            // 
            // gbLanguage
            // 
            this.gbLanguage.Controls.Add(this.cboLanguageSelection);
            this.gbLanguage.Controls.Add(this.lblLanguageSelection);
            resources.ApplyResources(this.gbLanguage, "gbLanguage");
            this.gbLanguage.Name = "gbLanguage";
            this.gbLanguage.TabStop = false;
            // 
            // cboLanguageSelection
            // 
            this.cboLanguageSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguageSelection.FormattingEnabled = true;
            resources.ApplyResources(this.cboLanguageSelection, "cboLanguageSelection");
            this.cboLanguageSelection.Name = "cboLanguageSelection";
            // 
            // lblLanguageSelection
            // 
            resources.ApplyResources(this.lblLanguageSelection, "lblLanguageSelection");
            this.lblLanguageSelection.Name = "lblLanguageSelection";
            // 
            // btnCancelMove
            // 
            resources.ApplyResources(this.btnCancelMove, "btnCancelOffset");
            this.btnCancelMove.Name = "btnCancelOffset";
            this.btnCancelMove.UseVisualStyleBackColor = true;
            this.btnCancelMove.Click += new System.EventHandler(this.btnCancelMove_Click);
            // 
            // gbFramePositioning
            // 
            this.gbFramePositioning.Controls.Add(this.numOffset);
            this.gbFramePositioning.Controls.Add(this.lblOffset);
            this.gbFramePositioning.Controls.Add(this.btnCancelMove);
            this.gbFramePositioning.Controls.Add(this.btnDown);
            this.gbFramePositioning.Controls.Add(this.btnLeft);
            this.gbFramePositioning.Controls.Add(this.btnUp);
            this.gbFramePositioning.Controls.Add(this.btnRight);
            resources.ApplyResources(this.gbFramePositioning, "gbFramePositioning");
            this.gbFramePositioning.Name = "gbFramePositioning";
            this.gbFramePositioning.TabStop = false;
            // 
            // numOffset
            // 
            this.numOffset.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numOffset, "numOffset");
            this.numOffset.Name = "numOffset";
            this.numOffset.Value = 0.25D;
            this.numOffset.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Measurement;
            // 
            // lblOffset
            // 
            resources.ApplyResources(this.lblOffset, "lblOffset");
            this.lblOffset.Name = "lblOffset";
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.MoveFrame_Click);
            // 
            // btnLeft
            // 
            resources.ApplyResources(this.btnLeft, "btnLeft");
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.UseVisualStyleBackColor = true;
            this.btnLeft.Click += new System.EventHandler(this.MoveFrame_Click);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.MoveFrame_Click);
            // 
            // btnRight
            // 
            resources.ApplyResources(this.btnRight, "btnRight");
            this.btnRight.Name = "btnRight";
            this.btnRight.UseVisualStyleBackColor = true;
            this.btnRight.Click += new System.EventHandler(this.MoveFrame_Click);
            // 
            // LayoutImportPage
            // 
            this.Controls.Add(this.gbFramePositioning);
            this.Controls.Add(this.gbLanguage);
            this.Controls.Add(this.btnPriceConform_);
            this.Controls.Add(this.btnMax_);
            this.Controls.Add(this.gbWallProperties);
            this.Controls.Add(this.gbPreview);
            this.Controls.Add(this.gbViewProperties);
            this.Controls.Add(this.gbViewScale);
            this.Controls.Add(this.gbPaperProperties);
            this.Name = "LayoutImportPage";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.view2DControl)).EndInit();
            this.gbViewScale.ResumeLayout(false);
            this.gbViewScale.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkScaleEdit)).EndInit();
            this.gbPaperProperties.ResumeLayout(false);
            this.gbPaperProperties.PerformLayout();
            this.gbViewProperties.ResumeLayout(false);
            this.gbViewProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uoViewSelection)).EndInit();
            this.gbPreview.ResumeLayout(false);
            this.gbWallProperties.ResumeLayout(false);
            this.gbWallProperties.PerformLayout();
            this.gbLanguage.ResumeLayout(false);
            this.gbLanguage.PerformLayout();
            this.gbFramePositioning.ResumeLayout(false);
            this.gbFramePositioning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numOffset)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Wizard page that places a drawing frame around the plan objects of the active foil and shows the
 * result in a preview. Paper size, orientation, scale, view mode, language and wall hatch are read
 * from the controls into an FRWPlanSettingsData. UpdateDialogData(true) then removes any frame on
 * the active foil, loads a frame template named after the language and paper, scales it from its
 * 1:100 design by Scale/100, and centres it on the objects' bounding box plus a user offset. Most
 * control handlers end in that call, and the updatingDialogData flag keeps those calls from
 * re-entering each other. The frame is inserted without undo and is kept only when the wizard
 * finishes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;

using Cad.CyAEC;
using Cad.CyCore;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Hatchures;
using Cad.CyCore.Measurement;
using Cad.CyCore.Printing;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.Resources;

namespace Cad.PlugIns.FRWPlan.Assistant
{
    /// <summary>
    /// OnInitDialogPage has to run before UpdateDialogData or the scale handlers, because it fills
    /// ViewScales, which those methods index by combo position.
    /// </summary>
    public sealed class LayoutImportPage : CyWizardPage
    {
        /// <summary>
        /// Numeric values of the _cboScale entries, in the same order, parsed from the item texts
        /// in OnInitDialogPage. A combo index is used directly as an index into this array.
        /// </summary>
        private double[] ViewScales = null;

        /// <summary>
        /// Short and long side of each ISO 216 sheet from A0 to A4, one row per sheet. Column 0 is
        /// the short side and column 1 the long side.
        /// </summary>
        private readonly double[,] paperSizeValues = new double[5, 2] { { 0.841, 1.189 }, { 0.594, 0.841 }, { 0.420, 0.594 }, { 0.297, 0.420 }, { 0.21, 0.297 } };

        /// <summary>
        /// Sheet names in the same row order as paperSizeValues. A printer paper is matched to its
        /// row by exact PaperName.
        /// </summary>
        private readonly string[] paperSizeString = new string[5] { "A0", "A1", "A2", "A3", "A4" };

        /// <summary>
        /// Shift added to the bounding-box centre when UpdateDialogData(true) places the frame. It
        /// is reset to zero on a paper change, a view-mode change and the cancel-offset button.
        /// </summary>
        private Vector2 offsetVector = new Vector2();

        public LayoutImportPage()
        {
            InitializeComponent();

            _btnLeft.Image = global::Cad.PlugIns.FRWPlan.Resources.Images.btnLeft;
            _btnRight.Image = global::Cad.PlugIns.FRWPlan.Resources.Images.btnRight;
            _btnDown.Image = global::Cad.PlugIns.FRWPlan.Resources.Images.btnDown;
            _btnUp.Image = global::Cad.PlugIns.FRWPlan.Resources.Images.btnUp;

            viewMan.Loaded += View2DControl_Loaded;
            _cboOrientation.SelectedIndexChanged += new EventHandler(OnWizardPageChanged);
            _chkScale.CheckedChanged += new EventHandler(OnWizardPageChanged);
            _cboLanguageSelection.SelectedIndexChanged += new EventHandler(OnWizardPageChanged);
            _wallRepresentationProperties.PropertiesChanged += new PropertiesChangedEventHandler(OnWizardPageChanged);
            
            // The designer sets FillProperties to null, and UpdateDialogData copies values from
            // this object and into it, so an instance must exist before either direction runs.
            _wallRepresentationProperties.FillProperties = new HatchFillProperties();
            // Both this event and OnFinishingDialogPage remove the preview frame for any result
            // other than OK, so a cancelled wizard leaves no frame on the foil.
            this.FinishedWizardPage += new CyFinishDialogEventHandler(LayoutImportPage_FinishedWizardPage);
        }

        protected override void OnFinishingDialogPage(object sender, CyFinishDialogEventArgs e)
        {
            if (e.Result != System.Windows.Forms.DialogResult.OK)
                LayoutImportPage.DeleteLayout();
            
        }

        private void LayoutImportPage_FinishedWizardPage(object o, CyFinishDialogEventArgs e)
        {
            if (e.Result != System.Windows.Forms.DialogResult.OK)
                LayoutImportPage.DeleteLayout();
        }

        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            // Re-entry guard: control handlers fired by the writes below would otherwise call back
            // into this method.
            if (updatingDialogData)
                return UpdateDialogDataResult.AlreadyUpdatingDialog;

            if (Data is FRWPlanSettingsData settings)
            {
                // Without a print document there is no paper size or orientation to read or write,
                // so both directions fail.
                if (settings.PrintDocument == null)
                    return UpdateDialogDataResult.Failed;

                updatingDialogData = true;
                try
                {
                    // false fills the controls from the settings. true writes the controls into
                    // the settings and rebuilds the frame and the preview.
                    if (!updateDialogData)
                    {
                        // The combo items are built anew in the same order as
                        // PrinterSettings.PaperSizes. A combo index is therefore used directly as
                        // an index into PaperSizes.
                        comboPageFormat.Items.Clear();
                        foreach (PaperSize pa in settings.PrintDocument.PrinterSettings.PaperSizes)
                        {
                            comboPageFormat.Items.Add(PageSetupSettings.GetFormattedPaperSizeName(pa));
                        }
                        List<PaperSize> sizes = settings.PrintDocument.PrinterSettings.PaperSizes.OfType<PaperSize>().ToList();
                        int sizeIndex = -1;
                        PaperSize curPaperSize = settings.PrintDocument.DefaultPageSettings.PaperSize;
                        for (int i = 0; i < sizes.Count; i++)
                        {
                            // The current paper is matched on size, name and kind all together. If
                            // no printer entry matches, sizeIndex stays -1 and the combo shows
                            // nothing.
                            if (sizes[i].Width == curPaperSize.Width && sizes[i].Height == curPaperSize.Height &&
                                    sizes[i].PaperName == curPaperSize.PaperName && sizes[i].RawKind == curPaperSize.RawKind)
                            {
                                sizeIndex = i;
                                break;
                            }
                        }

                        comboPageFormat.SelectedIndex = sizeIndex;

                        // Orientation index 0 is portrait and index 1 is landscape. The write
                        // branch uses the same mapping.
                        _cboOrientation.SelectedIndex = (settings.PrintDocument.DefaultPageSettings.Landscape ? 1 : 0);
                        // This runs while updatingDialogData is set, so
                        // _cboScale_SelectedIndexChanged and _numScale_ValueChanged return at once
                        // and do not feed the value back.
                        _cboScale.SelectedIndex = GetScaleIndex(settings.FEPView2DProperties.Scale);
                        _chkScale.Checked = settings.OwnScale;
                        // The numeric box throws on values above its Maximum (10000), so larger
                        // stored scales are shown clamped.
                        if ((decimal)settings.FEPView2DProperties.Scale > _numScale.Maximum)
                            _numScale.Value = _numScale.Maximum;
                        else
                            _numScale.Value = (decimal)settings.FEPView2DProperties.Scale;

                        // With no list entry selected, the own-scale box is checked so that the
                        // write branch takes the numeric value rather than indexing ViewScales
                        // with -1.
                        if (_cboScale.SelectedIndex < 0)
                        {
                            _chkScale.Checked = true;
                        }

                        return UpdateDialogDataResult.Updated;
                    }
                    else
                    {
                        // Any frame from an earlier pass is removed first, so each call leaves at
                        // most the one frame inserted below.
                        LayoutImportPage.DeleteLayout();
                        settings.FEPView2DProperties.ObjectName = _edtName.Text;
                        // The checkbox decides which control supplies the scale. With it checked,
                        // the list is moved to the nearest entry for display only. For example,
                        // with list values 50, 100 and 200, an own scale of 130 selects 100.
                        if (_chkScale.Checked)
                        {
                            settings.FEPView2DProperties.Scale = (double)_numScale.Value;
                            settings.OwnScale = true;
                            _cboScale.SelectedIndex = GetScaleIndex(settings.FEPView2DProperties.Scale);
                        }
                        else
                        {
                            settings.FEPView2DProperties.Scale = ViewScales[_cboScale.SelectedIndex];
                            settings.OwnScale = false;
                        }

                        // An empty combo (the current paper is not in the printer's list) keeps
                        // the current paper.
                        if (comboPageFormat.SelectedIndex >= 0)
                            settings.PrintDocument.DefaultPageSettings.PaperSize = settings.PrintDocument.PrinterSettings.PaperSizes[comboPageFormat.SelectedIndex];
                        settings.PrintDocument.DefaultPageSettings.Landscape = (_cboOrientation.SelectedIndex == 0 ? false : true);
                        settings.AdoptOriginalViewProperties = (_uoViewSelection.CheckedIndex == 0);
                        // Combo index 0 stores "de-DE" and any other index stores "en-GB". This
                        // string is also the template subfolder used below.
                        settings.CurrentLanguage = _cboLanguageSelection.SelectedIndex == 0 ? "de-DE" : "en-GB";

                        _wallRepresentationProperties.FillProperties.CopyValuesTo(settings.WallRepresentationFillProperties);

                        // The reference view is rebuilt after the frame is removed and before the
                        // centre is taken, so the bounding box covers the drawing without the old
                        // frame.
                        UpdateFEPViewMan();
 
                        Vector2 center = settings.SelectedV2DObjects.GetBoundingBox().GetCenter();
                        // For example, language "en-GB" and paper "A3" give <plot data
                        // path>/1_FR/Zeichnungsrahmen/en-GB/DIN_A3-1_100.cys. The paper name
                        // becomes part of the file name unchanged.
                        string path = Path.Combine(IOManager.IORegistry[CyFileType.PlotData].DefaultPaths.GetDefaultPath(), "1_FR", "Zeichnungsrahmen", settings.CurrentLanguage, 
                            "DIN_" + settings.PrintDocument.DefaultPageSettings.PaperSize.PaperName + "-1_100.cys");
                        BaseFEPFrame fep = new BaseFEPFrame(Cad.CyCore.Application.ActiveDocument, null, path);
                        
                        // The frame is inserted without undo. DeleteLayout removes it the same
                        // way, so preview frames leave nothing in the undo history.
                        Cad.CyCore.Application.ActiveDocument.Insert(fep, Cad.CyCore.Application.ActiveFoil, Document.UndoMode.WithoutUndo);
                        // InitializeUpdate and FinalizeUpdate bracket all changes to the frame,
                        // and the flag returned here is passed back unchanged.
                        bool initialized = fep.InitializeUpdate();
                        // The template is laid out for 1:100, so the factor is Scale/100. A scale
                        // of 250 gives 2.5 on both axes, and the Height and Width properties below
                        // grow by the same factor.
                        fep.Transformation.Scale(settings.FEPView2DProperties.Scale / 100, settings.FEPView2DProperties.Scale / 100);
                        fep.Transformation.MoveTo(center + offsetVector);
                        fep.Props.Height = fep.Props.Height / 100 * settings.FEPView2DProperties.Scale;
                        fep.Props.Width = fep.Props.Width / 100 * settings.FEPView2DProperties.Scale;
                        foreach (V2DText text in fep.V2DObjects.OfType<V2DText>())
                        {
                            // Texts are scaled by 0.98 * Scale/100, slightly less than the frame.
                            // At 1:100 this gives 0.98.
                            text.Scale(0.98 * settings.FEPView2DProperties.Scale / 100);
                        }
                        fep.FinalizeUpdate(initialized);
                        // The reference view is rebuilt a second time so that the objects shown in
                        // the preview include the frame just inserted.
                        UpdateFEPViewMan();
                        // The control is hidden and its updates are suspended while its content is
                        // replaced, then it is zoomed to the new extent and shown again.
                        viewMan.Hide();
                        viewMan.DisableUpdate();
                        viewMan.ClearView();
                        viewMan.Add(settings.SelectedV2DObjects.Copy(), false, false);
                        viewMan.EnableUpdate(false);
                        viewMan.ZoomAll();
                        viewMan.Refresh();
                        viewMan.Show();
                        // UpdateAgain tells the caller that the settings were written and the page
                        // has changed.
                        return UpdateDialogDataResult.UpdateAgain;
                    }
                }
                finally
                {
                    updatingDialogData = false;
                }
            }
            
            return UpdateDialogDataResult.Failed;
        }

        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            // The page works only on a top view whose active foil is an AEC foil. Otherwise it is
            // left unfilled.
            if (!(Cad.CyCore.Application.ActiveViewMan is ViewManTopView))
                return;

            if (!(Cad.CyCore.Application.ActiveFoil is BFoilAEC foil))
                return;

            if (Data is FRWPlanSettingsData settings)
            {
                if (settings.PrintDocument == null)
                {
                    // A settings object without its own print document takes the application's
                    // print document. If that is null too, only the preview below is filled.
                    settings.PrintDocument = Cad.CyCore.Application.PrintDocument;
                }
                if (settings.PrintDocument != null)
                {
                    // The flag is held while the controls are filled, so the paper, scale and
                    // numeric handlers return without rebuilding the frame.
                    updatingDialogData = true;
                    // The combo items follow the order of PrinterSettings.PaperSizes, so combo
                    // positions equal paper indexes.
                    foreach (PaperSize pa in settings.PrintDocument.PrinterSettings.PaperSizes)
                    {
                        comboPageFormat.Items.Add(PageSetupSettings.GetFormattedPaperSizeName(pa));
                    }

                    List<PaperSize> sizes = settings.PrintDocument.PrinterSettings.PaperSizes.OfType<PaperSize>().ToList();
                    int sizeIndex = -1;
                    PaperSize curPaperSize = settings.PrintDocument.DefaultPageSettings.PaperSize;
                    for (int i = 0; i < sizes.Count; i++)
                    {
                        if (sizes[i].Width == curPaperSize.Width && sizes[i].Height == curPaperSize.Height &&
                                sizes[i].PaperName == curPaperSize.PaperName && sizes[i].RawKind == curPaperSize.RawKind)
                        {
                            sizeIndex = i;
                            break;
                        }
                    }
                    ViewScales = new double[_cboScale.Items.Count];
                    for (int i = 0; i < _cboScale.Items.Count; i++)
                    {
                        ViewScales[i] = Convert.ToDouble(_cboScale.Items[i].ToString());
                    }

                    comboPageFormat.SelectedIndex = sizeIndex;
                    // The page always opens in landscape, whatever orientation the print document
                    // held before.
                    settings.PrintDocument.DefaultPageSettings.Landscape = true;

                    settings.WallRepresentationFillProperties.CopyValuesTo(_wallRepresentationProperties.FillProperties);
                    _cboOrientation.SelectedIndex = (settings.PrintDocument.DefaultPageSettings.Landscape ? 1 : 0);

                    _chkScale.Checked = settings.OwnScale;
                    if ((decimal)settings.FEPView2DProperties.Scale > _numScale.Maximum)
                        _numScale.Value = _numScale.Maximum;
                    else
                        _numScale.Value = (decimal)settings.FEPView2DProperties.Scale;

                    // The first list entry is selected while the flag is still set, so the stored
                    // numeric scale and own-scale state are not overwritten.
                    _cboScale.SelectedIndex = 0;
                    
                    // The suggested view name is "<building name> - <story name>" of the active
                    // foil.
                    _edtName.Text = string.Format("{0} - {1}", foil.Story.Building.Props.ObjectName, foil.Story.Props.ObjectName);
                    _cboLanguageSelection.Items.Add(Resources.Strings.strGerman);
                    _cboLanguageSelection.Items.Add(Resources.Strings.strEnglish);
                    // The selection is German only for the exact culture "de-DE". The stored
                    // language is the one the selection shows, which also forms the template
                    // folder path.
                    _cboLanguageSelection.SelectedIndex = (System.Threading.Thread.CurrentThread.CurrentCulture.Name == "de-DE" ? 0 : 1); 
                    settings.CurrentLanguage = _cboLanguageSelection.SelectedIndex == 0 ? "de-DE" : "en-GB";
                    updatingDialogData = false;
                    
                    UpdateFEPViewMan();

                    // A frame is inserted only when none exists on the active foil. Frames on
                    // other foils do not count.
                    if (Cad.CyCore.Application.ActiveDocument.FindBaseObjectsByType<BaseFEPFrame>(false, null, true).All(f => f.Foil != Cad.CyCore.Application.ActiveFoil))
                    {
                        Vector2 center = settings.SelectedV2DObjects.GetBoundingBox().GetCenter();
                        
                        string path = Path.Combine(IOManager.IORegistry[CyFileType.PlotData].DefaultPaths.GetDefaultPath(), "1_FR", "Zeichnungsrahmen", settings.CurrentLanguage, 
                            "DIN_" + settings.PrintDocument.DefaultPageSettings.PaperSize.PaperName + "-1_100.cys");
                        BaseFEPFrame fep = new BaseFEPFrame(Cad.CyCore.Application.ActiveDocument, null, path);
                        Cad.CyCore.Application.ActiveDocument.Insert(fep, Cad.CyCore.Application.ActiveFoil, Document.UndoMode.WithoutUndo);
                        var initialized = fep.InitializeUpdate();
                        fep.Transformation.Scale(settings.FEPView2DProperties.Scale / 100, settings.FEPView2DProperties.Scale / 100);
                        // The first frame is centred on the objects without offsetVector. Later
                        // frames from UpdateDialogData(true) add the offset.
                        fep.Transformation.MoveTo(center);

                        fep.Props.Height = fep.Props.Height / 100 * settings.FEPView2DProperties.Scale;
                        fep.Props.Width = fep.Props.Width / 100 * settings.FEPView2DProperties.Scale;
                        fep.FinalizeUpdate(initialized);
                        UpdateFEPViewMan();
                    }
                }
                viewMan.DisableUpdate();
                viewMan.ClearView();
                viewMan.Add(settings.SelectedV2DObjects.Copy(), false, false);
                viewMan.EnableUpdate(false);
                viewMan.ZoomAll();
                viewMan.Refresh();

                // Each call removes the frame, fits the scale to the current paper, and rebuilds
                // the frame and the preview.
                FitScaleToPaper_Click(null, null);
                FitScaleToPaper_Click(null, null);
            }
            
        }
        private void View2DControl_Loaded(object sender, EventArgs e)
        {
            if (Data is FRWPlanSettingsData settings)
            {
                // The preview scale is set from the settings before the objects are added.
                viewMan.ViewManScale = settings.FEPView2DProperties.Scale;
                viewMan.DisableUpdate();
                viewMan.ClearView();
                viewMan.Add(settings.SelectedV2DObjects.Copy(), false, false);
                viewMan.EnableUpdate(false);
                viewMan.ZoomAll();
                viewMan.Refresh();
                // The handler removes itself, so only the first Loaded event fills the preview.
                viewMan.Loaded -= View2DControl_Loaded;
            }
        }

        private void cboPaperSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selection set from code while the controls are filled keeps the stored scale.
            if (updatingDialogData)
                return;
            // A new paper starts with the frame centred again. The first UpdateDialogData(true)
            // stores the chosen paper in the print document before the fit below reads it.
            offsetVector = new Vector2();
            UpdateDialogData(true);

            // The frame just inserted by UpdateDialogData(true) is removed and the reference view
            // rebuilt, so the bounding box below covers the drawing alone.
            LayoutImportPage.DeleteLayout();
            UpdateFEPViewMan();

            if (Data is FRWPlanSettingsData settings)
            {
                // Calculating a reasonable scale according to FEP documentation
                BBox2 bbox = settings.SelectedV2DObjects.GetBoundingBox();
                double objectH = bbox.Height;
                double objectW = bbox.Width;

                List<string> allPaperSizes = paperSizeString.ToList();
                // Only the names A0 to A4 are fitted. Any other printer paper leaves the scale
                // unchanged.
                int index = allPaperSizes.IndexOf(settings.PrintDocument.DefaultPageSettings.PaperSize.PaperName);

                if (index >= 0)
                {
                    double hDiv;
                    double wDiv;

                    if (settings.PrintDocument.DefaultPageSettings.Landscape)
                    {
                        // In landscape the object height is set against the short side and the
                        // width against the long side. In portrait the pairs are swapped.
                        hDiv = objectH / paperSizeValues[index, 0];
                        wDiv = objectW / paperSizeValues[index, 1];
                    }
                    else
                    {
                        hDiv = objectH / paperSizeValues[index, 1];
                        wDiv = objectW / paperSizeValues[index, 0];
                    }

                    // Each ratio is rounded up and the larger one wins, so the object fits on both
                    // axes. For example, on A3 landscape a box 30 wide and 20 high gives 30/0.420
                    // ≈ 71.4 → 72 and 20/0.297 ≈ 67.3 → 68, so the scale is 72.
                    var scl = Math.Max(Math.Ceiling(hDiv), Math.Ceiling(wDiv));
                    _chkScale.Checked = true;
                    // A scale above the numeric box's Maximum is clamped, and the clamped value is
                    // the one stored.
                    if ((decimal)scl > _numScale.Maximum)
                    {
                        _numScale.Value = _numScale.Maximum;
                        scl = (double)_numScale.Maximum;
                    }
                    else
                        _numScale.Value = (decimal)scl;
                    settings.OwnScale = true;
                    settings.FEPView2DProperties.Scale = scl;
                    UpdateDialogData(true);
                }
            }
        }
        private void FitPaperToScale_Click(object sender, EventArgs e)
        {
            LayoutImportPage.DeleteLayout();
            UpdateFEPViewMan();

            if (Data is FRWPlanSettingsData settings)
            {
                // Calculating a suitable paper size according to BBox and Scale
                BBox2 bbox = settings.SelectedV2DObjects.GetBoundingBox();
                double objectH = bbox.Height;
                double objectW = bbox.Width;

                // A negative-infinite height or width ends the method here, so neither the paper
                // nor the orientation is touched.
                if (double.IsNegativeInfinity(objectH) || double.IsNegativeInfinity(objectW))
                    return;

                double scale = settings.FEPView2DProperties.Scale;
                int index = -1;
                bool landscapeSize = false;

                // The search runs from A4 up to A0 and stops at the first sheet that fits, which
                // is the smallest one. Portrait is tried before landscape for each sheet. Both
                // sides must be strictly larger than the object divided by the scale.
                for (int i = paperSizeValues.GetLength(0) - 1; i >= 0; i--)
                {
                    // For example, at scale 100 a box 50 wide and 30 high needs 0.5 by 0.3. A4 and
                    // A3 fail both ways. A2 fails in portrait (0.420 < 0.5) but fits in landscape
                    // (0.420 > 0.3 and 0.594 > 0.5).
                    if (paperSizeValues[i, 0] > (objectW / scale) && paperSizeValues[i, 1] > (objectH / scale))
                    {
                        index = i;
                        landscapeSize = false;
                    }
                    else if (paperSizeValues[i, 0] > (objectH / scale) && paperSizeValues[i, 1] > (objectW / scale))
                    {
                        index = i;
                        landscapeSize = true;
                    }

                    if (index >= 0)
                        break;
                }

                if (index >= 0)
                {
                    string newPaperName = paperSizeString[index];

                    // The sheet name has to exist among the printer's papers. If it does not, the
                    // paper and orientation stay as they were, but the frame is still rebuilt
                    // below.
                    int paperSizeIndex = settings.PrintDocument.PrinterSettings.PaperSizes.OfType<PaperSize>().ToList().FindIndex(f => f.PaperName == newPaperName);
                    if (paperSizeIndex >= 0)
                    {
                        // The flag keeps the paper box's own handler from refitting the scale that is kept here.
                        updatingDialogData = true;
                        comboPageFormat.SelectedIndex = paperSizeIndex;
                        updatingDialogData = false;
                        PaperSize newPaperSize = settings.PrintDocument.PrinterSettings.PaperSizes.OfType<PaperSize>().FirstOrDefault(f => f.PaperName == newPaperName);
                        settings.PrintDocument.DefaultPageSettings.PaperSize = newPaperSize;

                        // Setting page to landscape if width > heigth
                        if (landscapeSize)
                        {
                            settings.PrintDocument.DefaultPageSettings.Landscape = true;
                            _cboOrientation.SelectedIndex = (settings.PrintDocument.DefaultPageSettings.Landscape ? 1 : 0);
                        }
                        else
                        {
                            settings.PrintDocument.DefaultPageSettings.Landscape = false;
                            _cboOrientation.SelectedIndex = (settings.PrintDocument.DefaultPageSettings.Landscape ? 1 : 0);
                        }
                    }
                }
                else
                {
                    // No sheet up to A0 holds the objects at the current scale.
                    MessageBox.Show(Resources.Strings.strNoPaperSizeForScaleAvailable);
                }

                // This rebuilds the frame with the paper and orientation chosen here. The scale is
                // kept, because the own-scale or list state is unchanged.
                UpdateDialogData(true);
            }
        }
        /// <summary>
        /// This gives the same fit-to-paper scale as cboPaperSize_SelectedIndexChanged but keeps the
        /// current offset.
        /// </summary>
        private void FitScaleToPaper_Click(object sender, EventArgs e)
        {
            LayoutImportPage.DeleteLayout();
            UpdateFEPViewMan();

            if (Data is FRWPlanSettingsData settings)
            {
                BBox2 bbox = settings.SelectedV2DObjects.GetBoundingBox();
                double objectH = bbox.Height;
                double objectW = bbox.Width;

                List<string> allPaperSizes = paperSizeString.ToList();
                // Without a print document (no printer) there is no paper, and the scale stays.
                int index = allPaperSizes.IndexOf(settings.PrintDocument?.DefaultPageSettings.PaperSize.PaperName);

                if (index >= 0)
                {
                    double hDiv;
                    double wDiv;

                    if (settings.PrintDocument.DefaultPageSettings.Landscape)
                    {
                        hDiv = objectH / paperSizeValues[index, 0];
                        wDiv = objectW / paperSizeValues[index, 1];
                    }
                    else
                    {
                        hDiv = objectH / paperSizeValues[index, 1];
                        wDiv = objectW / paperSizeValues[index, 0];
                    }
                    var scl = Math.Max(Math.Ceiling(hDiv), Math.Ceiling(wDiv));
                    _chkScale.Checked = true;
                    if ((decimal)scl > _numScale.Maximum)
                    {
                        _numScale.Value = _numScale.Maximum;
                        scl = (double)_numScale.Maximum;
                    }
                    else
                        _numScale.Value = (decimal)scl;
                    settings.OwnScale = true;
                    settings.FEPView2DProperties.Scale = scl;
                    UpdateDialogData(true);
                }
            }
        }
        private void _txtName_TextChanged(object sender, EventArgs e)
        {
            if (Data is FRWPlanSettingsData settings)
            {
                // The name is written directly so it is stored even without a rebuild.
                // UpdateDialogData(true) writes it again.
                settings.FEPView2DProperties.ObjectName = _edtName.Text;
            }
        }
        private void _uoViewSelection_ValueChanged(object sender, EventArgs e)
        {
            if (Data is FRWPlanSettingsData settings)
            {
                // Changing the view mode recentres the frame and refits the scale to the newly
                // visible content.
                offsetVector = new Vector2();
                updatingDialogData = true;
                settings.AdoptOriginalViewProperties = (_uoViewSelection.CheckedIndex == 0);
                updatingDialogData = false;
                // The frame is removed before the reference view is rebuilt with the new foil
                // visibility, so the fit below measures only the drawing.
                LayoutImportPage.DeleteLayout();
                UpdateFEPViewMan();

                BBox2 bbox = settings.SelectedV2DObjects.GetBoundingBox();
                double objectH = bbox.Height;
                double objectW = bbox.Width;
                List<string> allPaperSizes = paperSizeString.ToList();
                int index = allPaperSizes.IndexOf(settings.PrintDocument.DefaultPageSettings.PaperSize.PaperName);

                if (index >= 0)
                {
                    double hDiv;
                    double wDiv;

                    if (settings.PrintDocument.DefaultPageSettings.Landscape)
                    {
                        hDiv = objectH / paperSizeValues[index, 0];
                        wDiv = objectW / paperSizeValues[index, 1];
                    }
                    else
                    {
                        hDiv = objectH / paperSizeValues[index, 1];
                        wDiv = objectW / paperSizeValues[index, 0];
                    }
                    var scl = Math.Max(Math.Ceiling(hDiv), Math.Ceiling(wDiv));
                    _chkScale.Checked = true;
                    if ((decimal)scl > _numScale.Maximum)
                    {
                        _numScale.Value = _numScale.Maximum;
                        scl = (double)_numScale.Maximum;
                    }
                    else
                        _numScale.Value = (decimal)scl;
                    settings.OwnScale = true;
                    settings.FEPView2DProperties.Scale = scl;
                    UpdateDialogData(true);
                }
            }
        }

        private void MoveFrame_Click(object sender, EventArgs e)
        {
            if (!(sender is Button b))
                return;

            // The button's Name property, set in the designer, selects the direction, not the
            // field name.
            switch (b.Name)
            {
                case "btnLeft":
                    // Left and down add the step, while right and up subtract it. The result is
                    // added to the frame centre in UpdateDialogData(true).
                    offsetVector.x += _offset.Value;
                    break;
                case "btnRight":
                    offsetVector.x -= _offset.Value;
                    break;
                case "btnDown":
                    offsetVector.y += _offset.Value;
                    break;
                case "btnUp":
                    offsetVector.y -= _offset.Value;
                    break;
            }
            // Each click rebuilds the frame at the shifted position with the step from _offset.
            UpdateDialogData(true);
        }
        private void _btnCancelOffset_Click(object sender, EventArgs e)
        {
            offsetVector = new Vector2();
            UpdateDialogData(true);
        }
        private void _numScale_ValueChanged(object sender, EventArgs e)
        {
            // Only user edits switch to the own scale. Values set from code while the flag is held
            // are ignored.
            if (!updatingDialogData)
            {
                _chkScale.Checked = true;
                UpdateDialogData(true);
            }
        }
        private void _cboScale_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!updatingDialogData)
            {
                // The flag keeps the numeric box's handler from re-checking the own-scale box when
                // its value is set below.
                updatingDialogData = true;
                _chkScale.Checked = false;
                // The list value is truncated to an integer for the numeric box. The rebuild then
                // takes the scale from ViewScales, because the box is unchecked.
                _numScale.Value = (int)ViewScales[_cboScale.SelectedIndex];
                updatingDialogData = false;
                UpdateDialogData(true);
            }
        }

        private int GetScaleIndex(double currentValue)
        {
            // The entry nearest to the value is found by absolute difference, with ties going to
            // the earlier entry. Its position is then looked up in the list, so ViewScales must be
            // filled beforehand.
            return ViewScales.ToList().IndexOf((int)ViewScales.OrderBy(x => Math.Abs(x - currentValue)).First());
        }

        private void UpdateV2DObjects()
        {
            if (Data is FRWPlanSettingsData settings)
            {
                // SelectedV2DObjects is reused and cleared rather than replaced, so holders of the
                // existing list see the new content.
                if (settings.SelectedV2DObjects == null)
                    settings.SelectedV2DObjects = new V2DObjectList();
                else
                    settings.SelectedV2DObjects.Clear();

                // Each dictionary entry maps a base object to its 2D objects. Whole entries are
                // skipped when the key's exact runtime type is excluded.
                foreach (var dicElement in settings.RefViewMan.ObjectV2DDictionary)
                {
                    Type type = dicElement.Key.GetType();

                    if (settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(type))
                        continue;

                    var objectList = dicElement.Value;
                    V2DObjectCollList containers = null;
                    foreach (V2DObject obj in objectList)
                    {
                        // Containers are collected first, because the list they came from is then
                        // changed while the collected containers are walked.
                        if (obj is IV2DObjectContainer)
                        {
                            if (containers == null)
                                containers = new V2DObjectList();

                            containers.Add(obj);
                        }
                    }

                    if (containers != null)
                    {
                        // Each container is replaced by a copy of its direct children, transformed
                        // by the container's own transformation into drawing coordinates. Children
                        // that are containers themselves are not expanded further.
                        objectList = new V2DObjectCollList(dicElement.Value);
                        foreach (V2DObject obj in containers)
                        {
                            if (obj is IV2DObjectContainer cont)
                            {
                                objectList.Remove(obj);
                                var newElements = cont.V2DObjects.Copy();
                                newElements.Transform(cont.Transformation);
                                objectList.AddRange(newElements);
                            }
                        }
                    }

                    settings.SelectedV2DObjects.AddRange(objectList);
                }
            }
        }


        private void UpdateFEPViewMan()
        {
            if (Cad.CyCore.Application.ActiveViewMan is Cad.CyCore.ViewManTopView && Data is FRWPlanSettingsData settings)
            {
                // The reference view starts as a clone of the active view manager and then gets
                // each of its view maps added.
                settings.RefViewMan = (ViewMan2D)Cad.CyCore.Application.ActiveViewMan.Clone();
                foreach (Cad.CyCore.IViewMap map in Cad.CyCore.Application.ActiveViewMan)
                {
                    settings.RefViewMan.Add(map);
                }

                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Clear();

                // Unless the original view properties are adopted, only the active foil is
                // visible, so objects of other foils stay out of the frame and the preview.
                if (!settings.AdoptOriginalViewProperties)
                {
                    settings.RefViewMan.ViewVisibilities.SetNoFoilsVisible(Cad.CyCore.Application.ActiveDocument);
                    settings.RefViewMan.ViewVisibilities.SetFoilVisible(Cad.CyCore.Application.ActiveFoil);
                }

                settings.RefViewMan.InsertAllObjects();
                // All types are hidden after the objects are inserted. The removals below then
                // re-admit walls, openings, floors, supports, stairs, the frame's own FEP types
                // and every type in the poly category.
                settings.RefViewMan.ViewVisibilities.SetNoTypesVisible();

                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseStair));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWall));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWindowConstruction));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseWindow));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseDoor));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFloor));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseSupport));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(FEPArrow));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(FEPLocation));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPFrame));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPLegend));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPText));
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(typeof(BaseFEPSymbol));
                foreach (Type poly in Cad.CyCore.Application.Categories.FindCategoryByType(typeof(BasePoly)).BaseObjectTypes.Keys)
                {
                    settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Remove(poly);
                }
                // Measure lines stay excluded even if the poly category loop has admitted them.
                settings.RefViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(BMeasureLine));

                // The 2D object list is built last, because it filters by the exclusions set
                // above.
                UpdateV2DObjects();
            }
        }

        private static void DeleteLayout()
        {
            // Every frame of the document is searched, and only those on the active foil are
            // removed. Frames on other foils stay.
            List<BaseFEPFrame> frames = Cad.CyCore.Application.ActiveDocument.FindBaseObjectsByType<BaseFEPFrame>(false, null, true);
            BaseObjectCollList remove = new BaseObjectCollList();

            foreach (var dFrame in frames.Where(f => f.Foil == Cad.CyCore.Application.ActiveFoil))
            {
                remove.Add(dFrame);
            }

            // Removal is done without undo, matching the way the frames are inserted.
            Cad.CyCore.Application.ActiveDocument.Remove(remove, Document.UndoMode.WithoutUndo);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutImportPage));
            ValueListItem valueListItem1 = new ValueListItem();
            ValueListItem valueListItem2 = new ValueListItem();
            this.viewMan = new Cad.CyCore.V2D.View2DControl();
            this._edtName = new TextBox();
            this._lblName = new Label();
            this._gbViewScale = new GroupBox();
            this._numScale = new NumericUpDown();
            this._chkScale = new UltraCheckEditor();
            this._cboScale = new ComboBox();
            this._lblScale = new Label();
            this._gbPaperProperties = new GroupBox();
            this._cboOrientation = new ComboBox();
            this._lblOrientation = new Label();
            this.comboPageFormat = new ComboBox();
            this._lblPaperFormat = new Label();
            this._gbViewProperties = new GroupBox();
            this._uoViewSelection = new UltraOptionSet();
            this._gbPreview = new GroupBox();
            this._gbWallProperties = new GroupBox();
            this._wallRepresentationProperties = new Cad.CyCore.Graphics2D.FillPropertiesPreview();
            this._lblWallHatching = new Label();
            this.btnScaleToFit = new System.Windows.Forms.Button();
            this.scaleView = new System.Windows.Forms.Button();
            this._gbLanguage = new GroupBox();
            this._cboLanguageSelection = new ComboBox();
            this._lblLanguageSelection = new Label();
            this._btnCancelOffset = new System.Windows.Forms.Button();
            this._gbFramePositioning = new GroupBox();
            this._offset = new NumericEditor();
            this._lblOffset = new Label();
            this._btnDown = new System.Windows.Forms.Button();
            this._btnLeft = new System.Windows.Forms.Button();
            this._btnUp = new System.Windows.Forms.Button();
            this._btnRight = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.viewMan)).BeginInit();
            this._gbViewScale.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkScale)).BeginInit();
            this._gbPaperProperties.SuspendLayout();
            this._gbViewProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._uoViewSelection)).BeginInit();
            this._gbPreview.SuspendLayout();
            this._gbWallProperties.SuspendLayout();
            this._gbLanguage.SuspendLayout();
            this._gbFramePositioning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._offset)).BeginInit();
            this.SuspendLayout();
            // 
            // viewMan
            // 
            this.viewMan.BackColor = Color.White;
            resources.ApplyResources(this.viewMan, "view2DControl");
            this.viewMan.Name = "view2DControl";
            // 
            // _edtName
            // 
            resources.ApplyResources(this._edtName, "edtName");
            this._edtName.Name = "edtName";
            this._edtName.TextChanged += new EventHandler(this._txtName_TextChanged);
            // 
            // _lblName
            // 
            resources.ApplyResources(this._lblName, "label1");
            this._lblName.Name = "label1";
            // 
            // _gbViewScale
            // 
            this._gbViewScale.Controls.Add(this._numScale);
            this._gbViewScale.Controls.Add(this._chkScale);
            this._gbViewScale.Controls.Add(this._cboScale);
            this._gbViewScale.Controls.Add(this._lblScale);
            resources.ApplyResources(this._gbViewScale, "gbViewScale");
            this._gbViewScale.Name = "gbViewScale";
            this._gbViewScale.TabStop = false;
            // 
            // _numScale
            // 
            resources.ApplyResources(this._numScale, "numScale");
            this._numScale.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this._numScale.Name = "numScale";
            this._numScale.ValueChanged += new EventHandler(this._numScale_ValueChanged);
            // 
            // _chkScale
            // 
            resources.ApplyResources(this._chkScale, "chkScaleEdit");
            this._chkScale.Name = "chkScaleEdit";
            // 
            // _cboScale
            // 
            this._cboScale.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cboScale, "cboScale");
            this._cboScale.Items.AddRange(new object[] {
            resources.GetString("cboScale.Items"),
            resources.GetString("cboScale.Items1"),
            resources.GetString("cboScale.Items2"),
            resources.GetString("cboScale.Items3"),
            resources.GetString("cboScale.Items4"),
            resources.GetString("cboScale.Items5")});
            this._cboScale.Name = "cboScale";
            this._cboScale.SelectedIndexChanged += new EventHandler(this._cboScale_SelectedIndexChanged);
            // 
            // _lblScale
            // 
            resources.ApplyResources(this._lblScale, "lblScale");
            this._lblScale.Name = "lblScale";
            // 
            // _gbPaperProperties
            // 
            this._gbPaperProperties.Controls.Add(this._cboOrientation);
            this._gbPaperProperties.Controls.Add(this._lblOrientation);
            this._gbPaperProperties.Controls.Add(this.comboPageFormat);
            this._gbPaperProperties.Controls.Add(this._lblPaperFormat);
            resources.ApplyResources(this._gbPaperProperties, "gbPaperProperties");
            this._gbPaperProperties.Name = "gbPaperProperties";
            this._gbPaperProperties.TabStop = false;
            // 
            // _cboOrientation
            // 
            this._cboOrientation.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cboOrientation, "cboOrientation");
            this._cboOrientation.FormattingEnabled = true;
            this._cboOrientation.Items.AddRange(new object[] {
            resources.GetString("cboOrientation.Items"),
            resources.GetString("cboOrientation.Items1")});
            this._cboOrientation.Name = "cboOrientation";
            // 
            // _lblOrientation
            // 
            resources.ApplyResources(this._lblOrientation, "lblOrientation");
            this._lblOrientation.Name = "lblOrientation";
            // 
            // comboPageFormat
            // 
            this.comboPageFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboPageFormat.FormattingEnabled = true;
            resources.ApplyResources(this.comboPageFormat, "cboPaperSize");
            this.comboPageFormat.Name = "cboPaperSize";
            this.comboPageFormat.SelectedIndexChanged += new EventHandler(this.cboPaperSize_SelectedIndexChanged);
            // 
            // _lblPaperFormat
            // 
            resources.ApplyResources(this._lblPaperFormat, "lblPaperSize");
            this._lblPaperFormat.Name = "lblPaperSize";
            // 
            // _gbViewProperties
            // 
            this._gbViewProperties.Controls.Add(this._edtName);
            this._gbViewProperties.Controls.Add(this._lblName);
            this._gbViewProperties.Controls.Add(this._uoViewSelection);
            resources.ApplyResources(this._gbViewProperties, "gbViewProperties");
            this._gbViewProperties.Name = "gbViewProperties";
            this._gbViewProperties.TabStop = false;
            // 
            // _uoViewSelection
            // 
            this._uoViewSelection.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this._uoViewSelection.CheckedIndex = 0;
            valueListItem1.CheckState = CheckState.Checked;
            valueListItem1.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem1, "valueListItem2");
            valueListItem1.ForceApplyResources = "";
            valueListItem2.CheckState = CheckState.Checked;
            valueListItem2.DataValue = "ValueListItem2";
            resources.ApplyResources(valueListItem2, "valueListItem1");
            valueListItem2.ForceApplyResources = "";
            this._uoViewSelection.Items.AddRange(new ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this._uoViewSelection.ItemSpacingVertical = 10;
            resources.ApplyResources(this._uoViewSelection, "uoViewSelection");
            this._uoViewSelection.Name = "uoViewSelection";
            this._uoViewSelection.ValueChanged += new EventHandler(this._uoViewSelection_ValueChanged);
            // 
            // _gbPreview
            // 
            this._gbPreview.Controls.Add(this.viewMan);
            resources.ApplyResources(this._gbPreview, "gbPreview");
            this._gbPreview.Name = "gbPreview";
            this._gbPreview.TabStop = false;
            // 
            // _gbWallProperties
            // 
            this._gbWallProperties.Controls.Add(this._wallRepresentationProperties);
            this._gbWallProperties.Controls.Add(this._lblWallHatching);
            resources.ApplyResources(this._gbWallProperties, "gbWallProperties");
            this._gbWallProperties.Name = "gbWallProperties";
            this._gbWallProperties.TabStop = false;
            // 
            // _wallRepresentationProperties
            // 
            this._wallRepresentationProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            this._wallRepresentationProperties.FillProperties = null;
            resources.ApplyResources(this._wallRepresentationProperties, "prvWallRepresentationProperties");
            this._wallRepresentationProperties.Name = "prvWallRepresentationProperties";
            // 
            // _lblWallHatching
            // 
            resources.ApplyResources(this._lblWallHatching, "label3");
            this._lblWallHatching.Name = "label3";
            // 
            // btnScaleToFit
            // 
            resources.ApplyResources(this.btnScaleToFit, "button2");
            this.btnScaleToFit.Name = "button2";
            this.btnScaleToFit.TabStop = false;
            this.btnScaleToFit.UseVisualStyleBackColor = true;
            this.btnScaleToFit.Click += new EventHandler(this.FitPaperToScale_Click);
            // 
            // scaleView
            // 
            resources.ApplyResources(this.scaleView, "button3");
            this.scaleView.Name = "button3";
            this.scaleView.TabStop = false;
            this.scaleView.UseVisualStyleBackColor = true;
            this.scaleView.Click += new EventHandler(this.FitScaleToPaper_Click);
            // 
            // _gbLanguage
            // 
            this._gbLanguage.Controls.Add(this._cboLanguageSelection);
            this._gbLanguage.Controls.Add(this._lblLanguageSelection);
            resources.ApplyResources(this._gbLanguage, "gbLanguage");
            this._gbLanguage.Name = "gbLanguage";
            this._gbLanguage.TabStop = false;
            // 
            // _cboLanguageSelection
            // 
            this._cboLanguageSelection.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cboLanguageSelection.FormattingEnabled = true;
            resources.ApplyResources(this._cboLanguageSelection, "cboLanguageSelection");
            this._cboLanguageSelection.Name = "cboLanguageSelection";
            // 
            // _lblLanguageSelection
            // 
            resources.ApplyResources(this._lblLanguageSelection, "lblLanguageSelection");
            this._lblLanguageSelection.Name = "lblLanguageSelection";
            // 
            // _btnCancelOffset
            // 
            resources.ApplyResources(this._btnCancelOffset, "btnCancelOffset");
            this._btnCancelOffset.Name = "btnCancelOffset";
            this._btnCancelOffset.UseVisualStyleBackColor = true;
            this._btnCancelOffset.Click += new EventHandler(this._btnCancelOffset_Click);
            // 
            // _gbFramePositioning
            // 
            this._gbFramePositioning.Controls.Add(this._offset);
            this._gbFramePositioning.Controls.Add(this._lblOffset);
            this._gbFramePositioning.Controls.Add(this._btnCancelOffset);
            this._gbFramePositioning.Controls.Add(this._btnDown);
            this._gbFramePositioning.Controls.Add(this._btnLeft);
            this._gbFramePositioning.Controls.Add(this._btnUp);
            this._gbFramePositioning.Controls.Add(this._btnRight);
            resources.ApplyResources(this._gbFramePositioning, "gbFramePositioning");
            this._gbFramePositioning.Name = "gbFramePositioning";
            this._gbFramePositioning.TabStop = false;
            // 
            // _offset
            // 
            this._offset.BackColor = Color.Transparent;
            resources.ApplyResources(this._offset, "numOffset");
            this._offset.Name = "numOffset";
            this._offset.Value = 0.25D;
            this._offset.ValueType = Cad.CyGUI.Controls.NumericValueType.Length_Measurement_Unit;
            // 
            // _lblOffset
            // 
            resources.ApplyResources(this._lblOffset, "lblOffset");
            this._lblOffset.Name = "lblOffset";
            // 
            // _btnDown
            // 
            resources.ApplyResources(this._btnDown, "btnDown");
            this._btnDown.Name = "btnDown";
            this._btnDown.UseVisualStyleBackColor = true;
            this._btnDown.Click += new EventHandler(this.MoveFrame_Click);
            // 
            // _btnLeft
            // 
            resources.ApplyResources(this._btnLeft, "btnLeft");
            this._btnLeft.Name = "btnLeft";
            this._btnLeft.UseVisualStyleBackColor = true;
            this._btnLeft.Click += new EventHandler(this.MoveFrame_Click);
            // 
            // _btnUp
            // 
            resources.ApplyResources(this._btnUp, "btnUp");
            this._btnUp.Name = "btnUp";
            this._btnUp.UseVisualStyleBackColor = true;
            this._btnUp.Click += new EventHandler(this.MoveFrame_Click);
            // 
            // _btnRight
            // 
            resources.ApplyResources(this._btnRight, "btnRight");
            this._btnRight.Name = "btnRight";
            this._btnRight.UseVisualStyleBackColor = true;
            this._btnRight.Click += new EventHandler(this.MoveFrame_Click);
            // 
            // LayoutImportPage
            // 
            this.Controls.Add(this._gbFramePositioning);
            this.Controls.Add(this._gbLanguage);
            this.Controls.Add(this.scaleView);
            this.Controls.Add(this.btnScaleToFit);
            this.Controls.Add(this._gbWallProperties);
            this.Controls.Add(this._gbPreview);
            this.Controls.Add(this._gbViewProperties);
            this.Controls.Add(this._gbViewScale);
            this.Controls.Add(this._gbPaperProperties);
            this.Name = "LayoutImportPage";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.viewMan)).EndInit();
            this._gbViewScale.ResumeLayout(false);
            this._gbViewScale.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkScale)).EndInit();
            this._gbPaperProperties.ResumeLayout(false);
            this._gbPaperProperties.PerformLayout();
            this._gbViewProperties.ResumeLayout(false);
            this._gbViewProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._uoViewSelection)).EndInit();
            this._gbPreview.ResumeLayout(false);
            this._gbWallProperties.ResumeLayout(false);
            this._gbWallProperties.PerformLayout();
            this._gbLanguage.ResumeLayout(false);
            this._gbLanguage.PerformLayout();
            this._gbFramePositioning.ResumeLayout(false);
            this._gbFramePositioning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._offset)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region Instance variables
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Preview control. It only ever shows copies of SelectedV2DObjects, never the document
        /// objects themselves.
        /// </summary>
        private View2DControl viewMan;
        private TextBox _edtName;
        private Label _lblName;
        private GroupBox _gbViewScale;
        private NumericUpDown _numScale;
        private UltraCheckEditor _chkScale;
        private ComboBox _cboScale;
        private Label _lblScale;
        private GroupBox _gbPaperProperties;
        private ComboBox _cboOrientation;
        private Label _lblOrientation;
        /// <summary>
        /// Items match PrinterSettings.PaperSizes position by position, as filled in
        /// OnInitDialogPage and UpdateDialogData(false).
        /// </summary>
        private ComboBox comboPageFormat;
        private Label _lblPaperFormat;
        private GroupBox _gbViewProperties;
        private UltraOptionSet _uoViewSelection;
        private GroupBox _gbPreview;
        private GroupBox _gbWallProperties;
        private FillPropertiesPreview _wallRepresentationProperties;
        private Label _lblWallHatching;
        private Button btnScaleToFit;
        private Button scaleView;
        private GroupBox _gbLanguage;
        private ComboBox _cboLanguageSelection;
        private Label _lblLanguageSelection;
        private Button _btnCancelOffset;
        private GroupBox _gbFramePositioning;
        private Button _btnDown;
        private Button _btnLeft;
        private Button _btnUp;
        private Button _btnRight;
        private Label _lblOffset;
        /// <summary>
        /// Step length for one frame-move click, 0.25 by default, shown as a length in the current
        /// measurement unit.
        /// </summary>
        private NumericEditor _offset;
        #endregion
    }
}

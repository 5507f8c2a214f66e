/*
 * Fills an options panel for a symbol legend tool. A grid lists symbol files with a checkbox, a
 * preview image, editable description text and the path, and each row is mirrored by a
 * LegendSymbol in FRWPlan.FRWPlanSettingsData.LegendSymbols. The constructor collects .cys files
 * from seven library folders, reads descriptions from FRWPlan.xml and lists the symbols found on
 * the tool's foil. The radio buttons either rebuild the grid from the foil's symbols or from all
 * library files, or push a ToolEmergencyLegends tool that carries a predefined legend loaded from
 * file and scaled to the view. Grid, text, width and language edits write into the shared settings
 * object and then ask the parent ToolSymbolLegend to rebuild through GetPoly, while the _isLoading
 * flag keeps the predefined-legend handler idle during construction.
 */
using Cad.CyAEC;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Graphics2D;
using Cad.CyCore.Tools;
using Cad.CyCore.V2D;
using Cad.CyGUI.Controls;
using Cad.CyMath;
using Cad.CyUtil;
using Cad.CyGUI.Drawing;
using Cad.PlugIns.FRWPlan.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Cad.PlugIns.FRWPlan.Resources;
using Cad.PlugIns.FRWPlan.Base;
using Cad.PlugIns.FRWPlan.Assistant;
using Image = System.Drawing.Image;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.FRWPlan.Tools
{
    /// <summary>
    /// Options panel for the symbol legend tool. Each grid row matches the entry at the same index
    /// in FRWPlan.FRWPlanSettingsData.LegendSymbols, and the cell handlers rely on that. Both lists are
    /// cleared and refilled together in CreateSymbolPreview.
    /// </summary>
    public class LegendOptionsControl : ToolOptionsControl
    {
        private GroupBox gbLegends;
        private RadioButton rbPredefinedLegend;
        private RadioButton rbLegendFromView;
        private DataGridView dgvSymbols;
        private ComboBox cboPredefindedLegend;
        private RadioButton rbSelfPreparedLegend;
        /// <summary>
        /// Objects of the parent tool's foil, captured in the constructor; RenderSymbols and
        /// CreateSymbolPreview count and index its FEPArrow, FEPLocation and BaseFEPSymbol entries.
        /// </summary>
        private readonly BaseObjectCollList _listObjects;
        private TextBox tbTitle;
        /// <summary>
        /// Full paths of the .cys files under the seven library folders, gathered in the
        /// constructor; they are the candidate set for the grid.
        /// </summary>
        private readonly List<string> _listSymbols = new();
        /// <summary>
        /// Entries read from FRWPlan.xml, one per name/description pair, each tagged with its
        /// category's ItemName; lookups match that tag against CurrentLanguage.
        /// </summary>
        private readonly List<SymbolDescription> _symbolDescriptions = new List<SymbolDescription>();
        private ContextMenuStrip contextMenuStrip1;
        private IContainer components;
        private Label lblTitle;
        private TextDataSelector tdsTitleTextProperties;
        private TextDataSelector tdsSymbolTextProperties;
        private GroupBox gbSymbol;
        private Label lblSymbolTextProperties;
        private GroupBox gbTitle;
        private Label lblTitleTextProperties;
        private NumericEditor numSymbolWidth;
        private Label lblSymbolWidth;
        private DataGridViewCheckBoxColumn Column1;
        private DataGridViewImageColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private Label lblHintText;
        private GroupBox gbFrame;
        private Label lblFrameProperties;
        private LinePropertiesPreview lppFrame;
        /// <summary>
        /// True only while the constructor runs; cboPredefindedLegend_SelectedIndexChanged checks
        /// it so that setting the initial combo index pushes no tool.
        /// </summary>
        private bool _isLoading;
        private GroupBox gbLanguage;
        private ComboBox cboLanguageSelection;
        private Label lblLanguageSelection;

        public LegendOptionsControl(ToolSymbolLegend parentTool) : base(parentTool)
        {
            InitializeComponent();
            // Set right after InitializeComponent so the flag already holds when the item
            // additions and SelectedIndex assignments below raise SelectedIndexChanged.
            _isLoading = true;

            List<string> relativePaths = new List<string>
            {
                Path.Combine(@"1_FR\Allgemein"),
                Path.Combine(@"1_FR\Brandschutzzeichen"),
                Path.Combine(@"1_FR\Feuerwehrplansymbole"),
                Path.Combine(@"1_FR\Gebotsschilder"),
                Path.Combine(@"1_FR\Rettungszeichen"),
                Path.Combine(@"1_FR\Verbotsschilder"),
                Path.Combine(@"1_FR\Warnschilder")
            };

            foreach (string path in relativePaths)
            {
                // Each relative folder is resolved against the first default symbol path;
                // EnumerateFiles throws if a folder does not exist, which ends construction with
                // that exception.
                string fullPath = System.IO.Path.Combine(IOManager.IORegistry[CyFileType.Symbol].DefaultPaths[0].Path, path);
                // AllDirectories also takes subfolders, so _listSymbols holds full paths, which
                // later matching tests with Contains.
                _listSymbols.AddRange(Directory.EnumerateFiles(fullPath, "*.cys", SearchOption.AllDirectories).ToList());
            }

            string descriptionFolder = Path.Combine(IOManager.IORegistry[CyFileType.Symbol].DefaultPaths[0].Path, "1_FR");
            LoadSymbolDescriptions(descriptionFolder);

            cboPredefindedLegend.Items.Add(Strings.strBehaviourFire);
            cboPredefindedLegend.Items.Add(Strings.strBehaviourAccident);
            // Setting index 0 raises SelectedIndexChanged, which does nothing here because
            // _isLoading is still true.
            cboPredefindedLegend.SelectedIndex = 0;
            cboPredefindedLegend.Enabled = false;

            cboLanguageSelection.Items.Add(Strings.strGerman);
            cboLanguageSelection.Items.Add(Strings.strEnglish);
            // Assigning the index runs cboLanguageSelection_SelectedIndexChanged, which writes
            // CurrentLanguage back: any value other than "de-DE" selects index 1 and is stored as
            // "en-GB". rbLegendFromView is checked by InitializeComponent, so the predefined
            // branch is skipped.
            cboLanguageSelection.SelectedIndex = FRWPlan.FRWPlanSettingsData.CurrentLanguage == "de-DE" ? 0 : 1;

            _listObjects = parentTool.Foil.BaseObjectList;
            // Emptied here and rebuilt by RenderSymbols at the end of the constructor, keeping it
            // in step with the grid rows.
            FRWPlan.FRWPlanSettingsData.LegendSymbols.Clear();
            FRWPlan.FRWPlanSettingsData.LegendName = Strings.strLegend;
            // Only a missing print document is replaced, so one set earlier is kept;
            // cboPredefindedLegend_SelectedIndexChanged reads its paper name.
            if (FRWPlan.FRWPlanSettingsData.PrintDocument is null)
            {
                FRWPlan.FRWPlanSettingsData.PrintDocument = Application.PrintDocument;
            }

            tdsTitleTextProperties.TextPositionControlsEnabled = false;
            tdsTitleTextProperties.TextData = FRWPlan.FRWPlanSettingsData.LegendTitleTextProperties.TextData;

            tdsSymbolTextProperties.TextPositionControlsEnabled = false;
            tdsSymbolTextProperties.TextData = FRWPlan.FRWPlanSettingsData.LegendLineTextProperties.TextData;

            tdsTitleTextProperties.TextDataChanged += LegendData_Changed;
            tdsSymbolTextProperties.TextDataChanged += LegendData_Changed;
            numSymbolWidth.Value = FRWPlan.FRWPlanSettingsData.NewSymbolWidth;
            numSymbolWidth.ValueChanged += LegendData_Changed;
            // Both ValueChanged and ValueChanging call the EventArgs overload, which copies the
            // width into NewSymbolWidth before GetPoly.
            numSymbolWidth.ValueChanging += LegendData_Changed;
            lppFrame.LineProperties = FRWPlan.FRWPlanSettingsData.FrameLineProperties;

            // Lists the foil's symbols with all rows checked, which fills LegendSymbols and the
            // grid and refreshes the tool; _isLoading is cleared only afterwards.
            RenderSymbols(false, true);
            _isLoading = false;
        }

        /// <summary>
        /// Used by the width editor: stores the current width in the settings so GetPoly builds
        /// with it, then asks the parent tool to rebuild; the store still happens if ParentTool is
        /// not a ToolSymbolLegend.
        /// </summary>
        private void LegendData_Changed(object sender, EventArgs e)
        {
            FRWPlan.FRWPlanSettingsData.NewSymbolWidth = numSymbolWidth.Value;
            (ParentTool as ToolSymbolLegend)?.GetPoly();
        }

        /// <summary>
        /// Text selector changes only trigger GetPoly; the settings' text data is not written here.
        /// </summary>
        private void LegendData_Changed(object sender, TextDataChangedEventArgs e)
        {
            (ParentTool as ToolSymbolLegend)?.GetPoly();
        }

        /// <summary>
        /// CheckedChanged fires both when the button becomes checked and when it becomes unchecked,
        /// so work is done only on the checked side.
        /// </summary>
        private void rbLegendFromView_CheckedChanged(object sender, EventArgs e)
        {
            if (rbLegendFromView.Checked)
            {
                // A ToolEmergencyLegends on top of the tool stack, such as one pushed by
                // cboPredefindedLegend_SelectedIndexChanged, is cancelled before the grid is
                // rebuilt.
                if (Application.ActiveView.Document.ToolStack.Peek() is ToolEmergencyLegends)
                {
                    Application.ActiveView.Document.ToolStack.Pop(Tool.Result.Cancel);
                }
                RenderSymbols(false, true);
            }
        }

        private void rbSelfPreparedLegend_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSelfPreparedLegend.Checked)
            {
                if (Application.ActiveView.Document.ToolStack.Peek() is ToolEmergencyLegends)
                {
                    Application.ActiveView.Document.ToolStack.Pop(Tool.Result.Cancel);
                }

                // Lists every library symbol with rows unchecked, leaving the choice to the user.
                RenderSymbols(true, false);
            }
        }

        private void rbPredefinedLegend_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPredefinedLegend.Checked)
            {
                cboPredefindedLegend.Enabled = true;
                // Called directly because enabling the combo does not change its index, so
                // SelectedIndexChanged would not fire; the handler ignores its arguments.
                cboPredefindedLegend_SelectedIndexChanged(null, null);
            }
            else
            {
                cboPredefindedLegend.Enabled = false;
            }
        }

        private void tbTitle_TextChanged(object sender, EventArgs e)
        {
            // Unlike the other edits, no GetPoly call follows the title change.
            FRWPlan.FRWPlanSettingsData.LegendName = tbTitle.Text;
        }

        private void cboPredefindedLegend_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Needs an active document shown in a graphic view whose view manager is an
            // FEPViewManTopView, whose Scale is used below; otherwise nothing happens.
            if (Application.ActiveView?.Document is null || !Application.ActiveView.IsGraphicView || Application.ActiveView.ViewMap.ViewMan is not FEPViewManTopView viewMan)
            {
                return;
            }

            if (!_isLoading)
            {
                // Only one legend tool is kept on the stack: a previous one is cancelled before
                // the new one is pushed.
                if (Application.ActiveView.Document.ToolStack.Peek() is ToolEmergencyLegends)
                {
                    Application.ActiveView.Document.ToolStack.Pop(Tool.Result.Cancel);
                }

                // Index 0 picks the "BR" file prefix, any other index "NF".
                string legendType = cboPredefindedLegend.SelectedIndex == 0 ? "BR" : "NF";
                string language = FRWPlan.FRWPlanSettingsData.CurrentLanguage;
                string paperName = FRWPlan.FRWPlanSettingsData.PrintDocument.DefaultPageSettings.PaperSize.PaperName;
                // For example, language "de-DE", paper name "A3" and index 0 give <symbol
                // path>\1_FR\Legenden\de-DE\DIN-A3\BR_A3-1_100.cys; the file's existence is not
                // checked here.
                string path = Path.Combine(IOManager.IORegistry[CyFileType.Symbol].DefaultPaths[0].Path, @"1_FR\Legenden", language, @"DIN-" + paperName, legendType + "_" + paperName + "-1_100.cys");
                V2DObjectList vol = null;
                // If no loader implementing IGraphics2DLoader matches the extension, vol stays
                // null and is still handed to the new symbol.
                if (IOManager.IORegistry[CyFileType.Symbol].FindLoaderByExtension(path) is IGraphics2DLoader loader)
                {
                    vol = loader.Load(path);
                    // Scale / 100 is applied in X and Y with Z unchanged; a view Scale of 200
                    // gives a factor of 2.
                    Matrix4 scaleMat = Matrix4.Scaling(viewMan.Scale / 100d, viewMan.Scale / 100d, 1d);
                    vol.Transform(scaleMat);

                    // Texts get the same factor again through their own Scale call, on top of the
                    // matrix.
                    foreach (V2DText text in vol.OfType<V2DText>())
                    {
                        text.Scale(viewMan.Scale / 100d);
                    }
                }

                var tool = new ToolEmergencyLegends(new BaseFEPSymbol(Application.ActiveView.Document, vol, path), Application.ActiveView.Document, Application.ActiveView.ActiveFoil, ResourceHelper.GetString("strSymbolSingular"), Tool.ExclusiveMode.Exclusive);
                Application.ActiveView.Document.ToolStack.Push(tool, true);
            }
        }

        /// <summary>
        /// Handles only the checkbox column 0. EditedFormattedValue is read because the clicked
        /// checkbox's new state is still pending in the edit and not yet in Value. Every row is
        /// written by index into LegendSymbols, which relies on both lists having the same order
        /// and length.
        /// </summary>
        private void dgvSymbols_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 0)
            {
                return;
            }

            for (int i = 0; i < dgvSymbols.Rows.Count; i++)
            {
                DataGridViewRow row = dgvSymbols.Rows[i];
                if ((bool)row.Cells[0].EditedFormattedValue)
                {
                    // The description is the first loaded entry for the current language whose
                    // Name is one of the library paths; if none matches, the row's column 2 text
                    // is used.
                    SymbolDescription description = _symbolDescriptions.FirstOrDefault(x => _listSymbols.Contains(x.Name) && x.Country == FRWPlan.FRWPlanSettingsData.CurrentLanguage);
                    FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolChecked = true;
                    FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolDescription = description != null ? description.Description : row.Cells[2].Value.ToString();
                }
                else
                {
                    // Unchecked rows keep their stored description.
                    FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolChecked = false;
                }
            }

            (ParentTool as ToolSymbolLegend)?.GetPoly();
        }

        /// <summary>
        /// Only edits of the description column 2 are copied; all rows are rewritten by index and
        /// the legend is rebuilt.
        /// </summary>
        private void dgvSymbols_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 2)
            {
                return;
            }

            for (int i = 0; i < dgvSymbols.Rows.Count; i++)
            {
                DataGridViewRow row = dgvSymbols.Rows[i];
                FRWPlan.FRWPlanSettingsData.LegendSymbols[i].SymbolDescription = row.Cells[2].Value.ToString();
            }

            (ParentTool as ToolSymbolLegend)?.GetPoly();
        }

        /// <summary>
        /// Maps index 0 to "de-DE" and any other index to "en-GB". Only the predefined legend is
        /// reloaded; descriptions already shown in the grid stay as they are.
        /// </summary>
        private void cboLanguageSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            FRWPlan.FRWPlanSettingsData.CurrentLanguage = cboLanguageSelection.SelectedIndex == 0 ? "de-DE" : "en-GB";
            if (rbPredefinedLegend.Checked)
            {
                cboPredefindedLegend_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// renderAll lists every library symbol. Otherwise only the symbols used on the foil are
        /// listed. isChecked becomes each row's initial checked state.
        /// </summary>
        private void RenderSymbols(bool renderAll, bool isChecked)
        {
            // Paths may repeat: one arrow entry per FEPArrow and one location entry per
            // FEPLocation, added first so CreateSymbolPreview pairs the nth entry with the nth
            // foil object and registers their colours before any library file.
            var checkedFileNames = new List<string>();

            int arrowCount = _listObjects.OfType<FEPArrow>().Count();

            for (int i = 0; i < arrowCount; i++)
            {
                // The .cysa name marks foil objects; CreateSymbolPreview drops its final character
                // to load the matching .cys file.
                string arrowPath = Path.Combine(IOManager.IORegistry[CyFileType.Symbol].DefaultPaths[0].Path, @"1_FR\Allgemein\Pfeil.cysa");
                checkedFileNames.Add(arrowPath);
            }

            int locationCount = _listObjects.OfType<FEPLocation>().Count();
            for (int i = 0; i < locationCount; i++)
            {
                string locationPath = Path.Combine(IOManager.IORegistry[CyFileType.Symbol].DefaultPaths[0].Path, @"1_FR\Allgemein\Standort.cysa");
                checkedFileNames.Add(locationPath);
            }

            if (renderAll)
            {
                checkedFileNames.AddRange(_listSymbols);
            }
            else
            {
                foreach (BaseFEPSymbol feps in _listObjects.OfType<BaseFEPSymbol>())
                {
                    foreach (string fileName in _listSymbols)
                    {
                        // A library path is taken when it contains the foil symbol's FileName from
                        // the second character on; for a FileName "\A\B.cys" the text "A\B.cys" is
                        // searched. A path matched by several foil symbols is added once.
                        if (fileName.Contains(feps.FileName.Substring(1)) && !checkedFileNames.Contains(fileName))
                        {
                            checkedFileNames.Add(fileName);
                        }
                    }
                }
            }

            CreateSymbolPreview(checkedFileNames, isChecked);
        }

        /// <summary>
        /// FileMode.Open throws if FRWPlan.xml is missing from folderPath, and the exception leaves
        /// the constructor.
        /// </summary>
        private void LoadSymbolDescriptions(string folderPath)
        {
            using (var filestream = new FileStream(Path.Combine(folderPath, "FRWPlan.xml"), FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var xmlDocument = new XmlDocument();
                // With no resolver, external entities and DTDs referenced by the file are not
                // fetched while loading.
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(filestream);
                if (xmlDocument.HasChildNodes)
                {
                    // Only the document's first child is walked as the root.
                    ReadSymbolDescriptions(xmlDocument.ChildNodes[0]);
                }
            }
        }

        /// <summary>
        /// Expects Category children, each with an ItemName attribute and a flat list of
        /// alternating name and description nodes.
        /// </summary>
        private void ReadSymbolDescriptions(XmlNode node)
        {
            if (!node.HasChildNodes)
            {
                return;
            }

            XmlNodeList childNodes = node.ChildNodes;

            for (int i = 0; i < childNodes.Count; i++)
            {
                XmlNode childNode = node.ChildNodes[i];

                if (childNode.Name == "Category" && childNode.HasChildNodes)
                {
                    XmlNodeList symbolNodes = childNode.ChildNodes;

                    // Children are taken in pairs: for [N1, D1, N2, D2] the loop runs with j = 0
                    // and 2, giving entries (N1, D1) and (N2, D2).
                    for (int j = 0; j < symbolNodes.Count; j += 2)
                    {
                        // Country holds the category's ItemName, later compared with
                        // CurrentLanguage such as "de-DE".
                        var symbolDescription = new SymbolDescription
                                                {
                                                    Country = childNode.Attributes["ItemName"].InnerText,
                                                    Name = symbolNodes[j].InnerText,
                                                    Description = symbolNodes[j + 1].InnerText
                                                };

                        _symbolDescriptions.Add(symbolDescription);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid and LegendSymbols in one pass, so row i and LegendSymbols[i] always
        /// describe the same symbol; a skipped file adds to neither.
        /// </summary>
        private void CreateSymbolPreview(List<string> symbolFileList, bool isChecked)
        {
            dgvSymbols.Rows.Clear();
            FRWPlan.FRWPlanSettingsData.LegendSymbols.Clear();

            ILoader loader = null;
            int locationCounter = 0;
            int arrowCounter = 0;
            // The grid is disabled while rows are added and enabled again after the loop.
            dgvSymbols.Enabled = false;

            var loadedArrowColors = new List<Color>();
            var loadedLocationColors = new List<Color>();

            foreach (string enumerateFile in symbolFileList)
            {
                // Library files go here; .cysa entries, which stand for foil arrows and locations,
                // take the branches below.
                if (!enumerateFile.Contains("Pfeil.cysa") && !enumerateFile.Contains("Standort.cysa"))
                {
                    // The loader is looked up for the first library file only and reused for all
                    // later ones.
                    loader ??= IOManager.FindLoaderByExtension(enumerateFile);

                    PreviewInfo info = (loader as ILoaderPreviewProvider)?.CreatePreviewInfo(enumerateFile);
                    // Files without a preview image are skipped entirely.
                    if (info?.Image is not null)
                    {
                        var symbol = new BaseFEPSymbol(Application.ActiveDocument, null, enumerateFile);
                        // Single-object Pfeil.cys and Standort.cys library files are de-duplicated
                        // by fill colour against colours already listed, including those of the
                        // foil objects handled earlier; a repeated colour skips the file.
                        if (symbol.V2DObjects.Count == 1)
                        {
                            Color symbolColor = symbol.V2DObjects[0].FillProps.FillColor;

                            if (enumerateFile.Contains(@"Pfeil.cys"))
                            {
                                if (!loadedArrowColors.Contains(symbolColor))
                                {
                                    loadedArrowColors.Add(symbolColor);
                                }
                                else
                                {
                                    symbol.Dispose();
                                    continue;
                                }
                            }

                            if (enumerateFile.Contains(@"Standort.cys"))
                            {
                                if (!loadedLocationColors.Contains(symbolColor))
                                {
                                    loadedLocationColors.Add(symbolColor);
                                }
                                else
                                {
                                    symbol.Dispose();
                                    continue;
                                }
                            }
                        }

                        // Uses the first entry for the current language whose Name occurs in the
                        // path, otherwise the preview's name.
                        SymbolDescription description = _symbolDescriptions.FirstOrDefault(x => enumerateFile.Contains(x.Name) && x.Country == FRWPlan.FRWPlanSettingsData.CurrentLanguage);

                        string desc;
                        if (description != null)
                        {
                            desc = description.Description;
                        }
                        else
                        {
                            desc = info.Name;
                        }

                        LegendSymbol legendSymbol = CreateFEPLegendSymbol(isChecked, enumerateFile, desc, symbol.V2DObjects);
                        FRWPlan.FRWPlanSettingsData.LegendSymbols.Add(legendSymbol);
                        // Cells follow the column order: check state, image, description, path.
                        dgvSymbols.Rows.Add(new object[] { isChecked, info.Image, desc, enumerateFile });
                        symbol.Dispose();
                    }
                }
                else if (enumerateFile.Contains("Pfeil.cysa"))
                {
                    List<FEPArrow> foilArrows = _listObjects.OfType<FEPArrow>().ToList();
                    // arrowCounter advances on every .cysa arrow entry, listed or not, so it
                    // always indexes the foil arrow that produced this entry.
                    if (loadedArrowColors.Contains(foilArrows[arrowCounter].Props2D.FillProps.FillColor))
                    {
                        arrowCounter++;
                    }
                    else
                    {
                        loadedArrowColors.Add(foilArrows[arrowCounter].Props2D.FillProps.FillColor);
                        // Drops the trailing character, so "...\Pfeil.cysa" becomes
                        // "...\Pfeil.cys".
                        string symbolFile = enumerateFile.Substring(0, enumerateFile.Length - 1);
                        var symbol = new BaseFEPSymbol(Application.ActiveDocument, null, symbolFile);
                        LegendSymbol legendIcon = CreateFEPLegendSymbol(isChecked, symbolFile, Strings.strArrowSingular, symbol.V2DObjects);
                        FRWPlan.FRWPlanSettingsData.LegendSymbols.Add(legendIcon);
                        symbol.Transformation.MoveTo(1000, 1000);
                        // The first polygon of the loaded symbol takes the foil arrow's fill
                        // colour, so the preview shows that colour.
                        symbol.V2DObjects.OfType<V2DPolygon>().First().FillProps.FillColor = foilArrows[arrowCounter].Props2D.FillProps.FillColor;
                        // Inserted into the start view's foil without undo only while its 48 by 48
                        // preview is drawn, then removed again below.
                        Application.ActiveDocument.Insert(symbol, ParentTool.StartViewMap.ViewFoil, Document.UndoMode.NoUndo);
                        arrowCounter++;
                        dgvSymbols.Rows.Add(new object[] { isChecked, DrawObjectsToImage(symbol.V2DObjects, 48, 48), Strings.strArrowSingular, symbolFile });
                        Application.ActiveDocument.Remove(symbol, Document.UndoMode.NoUndo);
                        symbol.Dispose();
                    }
                }
                else if (enumerateFile.Contains("Standort.cysa"))
                {
                    // Same steps as the arrow branch, with locationCounter pairing each
                    // Standort.cysa entry with the foil location of the same order.
                    List<FEPLocation> foilLocations = _listObjects.OfType<FEPLocation>().ToList();
                    if (loadedLocationColors.Contains(foilLocations[locationCounter].Props2D.FillProps.FillColor))
                    {
                        locationCounter++;
                    }
                    else
                    {
                        loadedLocationColors.Add(foilLocations[locationCounter].Props2D.FillProps.FillColor);
                        string symbolFile = enumerateFile.Substring(0, enumerateFile.Length - 1);
                        var symbol = new BaseFEPSymbol(Application.ActiveDocument, null, symbolFile);
                        LegendSymbol legendIcon = CreateFEPLegendSymbol(isChecked, symbolFile, Strings.strLocationSingular, symbol.V2DObjects);
                        FRWPlan.FRWPlanSettingsData.LegendSymbols.Add(legendIcon);
                        symbol.Transformation.MoveTo(1000, 1000);
                        symbol.V2DObjects.OfType<V2DPolygon>().First().FillProps.FillColor = foilLocations[locationCounter].Props2D.FillProps.FillColor;
                        Application.ActiveDocument.Insert(symbol, ParentTool.StartViewMap.ViewFoil, Document.UndoMode.NoUndo);
                        locationCounter++;
                        dgvSymbols.Rows.Add(new object[] { isChecked, DrawObjectsToImage(symbol.V2DObjects, 48, 48), Strings.strLocationSingular, symbolFile });
                        Application.ActiveDocument.Remove(symbol, Document.UndoMode.NoUndo);
                        symbol.Dispose();
                    }
                }
            }

            dgvSymbols.Enabled = true;

            // After filling, the legend tool gets a new SymbolLegendCursor, rebuilds with GetPoly
            // and redraws its start view.
            if (ParentTool is ToolSymbolLegend legendTool)
            {
                legendTool.Cursor = new Cursors.SymbolLegendCursor(legendTool);
                legendTool.GetPoly();
                legendTool.StartViewMap.UpdateView(ViewUpdateReason.NoReason, legendTool.StartViewMap);
            }
        }

        /// <summary>
        /// Assigns the arguments to a new LegendSymbol; the object list is stored as the given
        /// reference.
        /// </summary>
        private static LegendSymbol CreateFEPLegendSymbol(bool isChecked, string symbolFile, string symbolDescription, V2DObjectList symbolObjectList)
        {
            return new LegendSymbol
                   {
                       SymbolChecked = isChecked,
                       Symbol = symbolFile,
                       SymbolDescription = symbolDescription,
                       SymbolObjectList = symbolObjectList
                   };
        }

        /// <summary>
        /// Draws the objects into a white bitmap the size of the start view's client area, finds
        /// their drawing rectangle in device coordinates, widens it to a square around the same
        /// centre, crops that area and shrinks it to the requested size. Returns null for an empty
        /// list, a non-2D view map or any exception, which is logged.
        /// </summary>
        public Image DrawObjectsToImage(V2DObjectList objectsToDraw, int imageWidth, int imageHeight)
        {
            if (objectsToDraw is null || objectsToDraw.Count == 0)
            {
                return null;
            }

            if (ParentTool.StartViewMap is not ViewMap2D viewMap)
            {
                return null;
            }

            try
            {
                using (Image viewImage = new Bitmap(viewMap.ViewForm.ClientRectangle.Width, viewMap.ViewForm.ClientRectangle.Height))
                {
                    using (Graphics g = Graphics.FromImage(viewImage))
                    {
                        g.Clear(Color.White);

                        foreach (V2DObject v2DObject in objectsToDraw)
                        {
                            v2DObject.Draw(viewMap, g, V2DObjectDrawingFlags.None);
                        }

                        g.Flush();
                    }

                    V2DBoundingBox boundingBox = objectsToDraw.GetDrawingRect(ParentTool.StartViewMap.ViewMan as ViewMan2D, viewMap);

                    Point min = viewMap.ViewManCtoDC(boundingBox.min);
                    Point max = viewMap.ViewManCtoDC(boundingBox.max);

                    // The converted corners need not be ordered, so minimum and maximum are taken
                    // per axis.
                    var dmin = new Point(Util.Min(min.X, max.X), Util.Min(min.Y, max.Y));
                    var dmax = new Point(Util.Max(min.X, max.X), Util.Max(min.Y, max.Y));

                    int cwidth = dmax.X - dmin.X;
                    int cheight = dmax.Y - dmin.Y;

                    // The shorter side is padded evenly: a 40 by 20 box gets diffheight 20 and
                    // grows 10 up and 10 down to 40 by 40; with an odd difference, integer
                    // division leaves it one pixel short.
                    if (cwidth > cheight)
                    {
                        int diffheight = cwidth - cheight;
                        dmin.Y -= diffheight / 2;
                        dmax.Y += diffheight / 2;
                    }
                    else if (cheight > cwidth)
                    {
                        int diffwidth = cheight - cwidth;
                        dmin.X -= diffwidth / 2;
                        dmax.X += diffwidth / 2;
                    }

                    var drawingRect = new Rectangle(dmin.X, dmin.Y, dmax.X - dmin.X, dmax.Y - dmin.Y);

                    using (Image croppedImage = new Bitmap(drawingRect.Width, drawingRect.Height))
                    {
                        using (Graphics g = Graphics.FromImage(croppedImage))
                        {
                            g.Clear(Color.White);

                            var destRect = new Rectangle(0, 0, drawingRect.Width, drawingRect.Height);
                            var srcRect = new Rectangle(drawingRect.X, drawingRect.Y, drawingRect.Width, drawingRect.Height);

                            // Copies only drawingRect out of the full render.
                            g.DrawImage(viewImage, destRect, srcRect, GraphicsUnit.Pixel);
                            g.Flush();
                        }

                        // GetThumbnailImage returns a new image, so disposing croppedImage and
                        // viewImage afterwards leaves the result usable; a non-square target size
                        // stretches the square crop.
                        return croppedImage.GetThumbnailImage(imageWidth, imageHeight, ThumbnailCallback, IntPtr.Zero);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Log(this, e);
                return null;
            }
        }

        /// <summary>
        /// Abort callback required by GetThumbnailImage; it never requests an abort.
        /// </summary>
        private bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Designer layout. Grid columns in index order are checkbox, image, description text and
        /// path text, matching the handlers' column checks. rbLegendFromView is checked before its
        /// CheckedChanged handler is attached, so that setting triggers no rebuild.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(LegendOptionsControl));
            gbLegends = new GroupBox();
            rbSelfPreparedLegend = new RadioButton();
            cboPredefindedLegend = new ComboBox();
            rbPredefinedLegend = new RadioButton();
            rbLegendFromView = new RadioButton();
            dgvSymbols = new DataGridView();
            Column1 = new DataGridViewCheckBoxColumn();
            Column2 = new DataGridViewImageColumn();
            Column3 = new DataGridViewTextBoxColumn();
            Column4 = new DataGridViewTextBoxColumn();
            tbTitle = new TextBox();
            contextMenuStrip1 = new ContextMenuStrip(components);
            lblTitle = new Label();
            tdsTitleTextProperties = new TextDataSelector();
            tdsSymbolTextProperties = new TextDataSelector();
            gbSymbol = new GroupBox();
            lblHintText = new Label();
            numSymbolWidth = new NumericEditor();
            lblSymbolTextProperties = new Label();
            lblSymbolWidth = new Label();
            lblTitleTextProperties = new Label();
            gbTitle = new GroupBox();
            gbFrame = new GroupBox();
            lblFrameProperties = new Label();
            lppFrame = new LinePropertiesPreview();
            gbLanguage = new GroupBox();
            cboLanguageSelection = new ComboBox();
            lblLanguageSelection = new Label();
            gbLegends.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvSymbols).BeginInit();
            gbSymbol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numSymbolWidth).BeginInit();
            gbTitle.SuspendLayout();
            gbFrame.SuspendLayout();
            gbLanguage.SuspendLayout();
            SuspendLayout();
            // 
            // gbLegends
            // 
            gbLegends.Controls.Add(rbSelfPreparedLegend);
            gbLegends.Controls.Add(cboPredefindedLegend);
            gbLegends.Controls.Add(rbPredefinedLegend);
            gbLegends.Controls.Add(rbLegendFromView);
            resources.ApplyResources(gbLegends, "gbLegends");
            gbLegends.Name = "gbLegends";
            gbLegends.TabStop = false;
            // 
            // rbSelfPreparedLegend
            // 
            resources.ApplyResources(rbSelfPreparedLegend, "rbSelfPreparedLegend");
            rbSelfPreparedLegend.Name = "rbSelfPreparedLegend";
            rbSelfPreparedLegend.TabStop = true;
            rbSelfPreparedLegend.UseVisualStyleBackColor = true;
            rbSelfPreparedLegend.CheckedChanged += rbSelfPreparedLegend_CheckedChanged;
            // 
            // cboPredefindedLegend
            // 
            cboPredefindedLegend.DropDownStyle = ComboBoxStyle.DropDownList;
            cboPredefindedLegend.FormattingEnabled = true;
            resources.ApplyResources(cboPredefindedLegend, "cboPredefindedLegend");
            cboPredefindedLegend.Name = "cboPredefindedLegend";
            cboPredefindedLegend.SelectedIndexChanged += cboPredefindedLegend_SelectedIndexChanged;
            // 
            // rbPredefinedLegend
            // 
            resources.ApplyResources(rbPredefinedLegend, "rbPredefinedLegend");
            rbPredefinedLegend.Name = "rbPredefinedLegend";
            rbPredefinedLegend.TabStop = true;
            rbPredefinedLegend.UseVisualStyleBackColor = true;
            rbPredefinedLegend.CheckedChanged += rbPredefinedLegend_CheckedChanged;
            // 
            // rbLegendFromView
            // 
            resources.ApplyResources(rbLegendFromView, "rbLegendFromView");
            rbLegendFromView.Checked = true;
            rbLegendFromView.Name = "rbLegendFromView";
            rbLegendFromView.TabStop = true;
            rbLegendFromView.UseVisualStyleBackColor = true;
            rbLegendFromView.CheckedChanged += rbLegendFromView_CheckedChanged;
            // 
            // dgvSymbols
            // 
            dgvSymbols.AllowUserToAddRows = false;
            dgvSymbols.AllowUserToDeleteRows = false;
            dgvSymbols.AllowUserToResizeColumns = false;
            dgvSymbols.AllowUserToResizeRows = false;
            dgvSymbols.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dgvSymbols.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvSymbols.Columns.AddRange(new DataGridViewColumn[] { Column1, Column2, Column3, Column4 });
            resources.ApplyResources(dgvSymbols, "dgvSymbols");
            dgvSymbols.Name = "dgvSymbols";
            dgvSymbols.RowHeadersVisible = false;
            dgvSymbols.CellContentClick += dgvSymbols_CellContentClick;
            dgvSymbols.CellValueChanged += dgvSymbols_CellValueChanged;
            // 
            // Column1
            // 
            resources.ApplyResources(Column1, "Column1");
            Column1.Name = "Column1";
            // 
            // Column2
            // 
            resources.ApplyResources(Column2, "Column2");
            Column2.Name = "Column2";
            // 
            // Column3
            // 
            resources.ApplyResources(Column3, "Column3");
            Column3.Name = "Column3";
            // 
            // Column4
            // 
            resources.ApplyResources(Column4, "Column4");
            Column4.Name = "Column4";
            // 
            // tbTitle
            // 
            resources.ApplyResources(tbTitle, "tbTitle");
            tbTitle.Name = "tbTitle";
            tbTitle.TextChanged += tbTitle_TextChanged;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(contextMenuStrip1, "contextMenuStrip1");
            // 
            // lblTitle
            // 
            resources.ApplyResources(lblTitle, "lblTitle");
            lblTitle.Name = "lblTitle";
            // 
            // tdsTitleTextProperties
            // 
            resources.ApplyResources(tdsTitleTextProperties, "tdsTitleTextProperties");
            tdsTitleTextProperties.Name = "tdsTitleTextProperties";
            tdsTitleTextProperties.TextPositionControlsEnabled = true;
            // 
            // tdsSymbolTextProperties
            // 
            resources.ApplyResources(tdsSymbolTextProperties, "tdsSymbolTextProperties");
            tdsSymbolTextProperties.Name = "tdsSymbolTextProperties";
            tdsSymbolTextProperties.TextPositionControlsEnabled = true;
            // 
            // gbSymbol
            // 
            gbSymbol.Controls.Add(lblHintText);
            gbSymbol.Controls.Add(numSymbolWidth);
            gbSymbol.Controls.Add(lblSymbolTextProperties);
            gbSymbol.Controls.Add(lblSymbolWidth);
            gbSymbol.Controls.Add(tdsSymbolTextProperties);
            resources.ApplyResources(gbSymbol, "gbSymbol");
            gbSymbol.Name = "gbSymbol";
            gbSymbol.TabStop = false;
            // 
            // lblHintText
            // 
            lblHintText.ForeColor = Color.Green;
            resources.ApplyResources(lblHintText, "lblHintText");
            lblHintText.Name = "lblHintText";
            // 
            // numSymbolWidth
            // 
            numSymbolWidth.BackColor = Color.Transparent;
            resources.ApplyResources(numSymbolWidth, "numSymbolWidth");
            numSymbolWidth.Name = "numSymbolWidth";
            numSymbolWidth.ValueType = NumericValueType.Float;
            // 
            // lblSymbolTextProperties
            // 
            resources.ApplyResources(lblSymbolTextProperties, "lblSymbolTextProperties");
            lblSymbolTextProperties.Name = "lblSymbolTextProperties";
            // 
            // lblSymbolWidth
            // 
            resources.ApplyResources(lblSymbolWidth, "lblSymbolWidth");
            lblSymbolWidth.Name = "lblSymbolWidth";
            // 
            // lblTitleTextProperties
            // 
            resources.ApplyResources(lblTitleTextProperties, "lblTitleTextProperties");
            lblTitleTextProperties.Name = "lblTitleTextProperties";
            // 
            // gbTitle
            // 
            gbTitle.Controls.Add(lblTitle);
            gbTitle.Controls.Add(lblTitleTextProperties);
            gbTitle.Controls.Add(tdsTitleTextProperties);
            gbTitle.Controls.Add(tbTitle);
            resources.ApplyResources(gbTitle, "gbTitle");
            gbTitle.Name = "gbTitle";
            gbTitle.TabStop = false;
            // 
            // gbFrame
            // 
            gbFrame.Controls.Add(lblFrameProperties);
            gbFrame.Controls.Add(lppFrame);
            resources.ApplyResources(gbFrame, "gbFrame");
            gbFrame.Name = "gbFrame";
            gbFrame.TabStop = false;
            // 
            // lblFrameProperties
            // 
            resources.ApplyResources(lblFrameProperties, "lblFrameProperties");
            lblFrameProperties.Name = "lblFrameProperties";
            // 
            // lppFrame
            // 
            lppFrame.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(lppFrame, "lppFrame");
            lppFrame.Name = "lppFrame";
            // 
            // gbLanguage
            // 
            gbLanguage.Controls.Add(cboLanguageSelection);
            gbLanguage.Controls.Add(lblLanguageSelection);
            resources.ApplyResources(gbLanguage, "gbLanguage");
            gbLanguage.Name = "gbLanguage";
            gbLanguage.TabStop = false;
            // 
            // cboLanguageSelection
            // 
            cboLanguageSelection.DropDownStyle = ComboBoxStyle.DropDownList;
            cboLanguageSelection.FormattingEnabled = true;
            resources.ApplyResources(cboLanguageSelection, "cboLanguageSelection");
            cboLanguageSelection.Name = "cboLanguageSelection";
            cboLanguageSelection.SelectedIndexChanged += cboLanguageSelection_SelectedIndexChanged;
            // 
            // lblLanguageSelection
            // 
            resources.ApplyResources(lblLanguageSelection, "lblLanguageSelection");
            lblLanguageSelection.Name = "lblLanguageSelection";
            // 
            // LegendOptionsControl
            // 
            Controls.Add(gbLanguage);
            Controls.Add(gbFrame);
            Controls.Add(gbTitle);
            Controls.Add(gbSymbol);
            Controls.Add(gbLegends);
            Controls.Add(dgvSymbols);
            Name = "LegendOptionsControl";
            resources.ApplyResources(this, "$this");
            gbLegends.ResumeLayout(false);
            gbLegends.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvSymbols).EndInit();
            gbSymbol.ResumeLayout(false);
            gbSymbol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numSymbolWidth).EndInit();
            gbTitle.ResumeLayout(false);
            gbTitle.PerformLayout();
            gbFrame.ResumeLayout(false);
            gbFrame.PerformLayout();
            gbLanguage.ResumeLayout(false);
            gbLanguage.PerformLayout();
            ResumeLayout(false);
        }

    }
}

/*
 * Builds the options panel for a symbol legend tool: it gathers symbol files and language
 * descriptions from the document default path, then lists legend candidates in a grid with a
 * preview image, a name and a check box. Each grid row is added together with an entry in
 * FRWPlan.FRWPlanSettingsData.LegendSymbols, so row index and list index always refer to the same
 * symbol, and the grid handlers rely on that. Three radio buttons pick the source: symbols placed
 * in the foil, every known symbol, or a ready-made legend file that is handed to a
 * ToolEmergencyLegends tool pushed on the document's tool stack. Edits to the title, text
 * properties, symbol width and checked rows are written into the shared settings object, and the
 * parent ToolSymbolLegend's GetPoly is then called to rebuild its outline. The constructor fills
 * state in a fixed order, and the isInitializing flag keeps the first combo box selection from
 * pushing a tool.
 */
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
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics2D;
using Brivelin.CyCore.V2D;
using Brivelin.CyCore.Tools;
using Brivelin.CyGUI.Drawing;
using Brivelin.CyGUI.Controls;
using Brivelin.CyMath;
using Brivelin.CyUtil;

using Brivelin.PlugIns.FRWPlan.Base;
using Brivelin.PlugIns.FRWPlan.Assistant;
using Brivelin.PlugIns.FRWPlan.Resources;
using Brivelin.PlugIns.FRWPlan.View;

using Application = Brivelin.CyCore.Application;

namespace Brivelin.PlugIns.FRWPlan.Tools;

/// <summary>
/// Options control of ToolSymbolLegend; it reads and writes the static FRWPlan.FRWPlanSettingsData
/// rather than keeping legend settings of its own.
/// </summary>
public class LegendOptionsControl : ToolOptionsControl
{

    private GroupBox gbLegends;
    private RadioButton rbPredefinedLegend;
    private RadioButton rbLegendFromView;
    private DataGridView dgvSymbols;
    private ComboBox cboPredefinedLegend;
    private RadioButton rbSelfPreparedLegend;

    /// <summary>
    /// The parent tool's foil object list; arrows, locations and placed symbols are counted and
    /// matched against it when a legend is built from the view.
    /// </summary>
    private readonly BaseObjectCollList legendObjects;

    /// <summary>
    /// Full paths of every *.cys file found below the seven symbol folders; filled once in the
    /// constructor and used both as the full symbol set and as match targets for placed symbols.
    /// </summary>
    private readonly List<string> symbolFiles = [];

    private TextBox tbTitle;
    private ContextMenuStrip contextMenuStrip1;
    private IContainer components;
    private Label lblTitle;
    private TextDataSelector tdsTitleTextProperties;
    private TextDataSelector tdsSymbolTextProperties;
    private GroupBox gbSymbol;
    private Label lblSymbolWidth;
    private Label lblTitleTextProperties;
    private Label lblSymbolTextProperties;
    private GroupBox gbTitle;
    /// <summary>
    /// Grid columns by position: 0 is the check box, 1 the preview image, 2 the editable name and 3
    /// the file path; the handlers address cells by these indices.
    /// </summary>
    private DataGridViewCheckBoxColumn Column1;
    private DataGridViewImageColumn Column2;
    private DataGridViewTextBoxColumn Column3;
    private DataGridViewTextBoxColumn Column4;
    private NumericEditor numSymbolWidth;
    private Label lblHintText;
    private GroupBox gbFrame;
    private Label lblFrameProperties;
    private LinePropertiesPreview lppFrame;

    /// <summary>
    /// Name/description/language triples read from FRWPlan.xml, searched by the current language
    /// whenever a row name is chosen.
    /// </summary>
    private readonly List<SymbolDescription> symbolDescriptions = [];
    private GroupBox gbLanguage;
    private ComboBox cboLanguageSelection;
    private Label lblLanguageSelection;

    /// <summary>
    /// Diese Variable wird verwendet, um zu verhindern, dass Ereignisse zu früh ausgelöst werden.
    /// </summary>
    private readonly bool isInitializing;

    /// <summary>
    /// Konstruktor der Klasse <see cref="LegendOptionsControl"/>
    /// </summary>
    /// <param name="parentTool">
    /// Das Bezugswerkzeug für das Optionenkontrollelement.
    /// </param>
    public LegendOptionsControl(ToolSymbolLegend parentTool)
        : base(parentTool)
    {
        // Designer setup runs first, so every control exists before the constructor fills it;
        // isInitializing is still false during this call.
        InitializeComponent();
            
        // Raised before the combo boxes get their first selection: setting SelectedIndex fires
        // SelectedIndexChanged, and cboLegendType_SelectedIndexChanged must not push a legend tool
        // while this flag is true.
        isInitializing = true;

        // Each entry is relative to the document default path; the seven folders are searched
        // recursively below.
        List<string> symbolFolders =
        [
            Path.Combine("1_FR", "Allgemein"),
            Path.Combine("1_FR", "Brandschutzzeichen"),
            Path.Combine("1_FR", "Feuerwehrplansymbole"),
            Path.Combine("1_FR", "Gebotsschilder"),
            Path.Combine("1_FR", "Rettungszeichen"),
            Path.Combine("1_FR", "Verbotsschilder"),
            Path.Combine("1_FR", "Warnschilder")
        ];

        foreach (string item in symbolFolders)
        {
            // ReSharper disable once LocalizableElement
            string directory = System.IO.Path.Combine(IOManager.IORegistry[CyFileType.Document].DefaultPaths[0].Path, item);
                
            // A missing folder makes Directory.EnumerateFiles throw, so the constructor fails
            // before the control is usable.
            symbolFiles.AddRange(Directory.EnumerateFiles(directory, "*.cys", SearchOption.AllDirectories).ToList());
        }

        // Language description file for the symbol toolbox
        // ReSharper disable once LocalizableElement
        string xmlFile = System.IO.Path.Combine(IOManager.IORegistry[CyFileType.Document].DefaultPaths[0].Path, "1_FR");

        // Must run before CreateLegend, since entry names are looked up in symbolDescriptions; the
        // argument is the folder, and ReadXml appends the file name.
        ReadXml(xmlFile);

        // Add values to legend paint settings combo box
        cboPredefinedLegend.Items.Add(Strings.strBehaviourFire);
        // Item order matters: index 0 maps to the "BR" legend file and index 1 to "NF" in
        // cboLegendType_SelectedIndexChanged.
        cboPredefinedLegend.Items.Add(Strings.strBehaviourAccident);

        // Select first item as active item
        cboPredefinedLegend.SelectedIndex = 0;

        // Disable combobox
        cboPredefinedLegend.Enabled = false;

        // Add values to language combo box
        cboLanguageSelection.Items.Add(Strings.strGerman);
        // Index 0 stands for "de-DE" and index 1 for "en-GB"; the selection handler fires here and
        // rewrites CurrentLanguage, so any value other than "de-DE" becomes "en-GB".
        cboLanguageSelection.Items.Add(Strings.strEnglish);

        // Select first item as active item
        cboLanguageSelection.SelectedIndex = FRWPlan.FRWPlanSettingsData.CurrentLanguage == "de-DE" ? 0 : 1;

        // Lege temporäre Referenz auf Legendenobjektliste fest
        legendObjects = parentTool.Foil.BaseObjectList;

        // Emptied so the list is rebuilt in step with the grid by CreateLegendEntries.
        FRWPlan.FRWPlanSettingsData.LegendSymbols.Clear();

        FRWPlan.FRWPlanSettingsData.LegendName = Strings.strLegend;

        // The shared print document is only taken from the application when none is set, because
        // the predefined legend path reads its paper name.
        if (FRWPlan.FRWPlanSettingsData.PrintDocument == null)
        {
            FRWPlan.FRWPlanSettingsData.PrintDocument = Application.PrintDocument;
        }

        // Texteigenschaften einrichten

        tdsTitleTextProperties.TextPositionControlsEnabled = false;
        // TextData is assigned before the TextDataChanged handlers are attached below, so setup
        // does not trigger a GetPoly call.
        tdsTitleTextProperties.TextData = FRWPlan.FRWPlanSettingsData.LegendTitleTextProperties.TextData;

        tdsSymbolTextProperties.TextPositionControlsEnabled = false;
        // Position controls are disabled for both text selectors; only font-type properties are
        // offered for legend text.
        tdsSymbolTextProperties.TextData = FRWPlan.FRWPlanSettingsData.LegendLineTextProperties.TextData;

        // Texteigenschaften an Routinen anhängen 
        tdsTitleTextProperties.TextDataChanged += this.tdsTitleTextProperties_TextDataChanged;
        // From here on every text property change rebuilds the parent tool's outline.
        tdsSymbolTextProperties.TextDataChanged += this.tdsSymbolTextProperties_TextDataChanged;

        // Same order as for text: the stored width is shown before the change handlers are
        // attached.
        numSymbolWidth.Value = FRWPlan.FRWPlanSettingsData.NewSymbolWidth;
        numSymbolWidth.ValueChanged += this.numSymbolWidth_ValueChanged;
        // Both ValueChanging and ValueChanged are handled, so the outline follows the width while
        // it changes and again once it is committed.
        numSymbolWidth.ValueChanging += this.numSymbolWidth_ValueChanging;

        // Rahmenlinien in Vorschau festlegen und anzeigen

        lppFrame.LineProperties = FRWPlan.FRWPlanSettingsData.FrameLineProperties;

        // Legende aus der Ansicht erstellen
        CreateLegend(false, true);

        // Cleared only after the initial from-view legend (all rows pre-checked) has been built;
        // later selections in cboPredefinedLegend push a ToolEmergencyLegends tool.
        isInitializing = false;
    }

    /// <summary>
    /// Stores the in-progress width and rebuilds the outline; ParentTool is checked by type, so any
    /// other parent tool gets no update.
    /// </summary>
    private void numSymbolWidth_ValueChanging(object sender, EventArgs e)
    {
        FRWPlan.FRWPlanSettingsData.NewSymbolWidth = numSymbolWidth.Value;

        // ReSharper disable once MergeCastWithTypeCheck
        (this.ParentTool as ToolSymbolLegend)?.GetPoly();
    }

    /// <summary>
    /// Committed value: same store and rebuild as during the change.
    /// </summary>
    private void numSymbolWidth_ValueChanged(object sender, EventArgs e)
    {
        FRWPlan.FRWPlanSettingsData.NewSymbolWidth = numSymbolWidth.Value;

        // ReSharper disable once MergeCastWithTypeCheck
        (this.ParentTool as ToolSymbolLegend)?.GetPoly();
    }

    /// <summary>
    /// Only rebuilds the outline; the text selector is not read here.
    /// </summary>
    private void tdsSymbolTextProperties_TextDataChanged(object sender, TextDataChangedEventArgs e)
    {
        // ReSharper disable once MergeCastWithTypeCheck
        (this.ParentTool as ToolSymbolLegend)?.GetPoly();
    }

    private void tdsTitleTextProperties_TextDataChanged(object sender, TextDataChangedEventArgs e)
    {
        // ReSharper disable once MergeCastWithTypeCheck
        (this.ParentTool as ToolSymbolLegend)?.GetPoly();
    }

    /// <summary>
    /// CheckedChanged fires for the button losing the check as well, so work is done only for the
    /// one becoming checked.
    /// </summary>
    private void rbLegendFromView_CheckedChanged(object sender, EventArgs e)
    {
        if (rbLegendFromView.Checked)
        {
            // A predefined-legend tool left on the stack is ended with Success before the grid is
            // rebuilt from the foil.
            if (Application.ActiveView.Document.ToolStack.Peek() is ToolEmergencyLegends)
            {
                Application.ActiveView.Document.ToolStack.Pop(Tool.Result.Success);
            }

            // Lists symbols found in the view, with every row pre-checked.
            CreateLegend(false, true);
        }
    }

    /// <summary>
    /// Ereignishandler, es wird eine Legende aus allen verfügbaren Symbolen erstellt
    /// </summary>
    /// <remarks>
    /// Ein aktives <see cref="ToolEmergencyLegends"/> Werkzeug wird zuvor beendet
    /// </remarks>
    /// <param name="sender">
    /// Objekt welches das Ereignis ausgelöst hat.
    /// </param>
    /// <param name="e">
    /// Ereignisdaten.
    /// </param>
    private void rbSelfPreparedLegend_CheckedChanged(object sender, EventArgs e)
    {
        // Only the button that becomes checked rebuilds the grid.
        if (rbSelfPreparedLegend.Checked)
        {
            if (Application.ActiveView.Document.ToolStack.Peek() is ToolEmergencyLegends)
            {
                Application.ActiveView.Document.ToolStack.Pop(Tool.Result.Success);
            }

            // Lists all symbol files, with every row unchecked so the user picks entries.
            CreateLegend(true, false);
        }
    }

    /// <summary>
    /// Enabling is the only effect on unchecking; a tool already pushed stays until another mode
    /// pops it.
    /// </summary>
    private void rbPredefinedLegend_CheckedChanged(object sender, EventArgs e)
    {
        if (rbPredefinedLegend.Checked)
        {
            cboPredefinedLegend.Enabled = true;
            // Called directly so checking this mode loads the legend for the current combo
            // selection without waiting for a selection change.
            cboLegendType_SelectedIndexChanged(sender: null, e: null);
        }
        else
        {
            cboPredefinedLegend.Enabled = false;
        }
    }

    private void tbTitle_TextChanged(object sender, EventArgs e)
    {
        // Written on every keystroke; an empty box stores an empty name.
        FRWPlan.FRWPlanSettingsData.LegendName = tbTitle.Text;
    }

    /// <summary>
    /// Loads the ready-made legend matching type, language and paper size, scales it to the view
    /// and hands it to a new ToolEmergencyLegends.
    /// </summary>
    private void cboLegendType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Does nothing without a graphic active view whose view manager is an FEPViewManTopView,
        // whose Scale is needed below.
        if (Application.ActiveView?.Document == null ||
            !Application.ActiveView.IsGraphicView ||
            Application.ActiveView.ViewMap.ViewMan is not FEPViewManTopView viewMan2D)
        {
            return;
        }

        // Skipped during construction, where the initial SelectedIndex assignment lands here.
        if (!isInitializing)
        {
            // wenn das Werkzeug ToolEmergencyLegends bereits aktiv ist, führe eine Pop-Aktion durch
            if (Application.ActiveView.Document.ToolStack.Peek() is ToolEmergencyLegends)
            {
                // Only one ToolEmergencyLegends is kept: a running one is popped before the new
                // one is pushed.
                Application.ActiveView.Document.ToolStack.Pop(Tool.Result.Success);
            }

            // Path example: index 0, language "de-DE" and paper name "A4" give
            // 1_FR/Legenden/de-DE/DIN-A4/BR_A4-1_100.cys under the default path.
            string legendType = cboPredefinedLegend.SelectedIndex == 0 ? "BR" : "NF";
            string currentLanguage = FRWPlan.FRWPlanSettingsData.CurrentLanguage;
            string paperFormat = FRWPlan.FRWPlanSettingsData.PrintDocument.DefaultPageSettings.PaperSize.PaperName;
            // ReSharper disable once LocalizableElement
            string filename = System.IO.Path.Combine(
                IOManager.IORegistry[CyFileType.Document].DefaultPaths[0].Path,
                Path.Combine("1_FR", "Legenden", currentLanguage, "DIN-" + paperFormat, legendType + "_" + paperFormat + "-1_100.cys"));

            // Stays null when no IGraphics2DLoader handles the extension, and is passed to
            // BaseFEPSymbol in that state.
            V2DObjectList list = null;

            if (IOManager.IORegistry[CyFileType.Document]
                    .FindLoaderByExtension(filename) is IGraphics2DLoader legendLoader)
            {
                list = legendLoader.Load(filename);

                // Scales X and Y by Scale/100 and leaves Z alone; a view Scale of 200 gives factor
                // 2.0, so the file's objects double in size.
                Matrix4 matrix = Matrix4.Scaling(
                    viewMan2D.Scale / 100.0,
                    viewMan2D.Scale / 100.0,
                    1.0);

                list.Transform(matrix);

                // Texts get the same factor again through Scale; transforming the list alone does
                // not resize them.
                foreach (V2DText theText in list.OfType<V2DText>())
                {
                    theText.Scale(viewMan2D.Scale / 100.0);
                }
            }

            // Initialize ToolEmergencyLegends tool
            ToolEmergencyLegends newTool = new ToolEmergencyLegends(
                new BaseFEPSymbol(
                    Application.ActiveView.Document,
                    list,
                    filename),
                Application.ActiveView.Document,
                Application.ActiveView.ActiveFoil, 
                ResourceHelper.GetString("strSymbolSingular"),
                Tool.ExclusiveMode.ExclusiveShort);

            // The pushed tool places the loaded legend.
            Application.ActiveView.Document.ToolStack.Push(newTool, true);
        }
    }

    /// <summary>
    /// Keeps the checked flags of LegendSymbols in step with the check box column, then rebuilds
    /// the outline.
    /// </summary>
    private void dgvSymbols_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        // Only clicks in the check box column count.
        if (e.ColumnIndex != 0)
        {
            return;
        }

        for (int row = 0; row < dgvSymbols.Rows.Count; row++)
        {
            DataGridViewRow dataGridViewRow = dgvSymbols.Rows[row];
            // EditedFormattedValue is read because the clicked check box's new state is not yet
            // committed to Value when CellContentClick fires.
            if(dataGridViewRow.Cells[0].EditedFormattedValue is true)
            {
                // Ressourcensprache anpassen.
                SymbolDescription descr = symbolDescriptions.FirstOrDefault(x => symbolFiles.Contains(x.Name) && x.Country == FRWPlan.FRWPlanSettingsData.CurrentLanguage);

                // Row index is used as list index; this holds because CreateLegendEntries adds
                // each row together with its LegendSymbol.
                FRWPlan.FRWPlanSettingsData.LegendSymbols[row].SymbolChecked = true;
                // Falls back to the name shown in column 2 when no description matches; null
                // becomes an empty string.
                FRWPlan.FRWPlanSettingsData.LegendSymbols[row].SymbolDescription = descr != null ? descr.Description : dataGridViewRow.Cells[2].Value?.ToString() ?? string.Empty;
            }
            else
            {
                // An unchecked row only loses its flag; its description is left as it was.
                FRWPlan.FRWPlanSettingsData.LegendSymbols[row].SymbolChecked = false;
            }
        }

        // ReSharper disable once MergeCastWithTypeCheck
        (this.ParentTool as ToolSymbolLegend)?.GetPoly();
    }

    /// <summary>
    /// Reacts only to edits of the name column and copies every row's name into LegendSymbols by
    /// index, null as empty string.
    /// </summary>
    private void dgvSymbols_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
        if (e.ColumnIndex != 2)
        {
            return;
        }

        for (int row = 0; row < dgvSymbols.Rows.Count; row++)
        {
            DataGridViewRow dataGridViewRow = dgvSymbols.Rows[row];
            FRWPlan.FRWPlanSettingsData.LegendSymbols[row].SymbolDescription = dataGridViewRow.Cells[2].Value?.ToString() ?? string.Empty;
        }

        // ReSharper disable once MergeCastWithTypeCheck
        (this.ParentTool as ToolSymbolLegend)?.GetPoly();
    }

    /// <summary>
    /// Index 0 sets "de-DE", anything else "en-GB".
    /// </summary>
    private void cboLanguageSelection_SelectedIndexChanged(object sender, EventArgs e)
    {
        FRWPlan.FRWPlanSettingsData.CurrentLanguage = cboLanguageSelection.SelectedIndex == 0 ? "de-DE" : "en-GB";

        // Predefined legend files sit in per-language folders, so an active predefined mode is
        // reloaded for the new language.
        if (rbPredefinedLegend.Checked)
        {
            cboLegendType_SelectedIndexChanged(sender: null, e: null);
        }
    }

    /// <summary>
    /// Einlesen Symbole zur Benutzung und zur Legendenerstellung
    /// </summary>
    /// <param name="bPredefined">
    /// Vordefinierte Symbole
    /// </param>
    /// <param name="bClear">
    /// Anfänglicher Auswahlzustand der Symbole
    /// </param>
    private void CreateLegend(bool bPredefined, bool bClear)
    {
        // May hold duplicates of the arrow and location placeholder paths, one per placed object.
        List<string> folderItems = [];

        // Pfeilsymbole
        int count = legendObjects.OfType<FEPArrow>().Count();
        // One "Pfeil.cysa" placeholder per FEPArrow in the foil; CreateLegendEntries walks the
        // arrows in the same order with a counter, so the counts must match.
        for (int i = 0; i < count; i++)
        {
            // ReSharper disable once LocalizableElement
            string folderItem = System.IO.Path.Combine(IOManager.IORegistry[CyFileType.Document].DefaultPaths[0].Path,
                "1_FR", "Allgemein","Pfeil.cysa");

            folderItems.Add(folderItem);
        }

        // Standortsymbole
        count = legendObjects.OfType<FEPLocation>().Count();
        // Same scheme for FEPLocation objects with "Standort.cysa".
        for (int i = 0; i < count; i++)
        {
            // ReSharper disable once LocalizableElement
            string folderItem = System.IO.Path.Combine(IOManager.IORegistry[CyFileType.Document].DefaultPaths[0].Path,
                "1_FR", "Allgemein","Standort.cysa");

            folderItems.Add(folderItem);
        }

        // Neue Legende
        if (bPredefined)
        {
            // Arrow and location placeholders still come first in the list, ahead of all symbol
            // files.
            folderItems.AddRange(symbolFiles);

        }
        // Legende aus der Ansicht
        else
        {
            foreach (BaseFEPSymbol symbol in legendObjects.OfType<BaseFEPSymbol>())
            {
                foreach (string folderItem in symbolFiles)
                {
                    // The symbol's FileName without its first character is searched inside each
                    // full path; every matching file is added once, however many symbols match it.
                    if (folderItem.Contains(symbol.FileName.Substring(1, symbol.FileName.Length - 1)))
                    {
                        if (!folderItems.Contains(folderItem))
                        {
                            folderItems.Add(folderItem);
                        }
                    }
                }
            }
        }
        
        // bClear becomes the initial check state of every row.
        CreateLegendEntries(folderItems, bClear);
    }

    /// <summary>
    /// Reads the symbol description file in the given folder into symbolDescriptions; the file is
    /// opened read-only and shared for reading.
    /// </summary>
    private void ReadXml(string xmlFile)
    {   
        using FileStream fs = new FileStream(Path.Combine(xmlFile,"FRWPlan.xml"), FileMode.Open,FileAccess.Read, FileShare.Read);

        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the file are not fetched.
        doc.XmlResolver = null;
        doc.Load(fs);

        if (doc.HasChildNodes)
        {
            // The document's first child node is treated as the root whose Category children are
            // read.
            WriteNodes(doc.ChildNodes[0]);
        }
    }

    /// <summary>
    /// Einlesen der Beschreibungen der Layer-Zeichen zur Nutzung in der Legende
    /// </summary>
    /// <param name="xmlNode">
    /// Wurzelknoten der Beschreibungsdatei
    /// </param>
    private void WriteNodes(XmlNode xmlNode)
    {
        if (xmlNode.HasChildNodes)
        {
            XmlNodeList nodes = xmlNode.ChildNodes;
                
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = xmlNode.ChildNodes[i];
                // The Category's ItemName attribute gives the language of all its pairs.
                if (node.Name == "Category" && node.HasChildNodes)
                {
                    XmlNodeList symbols = node.ChildNodes;

                    // Children are read in pairs and must come in an even count: for [N1, D1, N2,
                    // D2], index 0 and 2 yield (N1, D1) and (N2, D2).
                    for (int index = 0; index < symbols.Count; index += 2)
                    {
                        SymbolDescription description = new SymbolDescription
                        {
                            Country = node.Attributes["ItemName"].InnerText,
                            Name = symbols[index].InnerText,
                            Description = symbols[index + 1].InnerText
                        };

                        symbolDescriptions.Add(description);
                    }                    
                }
            }
        }
    }

    /// <summary>
    /// Auflisten der Symbole zur Nutzung und zur Legendenerstellung
    /// </summary>
    /// <param name="symbols">
    /// Liste der Symbole die erstellt werden sollen
    /// </param>
    /// <param name="clear">
    /// Symbole vorausgewählt ja/nein
    /// </param>
    private void CreateLegendEntries(List<string> symbols,
        bool clear)
    {
        // Grid and LegendSymbols are cleared together so their indices stay aligned.
        dgvSymbols.Rows.Clear();

        FRWPlan.FRWPlanSettingsData.LegendSymbols.Clear();
            
        ILoader loader = null;

        int countArrow = 0;
        int countLocation = 0;

        // Disabled while rows are added, and enabled again at the end.
        dgvSymbols.Enabled = false;

        // Fill colors already listed; arrows and locations are listed once per distinct color.
        List<Color> arrowColor = new List<Color>();
        List<Color> locationColor = new List<Color>();

        // Verarbeite alle Symbole, es werden die verschiedenen Symbole inklusive der Beschreibung in eine Datagridview eingetragen
        foreach (string enumerateFile in symbols)
        {
            if (!enumerateFile.Contains("Pfeil.cysa") && !enumerateFile.Contains("Standort.cysa"))
            {
                // The loader is found for the first regular file and reused for all later ones.
                loader ??= IOManager.FindLoaderByExtension(enumerateFile);

                // Files without a preview image are skipped entirely, with neither row nor
                // LegendSymbol.
                PreviewInfo info = (loader as ILoaderPreviewProvider)?.CreatePreviewInfo(enumerateFile);

                // Erstelle Baseobject aus File
                if (info?.Image != null)
                {
                    BaseFEPSymbol symbol = new BaseFEPSymbol(Application.ActiveDocument, null, enumerateFile);
                    
                    // The color check applies only to single-object symbols whose path contains
                    // "Pfeil.cys" or "Standort.cys"; a repeated color disposes the symbol and adds
                    // nothing.
                    if (symbol.V2DObjects.Count == 1)
                    {
                        Color color = symbol.V2DObjects[0].FillProps.FillColor;

                        if (enumerateFile.Contains("Pfeil.cys"))
                        {
                            if (!arrowColor.Contains(color))
                            {
                                arrowColor.Add(color);
                            }
                            else
                            {
                                symbol.Dispose();
                                continue;
                            }
                        }

                        if (enumerateFile.Contains("Standort.cys"))
                        {
                            if (!locationColor.Contains(color))
                            {
                                locationColor.Add(color);
                            }
                            else
                            {
                                symbol.Dispose();
                                continue;
                            }
                        }
                    }

                    // Picks the first description whose name occurs in the path and whose language
                    // is current; otherwise the preview name is shown.
                    SymbolDescription symbolDescription = symbolDescriptions.FirstOrDefault(x=> enumerateFile.Contains(x.Name) && x.Country == FRWPlan.FRWPlanSettingsData.CurrentLanguage);

                    string strName = symbolDescription == null ?  info.Name : symbolDescription.Description;

                    // Entsprechende Liste muss definiert sein
                    FRWPlan.FRWPlanSettingsData.LegendSymbols.Add(SetLegendSymbol(clear, enumerateFile,strName ,symbol.V2DObjects));

                    // Row values follow the column order: check state, preview image, name, path.
                    dgvSymbols.Rows.Add(clear, info.Image, strName, enumerateFile);

                    symbol.Dispose();
                }
            }
            else
            {
                // Pfeile verarbeiten
                if (enumerateFile.Contains("Pfeil.cysa"))
                {
                    // Placeholder branch: the counter selects the placed arrow this placeholder
                    // stands for, in foil order.
                    List<FEPArrow> fepSymbols = legendObjects.OfType<FEPArrow>().ToList();

                    // A repeated color is skipped but still advances the counter, so later
                    // placeholders stay matched to their own arrows.
                    if (arrowColor.Contains(fepSymbols[countArrow].Props2D.FillProps.FillColor))
                    {
                        countArrow++;
                        continue;
                    }
                    
                    arrowColor.Add(fepSymbols[countArrow].Props2D.FillProps.FillColor);

                    // removes the last char in file enumerateFile
                    string fileToLoad = enumerateFile.Substring(0,enumerateFile.Length - 1);

                    // fileToLoad drops the trailing character, so "Pfeil.cysa" loads "Pfeil.cys".
                    BaseFEPSymbol symbol = new BaseFEPSymbol(Application.ActiveDocument, null, fileToLoad);

                    // create symbole and paint the symbol at visible area
                    LegendSymbol legend = SetLegendSymbol(clear, fileToLoad, Strings.strArrowSingular,
                        symbol.V2DObjects);

                    FRWPlan.FRWPlanSettingsData.LegendSymbols.Add(legend);

                    symbol.Transformation.MoveTo(1000, 1000);

                    V2DPolygon polyObject = symbol.V2DObjects.OfType<V2DPolygon>().First();

                    // The first polygon takes the placed arrow's fill color so the legend shows
                    // that color.
                    polyObject.FillProps.FillColor = fepSymbols[countArrow].Props2D.FillProps.FillColor;

                    // Inserted without undo registration and removed right after the image is
                    // drawn, leaving the document's undo history unchanged.
                    Application.ActiveDocument.Insert(symbol, ParentTool.StartViewMap.ViewFoil, CyCore.Document.UndoMode.DoNotRegisterForUndo);

                    countArrow++;

                    // The preview is rendered from the recolored objects at 48 x 48 pixels.
                    dgvSymbols.Rows.Add(clear, DrawObjectsToImage(symbol.V2DObjects, 48, 48), Strings.strArrowSingular, fileToLoad);

                    Application.ActiveDocument.Remove(symbol, CyCore.Document.UndoMode.DoNotRegisterForUndo);

                    // Free temporary created symbol
                    symbol.Dispose();
                }
                else if (enumerateFile.Contains("Standort.cysa"))
                {
                    // Same steps as for arrows, with the location counter, color list and name.
                    List<FEPLocation> fepSymbols = legendObjects.OfType<FEPLocation>().ToList();

                    if (locationColor.Contains(fepSymbols[countLocation].Props2D.FillProps.FillColor))
                    {
                        countLocation++;
                        continue;
                    }
                    
                    locationColor.Add(fepSymbols[countLocation].Props2D.FillProps.FillColor);

                    // Drops the trailing character: "Standort.cysa" loads "Standort.cys".
                    string fileToLoad = enumerateFile.Substring(0,enumerateFile.Length-1);

                    BaseFEPSymbol symbol = new BaseFEPSymbol(Application.ActiveDocument , null, fileToLoad);
                    LegendSymbol legend = SetLegendSymbol(clear,
                        fileToLoad,
                        Strings.strLocationSingular,
                        symbol.V2DObjects);

                    FRWPlan.FRWPlanSettingsData.LegendSymbols.Add(legend);
                    symbol.Transformation.MoveTo(1000, 1000);

                    V2DPolygon polyObject = symbol.V2DObjects.OfType<V2DPolygon>().First();

                    polyObject.FillProps.FillColor = fepSymbols[countLocation].Props2D.FillProps.FillColor;

                    Application.ActiveDocument.Insert(symbol, ParentTool.StartViewMap.ViewFoil, CyCore.Document.UndoMode.DoNotRegisterForUndo);

                    countLocation++;
                    dgvSymbols.Rows.Add(clear, DrawObjectsToImage(symbol.V2DObjects, 48, 48), Strings.strLocationSingular, fileToLoad);

                    Application.ActiveDocument.Remove(symbol, CyCore.Document.UndoMode.DoNotRegisterForUndo);

                    // Free temporary created symbol
                    symbol.Dispose();
                }
            }
        }

        dgvSymbols.Enabled = true;

        // After the grid is filled, the parent tool gets its legend cursor, rebuilds its outline
        // from LegendSymbols and redraws the view's background.
        if (this.ParentTool is ToolSymbolLegend theParentTool)
        {
            theParentTool.Cursor = new Cursors.SymbolLegendCursor(theParentTool);

            // Create poly from bbox
            theParentTool.GetPoly();

            // Update view
            theParentTool.StartViewMap.UpdateView(ViewUpdateReason.BackgroundChanged, theParentTool.StartViewMap);
        }
    }

    /// <summary>
    /// Wraps one grid row's data; the object list is stored as given.
    /// </summary>
    private static LegendSymbol SetLegendSymbol(
        bool isChecked, 
        string symbol,
        string symbolDescription,
        V2DObjectList symbolList)
    {
        return new LegendSymbol
        {

            SymbolChecked = isChecked,
            Symbol = symbol,
            SymbolDescription = symbolDescription,
            SymbolObjectList = symbolList
        };
    }

    /// <summary>
    /// Renders objects into a square crop around their drawing rectangle and scales it to the
    /// requested size; returns null for empty input, a non-2D view map or any exception.
    /// </summary>
    public Image DrawObjectsToImage(
        V2DObjectList objectsToDraw,
        int imageWidth,
        int imageHeight)
    {
        if (objectsToDraw == null || objectsToDraw.Count == 0)
        {
            return null;
        }

        var theViewMap = this.ParentTool.StartViewMap as ViewMap2D;

        if (theViewMap == null)
        {
            return null;
        }

        Image img;

        try
        {
            // Objects are first drawn into a bitmap as large as the view's client area, using the
            // view's own mapping.
            Image previewImage = new Bitmap(theViewMap.ViewForm.ClientRectangle.Width, theViewMap.ViewForm.ClientRectangle.Height);

            try
            {
                using (Graphics theGraphics = Graphics.FromImage(previewImage))
                {
                    theGraphics.Clear(Color.White);

                    foreach (V2DObject v2DObject in objectsToDraw)
                    {
                        v2DObject.Draw(theViewMap, theGraphics, V2DObjectDrawingFlags.None);
                    }

                    theGraphics.Flush();
                }

                // The drawing rectangle is in model coordinates; its corners are mapped to pixels,
                // and min/max are then re-sorted because the mapping can swap them.
                V2DBoundingBox theBoundingRectangle =
                    objectsToDraw.GetDrawingRect(this.ParentTool.StartViewMap.ViewMan as ViewMan2D, theViewMap);

                // Das Rechteck in Pixel umrechnen
                Point pixelMin = theViewMap.ViewManCtoDC(theBoundingRectangle.min);
                Point pixelMax = theViewMap.ViewManCtoDC(theBoundingRectangle.max);

                // Die kleinsten Pixel bestimmen und als obere linke Ecke merken
                // das Ganze als Rechteck-Struktur speichern
                Point minPx = new Point(Util.Min(pixelMin.X, pixelMax.X), Util.Min(pixelMin.Y, pixelMax.Y));

                // Die größten Pixel bestimmen und als untere rechte Ecke merken
                Point maxPx = new Point(Util.Max(pixelMin.X, pixelMax.X), Util.Max(pixelMin.Y, pixelMax.Y));

                // Example: w = 40 and h = 20 give restY = 20, so Y is widened by 10 on each side
                // to 40 x 40; an odd difference leaves one pixel off square.
                int w = maxPx.X - minPx.X;
                int h = maxPx.Y - minPx.Y;

                if (w > h)
                {
                    int restY = w - h;
                    minPx.Y -= restY / 2;
                    maxPx.Y += restY / 2;
                }
                else if (h > w)
                {
                    int restX = h - w;
                    minPx.X -= restX / 2;
                    maxPx.X += restX / 2;
                }

                // Das Rechteck in Pixel umrechnen
                var theDrawingRectangle = new Rectangle(minPx.X, minPx.Y, maxPx.X - minPx.X,
                    maxPx.Y - minPx.Y);

                // A zero width or height makes the Bitmap constructor throw; the catch below then
                // returns null.
                using (Image image = new Bitmap(theDrawingRectangle.Width, theDrawingRectangle.Height))
                {
                    // Die Zeichenoberfläche zeichnen und sichtbar machen
                    using (Graphics theGraphics = Graphics.FromImage(image))
                    {
                        theGraphics.Clear(Color.White);

                        // Das Rechteck in Pixel umrechnen
                        Rectangle theSource = new Rectangle(0, 0, theDrawingRectangle.Width, theDrawingRectangle.Height);

                        // Das Rechteck in Pixel umrechnen
                        Rectangle theTarget = new Rectangle(theDrawingRectangle.X, theDrawingRectangle.Y,
                            theDrawingRectangle.Width, theDrawingRectangle.Height);

                        // The first rectangle is the destination at the origin and the second is
                        // the source region in the full preview, so this call crops.
                        theGraphics.DrawImage(previewImage, theSource, theTarget, GraphicsUnit.Pixel);

                        theGraphics.Flush();

                    }

                    // The crop is stretched to imageWidth x imageHeight, so 48 x 48 needs the
                    // square crop above to avoid distortion.
                    img = image.GetThumbnailImage(imageWidth, imageHeight, ThumbnailAbort, IntPtr.Zero);
                }
            }
            finally
            {
                previewImage?.Dispose();
            }
        }
        catch (Exception exception)
        {
            // Failures are logged and give a null image; the caller puts that null into the grid
            // row.
            Logging.Log(this, exception);

            img = null;
        }

        return img;
    }

    /// <summary>
    /// Abort callback required by GetThumbnailImage; it always returns false.
    /// </summary>
    private bool ThumbnailAbort()
    {
        return false;
    }

    #region Vom Designer generierter Code

    /// <summary>
    /// Designer layout: handlers are wired here, and the from-view radio button starts checked,
    /// matching the constructor's initial CreateLegend(false, true).
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LegendOptionsControl));
            this.gbLegends = new System.Windows.Forms.GroupBox();
            this.rbSelfPreparedLegend = new System.Windows.Forms.RadioButton();
            this.cboPredefinedLegend = new System.Windows.Forms.ComboBox();
            this.rbPredefinedLegend = new System.Windows.Forms.RadioButton();
            this.rbLegendFromView = new System.Windows.Forms.RadioButton();
            this.dgvSymbols = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.lblTitle = new System.Windows.Forms.Label();
            this.tdsTitleTextProperties = new Brivelin.CyGUI.Controls.TextDataSelector();
            this.tdsSymbolTextProperties = new Brivelin.CyGUI.Controls.TextDataSelector();
            this.gbSymbol = new System.Windows.Forms.GroupBox();
            this.lblHintText = new System.Windows.Forms.Label();
            this.numSymbolWidth = new Brivelin.CyGUI.Controls.NumericEditor();
            this.lblSymbolTextProperties = new System.Windows.Forms.Label();
            this.lblSymbolWidth = new System.Windows.Forms.Label();
            this.lblTitleTextProperties = new System.Windows.Forms.Label();
            this.gbTitle = new System.Windows.Forms.GroupBox();
            this.gbFrame = new System.Windows.Forms.GroupBox();
            this.lblFrameProperties = new System.Windows.Forms.Label();
            this.lppFrame = new Brivelin.CyGUI.Drawing.LinePropertiesPreview();
            this.gbLanguage = new System.Windows.Forms.GroupBox();
            this.cboLanguageSelection = new System.Windows.Forms.ComboBox();
            this.lblLanguageSelection = new System.Windows.Forms.Label();
            this.gbLegends.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSymbols)).BeginInit();
            this.gbSymbol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSymbolWidth)).BeginInit();
            this.gbTitle.SuspendLayout();
            this.gbFrame.SuspendLayout();
            this.gbLanguage.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbLegends
            // 
            this.gbLegends.Controls.Add(this.rbSelfPreparedLegend);
            this.gbLegends.Controls.Add(this.cboPredefinedLegend);
            this.gbLegends.Controls.Add(this.rbPredefinedLegend);
            this.gbLegends.Controls.Add(this.rbLegendFromView);
            resources.ApplyResources(this.gbLegends, "gbLegends");
            this.gbLegends.Name = "gbLegends";
            this.gbLegends.TabStop = false;
            // 
            // rbSelfPreparedLegend
            // 
            resources.ApplyResources(this.rbSelfPreparedLegend, "rbSelfPreparedLegend");
            this.rbSelfPreparedLegend.Name = "rbSelfPreparedLegend";
            this.rbSelfPreparedLegend.TabStop = true;
            this.rbSelfPreparedLegend.UseVisualStyleBackColor = true;
            this.rbSelfPreparedLegend.CheckedChanged += new System.EventHandler(this.rbSelfPreparedLegend_CheckedChanged);
            // 
            // cboPredefinedLegend
            // 
            this.cboPredefinedLegend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPredefinedLegend.FormattingEnabled = true;
            resources.ApplyResources(this.cboPredefinedLegend, "cboPredefindedLegend");
            this.cboPredefinedLegend.Name = "cboPredefindedLegend";
            this.cboPredefinedLegend.SelectedIndexChanged += new System.EventHandler(this.cboLegendType_SelectedIndexChanged);
            // 
            // rbPredefinedLegend
            // 
            resources.ApplyResources(this.rbPredefinedLegend, "rbPredefinedLegend");
            this.rbPredefinedLegend.Name = "rbPredefinedLegend";
            this.rbPredefinedLegend.TabStop = true;
            this.rbPredefinedLegend.UseVisualStyleBackColor = true;
            this.rbPredefinedLegend.CheckedChanged += new System.EventHandler(this.rbPredefinedLegend_CheckedChanged);
            // 
            // rbLegendFromView
            // 
            resources.ApplyResources(this.rbLegendFromView, "rbLegendFromView");
            this.rbLegendFromView.Checked = true;
            this.rbLegendFromView.Name = "rbLegendFromView";
            this.rbLegendFromView.TabStop = true;
            this.rbLegendFromView.UseVisualStyleBackColor = true;
            this.rbLegendFromView.CheckedChanged += new System.EventHandler(this.rbLegendFromView_CheckedChanged);
            // 
            // dgvSymbols
            // 
            this.dgvSymbols.AllowUserToAddRows = false;
            this.dgvSymbols.AllowUserToDeleteRows = false;
            this.dgvSymbols.AllowUserToResizeColumns = false;
            this.dgvSymbols.AllowUserToResizeRows = false;
            this.dgvSymbols.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvSymbols.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSymbols.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            resources.ApplyResources(this.dgvSymbols, "dgvSymbols");
            this.dgvSymbols.Name = "dgvSymbols";
            this.dgvSymbols.RowHeadersVisible = false;
            this.dgvSymbols.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSymbols_CellContentClick);
            this.dgvSymbols.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSymbols_CellValueChanged);
            // 
            // Column1
            // 
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            // 
            // Column2
            // 
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            // 
            // Column4
            // 
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            // 
            // tbTitle
            // 
            resources.ApplyResources(this.tbTitle, "tbTitle");
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.TextChanged += new System.EventHandler(this.tbTitle_TextChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // tdsTitleTextProperties
            // 
            resources.ApplyResources(this.tdsTitleTextProperties, "tdsTitleTextProperties");
            this.tdsTitleTextProperties.Name = "tdsTitleTextProperties";
            this.tdsTitleTextProperties.TextPositionControlsEnabled = true;
            // 
            // tdsSymbolTextProperties
            // 
            resources.ApplyResources(this.tdsSymbolTextProperties, "tdsSymbolTextProperties");
            this.tdsSymbolTextProperties.Name = "tdsSymbolTextProperties";
            this.tdsSymbolTextProperties.TextPositionControlsEnabled = true;
            // 
            // gbSymbol
            // 
            this.gbSymbol.Controls.Add(this.lblHintText);
            this.gbSymbol.Controls.Add(this.numSymbolWidth);
            this.gbSymbol.Controls.Add(this.lblSymbolTextProperties);
            this.gbSymbol.Controls.Add(this.lblSymbolWidth);
            this.gbSymbol.Controls.Add(this.tdsSymbolTextProperties);
            resources.ApplyResources(this.gbSymbol, "gbSymbol");
            this.gbSymbol.Name = "gbSymbol";
            this.gbSymbol.TabStop = false;
            // 
            // lblHintText
            // 
            this.lblHintText.ForeColor = System.Drawing.Color.Green;
            resources.ApplyResources(this.lblHintText, "lblHintText");
            this.lblHintText.Name = "lblHintText";
            // 
            // numSymbolWidth
            // 
            this.numSymbolWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numSymbolWidth, "numSymbolWidth");
            this.numSymbolWidth.Name = "numSymbolWidth";
            this.numSymbolWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.LinearDistance;
            // 
            // lblSymbolTextProperties
            // 
            resources.ApplyResources(this.lblSymbolTextProperties, "lblSymbolTextProperties");
            this.lblSymbolTextProperties.Name = "lblSymbolTextProperties";
            // 
            // lblSymbolWidth
            // 
            resources.ApplyResources(this.lblSymbolWidth, "lblSymbolWidth");
            this.lblSymbolWidth.Name = "lblSymbolWidth";
            // 
            // lblTitleTextProperties
            // 
            resources.ApplyResources(this.lblTitleTextProperties, "lblTitleTextProperties");
            this.lblTitleTextProperties.Name = "lblTitleTextProperties";
            // 
            // gbTitle
            // 
            this.gbTitle.Controls.Add(this.lblTitle);
            this.gbTitle.Controls.Add(this.lblTitleTextProperties);
            this.gbTitle.Controls.Add(this.tdsTitleTextProperties);
            this.gbTitle.Controls.Add(this.tbTitle);
            resources.ApplyResources(this.gbTitle, "gbTitle");
            this.gbTitle.Name = "gbTitle";
            this.gbTitle.TabStop = false;
            // 
            // gbFrame
            // 
            this.gbFrame.Controls.Add(this.lblFrameProperties);
            this.gbFrame.Controls.Add(this.lppFrame);
            resources.ApplyResources(this.gbFrame, "gbFrame");
            this.gbFrame.Name = "gbFrame";
            this.gbFrame.TabStop = false;
            // 
            // lblFrameProperties
            // 
            resources.ApplyResources(this.lblFrameProperties, "lblFrameProperties");
            this.lblFrameProperties.Name = "lblFrameProperties";
            // 
            // lppFrame
            // 
            this.lppFrame.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.lppFrame, "lppFrame");
            this.lppFrame.Name = "lppFrame";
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
            this.cboLanguageSelection.SelectedIndexChanged += new System.EventHandler(this.cboLanguageSelection_SelectedIndexChanged);
            // 
            // lblLanguageSelection
            // 
            resources.ApplyResources(this.lblLanguageSelection, "lblLanguageSelection");
            this.lblLanguageSelection.Name = "lblLanguageSelection";
            // 
            // LegendOptionsControl
            // 
            this.Controls.Add(this.gbLanguage);
            this.Controls.Add(this.gbFrame);
            this.Controls.Add(this.gbTitle);
            this.Controls.Add(this.gbSymbol);
            this.Controls.Add(this.gbLegends);
            this.Controls.Add(this.dgvSymbols);
            this.Name = "LegendOptionsControl";
            resources.ApplyResources(this, "$this");
            this.gbLegends.ResumeLayout(false);
            this.gbLegends.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSymbols)).EndInit();
            this.gbSymbol.ResumeLayout(false);
            this.gbSymbol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSymbolWidth)).EndInit();
            this.gbTitle.ResumeLayout(false);
            this.gbTitle.PerformLayout();
            this.gbFrame.ResumeLayout(false);
            this.gbFrame.PerformLayout();
            this.gbLanguage.ResumeLayout(false);
            this.gbLanguage.PerformLayout();
            this.ResumeLayout(false);

    }

    #endregion
}

// Saving a document with a fire escape plan view and opening it again.
using System.IO;
using System.Linq;

public class SavingTests
{
    [Fact]
    public void SavedPlanReopensWithItsArrowAndEscapePlanView()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            // Arrow width is set to 1 before placing, so the arrow carries a width that must
            // survive saving and reloading.
            Plan.SetDrawingElementDefault("numArrowWidth", "1");
            // The outline is kept as the reference for the points after reloading.
            Poly3 outline = (Poly3)((IReshapeable)Plan.PlaceStraightArrow(map)).GeometricData;

            IViewMap escapePlanView = SaveAndOpenCopy(map.ActiveFoil.Document);

            // The arrow is searched in every foil of the reopened document and must be the only
            // FEPArrow.
            BaseObject arrow = escapePlanView.ActiveFoil.Document.Foils.SelectMany(f => f.BaseObjectList.Cast<BaseObject>()).Single(o => o.GetType().Name == "FEPArrow");
            // The properties dialog's OK rebuilds the arrow from its reloaded width.
            UserInput.Click(escapePlanView, new Vector3(7, 5, 0));
            UserInput.AnswerDialog<CyDialog>(() => UserInput.ClickMenu("&Bearbeiten", "&Eigenschaften…"), "OK");
            Poly3 reloaded = (Poly3)((IReshapeable)arrow).GeometricData;
            // Only x and y are compared, point by point and in order; the rebuilt outline must
            // equal the one placed before saving.
            Assert.Equal(outline.Points.Select(p => (p.x, p.y)), reloaded.Points.Select(p => (p.x, p.y)));
            // The reopened view must come back as FEPViewMap2D and must still draw the arrow.
            Assert.Equal("FEPViewMap2D", escapePlanView.GetType().Name);
            Assert.Contains(arrow, ((ViewMan2D)escapePlanView.ViewMan).ObjectV2DDictionary.Select(p => p.Key));
        });
    }

    [Fact]
    public void EscapePlanViewWindowShowsTheNameGivenInTheAssistantAlsoAfterReopening()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView(wizard =>
                UserInput.AllControls(wizard).OfType<TextBox>().Single(t => t.Name == "edtName").Text = "Fluchtplan EG");
            // The name typed into edtName becomes the window title.
            Assert.Equal("Fluchtplan EG", map.ViewForm.Text);

            IViewMap reopened = SaveAndOpenCopy(map.ActiveFoil.Document);
            Assert.Equal("Fluchtplan EG", reopened.ViewForm.Text);
            // The reopened view keeps the scale 55 of an assistant run whose scale was left
            // untouched.
            Assert.Equal(55, reopened.ViewMan.Scale);
        });
    }

    [Fact]
    public void ReopenedLocationKeepsItsSizeThroughThePropertiesDialog()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            // A radius of 2 gives a marker 4 wide, which the check at the end expects after
            // reloading and the dialog's OK.
            Plan.SetDrawingElementDefault("numLocationRadius", "2");
            Plan.PlaceLocation(map);

            IViewMap reopened = SaveAndOpenCopy(map.ActiveFoil.Document);
            BaseObject location = reopened.ActiveFoil.BaseObjectList.Cast<BaseObject>().Single(o => o.GetType().Name == "FEPLocation");
            // The click at (4, 8) selects the reloaded marker where PlaceLocation put it.
            UserInput.Click(reopened, new Vector3(4, 8, 0));
            UserInput.AnswerDialog<CyDialog>(() => UserInput.ClickMenu("&Bearbeiten", "&Eigenschaften…"), "OK");
            Assert.Equal(4, ((Poly3)((IReshapeable)location).GeometricData).GetBBox().Width, 1);
        });
    }

    [Fact]
    public void ReopenedPlanKeepsItsAssistantLanguageAlsoAfterTheAssistantRanInAnotherPlan()
    {
        Host.Run(() =>
        {
            // Each plan keeps the values of its own assistant run, which reopening it hands on.
            Document german = Plan.OpenEscapePlanView().ActiveFoil.Document;
            // The second assistant run, in another plan, chooses Englisch.
            Plan.OpenEscapePlanView(wizard => UserInput.Choose(wizard, "cboLanguageSelection", "&Englisch"));

            // Reopening the first plan must restore its own language, so the predefined legend
            // shows Verhalten im Brandfall rather than the language of the last run.
            IViewMap reopened = SaveAndOpenCopy(german);
            UserInput.ClickTool("Zeichenlegende");
            UserInput.OptionsControl<RadioButton>("Vordefiniert:").PerformClick();
            UserInput.Click(reopened, new Vector3(20, 5, 0));
            BSymbol legend = reopened.ActiveFoil.BaseObjectList.OfType<BSymbol>().Single(o => o.GetType().Name == "BaseFEPSymbol");
            Assert.Contains("Verhalten im Brandfall", legend.V2DObjects.OfType<V2DText>().Select(t => t.Text));
        });
    }

    /// <summary>Saves the document and opens a copy of the file (the host closes a file that is open already
    /// before it opens it again); returns the reopened escape plan view.</summary>
    static IViewMap SaveAndOpenCopy(Document document)
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cyd");
        DocumentLoader.Save(document, file);
        string copy = file + ".copy.cyd";
        File.Copy(file, copy);
        Host.MainForm.OpenFile(copy);
        // Both files are deleted only after OpenFile has read the copy; a save or copy that throws
        // leaves the saved file behind.
        File.Delete(file);
        File.Delete(copy);
        return Application.ActiveViewMap;
    }
}

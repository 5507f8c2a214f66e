// The plan assistant (frame, scale, paper, language of a new fire escape plan view) and the ribbon tools it switches.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
#if BRIVELIN
using Brivelin.CyGUI.Drawing;
#else
using Cad.CyGUI.Drawing;
#endif

public class AssistantTests
{
    [Fact]
    public void CancelledAssistantOrAStoryWithoutObjectsLeavesThePlanAsItWas()
    {
        Host.Run(() =>
        {
            Document plan = Plan.Open();
            UserInput.AnswerDialog<CyWizard>(() => UserInput.ClickTool("Assistent"), "Abbrechen");
            Assert.Single(plan.ViewMans);
            Assert.DoesNotContain(plan.Foils.SelectMany(f => f.BaseObjectList.Cast<BaseObject>()), o => o.GetType().Name == "BaseFEPFrame");

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "building \"Lager\"\nstory \"Erdgeschoss\" 0.0\n");
            Document empty = Host.MainForm.OpenFile(file);
            File.Delete(file);
            Form shown = null;
            UserInput.AnswerDialog<Form>(() => UserInput.ClickTool("Assistent"), "OK", form => shown = form);
            // Mono's message box keeps its text in this field.
            Assert.Equal("Keine Objekte verfügbar", shown.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(shown));
            Assert.Single(empty.ViewMans);
        });
    }

    [Fact]
    public void ValuesTypedInTheAssistantGiveTheNewViewsScaleAndFrame()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView(wizard =>
            {
                UserInput.Choose(wizard, "cboPaperSize", "A3");
                UserInput.Field<NumericUpDown>(wizard, "numScale").Value = 50;
                UserInput.Choose(wizard, "cboLanguageSelection", "&Englisch");
            });
            Assert.Equal(50, map.ViewMan.Scale);
            BSymbol frame = map.ActiveFoil.BaseObjectList.OfType<BSymbol>().Single(o => o.GetType().Name == "BaseFEPFrame");
            Assert.Equal(0.42 * 50, frame.Props.Width, 6);
            Assert.Contains("Escape and rescue plan", frame.V2DObjects.OfType<V2DText>().Select(t => t.Text));
        });
    }

    [Fact]
    public void AnAssistantStartedInAnotherCultureBuildsTheFrameOfTheLanguageItShows()
    {
        Host.Run(() =>
        {
            // Austrian German has no template folder of its own; the assistant shows English for it.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("de-AT");
            try
            {
                Plan.Open();
                UserInput.AnswerDialog<CyWizard>(() => UserInput.ClickTool("Assistent"), "Fertig stellen");
            }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
            BSymbol frame = Application.ActiveViewMap.ActiveFoil.BaseObjectList.OfType<BSymbol>().Single(o => o.GetType().Name == "BaseFEPFrame");
            Assert.Contains("Escape and rescue plan", frame.V2DObjects.OfType<V2DText>().Select(t => t.Text));
        });
    }

    [Fact]
    public void FittingThePaperKeepsAPaperOnWhichThePlanFits()
    {
        Host.Run(() =>
        {
            Plan.Open();
            string atForty = null, atHundred = null, orientation = null;
            decimal scale = 0;
            UserInput.AnswerDialog<CyWizard>(() => UserInput.ClickTool("Assistent"), "Abbrechen", wizard =>
            {
                UserInput.Choose(wizard, "cboPaperSize", "A3");
                atForty = FitPaper(wizard, 40);
                atHundred = FitPaper(wizard, 100);
                scale = UserInput.Field<NumericUpDown>(wizard, "numScale").Value;
                orientation = UserInput.Field<ComboBox>(wizard, "cboOrientation").Text;
            });
            // The 16 m x 10 m storey is 0.40 m x 0.25 m on paper at 1:40, 0.16 m x 0.10 m at 1:100.
            Assert.StartsWith("A3", atForty);
            Assert.StartsWith("A4", atHundred);
            Assert.Equal(100, scale);
            Assert.Equal("Hochformat", orientation);
        });
    }

    [Fact]
    public void RibbonOffersTheAssistantInTheTopViewAndTheEscapePlanToolsInTheEscapePlanView()
    {
        Host.Run(() =>
        {
            ToolStrip ribbon = Host.MainForm.RibbonStrips.Single(s => s.Text == "Brandschutzplan");
            Func<bool[]> enabled = () => ribbon.Items.Cast<ToolStripItem>().Where(i => i.Tag is ToolsData).Select(i => i.Enabled).ToArray();
            bool[] topView = { true, false, false, false, false };

            Plan.Open();
            var topWindow = (Form)Application.ActiveViewMap.ViewForm;
            Assert.Equal(topView, enabled());
            UserInput.AnswerDialog<CyWizard>(() => UserInput.ClickTool("Assistent"), "Fertig stellen");
            Assert.Equal(topView.Select(e => !e), enabled());
            topWindow.Activate();
            Assert.Equal(topView, enabled());
        });
    }

    /// <summary>Types an own scale, clicks "Papierformat anpassen" and returns the paper then chosen.</summary>
    static string FitPaper(Control wizard, int scale)
    {
        UserInput.Field<NumericUpDown>(wizard, "numScale").Value = scale;
        UserInput.AllControls(wizard).OfType<Button>().Single(b => b.Text == "Papierformat anpassen").PerformClick();
        return UserInput.Field<ComboBox>(wizard, "cboPaperSize").Text;
    }
}

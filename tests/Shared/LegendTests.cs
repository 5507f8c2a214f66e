// The symbol legend: its options panel lists the library's symbols, a click places the legend.
using System.Linq;

public class LegendTests
{
    [Fact]
    public void SymbolLegendOfAllLibrarySymbolsIsPlacedWithAClick()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            UserInput.ClickTool("Zeichenlegende");
            // Picking the Eigene Auswahl option fills the grid with one row per library symbol;
            // ten rows are expected.
            UserInput.OptionsControl<RadioButton>("Eigene Auswahl aus allen Symbolen").PerformClick();
            DataGridView symbols = UserInput.OptionsControl<DataGridView>("");
            Assert.Equal(10, symbols.Rows.Count);
            // Column 2 holds the symbol name, and only the Feuerlöscher row is ticked, so the
            // placed legend must hold the title and that one entry in exactly this order.
            DataGridViewRow extinguisher = symbols.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[2].Value == "Feuerlöscher");
            UserInput.Tick(symbols, extinguisher.Index);

            // The click at (20, 5) places the legend, which then appears as the single
            // BaseFEPSymbol on the active foil.
            UserInput.Click(map, new Vector3(20, 5, 0));
            BSymbol legend = map.ActiveFoil.BaseObjectList.OfType<BSymbol>().Single(o => o.GetType().Name == "BaseFEPSymbol");
            string[] texts = legend.V2DObjects.OfType<V2DText>().Select(t => t.Text).ToArray();
            Assert.Equal(new[] { "Legende", "Feuerlöscher" }, texts);
        });
    }

    [Fact]
    public void PredefinedFireLegendIsPlacedWithAClickAtTheViewsScale()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            UserInput.ClickTool("Zeichenlegende");
            // Nothing is ticked here; the click alone places the predefined legend as it comes.
            UserInput.OptionsControl<RadioButton>("Vordefiniert:").PerformClick();

            UserInput.Click(map, new Vector3(20, 5, 0));
            BSymbol legend = map.ActiveFoil.BaseObjectList.OfType<BSymbol>().Single(o => o.GetType().Name == "BaseFEPSymbol");
            // The width check below works out to 7.4 × 0.55 = 4.07 m, compared to one decimal
            // place.
            Assert.Contains("Verhalten im Brandfall", legend.V2DObjects.OfType<V2DText>().Select(t => t.Text));
            // The legend file is drawn at 1:100 (7.4 m wide); the assistant's view is 1:55.
            Assert.Equal(7.4 * 0.55, legend.V2DObjects.GetBoundingBox().Width, 1);
        });
    }
}

// Library symbols dropped onto a fire escape plan view hang on the cursor and are placed with a click.
using System.IO;
using System.Linq;

public class SymbolTests
{
    [Fact]
    public void DroppedLibrarySymbolIsPlacedWhereTheUserClicks()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            UserInput.Drop(map, Path.Combine(Host.RepoRoot, "src", "1_FR", "Rettungszeichen", "Notausgang.cys"));
            UserInput.Click(map, new Vector3(4, 8, 0));

            BSymbol sign = map.ActiveFoil.BaseObjectList.OfType<BSymbol>().Single(o => o.GetType().Name == "BaseFEPSymbol");
            Assert.Equal(4, sign.Transformation.Matrix.Origin.x, 1);
            Assert.Equal(8, sign.Transformation.Matrix.Origin.y, 1);
        });
    }
}

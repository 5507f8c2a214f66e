// Escape arrows placed with the ribbon tools in a fire escape plan view.
using System.IO;
using System.Linq;

public class ArrowTests
{
    [Fact]
    public void StraightArrowIsPlacedWithTwoClicksAndCanBeSelected()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            UserInput.ClickTool("Gerade Fluchtrichtung");
            UserInput.Click(map, new Vector3(2, 5, 0));
            UserInput.Click(map, new Vector3(12, 5, 0));

            BaseObject arrow = map.ActiveFoil.BaseObjectList.Cast<BaseObject>().Single(o => o.GetType().Name == "FEPArrow");
            Assert.Contains(arrow, ((ViewMan2D)map.ViewMan).ObjectV2DDictionary.Select(p => p.Key));

            UserInput.Key(map, Keys.Escape);
            UserInput.Click(map, new Vector3(7, 5, 0));
            Assert.Contains(arrow, ((ViewMap2D)map).objHookInfos.Keys);
        });
    }

    [Fact]
    public void PlacingAnArrowIsUndoneRedoneAndDeletedFromTheEditMenu()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            UserInput.ClickTool("Gerade Fluchtrichtung");
            UserInput.Click(map, new Vector3(2, 5, 0));
            UserInput.Click(map, new Vector3(12, 5, 0));
            UserInput.Key(map, Keys.Escape);
            Func<int> arrows = () => map.ActiveFoil.BaseObjectList.Cast<BaseObject>().Count(o => o.GetType().Name == "FEPArrow");

            UserInput.ClickMenu("&Bearbeiten", "&Rückgängig");
            Assert.Equal(0, arrows());
            UserInput.ClickMenu("&Bearbeiten", "&Wiederholen");
            Assert.Equal(1, arrows());

            UserInput.Click(map, new Vector3(7, 5, 0));
            UserInput.ClickMenu("&Bearbeiten", "&Löschen");
            Assert.Equal(0, arrows());
            Assert.DoesNotContain(((ViewMan2D)map.ViewMan).ObjectV2DDictionary, p => p.Key.GetType().Name == "FEPArrow");
        });
    }
}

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
            BaseObject arrow = Plan.PlaceStraightArrow(map);
            Assert.Contains(arrow, ((ViewMan2D)map.ViewMan).ObjectV2DDictionary.Select(p => p.Key));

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
            Plan.PlaceStraightArrow(map);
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

    [Fact]
    public void BentArrowKeepsStartAndBendWhenItsEndHookIsMoved()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            var arrow = (IReshapeable)Plan.PlaceBentArrow(map);

            UserInput.Click(map, new Vector3(6, 5, 0));
            UserInput.Click(map, new Vector3(10, 8.5, 0));
            UserInput.Click(map, new Vector3(13, 8.5, 0));

            Vector3List outline = ((Poly3)arrow.GeometricData).Points;
            AssertNear(new Vector3(2, 5, 0), outline[0].MidPoint(outline[8]));
            AssertNear(new Vector3(10, 5, 0), outline[1].MidPoint(outline[7]));
            AssertNear(new Vector3(13, 8.5, 0), outline[2].MidPoint(outline[6]));
        });
    }

    [Fact]
    public void HooksAndSelectionFollowTheArrowThroughReshapeAndUndo()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            Plan.PlaceStraightArrow(map);
            UserInput.Click(map, new Vector3(7, 5, 0));
            UserInput.Click(map, new Vector3(12, 5, 0));
            // The status bar's offset is taken from the grabbed hook, also once the preview is drawn.
            UserInput.Move(map, new Vector3(12, 8, 0));
            string offset = Application.StatusbarText;
            UserInput.Move(map, new Vector3(12, 8, 0));
            Assert.Equal(offset, Application.StatusbarText);
            UserInput.Click(map, new Vector3(12, 8, 0));
            Func<Vector2> endHook = () => ((ViewMap2D)map).objHookInfos.Values.Single().HookPoints2D.Last();
            Assert.Equal(8, endHook().y, 1);

            UserInput.ClickMenu("&Bearbeiten", "&Rückgängig");
            Assert.Equal(5, endHook().y, 1);
            UserInput.ClickMenu("&Bearbeiten", "&Löschen");
            Assert.DoesNotContain(map.ActiveFoil.BaseObjectList.Cast<BaseObject>(), o => o.GetType().Name == "FEPArrow");
        });
    }

    [Fact]
    public void ArrowWidthSetInTheDrawingElementDefaultsIsUsedByTheNextArrow()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            Plan.SetDrawingElementDefault("numArrowWidth", "2");

            var arrow = (IReshapeable)Plan.PlaceStraightArrow(map);
            Assert.Equal(4, ((Poly3)arrow.GeometricData).GetBBox().Depth, 1);
        });
    }

    [Fact]
    public void DraggingAnArrowMovesItOrACopyWithItsHooks()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            BaseObject arrow = Plan.PlaceStraightArrow(map);
#if BRIVELIN
            // This host's escape plan views copy with the middle button.
            UserInput.Drag(map, new Vector3(7, 5, 0), new Vector3(7, 2, 0), MouseButtons.Middle);
            BaseObject moved = map.ActiveFoil.BaseObjectList.Cast<BaseObject>().Single(o => o.GetType().Name == "FEPArrow" && o != arrow);
#else
            UserInput.Drag(map, new Vector3(7, 5, 0), new Vector3(7, 2, 0), MouseButtons.Left);
            BaseObject moved = arrow;
#endif
            Vector3List outline = ((Poly3)((IReshapeable)moved).GeometricData).Points;
            AssertNear(new Vector3(2, 2, 0), outline[0].MidPoint(outline[6]));
            AssertNear(new Vector3(12, 2, 0), outline[1].MidPoint(outline[5]));

            UserInput.Click(map, new Vector3(7, 2, 0));
            Assert.Equal(2, ((ViewMap2D)map).objHookInfos[moved].HookPoints2D[0].y, 1);
        });
    }

    static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 1);
        Assert.Equal(expected.y, actual.y, 1);
    }
}

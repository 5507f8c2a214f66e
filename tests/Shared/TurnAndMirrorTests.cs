// Turning (Drehen) and mirroring (Spiegeln) the selected escape arrow or location from the Bearbeiten menu, and undoing it.
using System.Linq;

public class TurnAndMirrorTests
{
    [Fact]
    public void DrehenTurnsAnArrowAboutItsCentreAndIsUndone()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            BaseObject arrow = Plan.PlaceStraightArrow(map);
            // The click at (7, 5) selects the arrow placed from (2, 5) to (12, 5), so the menu
            // commands act on it.
            UserInput.Click(map, new Vector3(7, 5, 0));
            // c is the outline's centre, taken before turning.
            Vector3 c = ((Poly3)((IReshapeable)arrow).GeometricData).GetCenter();

            // For a centre of (7, 5) the start (2, 5) goes to (7, 0) and the end (12, 5) to (7,
            // 10), which is what the expected points give when c.y is 5.
            UserInput.ClickMenu("&Bearbeiten", "&Drehen");
            // A quarter turn to the left about c: the arrow points along y.
            AssertArrow(map, arrow, new Vector3(c.x, c.y + 2 - c.x, 0), new Vector3(c.x, c.y + 12 - c.x, 0));
            // The hatch of the fill turns with the arrow by π/2.
            Assert.Equal(Math.PI / 2, FillRotation(arrow), 6);

            UserInput.ClickMenu("&Bearbeiten", "&Rückgängig");
            // The arrow is looked up again, since the object on the foil after undo need not be
            // the same instance.
            AssertArrow(map, Arrow(map), new Vector3(2, 5, 0), new Vector3(12, 5, 0));
        });
    }

    [Fact]
    public void DrehenTurnsALocationsFillWithIt()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            BaseObject location = Plan.PlaceLocation(map);
            UserInput.Click(map, new Vector3(4, 8, 0));

            UserInput.ClickMenu("&Bearbeiten", "&Drehen");
            // Two quarter turns add up to π in the fill rotation.
            UserInput.ClickMenu("&Bearbeiten", "&Drehen");
            Assert.Equal(Math.PI, FillRotation(location), 6);
        });
    }

    [Fact]
    public void SpiegelnMirrorsABentArrowWithItsBendAndIsUndone()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            BaseObject arrow = Plan.PlaceBentArrow(map);
            UserInput.Click(map, new Vector3(6, 5, 0));
            // x2 is twice the centre x, so mirroring about the vertical line through the centre
            // sends each x to x2 - x.
            double x2 = 2 * ((Poly3)((IReshapeable)arrow).GeometricData).GetCenter().x;

            UserInput.ClickMenu("&Bearbeiten", "&Spiegeln");
            // Start (2, 5), bend (10, 5) and end (10, 8.5) each keep their y while x becomes x2 -
            // x.
            AssertArrow(map, arrow, new Vector3(x2 - 2, 5, 0), new Vector3(x2 - 10, 5, 0), new Vector3(x2 - 10, 8.5, 0));

            UserInput.ClickMenu("&Bearbeiten", "&Rückgängig");
            AssertArrow(map, Arrow(map), new Vector3(2, 5, 0), new Vector3(10, 5, 0), new Vector3(10, 8.5, 0));
        });
    }

    static BaseObject Arrow(IViewMap map) =>
        map.ActiveFoil.BaseObjectList.Cast<BaseObject>().Single(o => o.GetType().Name == "FEPArrow");

    /// <summary>
    /// The fill sits on the object's first Properties entry and is read by reflection through its
    /// FillProps property.
    /// </summary>
    static double FillRotation(BaseObject o) =>
        ((HatchFillProperties)o.Properties[0].GetType().GetProperty("FillProps").GetValue(o.Properties[0])).Rotation;

    /// <summary>The arrow's centre line (start, bend, end from the outline's point pairs) and the hooks of the
    /// selected arrow lie on <paramref name="points"/>.</summary>
    static void AssertArrow(IViewMap map, BaseObject arrow, params Vector3[] points)
    {
        // Outline point i pairs with point Count-1-i across the arrow's width, so for i = 0 the
        // first and last outline points give the start of the centre line.
        Vector3List outline = ((Poly3)((IReshapeable)arrow).GeometricData).Points;
        var hooks = ((ViewMap2D)map).objHookInfos[arrow].HookPoints2D;
        // The hook count must equal the number of expected points: two for a straight arrow, three
        // for a bent one.
        Assert.Equal(points.Length, hooks.Count);
        for (int i = 0; i < points.Length; i++)
        {
            Vector3 mid = outline[i].MidPoint(outline[outline.Count - 1 - i]);
            // Both axes are checked with a tolerance of 0.05.
            Assert.Equal(points[i].x, mid.x, 0.05);
            Assert.Equal(points[i].y, mid.y, 0.05);
            Assert.Equal(points[i].x, hooks[i].x, 0.05);
            Assert.Equal(points[i].y, hooks[i].y, 0.05);
        }
    }
}

// The stand-in host as a program: a plan file opens as a document whose top view shows the building.
using System.Linq;

public class HostProgramTests
{
    [Fact]
    public void OpeningThePlanShowsItsWallsAndFloorsInTheTopView()
    {
        Host.Run(() =>
        {
            Document doc = Plan.Open();

            // Single makes the test fail unless opening yields exactly one architectural foil, and
            // that foil's story must be the one named Erdgeschoss.
            BFoilAEC foil = doc.Foils.OfType<BFoilAEC>().Single();
            Assert.Equal("Erdgeschoss", foil.Story.Props.ObjectName);
            BaseObject[] walls = foil.BaseObjectList.OfType<BaseWall>().ToArray();
            BaseObject[] floors = foil.BaseObjectList.OfType<BaseFloor>().ToArray();
            Assert.Equal(8, walls.Length);
            Assert.Equal(5, floors.Length);

            var viewMan = Assert.IsType<ViewManTopView>(Application.ActiveViewMan);
            Assert.Same(doc, Application.ActiveDocument);
            // The view's dictionary is copied first so each element can be looked up by key; every
            // wall and floor must be drawn as exactly one polygon, and an element missing from the
            // dictionary throws and fails the test.
            var drawn = viewMan.ObjectV2DDictionary.ToDictionary(p => p.Key, p => p.Value);
            foreach (BaseObject element in walls.Concat(floors))
                Assert.IsType<V2DPolygon>(Assert.Single(drawn[element]));
        });
    }
}

// Colouring rooms of a fire escape plan view: a click on a room tags it, the view fills it with the room colour.
using System.Drawing;
using System.Linq;

public class RoomTests
{
    [Fact]
    public void ClickedRoomIsColouredInTheChosenColourAndTheColouringIsTakenBack()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            var viewMan = (ViewMan2D)map.ViewMan;
            // The office is the floor whose box centre lies at y > 7 and x < 5.
            BaseFloor office = map.ActiveFoil.BaseObjectList.OfType<BaseFloor>().Single(f => f.Contour.GetBBox().GetCenter().y > 7 && f.Contour.GetBBox().GetCenter().x < 5);
            // fill is a function so each assertion reads the colour of the single polygon the view
            // currently draws for that floor.
            Func<Color> fill = () => viewMan.ObjectV2DDictionary.Single(p => p.Key == office).Value.OfType<V2DPolygon>().Single().FillProps.FillColor;

            UserInput.ClickTool("Räume &einfärben");
            UserInput.Click(map, new Vector3(4, 8, 0));
            // Colours are compared by ARGB because Color equality also compares names, so a named
            // colour never equals the same value built from ARGB.
            Assert.Equal(Color.LightGreen.ToArgb(), fill().ToArgb());

            // Setting the dialog's colour selector to orange and pressing OK must change the fill
            // of the room that is already coloured.
            UserInput.AnswerDialog<CyDialog>(() => UserInput.ClickTool("Teile einfärben"), "OK",
                dialog => UserInput.AllControls(dialog).OfType<ColorSelector>().Single().Color = Color.Orange);
            Assert.Equal(Color.Orange.ToArgb(), fill().ToArgb());

            UserInput.ClickTool("Einfärbung &zurücknehmen");
            UserInput.Click(map, new Vector3(4, 8, 0));
            // Only NotEqual is checked: after Einfärbung zurücknehmen the room must no longer show
            // orange, whatever it shows instead.
            Assert.NotEqual(Color.Orange.ToArgb(), fill().ToArgb());
        });
    }
}

// Location markers ("Einsatzort") placed with the ribbon tool and edited through the properties dialog.
using System.Linq;

public class LocationTests
{
    [Fact]
    public void LocationIsPlacedWithOneClickAndKeepsItsSizeThroughThePropertiesDialog()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            // PlaceLocation puts the marker around (4, 8); the centre of the outline's box is
            // checked to one decimal place.
            BaseObject location = Plan.PlaceLocation(map);
            BBox3 placed = ((Poly3)((IReshapeable)location).GeometricData).GetBBox();
            Assert.Equal(4, placed.GetCenter().x, 1);
            Assert.Equal(8, placed.GetCenter().y, 1);

            // The click at the centre selects the marker, and OK in its properties dialog rebuilds
            // it; width and centre must match to six places, so the dialog must neither resize nor
            // move it.
            UserInput.Click(map, new Vector3(4, 8, 0));
            UserInput.AnswerDialog<CyDialog>(() => UserInput.ClickMenu("&Bearbeiten", "&Eigenschaften…"), "OK");
            BBox3 applied = ((Poly3)((IReshapeable)location).GeometricData).GetBBox();
            Assert.Equal(placed.Width, applied.Width, 6);
            Assert.Equal(placed.GetCenter().x, applied.GetCenter().x, 6);
        });
    }
}

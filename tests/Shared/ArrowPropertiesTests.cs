// The properties dialog of an escape arrow: it shows the shaft width, and its OK rebuilds the arrow from it.
using System.Linq;

/// <summary>
/// Opens an escape plan view, places a straight arrow, selects it with a click at (7, 5) and runs
/// the Edit menu's properties dialog twice. The first pass only reads the numeric editor and
/// presses OK, so the outline must stay unchanged. The second types 1,5, and the shaft must become
/// 1.5 wide around the same centre line.
/// </summary>
public class ArrowPropertiesTests
{
    [Fact]
    public void ArrowPropertiesShowTheShaftWidthAndOkChangesItOnlyWhenTold()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            var arrow = (IReshapeable)Plan.PlaceStraightArrow(map);
            var placed = ((Poly3)arrow.GeometricData).Points.Select(p => (p.x, p.y)).ToArray();
            UserInput.Click(map, new Vector3(7, 5, 0));

            double shown = 0;
            UserInput.AnswerDialog<CyDialog>(() => UserInput.ClickMenu("&Bearbeiten", "&Eigenschaften…"), "OK",
                dialog => shown = UserInput.AllControls(dialog).OfType<NumericEditor>().Single().Value);
            Assert.Equal(placed[6].y - placed[0].y, shown, 6);
            Assert.Equal(placed, ((Poly3)arrow.GeometricData).Points.Select(p => (p.x, p.y)));

            UserInput.AnswerDialog<CyDialog>(() => UserInput.ClickMenu("&Bearbeiten", "&Eigenschaften…"), "OK",
                dialog => UserInput.AllControls(dialog).OfType<NumericEditor>().Single().Controls.OfType<TextBox>().Single().Text = "1,5");
            Vector3List outline = ((Poly3)arrow.GeometricData).Points;
            // Points 0 and 6 are the shaft's corners at its start and 1 and 5 its corners at its
            // end, so their midpoints trace the centre line from (2, 5) to (12, 5).
            Vector3 start = outline[0].MidPoint(outline[6]), end = outline[1].MidPoint(outline[5]);
            Assert.Equal(1.5, outline[6].y - outline[0].y, 6);
            Assert.Equal(new[] { 2.0, 5, 12, 5 }, new[] { start.x, start.y, end.x, end.y }.Select(v => Math.Round(v, 1)));
        });
    }
}

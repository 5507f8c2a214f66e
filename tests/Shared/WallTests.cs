// Wall representation of a fire escape plan view: chosen in the assistant, changed with the ribbon's dialog.
using System.Drawing;
using System.Linq;

public class WallTests
{
    [Fact]
    public void WallsTakeTheFillOfTheAssistantAndOfTheWallRepresentationDialog()
    {
        Host.Run(() =>
        {
            // Setting the assistant's wall fill preview to red must make every wall polygon red.
            IViewMap map = Plan.OpenEscapePlanView(wizard => WallFill(wizard).FillColor = Color.Red);
            var viewMan = (ViewMan2D)map.ViewMan;
            // Distinct over all wall polygons yields a single colour only if every wall got the
            // same fill; colours are compared as ARGB.
            Func<Color[]> wallFills = () => viewMan.ObjectV2DDictionary.Where(p => p.Key is BaseWall)
                .SelectMany(p => p.Value.OfType<V2DPolygon>()).Select(p => p.FillProps.FillColor).Distinct().ToArray();
            Assert.Equal(new[] { Color.Red.ToArgb() }, wallFills().Select(c => c.ToArgb()));

            // Pressing OK in the Wanddarstellung dialog with blue must replace the fill of all
            // walls in the open view.
            UserInput.AnswerDialog<CyDialog>(() => UserInput.ClickTool("Wanddarstellung"), "OK",
                dialog => WallFill(dialog).FillColor = Color.Blue);
            Assert.Equal(new[] { Color.Blue.ToArgb() }, wallFills().Select(c => c.ToArgb()));
        });
    }

    /// <summary>
    /// The wizard and the dialog must each hold exactly one fill preview; Single fails otherwise.
    /// </summary>
    static HatchFillProperties WallFill(Form form) =>
        UserInput.AllControls(form).OfType<FillPropertiesPreview>().Single().FillProperties;
}

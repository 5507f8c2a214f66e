// Saving a document with a fire escape plan view and opening it again.
using System.IO;
using System.Linq;

public class SavingTests
{
    [Fact]
    public void SavedPlanReopensWithItsArrowAndEscapePlanView()
    {
        Host.Run(() =>
        {
            IViewMap map = Plan.OpenEscapePlanView();
            Poly3 outline = (Poly3)((IReshapeable)Plan.PlaceStraightArrow(map)).GeometricData;

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cyd");
            DocumentLoader.Save(map.ActiveFoil.Document, file);
            // A copy, as the host closes a file that is open already before it opens it again.
            string copy = file + ".copy.cyd";
            File.Copy(file, copy);
            Document reopened = Host.MainForm.OpenFile(copy);
            File.Delete(file);
            File.Delete(copy);

            BaseObject arrow = reopened.Foils.SelectMany(f => f.BaseObjectList.Cast<BaseObject>()).Single(o => o.GetType().Name == "FEPArrow");
            Poly3 reloaded = (Poly3)((IReshapeable)arrow).GeometricData;
            Assert.Equal(outline.Points.Select(p => (p.x, p.y)), reloaded.Points.Select(p => (p.x, p.y)));
            IViewMap escapePlanView = Application.ActiveViewMap;
            Assert.Equal("FEPViewMap2D", escapePlanView.GetType().Name);
            Assert.Contains(arrow, ((ViewMan2D)escapePlanView.ViewMan).ObjectV2DDictionary.Select(p => p.Key));
        });
    }
}

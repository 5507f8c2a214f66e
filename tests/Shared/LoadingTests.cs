// Loading the plug-in through the host's loader: what it registers with the host, and which host it refuses.
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;

public class LoadingTests
{
    [Fact]
    public void LoadingRegistersRibbonObjectTypesAndDefaultProperties()
    {
        Host.Run(() =>
        {
            // The plug-in the host loaded must report the name Fluchtwegplan.
            Assert.Equal("Fluchtwegplan", Host.PlugIn.Name);

            ToolStrip ribbon = Host.MainForm.RibbonStrips.Single(s => s.Text == "Brandschutzplan");
            // Only items tagged with ToolsData count as tools, so other items of the
            // Brandschutzplan strip are left out; the five tools must appear in this order.
            string[] tools = ribbon.Items.Cast<ToolStripItem>().Where(i => i.Tag is ToolsData).Select(i => i.Text).ToArray();
            Assert.Equal(new[] { "Assistent", "Legenden", "Zeichenelemente", "Wanddarstellung", "Raumdarstellung" }, tools);
            var drawing = (ToolStripDropDownItem)ribbon.Items.Cast<ToolStripItem>().Single(i => i.Text == "Zeichenelemente");
            // Zeichenelemente is a drop-down with three entries.
            Assert.Equal(3, drawing.DropDownItems.Count);

            // Each of these plug-in types, looked up by name through Host.PlugInType, must have a
            // category registered for it.
            string[] types = { "FEPArrow", "FEPLocation", "BaseFEPFrame", "BaseFEPLegend", "BaseFEPText", "BaseFEPSymbol" };
            foreach (string name in types)
                Assert.NotNull(Application.Categories.FindCategoryByType(Host.PlugInType(name)));
            // The arrow's category hangs under the Brandschutzplan category.
            Assert.Equal("Brandschutzplan", Application.Categories.FindCategoryByType(Host.PlugInType("FEPArrow")).Parent.Name);

            // Default properties with index 0 must be registered for the arrow and the location
            // types.
            Assert.NotNull(Application.BaseProps.FindBaseProperties(Host.PlugInType("FEPArrow"), 0));
            Assert.NotNull(Application.BaseProps.FindBaseProperties(Host.PlugInType("FEPLocation"), 0));
        });
    }

    [Fact]
    public void AnotherHostApplicationIsRefused()
    {
        Host.Run(() =>
        {
            Type plugInType = Host.PlugIn.GetType();
            Guid own = Application.AppGuid;
            // A new random AppGuid makes the running host look like another application; the
            // finally block puts the real one back so later tests see the normal host.
            Application.AppGuid = Guid.NewGuid();
            try
            {
                // A fresh instance is made so that Initialize runs on it: it must throw
                // InvalidHostAppException, and the loader must return null for the same type
                // instead of a plug-in.
                var plugIn = (IPlugIn)Activator.CreateInstance(plugInType);
                Assert.Throws<InvalidHostAppException>(() => plugIn.Initialize(Host.MainForm));
                Assert.Null(PlugInLoader.LoadPlugIn(plugInType, Host.MainForm));
            }
            finally
            {
                Application.AppGuid = own;
            }
            // The plug-in built for the other host version is skipped.
            string other = Host.Variant == "Cad" ? "Brivelin" : "Cad";
            // Host.Variant picks the build folder of the other variant; loading that variant's
            // FRWPlan assembly must yield no plug-ins at all.
            Assert.Empty(PlugInLoader.Load(Path.Combine(Host.RepoRoot, "bin", other, "PlugIns", other + ".PlugIns.FRWPlan.dll"), Host.MainForm));
        });
    }

    [Fact]
    public void DrawingElementDefaultsAreKeptForTheNextRun()
    {
        Host.Run(() =>
        {
            Plan.OpenEscapePlanView();
            // A right click on Zeichenelemente opens the defaults dialog, found as the one visible
            // CyDialog.
            UserInput.ClickTool("Zeichenelemente", MouseButtons.Right);
            CyDialog defaults = System.Windows.Forms.Application.OpenForms.OfType<CyDialog>().Single(f => f.Visible);
            Control arrowFill = UserInput.AllControls(defaults).Single(c => c.Name == "prvArrowFillProperties");
            // Pressing the arrow fill preview opens a colour form; the swatch whose InternalColor
            // is red is pressed and the form is closed with OK.
            UserInput.AnswerDialog<Form>(() => UserInput.Press(arrowFill), "OK", colors => UserInput.Press(UserInput.AllControls(colors)
                .Single(c => c.GetType().Name == "SmallColorControl" && Color.Red.Equals(c.GetType().GetProperty("InternalColor").GetValue(c)))));
            defaults.Close();

            // The program ends, and the next run registers the plug-in's defaults again.
            Application.WriteDefaults();
            // A new FEPArrowProperties for FEPArrow with index 0 acts as the next run's defaults:
            // registering it must pick up the red fill that WriteDefaults stored, and it is
            // removed again so the host keeps its own registered object.
            var next = (BaseProperties)Activator.CreateInstance(Host.PlugInType("FEPArrowProperties"), Host.PlugInType("FEPArrow"), 0);
            Application.RegisterBasePropertiesObject(next);
            Application.BaseProps.Remove(next);
            Assert.Equal(Color.Red, ((HatchFillProperties)next.GetType().GetProperty("FillProps").GetValue(next)).FillColor);
        });
    }
}

// Loading the plug-in through the host's loader: what it registers with the host, and which host it refuses.
using System.Linq;
using System.Reflection;

public class LoadingTests
{
    [Fact]
    public void LoadingRegistersRibbonObjectTypesAndDefaultProperties()
    {
        Host.Run(() =>
        {
            Assert.Equal("Fluchtwegplan", Host.PlugIn.Name);

            ToolStrip ribbon = Host.MainForm.RibbonStrips.Single(s => s.Text == "Brandschutzplan");
            string[] tools = ribbon.Items.Cast<ToolStripItem>().Where(i => i.Tag is ToolsData).Select(i => i.Text).ToArray();
            Assert.Equal(new[] { "Assistent", "Legenden", "Zeichenelemente", "Wanddarstellung", "Raumdarstellung" }, tools);
            var drawing = (ToolStripDropDownItem)ribbon.Items.Cast<ToolStripItem>().Single(i => i.Text == "Zeichenelemente");
            Assert.Equal(3, drawing.DropDownItems.Count);

            string[] types = { "FEPArrow", "FEPLocation", "BaseFEPFrame", "BaseFEPLegend", "BaseFEPText", "BaseFEPSymbol" };
            foreach (string name in types)
                Assert.NotNull(Application.Categories.FindCategoryByType(Host.PlugInType(name)));
            Assert.Equal("Brandschutzplan", Application.Categories.FindCategoryByType(Host.PlugInType("FEPArrow")).Parent.Name);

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
            Application.AppGuid = Guid.NewGuid();
            try
            {
                var plugIn = (IPlugIn)Activator.CreateInstance(plugInType);
                Assert.Throws<InvalidHostAppException>(() => plugIn.Initialize(Host.MainForm));
                Assert.Null(PlugInLoader.LoadPlugIn(plugInType, Host.MainForm));
            }
            finally
            {
                Application.AppGuid = own;
            }
        });
    }
}

// Test helper: starts the stand-in host once per test run, the way its program does, and loads the plug-in
// through the host's own loader from the folder the plug-in build writes to.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
#if BRIVELIN
    public const string Variant = "Brivelin";
#else
    public const string Variant = "Cad";
#endif
    static MainForm mainForm;
    static IPlugIn plugIn;

    public static string RepoRoot
    {
        get
        {
            string dir = Path.GetDirectoryName(new Uri(typeof(Host).Assembly.CodeBase).LocalPath);
            while (!File.Exists(Path.Combine(dir, "FRWPlan.sln"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    public static string PlugInFolder => Path.Combine(RepoRoot, "bin", Variant, "PlugIns");

    public static MainForm MainForm { get { Start(); return mainForm; } }

    public static IPlugIn PlugIn { get { Start(); return plugIn; } }

    public static Assembly PlugInAssembly => PlugIn.GetType().Assembly;

    public static Type PlugInType(string name) => PlugInAssembly.GetTypes().Single(t => t.Name == name);

    static void Start()
    {
        if (mainForm != null) return;
        CultureInfo german = CultureInfo.GetCultureInfo("de-DE");
        Thread.CurrentThread.CurrentCulture = german;
        Thread.CurrentThread.CurrentUICulture = german;
        var form = new MainForm();
        form.Show();
        plugIn = form.LoadPlugIns(PlugInFolder).Single();
        mainForm = form;
    }
}

// Test helper: starts the stand-in host once per test run, the way its program does (German culture, main
// window in its own message loop), and loads the plug-in through the host's own loader from the folder the
// plug-in build writes to. Tests run their steps on the host's UI thread through Run.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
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

    public static Type PlugInType(string name) => PlugIn.GetType().Assembly.GetTypes().Single(t => t.Name == name);

    /// <summary>Runs a test's steps on the host's UI thread and rethrows what they throw.</summary>
    public static void Run(Action steps)
    {
        Start();
        Exception error = null;
        var done = new ManualResetEventSlim();
        pending.Add(() => { try { steps(); } catch (Exception e) { error = e; } finally { done.Set(); } });
        if (!done.Wait(TimeSpan.FromMinutes(2)))
            throw new TimeoutException("The host did not finish the steps; open windows: " +
                string.Join(", ", System.Windows.Forms.Application.OpenForms.Cast<Form>().Select(f => f.Text)));
        if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
    }

    static readonly System.Collections.Concurrent.BlockingCollection<Action> pending =
        new System.Collections.Concurrent.BlockingCollection<Action>();

    static void Start()
    {
        if (mainForm != null) return;
        // The host keeps its settings (drawing element defaults) in the application-data folder: one of this run's own.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "frwplan-tests-" + Guid.NewGuid().ToString("N")));
        var ready = new ManualResetEventSlim();
        var ui = new Thread(() =>
        {
            CultureInfo german = CultureInfo.GetCultureInfo("de-DE");
            Thread.CurrentThread.CurrentCulture = german;
            Thread.CurrentThread.CurrentUICulture = german;
            var form = new MainForm();
            form.Load += (s, e) =>
            {
                plugIn = form.LoadPlugIns(PlugInFolder).Single();
                mainForm = form;
                // Test steps are taken from the queue by the UI thread's own message loop.
                var poll = new System.Windows.Forms.Timer { Interval = 10 };
                poll.Tick += (t, a) => { if (pending.TryTake(out Action steps)) steps(); };
                poll.Start();
                ready.Set();
            };
            System.Windows.Forms.Application.Run(form);
        }) { IsBackground = true };
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        ready.Wait();
    }
}

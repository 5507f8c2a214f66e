// Part of the stand-in CAD host: stands in for the host program's start (German culture, main window, plug-ins, plan file).
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    public static class Program
    {
        /// <summary>Starts the host: the main window loads the plug-ins from `PlugIns` beside the program, then opens the files given.</summary>
        [STAThread]
        public static void Main(string[] args)
        {
            CultureInfo german = CultureInfo.GetCultureInfo("de-DE");
            CultureInfo.DefaultThreadCurrentCulture = german;
            CultureInfo.DefaultThreadCurrentUICulture = german;
            Thread.CurrentThread.CurrentCulture = german;
            Thread.CurrentThread.CurrentUICulture = german;

            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            MainForm mainForm = new MainForm(args ?? new string[0]);
            System.Windows.Forms.Application.Run(mainForm);
        }
    }
}

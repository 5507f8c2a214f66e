// Part of the stand-in CAD host: stands in for the host's page setup helper PageSetupSettings.
using System.Drawing.Printing;

#if BRIVELIN
namespace Brivelin.CyCore.Printing
#else
namespace Cad.CyCore.Printing
#endif
{
    public static class PageSetupSettings
    {
        /// <summary>The paper's name with its size in millimetres, for example "A4 (210 x 297 mm)".</summary>
        public static string GetFormattedPaperSizeName(PaperSize paperSize)
        {
            if (paperSize == null)
                return string.Empty;
            // PaperSize measures in hundredths of an inch.
            int width = (int)Math.Round(paperSize.Width * 0.254);
            int height = (int)Math.Round(paperSize.Height * 0.254);
            return string.Format("{0} ({1} x {2} mm)", paperSize.PaperName, width, height);
        }
    }
}

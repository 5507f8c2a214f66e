// Part of the stand-in CAD host: stands in for the host's print document (paper sizes A0..A4 without needing a real printer).
using PaperSize = System.Drawing.Printing.PaperSize;
using PaperSizeCollection = System.Drawing.Printing.PrinterSettings.PaperSizeCollection;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>
    /// The host's print document. Its <see cref="PrinterSettings"/> and <see cref="DefaultPageSettings"/>
    /// are the host's own: the paper sizes A0 to A4 (named "A0".."A4") and the chosen paper and
    /// orientation. They hide the base class's members, which ask an installed printer and fail where
    /// there is none (Mono without CUPS printers).
    /// </summary>
    public class PrintDocument : System.Drawing.Printing.PrintDocument
    {
        public PrintDocument()
        {
            // Portrait sizes in hundredths of an inch (ISO 216: A0 841 x 1189 mm ... A4 210 x 297 mm).
            PrinterSettings = new PrinterPaperSettings(new PaperSizeCollection(new[]
            {
                MakePaperSize("A0", 841, 1189),
                MakePaperSize("A1", 594, 841),
                MakePaperSize("A2", 420, 594),
                MakePaperSize("A3", 297, 420),
                MakePaperSize("A4", 210, 297),
            }));
            DefaultPageSettings = new PagePaperSettings(PrinterSettings.PaperSizes[4]);
        }

        /// <summary>The paper sizes this document can print on.</summary>
        public new PrinterPaperSettings PrinterSettings { get; }

        /// <summary>The paper and orientation of the document's pages.</summary>
        public new PagePaperSettings DefaultPageSettings { get; }

        private static PaperSize MakePaperSize(string name, int widthMm, int heightMm)
        {
            return new PaperSize(name, (int)Math.Round(widthMm / 0.254), (int)Math.Round(heightMm / 0.254));
        }

        /// <summary>The printer side: which paper sizes there are.</summary>
        public class PrinterPaperSettings
        {
            internal PrinterPaperSettings(PaperSizeCollection paperSizes)
            {
                PaperSizes = paperSizes;
            }

            public PaperSizeCollection PaperSizes { get; }
        }

        /// <summary>The page side: the chosen paper size and orientation.</summary>
        public class PagePaperSettings
        {
            internal PagePaperSettings(PaperSize paperSize)
            {
                PaperSize = paperSize;
            }

            public PaperSize PaperSize { get; set; }

            public bool Landscape { get; set; }
        }
    }
}

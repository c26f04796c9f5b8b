// Stand-in for the sharpPDF library (its called members only), handed on to PdfSharpCore. Its
// coordinates are sharpPDF's: points on an A4 page, origin at the bottom left; text at its baseline.
using System.Collections.Generic;
using System.IO;
using PdfSharpCore;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using sharpPDF.Enumerators;

namespace sharpPDF
{
    public class pdfDocument
    {
        readonly PdfDocument document = new PdfDocument();
        readonly List<pdfPage> pages = new List<pdfPage>();

        public pdfDocument(string title, string author, bool openBookmark = false)
        {
            document.Info.Title = title;
            document.Info.Author = author;
        }

        public pdfPage addPage()
        {
            PdfPage page = document.AddPage();
            page.Size = PageSize.A4;
            pdfPage p = new pdfPage(page);
            pages.Add(p);
            return p;
        }

        public void createPDF(string outputFile)
        {
            foreach (pdfPage p in pages) p.close();
            using (FileStream stream = File.Create(outputFile)) document.Save(stream);
        }
    }

    public class pdfPage
    {
        readonly PdfPage page;
        XGraphics graphics;

        internal pdfPage(PdfPage page)
        {
            this.page = page;
            graphics = XGraphics.FromPdfPage(page);
        }

        double Y(double y) { return page.Height.Point - y; }

        public void addText(string text, int x, int y, predefinedFont font, int size, pdfColor color)
        {
            bool times = font.ToString().StartsWith("csTimes");
            XFontStyle style = font.ToString().Contains("Bold") ? XFontStyle.Bold : XFontStyle.Regular;
            if (font.ToString().EndsWith("Oblique")) style |= XFontStyle.Italic;
            // In this stub text is drawn in DejaVu Sans or DejaVu Serif, embedded with Unicode
            // encoding, whereas sharpPDF writes the standard Helvetica and Times fonts for these
            // predefined font names.
            XFont f = new XFont(times ? "DejaVu Serif" : "DejaVu Sans", size, style, new XPdfFontOptions(PdfFontEncoding.Unicode));
            graphics.DrawString(text, f, new XSolidBrush(color.color), x, Y(y));
        }

        public void drawLine(int x1, int y1, int x2, int y2)
        {
            graphics.DrawLine(XPens.Black, x1, Y(y1), x2, Y(y2));
        }

        /// <summary>A JPEG whose bottom-left corner is at (x, y).</summary>
        public void addImage(byte[] jpeg, int x, int y, int height, int width)
        {
            XImage image = XImage.FromStream(() => new MemoryStream(jpeg));
            graphics.DrawImage(image, x, Y(y) - height, width, height);
        }

        internal void close()
        {
            if (graphics != null) graphics.Dispose();
            graphics = null;
        }
    }

    public class pdfColor
    {
        internal readonly XColor color;

        public pdfColor(predefinedColor c)
        {
            color = c == predefinedColor.csBlack ? XColors.Black : XColors.White;
        }
    }
}

namespace sharpPDF.Enumerators
{
    public enum predefinedFont { csHelvetica, csHelveticaOblique, csTimes, csTimesBoldOblique }

    public enum predefinedColor { csBlack, csWhite }
}

// The PDF service's documents, built with PdfSharpCore from the JSON that getmepdf posts.
using System;
using System.IO;
using System.Text.Json.Nodes;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace Services
{
    static class Pdf
    {
        static readonly XPdfFontOptions unicode = new XPdfFontOptions(PdfFontEncoding.Unicode);
        static readonly XFont title = new XFont("DejaVu Sans", 14, XFontStyle.Bold, unicode);
        static readonly XFont text = new XFont("DejaVu Sans", 9, XFontStyle.Regular, unicode);

        /// <summary>One row a student: number and name (or the name image), counts, net and score.</summary>
        public static byte[] ClassList(JsonArray rows)
        {
            PdfDocument doc = new PdfDocument();
            XGraphics g = null;
            double y = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                if (g == null || y > 800)
                {
                    if (g != null) g.Dispose();
                    g = XGraphics.FromPdfPage(doc.AddPage());
                    g.DrawString("SINIF LİSTESİ  " + rows[0]["testadi"] + " - " + rows[0]["testbaslik"], title, XBrushes.Black, 40, 50);
                    g.DrawString("No   Adı                                        Doğru  Yanlış  Boş   Net     Puan", text, XBrushes.Black, 40, 80);
                    y = 100;
                }
                JsonNode r = rows[i];
                string optik = (string)r["optik"];
                if (!string.IsNullOrEmpty(optik)) g.DrawImage(Image(optik), 40, y - 12, 200, 16);
                else g.DrawString(r["ono"] + "  " + r["adi"], text, XBrushes.Black, 40, y);
                g.DrawString(r["Dogru"] + "      " + r["Yanlis"] + "       " + r["Bos"] + "     " + Number(r["Net"]) + "   " + Number(r["Puan"]), text, XBrushes.Black, 260, y);
                y += 20;
            }
            if (g != null) g.Dispose();
            return Save(doc);
        }

        /// <summary>The test, the first section's counts, net, score and the straightened sheet.</summary>
        public static byte[] Student(JsonNode r)
        {
            PdfDocument doc = new PdfDocument();
            using (XGraphics g = XGraphics.FromPdfPage(doc.AddPage()))
            {
                g.DrawString("TEST SONUCU  " + r["testadi"] + " - " + r["testbaslik"] + " (" + r["testno"] + ")", title, XBrushes.Black, 40, 50);
                g.DrawString("Doğru: " + r["Dogru"] + "  Yanlış: " + r["Yanlis"] + "  Boş: " + r["Bos"] + "  Net: " + Number(r["Net"]) + "  Puan: " + Number(r["Puan"]), text, XBrushes.Black, 40, 80);
                string optik = (string)r["optik"];
                if (!string.IsNullOrEmpty(optik)) g.DrawImage(Image(optik), 40, 100, 480, 336);
            }
            return Save(doc);
        }

        static string Number(JsonNode n) { return ((double)n).ToString("F2"); }

        static XImage Image(string base64)
        {
            byte[] png = Convert.FromBase64String(base64);
            return XImage.FromStream(() => new MemoryStream(png));
        }

        static byte[] Save(PdfDocument doc)
        {
            using (MemoryStream m = new MemoryStream())
            {
                doc.Save(m, false);
                return m.ToArray();
            }
        }
    }
}

using System;
using System.IO;
using SkiaSharp;

/// <summary>
/// Draws 320x240 camera photos of answer sheets at the coordinates each reader samples. Positions
/// are given on the straightened sheet and mapped to where the reader's corner marks put them.
/// </summary>
static class Sheets
{
    /// <summary>
    /// An OptikOkuYatay sheet (320x224 straightened): four corner marks, the probe marks of the
    /// layout, 20 answers ('A'-'E', ' ' blank, '2' for A and B both) and the 4-digit number.
    /// </summary>
    public static string Yatay(string dir, int layout, string answers, string number)
    {
        return Draw(dir, 9, 16, 301 / 320f, 211 / 224f, (c, dot) =>
        {
            foreach (int x in new[] { 10, 298 })
                foreach (int y in new[] { 17, 215 }) c.DrawRect(x, y, 12, 12, Black);
            dot(4.5f, 110, 3); dot(316.5f, 110, 3); dot(200, 222, 3);
            if (layout == 2) dot(316.5f, 125, 3);
            for (int q = 0; q < 20 && !(layout == 2 && q == 19); q++)
            {
                float x = layout == 1 ? (q < 12 ? 58 : 143) : (q < 9 ? 58 : 143);
                float y = layout == 1 ? 50 + 15 * (q % 12) : (q < 9 ? 95 + 15 * q : 80 + 15 * (q - 9));
                foreach (char a in answers[q] == '2' ? "AB" : answers[q].ToString())
                    if (a != ' ') dot(x + 15 * (a - 'A'), y, 3);
            }
            // The number's marks are filled heavily: those of 7, 8 and 9 in the last column lie in
            // the bottom-right corner mark's zone and are as large as the mark.
            for (int d = 0; d < number.Length; d++) dot((layout == 1 ? 224 : 225) + 15 * d, 80 + 15 * (number[d] - '0'), 5);
        });
    }

    /// <summary>
    /// A YgsOpticalFlowSample sheet (320x240 straightened): six marks, every cell printed as a dark
    /// dot, and the marked cells left bright: the test number and 20 answers ('A'-'E' or ' ').
    /// </summary>
    public static string Ygs(string dir, string testNo, string answers)
    {
        return Draw(dir, 19, 11, 0.85f, 0.85f, (c, dot) =>
        {
            foreach (int x in new[] { 20, 292 })
                foreach (int y in new[] { 12, 216 }) c.DrawRect(x, y, 12, 12, Black);
            c.DrawRect(140, 14, 10, 10, Black);
            c.DrawRect(140, 222, 10, 10, Black);
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 10; j++)
                    if ("1234567890"[j] != testNo[i]) dot(50 + i * 17, (int)(194 - j * 17.938f), 2);
            for (int q = 0; q < 20; q++)
                for (int j = 0; j < 5; j++)
                    if ("ABCDE"[j] != answers[q]) dot((int)(132 + (q % 10) * 17.4), (int)((q < 10 ? 212.3 : 98) - j * 18f), 2);
        });
    }

    static readonly SKPaint Black = new SKPaint { Color = SKColors.Black, IsAntialias = false };

    static string Draw(string dir, float ox, float oy, float sx, float sy, Action<SKCanvas, Action<float, float, float>> draw)
    {
        using (SKBitmap bmp = new SKBitmap(320, 240))
        using (SKCanvas c = new SKCanvas(bmp))
        {
            c.Clear(SKColors.White);
            SKPaint ink = new SKPaint { Color = SKColors.Black, IsAntialias = true };
            draw(c, (u, v, radius) => c.DrawCircle(ox + (u + 0.5f) * sx, oy + (v + 0.5f) * sy, radius * sx, ink));
            string path = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".png");
            using (SKData png = bmp.Encode(SKEncodedImageFormat.Png, 100)) File.WriteAllBytes(path, png.ToArray());
            return path;
        }
    }
}

using System.Collections.Generic;
using OpenCVForUnity;

/// <summary>
/// One area of a sheet: its grid (X1..X2, Y1..Y2), the characters of its options, how it is laid out
/// and answered, and after a read the value read and the marked points of each row.
/// </summary>
public class Alan
{
    public enum ALANMODE { DÜZ, YATAY, TEKDEGER }
    public enum CEVAPMODE { TEKCEVAP, COKCEVAP }

    public int ID { get; set; }
    public int X1 { get; set; }
    public int X2 { get; set; }
    public int Y1 { get; set; }
    public int Y2 { get; set; }
    public string KARAKTER { get; set; }
    public int SIRA { get; set; }
    public ALANMODE ALAN_MODE { get; set; }
    public CEVAPMODE CEVAP_MODE { get; set; }
    public string OKUNAN_DEGER { get; set; }
    public List<List<Point>> points { get; set; }

    public Alan()
    {
        OKUNAN_DEGER = string.Empty;
        points = new List<List<Point>>();
    }
}

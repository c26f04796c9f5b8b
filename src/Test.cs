using System.Collections.Generic;

/// <summary>
/// A test with its sections (answer keys) and its sheet areas. The nested objects are ready after
/// construction, since the readers fill them without creating them.
/// </summary>
public class Test
{
    public int testid { get; set; }
    public string testKodu { get; set; }
    public string testAdi { get; set; }
    public string testTipi { get; set; }
    public string testBaslik { get; set; }
    public string testTipiBilgisi { get; set; }
    public string etiket { get; set; }
    public Bolumler testBolumler { get; set; }
    public FMT testFMT { get; set; }
    public List<DYBN> ygsPuanlar { get; set; }

    public Test()
    {
        testBolumler = new Bolumler();
        testFMT = new FMT();
        ygsPuanlar = new List<DYBN>();
    }
}

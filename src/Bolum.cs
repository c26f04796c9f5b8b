/// <summary>
/// One section of a test: its answer keys and, after a read, the student's answers and counts.
/// </summary>
public class Bolum
{
    public int bolumId { get; set; }
    public string bolumAdi { get; set; }
    public string bolumCevapAnahtari_A { get; set; }
    public string bolumCevapAnahtari_B { get; set; }
    public string bolumkitapcikTuru { get; set; }
    public string bolumCevapFormulu { get; set; }
    public int bolumTipi { get; set; }
    public int bolumSira { get; set; }
    public Sorular bolumSorulari { get; set; }
    public int bolumDogru { get; set; }
    public int bolumYanlis { get; set; }
    public int bolumBos { get; set; }
    public float bolumNet { get; set; }
    public string bolumOgrenciCevaplari { get; set; }

    public Bolum()
    {
        bolumSorulari = new Sorular();
        bolumOgrenciCevaplari = string.Empty;
    }
}

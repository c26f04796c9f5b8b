using UnityEngine;

/// <summary>
/// One student's read sheet: the test with the answers read, the name (typed, or the image of the
/// name area), the straightened sheet, and the totals.
/// </summary>
public class OgrenciClass
{
    public Test test;
    public Texture2D isim;
    public string isimtxt;
    public string ogrenci_no;
    public Texture2D optik;
    public int toplamDogru;
    public int toplamYanlis;
    public int toplamBos;
    public float toplamNet;
    public float toplamPuan;

    public OgrenciClass()
    {
        test = new Test();
    }

    /// <summary>
    /// Sums the sections' counts. One correct answer is taken off per mydata.yanlisDogru wrong ones
    /// (0 means no penalty), and the score is the net's share of the questions times
    /// mydata.maxPuan, never below 0.
    /// </summary>
    public void ToplamHesapla()
    {
        toplamDogru = 0;
        toplamYanlis = 0;
        toplamBos = 0;
        foreach (Bolum b in test.testBolumler.Bolumlerim)
        {
            toplamDogru += b.bolumDogru;
            toplamYanlis += b.bolumYanlis;
            toplamBos += b.bolumBos;
        }
        toplamNet = toplamDogru;
        if (mydata.yanlisDogru > 0)
        {
            toplamNet -= (float)toplamYanlis / mydata.yanlisDogru;
        }
        int soruSayisi = toplamDogru + toplamYanlis + toplamBos;
        toplamPuan = soruSayisi == 0 ? 0 : toplamNet * mydata.maxPuan / soruSayisi;
        if (toplamPuan < 0)
        {
            toplamPuan = 0;
        }
    }
}

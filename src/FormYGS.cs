using System.Collections.Generic;

/// <summary>
/// YGS scoring: for each section of mydata.test its correct, wrong and blank counts, and the net
/// with one correct answer taken off for every four wrong ones.
/// </summary>
public class FormYGS
{
    public List<DYBN> ygsHesapla()
    {
        List<DYBN> puanlar = new List<DYBN>();
        foreach (Bolum b in mydata.test.testBolumler.Bolumlerim)
        {
            puanlar.Add(new DYBN
            {
                dogru = b.bolumDogru,
                yanlis = b.bolumYanlis,
                bos = b.bolumBos,
                net = b.bolumDogru - b.bolumYanlis / 4f
            });
        }
        return puanlar;
    }
}

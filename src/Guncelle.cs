using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The test update: downloads the catalogue of tests and, when its date differs from the stored
/// one, replaces the tests and stores the date. The result shows on the update panel.
/// </summary>
public class Guncelle : MonoBehaviour
{
    public Text durum;
    DatabaseManager db = new DatabaseManager();

    public void clickGuncelle()
    {
        StartCoroutine(guncelle());
    }

    IEnumerator guncelle()
    {
        durum.text = "Testler kontrol ediliyor...";
        WWW www = new WWW("http://www.optikus.example/guncelle/testler.php");
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error);
            durum.text = "Güncelleme sunucusuna bağlanılamadı!";
            yield break;
        }
        JsonData data = JsonMapper.ToObject(www.text);
        string tarih = data["tarih"].ToString();
        if (db.Guncelmi(tarih))
        {
            durum.text = "Testleriniz güncel.";
            yield break;
        }
        List<Soru1> testler = new List<Soru1>();
        for (int i = 0; i < data["testler"].Count; i++)
        {
            JsonData t = data["testler"][i];
            testler.Add(new Soru1
            {
                s = t["s"].ToString(),
                testNo = t["testno"].ToString(),
                baslik = t["baslik"].ToString(),
                adi = t["adi"].ToString(),
                ders = t["ders"].ToString()
            });
        }
        db.TestleriSil();
        db.TestEkle4(testler, string.Empty);
        db.GuncellemeYenile(tarih);
        mydata.guncellendi = true;
        durum.text = "Testler güncellendi.";
    }
}

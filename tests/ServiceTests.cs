using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using Services;
using UnityEngine;
using Xunit;

public class ServiceTests : AppTest, IDisposable
{
    readonly Server server = new Server();

    public ServiceTests()
    {
        server.Start();
        Engine.ServerUrl = server.Url;
    }

    public void Dispose() { server.Stop(); }

    static string Get(string url) { return new HttpClient().GetStringAsync(url).Result; }

    static string PdfText(string url)
    {
        string file = Path.GetTempFileName();
        File.WriteAllBytes(file, new HttpClient().GetByteArrayAsync(url).Result);
        Process p = Process.Start(new ProcessStartInfo("pdftotext", "-layout " + file + " -") { RedirectStandardOutput = true });
        return p.StandardOutput.ReadToEnd();
    }

    [Fact]
    public void UpdateReplacesTheTestsOnceWhenTheCatalogueIsNewer()
    {
        string s = Open("anasayfa");
        Assert.Contains("durum: \"Testler güncellendi.\"", s);
        DatabaseManager db = new DatabaseManager();
        Assert.Equal("Geometri Testi 3", db.TestGetir2("1005").testAdi);
        Assert.True(db.Guncelmi("2026-12-01"));
        db.GetTestler("Matematik 2. Kitap");
        Assert.Equal(3, mydata.testler.Count);

        mydata.ilkGuncelle = true;
        Assert.Contains("durum: \"Testleriniz güncel.\"", Open("anasayfa"));
    }

    [Fact]
    public void ClassListAndStudentAreSentToThePdfService()
    {
        InstallDatabase();
        OgrenciClass o = new OgrenciClass { ogrenci_no = "1234", isimtxt = "Ali Yılmaz", test = new DatabaseManager().TestGetir2("1001"), optik = new Texture2D(320, 224) };
        o.test.testBolumler.Bolumlerim[0].bolumDogru = 15;
        o.test.testBolumler.Bolumlerim[0].bolumYanlis = 5;
        mydata.kttOgrenciler.Add(o);
        Open("kttSinavlar");
        string s = Run("tap getmepdf.openPDf");
        Assert.Contains("pdfDurum: \"PDF hazır.\\n Lütfen butona tıklayınız.\"", s);
        Assert.Contains("buton: alpha 1 blocks", s);
        Run("tap getmepdf.buttonclick");
        string link = Engine.OpenedUrls.Single();
        Assert.StartsWith(server.Url + "pdf/", link);
        Assert.Matches(@"1234\s+Ali Yılmaz\s+15\s+5\s+0\s+15[.,]00\s+75[.,]00", PdfText(link));

        mydata.ogrenci = o;
        Open("kttPuanlama");
        Run("tap getmepdf.openPDfOgr");
        Run("tap getmepdf.buttonclick");
        Assert.Matches(@"Doğru: 15\s+Yanlış: 5\s+Boş: 0", PdfText(Engine.OpenedUrls.Last()));

        Engine.ServerUrl = null;
        Open("kttSinavlar");
        Assert.Contains("pdfDurum: \"İnternet bağlantınızı kontrol ediniz!\"", Run("tap getmepdf.openPDf"));
    }

    [Fact]
    public void RankingAnswersRankAndTotalOfTheExam()
    {
        InstallDatabase();
        Get(server.Url + "matematus/ranker.php?uid=baska&score=90&sid=1001&sno=1001");
        mydata.test = new DatabaseManager().TestGetir2("1001");
        mydata.test.testBolumler.Bolumlerim[0].bolumDogru = 17;
        mydata.test.testBolumler.Bolumlerim[0].bolumYanlis = 3;
        mydata.ogrenci.test = mydata.test;
        Open("kttPuanlama");
        string s = Run("tap kttPuanlama2ScrollView.clickSiralamaGetir");
        Assert.Contains("siralamaniz: \"Siralamanız : 2 - Toplam aday sayısı:2\"", s);
        Assert.Contains("cvSiralama: alpha 0", s);
        Assert.Equal("1/3", Get(server.Url + "matematus/ranker.php?uid=ucuncu&score=95&sid=1001&sno=1001"));

        Engine.ServerUrl = null;
        s = Run("tap kttPuanlama2ScrollView.clickSiralamaGetir");
        Assert.Contains("siralamaPanel: \"İnternet bağlantınız olmadığı için bu işlemi gerçekleştiremiyoruz!\"", s);
        Assert.Contains("cvSiralama: alpha 1 blocks", s);
    }

    [Fact]
    public void VideoSolutionsOfACodeAreListedAndOpened()
    {
        mydata.qr = "1001";
        Open("menu");
        string s = Run("tap MainMenuControl.clickkitap");
        Assert.Contains("    0\n      soru_no: \"1. SORU\"", s);
        Assert.Contains("title: \"Matematik 1. Kitap\\nSayılar Testi 1\\n\"", s);
        Assert.Contains("    2\n      soru_no: \"3. SORU\"", s);
        Assert.Contains("cvLoading: alpha 0", s);
        Assert.StartsWith("== video ==", Run("tap view_item.click 2"));
        Assert.Equal(2, mydata.secilen_soru);
        Assert.Equal("https://video.example/1001/3.mp4", mydata.vt.data[2].html5);

        mydata.vt.data.Clear();
        mydata.qr = "0000";
        s = Open("ScrollView");
        Assert.Contains("cvInfo_text: \"Bu koda ait video çözüm bulunamadı.\"", s);
        Assert.DoesNotContain("SORU", s);

        Engine.ServerUrl = null;
        Assert.Contains("cvInfo_text: \"İnternet bağlantınız olmayabilir!\"", Open("ScrollView"));
    }
}

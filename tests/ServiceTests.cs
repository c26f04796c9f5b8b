/*
 * Runs the scenes that use network services against a local test server. Each test starts its own
 * server, hands its address to the engine through Engine.ServerUrl, and Dispose stops it. The
 * tests cover the test catalogue update, PDF reports, exam ranking and video-solution lists. Three
 * of them end by removing the address or stopping the server to check the offline messages. PDFs
 * are fetched from the link the app opened and converted to text with pdftotext, so their rows can
 * be matched as text.
 */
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

    /// <summary>
    /// Blocks until the response arrives and returns the body as text; the ranking test uses it to
    /// record scores directly on the server.
    /// </summary>
    static string Get(string url) { return new HttpClient().GetStringAsync(url).Result; }

    static string PdfText(string url)
    {
        string file = Path.GetTempFileName();
        File.WriteAllBytes(file, new HttpClient().GetByteArrayAsync(url).Result);
        // -layout keeps the table columns aligned, and - sends the text to standard output, which
        // is read to the end.
        Process p = Process.Start(new ProcessStartInfo("pdftotext", "-layout " + file + " -") { RedirectStandardOutput = true });
        return p.StandardOutput.ReadToEnd();
    }

    /// <summary>Reads a sheet of test 1002 with 18 correct, 1 wrong and 1 blank in the reading scene.</summary>
    void ReadSheet1002(bool student)
    {
        InstallDatabase();
        mydata.Ogrenci = student;
        mydata.test = new DatabaseManager().TestGetir2("1002");
        Read("OptikokumaYatay", Sheets.Yatay(data, 1, "BADCEBADCEBADCEBADA ", "1234"));
    }

    [Fact]
    public void UpdateReplacesTheTestsOnceWhenTheCatalogueIsNewer()
    {
        // Opening the home scene runs the update against the server, after which the database
        // holds the server's tests, such as 1005.
        string s = Open("anasayfa");
        Assert.Contains("durum: \"Testler güncellendi.\"", s);
        DatabaseManager db = new DatabaseManager();
        Assert.Equal("Geometri Testi 3", db.TestGetir2("1005").testAdi);
        Assert.True(db.Guncelmi("2026-12-01"));
        db.GetTestler("Matematik 2. Kitap");
        // GetTestler fills mydata.testler with the named book's tests, three here.
        Assert.Equal(3, mydata.testler.Count);

        // With ilkGuncelle set, reopening the home scene reports the tests as current instead of
        // updating them again.
        mydata.ilkGuncelle = true;
        Assert.Contains("durum: \"Testleriniz güncel.\"", Open("anasayfa"));
    }

    [Fact]
    public void ClassListAndStudentAreSentToThePdfService()
    {
        ReadSheet1002(false);
        Open("kttSinavlar");
        string s = Run("tap getmepdf.openPDf");
        Assert.Contains("pdfDurum: \"PDF hazır.\\n Lütfen butona tıklayınız.\"", s);
        // The download button becomes visible (alpha 1) only once the PDF is reported ready.
        Assert.Contains("buton: alpha 1 blocks", s);
        Run("tap getmepdf.buttonclick");
        string link = Engine.OpenedUrls.Single();
        Assert.StartsWith(server.Url + "pdf/", link);
        // The class-list row holds the number, the name, 18 correct, 1 wrong, 1 blank, a net of 18
        // and 18/20*100 = 90 points. Either decimal separator is accepted.
        Assert.Matches(@"1234\s+Ali Yılmaz\s+18\s+1\s+1\s+18[.,]00\s+90[.,]00", PdfText(link));

        Open("kttPuanlama");
        // The student report is requested from the scoring scene and opened through the same
        // button.
        Run("tap getmepdf.openPDfOgr");
        Run("tap getmepdf.buttonclick");
        string student = PdfText(Engine.OpenedUrls.Last());
        Assert.Contains("(1002)", student);
        Assert.Matches(@"Doğru: 18\s+Yanlış: 1\s+Boş: 1", student);

        // Without a server address the request fails and the download button stays hidden (alpha
        // 0).
        Engine.ServerUrl = null;
        Open("kttSinavlar");
        s = Run("tap getmepdf.openPDf");
        Assert.Contains("pdfDurum: \"İnternet bağlantınızı kontrol ediniz!\"", s);
        Assert.Contains("buton: alpha 0", s);
    }

    [Fact]
    public void StudentRankingSendsTheReadScoreUnderItsExam()
    {
        // Two other candidates for exam 1002 are recorded first, with scores of 91 and 89.
        Get(server.Url + "matematus/ranker.php?uid=baska&score=91&sid=1002&sno=1002");
        Get(server.Url + "matematus/ranker.php?uid=diger&score=89&sid=1002&sno=1002");
        ReadSheet1002(true);
        Assert.StartsWith("== kttPuanlama ==", Run("tap OptikOkuYatay.OnResultButton"));
        string s = Run("tap kttPuanlama2ScrollView.clickSiralamaGetir");
        // The read sheet's 90 points rank second of three, between 91 and 89.
        Assert.Contains("siralamaniz: \"Siralamanız : 2 - Toplam aday sayısı:3\"", s);
        Assert.Contains("cvSiralama: alpha 0", s);
        // A new score of 95 is answered as rank/total, 1/4, which shows the read score was stored.
        Assert.Equal("1/4", Get(server.Url + "matematus/ranker.php?uid=ucuncu&score=95&sid=1002&sno=1002"));

        Engine.ServerUrl = null;
        // Without an address the ranking panel shows the offline message and cvSiralama becomes
        // visible.
        s = Run("tap kttPuanlama2ScrollView.clickSiralamaGetir");
        Assert.Contains("siralamaPanel: \"İnternet bağlantınız olmadığı için bu işlemi gerçekleştiremiyoruz!\"", s);
        Assert.Contains("cvSiralama: alpha 1 blocks", s);
    }

    [Fact]
    public void VideoSolutionsOfACodeAreListedAndOpened()
    {
        // The scanned code chooses which test's video solutions are fetched.
        mydata.qr = "1001";
        Open("menu");
        string s = Run("tap MainMenuControl.clickkitap");
        Assert.Contains("    0\n      soru_no: \"1. SORU\"", s);
        Assert.Contains("title: \"Matematik 1. Kitap\\nSayılar Testi 1\\n\"", s);
        Assert.Contains("    2\n      soru_no: \"3. SORU\"", s);
        Assert.Contains("cvLoading: alpha 0", s);
        Assert.StartsWith("== video ==", Run("tap view_item.click 2"));
        // Tapping row 2 stores that index as the chosen question and opens the video scene.
        Assert.Equal(2, mydata.secilen_soru);
        Assert.Equal("https://video.example/1001/3.mp4", mydata.vt.data[2].html5);

        mydata.vt.data.Clear();
        // A code with no solutions on the server gets the not-found text and no question rows.
        mydata.qr = "0000";
        s = Open("ScrollView");
        Assert.Contains("cvInfo_text: \"Bu koda ait video çözüm bulunamadı.\"", s);
        Assert.DoesNotContain("SORU", s);

        // A stopped server and a missing address both produce the same offline text.
        server.Stop();
        Assert.Contains("cvInfo_text: \"İnternet bağlantınız olmayabilir!\"", Open("ScrollView"));
        Engine.ServerUrl = null;
        Assert.Contains("cvInfo_text: \"İnternet bağlantınız olmayabilir!\"", Open("ScrollView"));
    }
}

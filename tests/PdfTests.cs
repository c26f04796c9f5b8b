using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PdfTests : AppTest
{
    public PdfTests() { InstallDatabase(); }

    static string Text(string pdf)
    {
        // The -layout option keeps each table row on one line so the regexes can match its values
        // across spaces. The - argument sends the text to standard output, which is read to the
        // end before waiting for exit.
        Process p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { RedirectStandardOutput = true });
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return text;
    }

    string[] Pdfs() { return Directory.GetFiles(data, "*.pdf"); }

    /// <summary>A student as a reader leaves one: the test with its first section scored.</summary>
    static OgrenciClass Student(string no, string name, int dogru, Texture2D nameImage = null)
    {
        // The student is built on test 1001, whose first section has 20 questions, so the counts
        // leave no blanks: 17 correct gives 17 correct, 3 wrong and 0 blank.
        OgrenciClass o = new OgrenciClass { ogrenci_no = no, isimtxt = name, isim = nameImage, test = new DatabaseManager().TestGetir2("1001") };
        Bolum b = o.test.testBolumler.Bolumlerim[0];
        b.bolumDogru = dogru;
        b.bolumYanlis = 20 - dogru;
        // The optik texture gives the export a sheet image to embed.
        o.optik = new Texture2D(320, 224);
        return o;
    }

    [Fact]
    public void StudentResultIsSavedWithItsSectionsAndSheet()
    {
        mydata.ogrenci = Student("1234", "Ali Yılmaz", 17);
        mydata.test = mydata.ogrenci.test;
        Open("kttPuanlama");
        string s = Run("tap kttPDFOgrenci.save");
        Assert.Contains("rc: alpha 0", s);
        string pdf = Pdfs().Single();
        // The saved file is opened right after it is written, as the last URL the engine was asked
        // to open.
        Assert.Equal(pdf, Engine.OpenedUrls.Last());
        string text = Text(pdf);
        Assert.Contains("TEST SONUCUM", text);
        Assert.Contains(System.DateTime.Now.ToString("dd/MM/yyyy"), text);
        // The labels in the extracted text are spelled without Turkish letters.
        Assert.Matches(@"Matematik\s+Dogru\s+: 17\s+Yanlis : 3\s+Bos : 0", text);
        Assert.Contains("/Subtype /Image", File.ReadAllText(pdf));
    }

    [Fact]
    public void TestWithTwoSectionsWritesNothingAndKapatHidesTheOverlay()
    {
        mydata.ogrenci = Student("1234", "Ali Yılmaz", 17);
        // With a second section, the save refuses: no file is written and the overlay stays up
        // until onButtonClickKapat hides it.
        mydata.ogrenci.test.testBolumler.Bolumlerim.Add(new Bolum { bolumAdi = "İkinci" });
        Open("kttPuanlama");
        Assert.Contains("rc: alpha 1 blocks", Run("tap kttPDFOgrenci.save"));
        Assert.Empty(Pdfs());
        Assert.Contains("rc: alpha 0", Run("tap kttPDFOgrenci.onButtonClickKapat"));
    }

    [Fact]
    public void ClassListIsSavedTwentyStudentsAPage()
    {
        // With i % 21 correct, the counts run from 0 to 20 and repeat. Only student 7 carries a
        // 150x20 name image.
        for (int i = 0; i < 45; i++) mydata.kttOgrenciler.Add(Student((1000 + i).ToString(), "Öğrenci " + i, i % 21, i == 7 ? new Texture2D(150, 20) : null));
        Open("kttSinavlar");
        Run("tap kttPDFOgrenciListesi.save");
        string pdf = Pdfs().Single();
        string[] pages = Text(pdf).Split('\f').Where(p => p.Trim().Length > 0).ToArray();
        // Twenty students per page means 45 students fill 20, 20 and 5 rows, giving three pages
        // that end with their page numbers 1, 2 and 3.
        Assert.Equal(3, pages.Length);
        Assert.Equal(new[] { "1", "2", "3" }, pages.Select(p => p.Trim().Split('\n').Last().Trim()));
        Assert.Contains("ÖGRENCI LISTESI", pages[0]);
        // Only i = 20 and i = 41 score 20 correct, so the row ranked 1 is one of them, with 20
        // correct, 0 wrong, 0 blank, 20.00 and 100.00. The regex accepts either student and either
        // decimal mark.
        Assert.Matches(@"1\s+10(20|41) - Öğrenci (20|41)\s+20\s+0\s+0\s+20[.,]00\s+100[.,]00", pages[0]);
        Assert.Equal(5, pages[2].Split('\n').Count(l => l.Contains(" - Öğrenci ")));
        Assert.Contains("/Subtype /Image", File.ReadAllText(pdf));
    }

    [Fact]
    public void EmptyClassListWritesNothing()
    {
        Open("kttSinavlar");
        Assert.Contains("rc: alpha 1 blocks", Run("tap kttPDFOgrenciListesi.save"));
        Assert.Empty(Pdfs());
    }
}

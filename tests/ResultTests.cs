/*
 * Checks how read answer sheets are totalled, sorted and shown in the class list. Sheets are drawn
 * as images and fed one after another to the horizontal reading scene. The resulting students in
 * mydata.kttOgrenciler are then inspected through the list, scoring and result scenes. Every test
 * starts from a freshly installed database with test 1001 loaded, and scenes are matched as text
 * of the form name: value. The penalty and maximum-score settings live in mydata and are applied
 * to every student. Row buttons act on the students in the order the list last sorted them.
 */
using System.Linq;
using Xunit;

public class ResultTests : AppTest
{
    /// <summary>
    /// These answers equal test 1001's key, so a sheet marked with them scores 20 of 20, which is
    /// 100 points by default.
    /// </summary>
    const string Key1001 = "ABCDEABCDEABCDEABCDE";

    public ResultTests()
    {
        InstallDatabase();
        // Ogrenci is false here, the mode in which read sheets collect in mydata.kttOgrenciler for
        // the class list.
        mydata.Ogrenci = false;
        mydata.test = new DatabaseManager().TestGetir2("1001");
    }

    /// <summary>Reads the sheets one after the other in the teacher's reading scene.</summary>
    void ReadSheets(params string[] sheets)
    {
        Open("OptikokumaYatay");
        for (int i = 0; i < sheets.Length; i++)
        {
            Run("camera " + sheets[i]);
            // The new button is tapped only after the second and later frames, never after the
            // first.
            if (i > 0) Run("tap OptikOkuYatay.OnNewButton");
        }
    }

    [Fact]
    public void TotalsTakeThePenaltyAndTheMaximumScore()
    {
        OgrenciClass o = new OgrenciClass();
        // Across the two sections the totals are 12 correct, 6 wrong and 2 blank, 20 questions in
        // all.
        o.test.testBolumler.Bolumlerim.Add(new Bolum { bolumDogru = 12, bolumYanlis = 4, bolumBos = 2 });
        o.test.testBolumler.Bolumlerim.Add(new Bolum { bolumDogru = 0, bolumYanlis = 2, bolumBos = 0 });
        o.ToplamHesapla();
        Assert.Equal(new[] { 12, 6, 2 }, new[] { o.toplamDogru, o.toplamYanlis, o.toplamBos });
        // With the default settings wrong answers cost nothing, so net equals correct and the
        // points are 12/20*100 = 60.
        Assert.Equal(12f, o.toplamNet);
        Assert.Equal(60f, o.toplamPuan);
        mydata.yanlisDogru = 3;
        mydata.maxPuan = 50;
        o.ToplamHesapla();
        // Three wrong answers cancel one correct one, so net is 12 - 6/3 = 10, scaled to the
        // 50-point maximum as 10/20*50 = 25.
        Assert.Equal(10f, o.toplamNet);
        Assert.Equal(25f, o.toplamPuan);
        o.test.testBolumler.Bolumlerim[0].bolumDogru = 1;
        o.ToplamHesapla();
        // Net drops to 1 - 6/3 = -1, and the points come out as 0 rather than negative.
        Assert.Equal(0f, o.toplamPuan);
    }

    [Fact]
    public void ClassListSortsByScoreAndAppliesTheSettings()
    {
        // 1234 gets 12 correct and 8 wrong, because only questions 11 and 16 of the A run match
        // the key; 2345 gets all 20.
        ReadSheets(Sheets.Yatay(data, 1, "ABCDEABCDEAAAAAAAAAA", "1234"), Sheets.Yatay(data, 1, Key1001, "2345"));
        // Before the list scene opens, index 0 still holds the first sheet read.
        Assert.Equal(60f, mydata.kttOgrenciler[0].toplamPuan);
        string s = Open("kttSinavlar");
        Assert.Contains("txtkatilim: \"Katılım: 2\"", s);
        Assert.Contains("txtdenemeAdi: \"Sayılar Testi 1\"", s);
        // Rows are in descending score order, so 2345 (100) is shown above 1234 (60).
        Assert.True(s.IndexOf("isimtxt: \"2345 - Ayşe Demir\"") < s.IndexOf("isimtxt: \"1234 - Ali Yılmaz\""));
        // The net's decimal separator depends on the culture, so a dot is turned into a comma
        // before matching.
        Assert.Contains("txtYGS1: \"Dogru: 12 Yanlış: 8 Boş: 0 Net: 12,00\"", s.Replace("12.00", "12,00"));
        Assert.Contains("txtpuan: \"60", s);

        Run("type kttSinavDynamicScrollView.yanlisdogru 4");
        Run("type kttSinavDynamicScrollView.maxPuan 50");
        s = Run("tap kttSinavDynamicScrollView.uygula");
        Assert.Contains("yanlisdogru: [4]", s);
        // After applying, mydata.kttOgrenciler follows the list order. Index 1 is 1234 with 12 -
        // 8/4 = 10 net and 10/20*50 = 25 points; index 0 is 2345 with 20/20*50 = 50.
        Assert.Equal(10f, mydata.kttOgrenciler[1].toplamNet);
        Assert.Equal(25f, mydata.kttOgrenciler[1].toplamPuan);
        Assert.Equal(50f, mydata.kttOgrenciler[0].toplamPuan);

        // Emptied fields fall back to no penalty (0) and a maximum of 100.
        Run("type kttSinavDynamicScrollView.yanlisdogru");
        Run("type kttSinavDynamicScrollView.maxPuan");
        Run("tap kttSinavDynamicScrollView.uygula");
        Assert.Equal(new[] { 0, 100 }, new[] { mydata.yanlisDogru, mydata.maxPuan });
    }

    [Fact]
    public void RemovedRowRebuildsTheListSoEachRowOpensItsOwnStudent()
    {
        // The scores are 100, 60 and 20, since 3456 matches only where the key is A, so the sorted
        // rows are 1234, 2345 and 3456.
        ReadSheets(Sheets.Yatay(data, 1, Key1001, "1234"), Sheets.Yatay(data, 1, "ABCDEABCDEAAAAAAAAAA", "2345"), Sheets.Yatay(data, 1, "AAAAAAAAAAAAAAAAAAAA", "3456"));
        Open("kttSinavlar");
        // Removing row 0 drops 1234 and renumbers the rest, so row 1 is now 3456 and its buttons
        // must open that student.
        string s = Run("tap kttSinavScrollItem.OnRemoveItem 0");
        Assert.Contains("txtkatilim: \"Katılım: 2\"", s);
        Assert.Contains("    1\n      txtdenemeAdi: \"Sayılar Testi 1\"\n      imgisim: alpha 0\n      isimtxt: \"3456 - Mehmet Kaya\"", s);
        Assert.StartsWith("== kttPuanlama ==", Run("tap kttSinavScrollItem.puanlama 1"));
        Assert.Equal("3456", mydata.ogrenci.ogrenci_no);

        Open("kttSinavlar");
        Run("tap kttSinavScrollItem.OnRemoveItem 0");
        // The second removal drops 2345, leaving only 3456.
        Assert.Equal("3456", mydata.kttOgrenciler.Single().ogrenci_no);
        s = Run("tap kttSinavDynamicScrollView.clickBtnTemizle");
        Assert.Empty(mydata.kttOgrenciler);
        // Once the list is cleared, the participation text is a bare 0 and no score rows remain.
        Assert.Contains("txtkatilim: \"0\"", s);
        Assert.DoesNotContain("txtpuan", s);
    }

    [Fact]
    public void ClassListRowsAndButtonsOpenTheirScenes()
    {
        ReadSheets(Sheets.Yatay(data, 1, Key1001, "1234"));
        Open("kttSinavlar");
        Assert.StartsWith("== kttPuanlama ==", Run("tap kttSinavScrollItem.puanlama 0"));
        // The scoring button sets mydata.ogrenci to the same object that is in the list, not an
        // equal one.
        Assert.Same(mydata.kttOgrenciler[0], mydata.ogrenci);
        Open("kttSinavlar");
        Assert.StartsWith("== YgsPuanlama ==", Run("tap kttSinavScrollItem.OnCliceItem 0"));
        Open("kttSinavlar");
        Assert.StartsWith("== anasayfa ==", Run("tap kttSinavDynamicScrollView.gohome"));
        Open("kttSinavlar");
        Assert.StartsWith("== YgsOptikokuma ==", Run("tap kttSinavDynamicScrollView.goback"));
        Open("kttSinavlar");
        Assert.StartsWith("== ogretmen ==", Run("tap kttSinavDynamicScrollView.AddNewElement"));
    }

    [Fact]
    public void TwoStudentsKeepTheirOwnAnswersInBothScreens()
    {
        // 1234 leaves questions 6 to 8 blank and answers the rest as the key, giving 17 correct
        // and 3 blank. 2345 marks B everywhere, which matches only questions 2, 7, 12 and 17.
        ReadSheets(Sheets.Yatay(data, 1, "ABCDE   DEABCDEABCDE", "1234"), Sheets.Yatay(data, 1, "BBBBBBBBBBBBBBBBBBBB", "2345"));
        Open("kttSinavlar");
        string s = Run("tap kttSinavScrollItem.puanlama 0");
        Assert.Contains("dogru: \"17\"", s);
        Assert.Contains("bos: \"3\"", s);
        Assert.Contains("ders: \"Matematik\"", s);
        // The scoring scene shows a blank answer as empty text after the question number.
        Assert.Contains("    5\n      ogrCevap: \"6-)  \"\n      dogruCevap: \"Doğru Cevap: A\"\n      imgDurum: image bos", s);
        Assert.Contains("    0\n      ogrCevap: \"1-) A\"\n      dogruCevap: \"Doğru Cevap: A\"\n      imgDurum: image dogru", s);

        Open("kttSinavlar");
        s = Run("tap kttSinavScrollItem.puanlama 1");
        Assert.Contains("dogru: \"4\"", s);
        Assert.Contains("yanlis: \"16\"", s);
        Assert.Contains("    0\n      ogrCevap: \"1-) B\"\n      dogruCevap: \"Doğru Cevap: A\"\n      imgDurum: image yanlis", s);
        Run("tap kttPuanlama2ScrollItem.setList 0");
        // setList stores the tapped section's index in mydata.kttbolumId.
        Assert.Equal(0, mydata.kttbolumId);

        // YgsTestSonucu shows mydata.ogrenci, which is still 2345 from the last scoring tap.
        // Correct, wrong and blank rows each get their own colour.
        s = Open("YgsTestSonucu");
        Assert.Contains("    1\n      cevap: \"2-) B\"\n      dogruCevap: \"Doğru Cevap: B\"\n      result: image - #23C74DFF", s);
        Assert.Contains("    0\n      cevap: \"1-) B\"\n      dogruCevap: \"Doğru Cevap: A\"\n      result: image - #C72323FF", s);
        mydata.ogrenci = mydata.kttOgrenciler.First(o => o.ogrenci_no == "1234");
        // This scene shows a blank answer as a dash, unlike the empty text in the scoring scene.
        Assert.Contains("    5\n      cevap: \"6-) -\"\n      dogruCevap: \"Doğru Cevap: A\"\n      result: image - #C7C223FF", Open("YgsTestSonucu"));

        // The list has one row per answer of the key, shorter or longer than twenty.
        Bolum b = mydata.ogrenci.test.testBolumler.Bolumlerim[0];
        b.bolumCevapAnahtari_A = b.bolumOgrenciCevaplari = "ABC";
        s = Open("YgsTestSonucu");
        Assert.Contains("    2\n      cevap: \"3-) C\"", s);
        Assert.DoesNotContain("    3\n", s);
        b.bolumCevapAnahtari_A = b.bolumOgrenciCevaplari = new string('D', 25);
        Assert.Contains("    24\n      cevap: \"25-) D\"", Open("YgsTestSonucu"));
    }
}

/*
 * Feeds sheet images made by Sheets into the data folder to the reading scenes through the camera
 * command. It then checks the answers read, the scores and the student named on screen, and the
 * lists a teacher or a YGS reading collects. The constructor installs the bundled database so that
 * tests and students can be looked up. The horizontal reader needs mydata.test set beforehand,
 * mostly to test 1001 with key Key1001, while the YGS reader takes the test number from the sheet
 * itself.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ReaderTests : AppTest
{
    const string Key1001 = "ABCDEABCDEABCDEABCDE";

    public ReaderTests() { InstallDatabase(); }

    [Fact]
    public void StudentSheetIsStraightenedReadAndScored()
    {
        mydata.test = new DatabaseManager().TestGetir2("1001");
        // The marks match the key except that the tenth answer is A instead of E, the eleventh is
        // left blank and the twelfth is marked 2. The read answers show a space for the blank and
        // * for the 2. The result is 2 wrong, 1 blank and 17 correct, and 17 of 20 gives 85 of the
        // 100 points.
        string answers = "ABCDE" + "ABCDA" + " 2CDE" + "ABCDE";
        string s = Read("OptikokumaYatay", Sheets.Yatay(data, 1, answers, "1234"));
        Assert.Contains("ogrenciSonuc: \"\\nDoğru: 17  -  Yanlış: 2  -  Boş: 1\"", s);
        Assert.Contains("Öğrenci No : 1234 \\n Öğrenci Adı : Ali Yılmaz", s);
        // A read sheet is shown as a 320x224 texture, while a photo with no sheet stays 320x240.
        Assert.Contains("texture 320x224", s);
        Assert.Equal(85, mydata.ogrenci.toplamPuan);
        Assert.Equal("ABCDEABCDA *CDEABCDE", mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumOgrenciCevaplari);
        Color32[] shown = Shown().GetPixels32();
        Assert.Contains(shown, p => p.g == 255 && p.r == 0);
        Assert.Contains(shown, p => p.r == 255 && p.g == 0);
    }

    [Fact]
    public void LayoutTwoSheetIsReadByItsOwnReaders()
    {
        mydata.test = new DatabaseManager().TestGetir2("1001");
        // A layout 2 sheet marked with the full key reads 20 correct and finds student 2345.
        string s = Read("OptikokumaYatay", Sheets.Yatay(data, 2, Key1001, "2345"));
        Assert.Contains("Doğru: 20  -  Yanlış: 0  -  Boş: 0", s);
        Assert.Contains("Öğrenci Adı : Ayşe Demir", s);
    }

    [Fact]
    public void PhotoWithoutASheetReadsNothingAndNoAnswerKeyIsSaid()
    {
        mydata.test = new DatabaseManager().TestGetir2("1001");
        string s = Open("OptikokumaYatay");
        Assert.Contains("texture 320x240", s);
        Assert.Empty(mydata.kttOgrenciler);
        Assert.True(mydata.yeniOptik);

        // Without a test set, a readable sheet only shows the missing-key message and adds nobody.
        mydata.test = null;
        s = Run("camera " + Sheets.Yatay(data, 1, Key1001, "1234"));
        Assert.Contains("mText: \"Teste ait cevap anahtarı bulunamadı!\\nLütfen uygulamayı güncelleyiniz.\"", s);
        Assert.Empty(mydata.kttOgrenciler);
    }

    [Fact]
    public void TeacherCollectsEachSheetAndOpensTheClassList()
    {
        mydata.Ogrenci = false;
        mydata.test = new DatabaseManager().TestGetir2("1001");
        string s = Read("OptikokumaYatay", Sheets.Yatay(data, 1, Key1001, "1234"));
        Assert.Contains("cvListe: alpha 1 blocks", s);
        // In teacher mode each read opens the cvListe panel. The all-A sheet matches the key ABCDE
        // only once in each group of five, which gives 4 correct.
        Run("camera " + Sheets.Yatay(data, 1, "AAAAAAAAAAAAAAAAAAAA", "4567"));
        s = Run("tap OptikOkuYatay.OnNewButton");
        Assert.Contains("Öğrenci Adı : Zeynep Çelik", s);
        Assert.Equal(new[] { "1234", "4567" }, mydata.kttOgrenciler.ConvertAll(o => o.ogrenci_no));
        Assert.Equal(4, mydata.kttOgrenciler[1].toplamDogru);
        // The result button opens kttSinavlar in teacher mode and kttPuanlama in student mode.
        Assert.StartsWith("== kttSinavlar ==", Run("tap OptikOkuYatay.OnResultButton"));

        mydata.Ogrenci = true;
        Open("OptikokumaYatay");
        Assert.StartsWith("== kttPuanlama ==", Run("tap OptikOkuYatay.OnResultButton"));
        Open("OptikokumaYatay");
        Assert.StartsWith("== anasayfa ==", Run("tap OptikOkuYatay.OnBackButton"));
    }

    [Fact]
    public void YgsSheetReadsItsTestNumberScoresAndJoinsTheTeachersList()
    {
        mydata.Ogrenci = false;
        // The YGS sheet carries its test number, so 3001 is loaded into mydata.test. Nineteen
        // answers match and the last is blank, which gives 19, 0 and 1 and a first net of 19.
        string s = Read("YgsOptikokuma", Sheets.Ygs(data, "3001", "ABCDEABCDEABCDEABCD "));
        Assert.Equal("3001", mydata.test.testKodu);
        Bolum first = mydata.ogrenci.test.testBolumler.Bolumlerim[0];
        Assert.Equal(new[] { 19, 0, 1 }, new[] { first.bolumDogru, first.bolumYanlis, first.bolumBos });
        Assert.Equal(19f, mydata.test.ygsPuanlar[0].net);
        Assert.Equal(2, mydata.test.ygsPuanlar.Count);
        // The read student object itself is added to the YGS list, not a copy.
        Assert.Same(mydata.ogrenci, mydata.ygsOgrenciler[0]);
        Assert.Equal(new[] { 20, 150 }, new[] { mydata.ogrenci.isim.width, mydata.ogrenci.isim.height });
        Assert.Contains("cv: alpha 1", s);

        // A sheet for test 1002 with all B goes to kttOgrenciler: B matches once in each
        // five-letter group, which gives 4 correct and 16 wrong.
        Run("camera " + Sheets.Ygs(data, "1002", "BBBBBBBBBBBBBBBBBBBB"));
        s = Run("tap YgsOpticalFlowSample.OnNewButton");
        Assert.Equal(4, mydata.kttOgrenciler[0].test.testBolumler.Bolumlerim[0].bolumDogru);
        Assert.Contains("txtYGS1: \"Dogru: 4 Yanlış: 16 Boş: 0 Net: 4", s);

        // An unknown test number shows Test bulunamadı! and adds nothing, so the list keeps its
        // one student.
        Run("camera " + Sheets.Ygs(data, "9876", "ABCDEABCDEABCDEABCDE"));
        s = Run("tap YgsOpticalFlowSample.OnNewButton");
        Assert.Contains("mText: \"Test bulunamadı!\"", s);
        Assert.Single(mydata.kttOgrenciler);
    }
}

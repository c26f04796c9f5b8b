/*
 * Exercises DatabaseManager against the bundled optikus2 database, which the constructor copies
 * into the temporary data folder before every fact. The facts cover several areas: listing
 * branches, books and tests into the static mydata lists; the stored selection; packed tests read
 * by TestGetir2 and table-form tests read by TestGetir; student rows; the bulk replacement of
 * tests together with its date check; and the copy of the database when the app opens. Many checks
 * read back through a new DatabaseManager, so what they prove lives in the database file rather
 * than in one instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DatabaseTests : AppTest
{
    /// <summary>
    /// xUnit creates a new class instance for every fact, so each fact gets its own manager and a
    /// freshly copied database.
    /// </summary>
    readonly DatabaseManager db = new DatabaseManager();

    public DatabaseTests() { InstallDatabase(); }

    [Fact]
    public void UnitBookAndTestListsComeFromTheBundledTests()
    {
        db.GetUniteler();
        // The Get methods return nothing and fill mydata lists instead, so each assert reads the
        // static list right after the call.
        Assert.Equal(new[] { "Matematik", "Fen Bilimleri", "Deneme Sınavları" }, mydata.uniteler.Select(u => u.Unite));
        db.GetKitaplar("Matematik");
        Assert.Equal(new[] { "Matematik 1. Kitap", "Matematik 2. Kitap" }, mydata.kitaplar.Select(k => k.Kitap));
        // An unknown book empties mydata.kitaplar rather than leaving the previous Matematik books
        // in it.
        db.GetKitaplar("Yok");
        Assert.Empty(mydata.kitaplar);
        db.GetTestler("Matematik 2. Kitap");
        Assert.Equal(new[] { "1003", "1004" }, mydata.testler.Select(t => t.testno));
        Assert.Equal("Geometri Testi 1", mydata.testler[0].Test);
        Assert.Equal(4, mydata.testler.First(t => t.testno == "1004").Id);
    }

    [Fact]
    public void SelectionIsKeptInTheSettingsRow()
    {
        // A new database holds an empty selection, not null.
        Assert.Equal(string.Empty, db.getSecim());
        db.setSecim("2001");
        Assert.Equal("2001", new DatabaseManager().getSecim());
    }

    [Fact]
    public void PackedTestIsReadWithSectionsAreasAndQuestions()
    {
        // Test 3001 is stored in packed form. TestGetir2 splits it into header fields, two
        // sections, each with its key and questions, and a single answer area.
        Test t = db.TestGetir2("3001");
        Assert.Equal("3001", t.testKodu);
        Assert.Equal("YGS", t.testTipi);
        Assert.Equal("YGS Deneme 1", t.testAdi);
        Assert.Equal("YGS Denemeleri", t.testBaslik);
        Assert.Equal("120|2|150|20|Y", t.etiket);
        Assert.Equal(new[] { "Türkçe", "Matematik" }, t.testBolumler.Bolumlerim.Select(b => b.bolumAdi));
        Assert.Equal(20, t.testBolumler.Bolumlerim[0].bolumCevapAnahtari_A.Length);
        Assert.Equal(3, t.testBolumler.Bolumlerim[0].bolumSorulari.Sorularim.Count);
        Assert.Equal(2, t.testBolumler.Bolumlerim[1].bolumSorulari.Sorularim.Count);
        Alan a = t.testFMT.ALANLAR.Single();
        Assert.Equal("ABCDE", a.KARAKTER);
        Assert.Equal(Alan.ALANMODE.DÜZ, a.ALAN_MODE);
        Assert.Equal(Alan.CEVAPMODE.TEKCEVAP, a.CEVAP_MODE);
        Assert.Equal(19, a.Y2);

        // An unknown test number gives null, and TestGetir3 with no argument gives test 1001.
        Assert.Null(db.TestGetir2("9999"));
        Test first = db.TestGetir3();
        Assert.Equal("1001", first.testKodu);
        Assert.Equal("Sayılar Testi 1", first.testAdi);
    }

    [Fact]
    public void StudentsAreAddedListedByNameFoundAndDeleted()
    {
        // The apostrophe checks that such a name is written and read back intact. The expected
        // list is in alphabetical order, so OgrencileriGetir sorts by name.
        db.OgrenciEkle(new ogrenci { ogrenci_no = "5678", ad_soyad = "Can O'Neil" });
        List<ogrenci> all = db.OgrencileriGetir();
        Assert.Equal(new[] { "Ali Yılmaz", "Ayşe Demir", "Can O'Neil", "Mehmet Kaya", "Zeynep Çelik" }, all.Select(o => o.ad_soyad));
        Assert.Equal("Can O'Neil", db.OgrenciGetir("5678").ad_soyad);
        // An unknown student number gives an object with an empty name, not null.
        Assert.Equal(string.Empty, db.OgrenciGetir("0000").ad_soyad);
        // OgrenciSil takes the row id, not the student number.
        db.OgrenciSil(all.Single(o => o.ogrenci_no == "5678").id);
        Assert.Equal(4, db.OgrencileriGetir().Count);
    }

    [Fact]
    public void UpdateReplacesTheTestsInBatchesAndStoresTheDate()
    {
        // Against the bundled data, 2026-01-01 counts as current and 2026-12-01 does not; after
        // GuncellemeYenile stores 2026-12-01, that date counts as current as well.
        Assert.True(db.Guncelmi("2026-01-01"));
        Assert.False(db.Guncelmi("2026-12-01"));
        // There are 1234 items, numbered 5000 to 6233 and spread over Kitap 0, 1 and 2 by i % 3.
        // Kitap 1 gets i = 1, 4, …, 1231, which is 411 tests, and item 1233 is number 6233.
        List<Soru1> items = Enumerable.Range(0, 1234).Select(i => new Soru1
        {
            s = "((t))KTT|0|Test " + i + "|Kitap((t))((e))0|0|10|10|N((e))((ex))x((ex))((a))0|0|4|0|19|1|ABCDE|1((a))((b))1|Ders|ABCDEABCDEABCDEABCDE||0|1((b))((s))((s))",
            testNo = (5000 + i).ToString(),
            baslik = "Kitap " + (i % 3),
            adi = "Test " + i,
            ders = "Ders"
        }).ToList();
        // TestleriSil removes the bundled tests as well, which is why 1001 is no longer found
        // afterwards.
        db.TestleriSil();
        db.TestEkle4(items, string.Empty);
        db.GuncellemeYenile("2026-12-01");

        Assert.True(new DatabaseManager().Guncelmi("2026-12-01"));
        db.GetTestler("Kitap 1");
        Assert.Equal(411, mydata.testler.Count);
        Assert.Equal("Test 1233", db.TestGetir2("6233").testAdi);
        Assert.Null(db.TestGetir2("1001"));

        // TestEkle5 writes every item of its list in one transaction, whatever the count.
        db.TestleriSil();
        // The 301 items are numbered 5000 to 5300, so 5300 is the last one.
        db.TestEkle5(items.Take(301).ToList(), string.Empty);
        Assert.Equal("Test 300", new DatabaseManager().TestGetir2("5300").testAdi);
        // Items 1000 and 1001 are numbers 6000 and 6001. They are added beside the earlier 301
        // items, because no TestleriSil call comes between the two writes.
        db.TestEkle5(items.Skip(1000).Take(2).ToList(), string.Empty);
        Assert.Equal("Test 1001", new DatabaseManager().TestGetir2("6001").testAdi);
    }

    [Fact]
    public void TestsWrittenInTableFormAreReadBack()
    {
        // Guncelmi is called for its effect on the database before the table-form writes; its
        // result is not checked.
        db.Guncelmi(string.Empty);
        Test t = new Test { testKodu = "7001", testAdi = "Tablo Testi", testTipi = "KTT", testBaslik = "Tablo Kitabı", testTipiBilgisi = "bilgi", etiket = "1|2|3|4|Y" };
        db.TestEkle(t);
        // The section, the area and the questions are tied to their test by the number 7001 passed
        // with each write.
        db.BolumEkle(new Bolum { bolumAdi = "Bölüm 1", bolumCevapAnahtari_A = "ABCD", bolumCevapAnahtari_B = "DCBA", bolumCevapFormulu = "0", bolumTipi = 1, bolumSira = 1 }, "7001");
        db.AlanEkle(new Alan { X1 = 0, X2 = 3, Y1 = 0, Y2 = 4, KARAKTER = "ABCDE", SIRA = 0, ALAN_MODE = Alan.ALANMODE.YATAY, CEVAP_MODE = Alan.CEVAPMODE.COKCEVAP }, "7001");
        db.SoruEkle(new Soru { soruBolumId = 1, soruNo = 2, soruKazanim = "k2", soruVideo = "v2", soruJoker = "j" }, "7001");
        // Questions written as 2 and then 1 are read back as 1, 2, so TestGetir returns them
        // ordered by question number.
        db.SoruEkle(new Soru { soruBolumId = 1, soruNo = 1, soruKazanim = "k1", soruVideo = "v1", soruJoker = "j" }, "7001");

        Test read = db.TestGetir("7001");
        Assert.Equal("7001", read.testKodu);
        Assert.Equal("Tablo Kitabı", read.testBaslik);
        Bolum b = read.testBolumler.Bolumlerim.Single();
        Assert.Equal("DCBA", b.bolumCevapAnahtari_B);
        Assert.Equal(new[] { 1, 2 }, b.bolumSorulari.Sorularim.Select(s => s.soruNo));
        Assert.Equal(Alan.CEVAPMODE.COKCEVAP, read.testFMT.ALANLAR.Single().CEVAP_MODE);
        Assert.Null(db.TestGetir("7002"));

        TestType type = new TestType { data = "10110", formTipi = 3 };
        type.alan.X2 = 3;
        type.alan.KARAKTER = "ABCD";
        type.alan.ALAN_MODE = Alan.ALANMODE.YATAY;
        // A TestType is stored and looked up by its data string; an unknown string gives null.
        db.TestTypeEkle(type);
        TestType back = db.TestTypeGetir("10110");
        Assert.Equal(3, back.formTipi);
        Assert.Equal(Alan.ALANMODE.YATAY, back.alan.ALAN_MODE);
        // CEVAP_MODE was left unset on type.alan and reads back as TEKCEVAP.
        Assert.Equal(Alan.CEVAPMODE.TEKCEVAP, back.alan.CEVAP_MODE);
        Assert.Null(db.TestTypeGetir("00000"));
    }

    [Fact]
    public void BundledDatabaseIsCopiedOnlyWhenNoneIsThere()
    {
        // After the file is deleted, opening the home scene copies the bundled database again.
        File.Delete(Path.Combine(data, "optikus2"));
        Open("anasayfa");
        Assert.True(File.Exists(Path.Combine(data, "optikus2")));
        // The second open must keep 1002, so an existing database is not replaced by the bundled
        // one.
        db.setSecim("1002");
        Open("anasayfa");
        Assert.Equal("1002", db.getSecim());
    }
}

/*
 * Drives the home (anasayfa), students, tests, system and menu scenes with tap, type, slide and
 * key commands. The screen text shows which panels are up, reading alpha 1 blocks for a shown
 * panel and alpha 0 for a hidden one, and the scene each button leads to. Several buttons set the
 * static mode flag mydata.Ogrenci, and the tests follow it as well as the student rows added or
 * deleted through the scenes. Facts that need students install the bundled database first; the
 * others rely on the home scene copying it. One fact sends the back key under Android and under
 * Linux.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : AppTest
{
    [Fact]
    public void FirstStartCopiesTheDatabaseAndStartsTheUpdateWithItsPanelOpen()
    {
        // On the first open, the database is copied and the update panel covers the home panel.
        // Since the base class leaves no server set, the status line reports that the update
        // server could not be reached.
        string home = Open("anasayfa");
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(data, "optikus2")));
        Assert.Contains("menuGuncelle: alpha 1 blocks", home);
        Assert.Contains("menuAnasayfa: alpha 0", home);
        Assert.Contains("durum: \"Güncelleme sunucusuna bağlanılamadı!\"", home);
        Assert.Contains("kitap_adi: \"Matematik 1. Kitap\"", home);

        // Only that first open starts on the update panel; a second open in the same run comes up
        // on the home panel.
        home = Open("anasayfa");
        Assert.Contains("menuAnasayfa: alpha 1", home);
        Assert.Contains("menuGuncelle: alpha 0", home);
    }

    [Fact]
    public void SideMenuPanelsInfoPanelsAndModeToggle()
    {
        Open("anasayfa");
        // The menu button opens the side menu. Choosing one of its entries closes the side menu
        // and the update panel, opens the chosen panel and sets EasyTween.open.
        Assert.Contains("menuCanvas: alpha 1 blocks", Run("tap anasayfa.menuButtonClick"));
        string s = Run("tap anasayfa.MenuIletisim");
        Assert.Contains("menuIletisim: alpha 1 blocks", s);
        Assert.Contains("menuCanvas: alpha 0", s);
        Assert.Contains("menuGuncelle: alpha 0", s);
        Assert.True(Script<EasyTween>().open);
        Assert.Contains("menuNasil: alpha 1 blocks", Run("tap anasayfa.MenuNasil"));
        Assert.Contains("menuGuncelle: alpha 1 blocks", Run("tap anasayfa.MenuGuncelle"));
        Assert.Contains("menuAnasayfa: alpha 1 blocks", Run("tap anasayfa.MenuAnasayfa"));
        Assert.Contains("menuCikis: alpha 1 blocks", Run("tap anasayfa.MenuCikis"));
        // Declining to quit closes the exit panel and brings the home panel back.
        s = Run("tap anasayfa.CikisHayir");
        Assert.Contains("menuCikis: alpha 0", s);
        Assert.Contains("menuAnasayfa: alpha 1 blocks", s);

        Assert.Contains("info_optik_yatay: alpha 1 blocks", Run("tap anasayfa.open_panel_yatay"));
        Assert.Contains("info_optik_yatay: alpha 0", Run("tap anasayfa.open_panel_yatay_close"));
        Assert.Contains("info_optik_dikey: alpha 1 blocks", Run("tap anasayfa.open_panel_dikey"));
        Assert.Contains("info_optik_dikey: alpha 0", Run("tap anasayfa.open_panel_dikey_close"));

        // Each tap of changeMode flips mydata.Ogrenci, and the label follows: false shows Öğretmen
        // and true shows Öğrenci.
        Assert.Contains("mode_txt: \"Öğretmen\"", Run("tap anasayfa.changeMode"));
        Assert.False(mydata.Ogrenci);
        Assert.Contains("mode_txt: \"Öğrenci\"", Run("tap anasayfa.changeMode"));
        Assert.True(mydata.Ogrenci);

        // Confirming the exit makes Run answer quit in place of a screen.
        Assert.Equal("quit", Run("tap anasayfa.CikisEvet"));
    }

    [Fact]
    public void MainMenuButtonsOpenTheirScenes()
    {
        Open("anasayfa");
        // The horizontal and vertical buttons both open OptikokumaYatay and differ only in the
        // mode they set: yatay sets teacher mode and dikey sets student mode.
        Assert.StartsWith("== OptikokumaYatay ==", Run("tap anasayfa.yatay_optik_oku"));
        Assert.False(mydata.Ogrenci);
        Open("anasayfa");
        Assert.StartsWith("== OptikokumaYatay ==", Run("tap anasayfa.dikey_optik_oku"));
        Assert.True(mydata.Ogrenci);
        Open("anasayfa");
        Assert.StartsWith("== ogrenciler ==", Run("tap anasayfa.ogrenci_screen"));
        Open("anasayfa");
        Assert.StartsWith("== branslar ==", Run("tap anasayfa.Test_Sec"));
    }

    [Fact]
    public void StudentsAreListedAddedAndDeleted()
    {
        // The bundled database holds four students, shown as number - name in name order.
        InstallDatabase();
        string s = Open("ogrenciler");
        Assert.Contains("    0\n      testAdi: \"1234 - Ali Yılmaz\"", s);
        Assert.Contains("    3\n      testAdi: \"4567 - Zeynep Çelik\"", s);

        // Saving with both fields empty adds no row, so the count stays at 4.
        Run("tap ogrScrollView.clickBtnSave");
        Assert.Equal(4, new DatabaseManager().OgrencileriGetir().Count);

        Run("type ogrScrollView.ono 5678");
        Run("type ogrScrollView.oadi Burak Öz");
        s = Run("tap ogrScrollView.clickBtnSave");
        // The new student lands at index 2 of the name-ordered list.
        Assert.Contains("    2\n      testAdi: \"5678 - Burak Öz\"", s);

        // Deleting row 0 removes the first listed student and moves the next one up to index 0.
        s = Run("tap ogrScrollItem.deleteOgrBtn 0");
        Assert.DoesNotContain("Ali Yılmaz", s);
        Assert.Contains("    0\n      testAdi: \"2345 - Ayşe Demir\"", s);
        Assert.StartsWith("== anasayfa ==", Run("tap ogrScrollView.clickBtnGeri"));
    }

    [Fact]
    public void StudentsAreAddedFromTheTestsAndSystemScenes()
    {
        InstallDatabase();
        Open("tests");
        // In the tests scene, the first save with nothing typed adds no row, while a name alone
        // adds one. In the system scene a number alone also adds a row, which has an empty name.
        // Both saves lead to the tests scene.
        Run("tap testsScrollView.clickBtnSave");
        Run("type testsScrollView.oadi Deniz Ak");
        Assert.StartsWith("== tests ==", Run("tap testsScrollView.clickBtnSave"));
        Open("sistem");
        Run("type SistemScrollView.ono 9999");
        Assert.StartsWith("== tests ==", Run("tap SistemScrollView.clickBtnSave"));
        // Rows past the four bundled ids are the two added above. The empty name sorts before the
        // typed one because the list is ordered by name.
        Assert.Equal(new[] { string.Empty, "Deniz Ak" }, new DatabaseManager().OgrencileriGetir().Where(o => o.id > 4).Select(o => o.ad_soyad));

        Open("sistem");
        // AddNewElement adds a second entry to the system list, and tapping that entry opens
        // sinavlar.
        Assert.Contains("    1\n", Run("tap SistemScrollView.AddNewElement"));
        Assert.StartsWith("== sinavlar ==", Run("tap SistemScrollItem.itemClick 1"));
        Open("sistem");
        Assert.StartsWith("== anasayfa ==", Run("tap SistemScrollView.clickBtnGeri"));
    }

    [Fact]
    public void MenuModeButtonsSliderAndSceneButtons()
    {
        // The menu scene opens in student mode: the student images carry #F0598BFF and the teacher
        // image is transparent (#00FFFFFF).
        string s = Open("menu");
        Assert.Contains("imgOgrenci: image - #F0598BFF", s);
        Assert.Contains("imageOgrn: image - #F0598BFF", s);

        // Two sets of buttons, Buttonlar and MainMenuControl, both set mydata.Ogrenci, and each
        // highlights its own images.
        s = Run("tap Buttonlar.onOgretmenClick");
        Assert.Contains("imageOgrt: image - #F0598BFF", s);
        Assert.Contains("imageOgrn: image - #00FFFFFF", s);
        Assert.False(mydata.Ogrenci);
        Run("tap Buttonlar.onOgrenciClick");
        Assert.True(mydata.Ogrenci);

        Assert.Contains("imgOgretmen: image - #F0598BFF", Run("tap MainMenuControl.clickOgretmen"));
        Assert.False(mydata.Ogrenci);
        Assert.Contains("imgOgrenci: image - #F0598BFF", Run("tap MainMenuControl.clickOgrenci"));
        Assert.True(mydata.Ogrenci);

        // Sliding to 1 selects teacher mode. sliderButton returns to student mode and puts the
        // slider back to 0.
        Run("slide MainMenuControl.mSlider 1");
        Assert.False(mydata.Ogrenci);
        Run("tap MainMenuControl.sliderButton");
        Assert.True(mydata.Ogrenci);
        Assert.Equal(0, Script<MainMenuControl>().mSlider.value);

        // clickqr depends on the mode: it opens YgsOptikokuma in student mode and YGSOgretmen
        // after clickOgretmen.
        Assert.StartsWith("== YgsOptikokuma ==", Run("tap MainMenuControl.clickqr"));
        Open("menu");
        Run("tap MainMenuControl.clickOgretmen");
        Assert.StartsWith("== YGSOgretmen ==", Run("tap MainMenuControl.clickqr"));
        Open("menu");
        // onYGSClick leads to YgsOptikokuma and onLYSClick to LysOgretmen.
        Assert.StartsWith("== YgsOptikokuma ==", Run("tap Buttonlar.onYGSClick"));
        Open("menu");
        Assert.StartsWith("== LysOgretmen ==", Run("tap Buttonlar.onLYSClick"));
        Open("menu");
        Assert.StartsWith("== ScrollView ==", Run("tap MainMenuControl.clickkitap"));
        Open("menu");
        Assert.StartsWith("== yardim ==", Run("tap MainMenuControl.clickYardim"));
        Open("menu");
        Assert.Equal("quit", Run("tap Buttonlar.onExitClick"));
    }

    [Fact]
    public void AndroidBackKeyOpensTheSceneEachListedSceneNames()
    {
        Engine.Platform = RuntimePlatform.Android;
        // Each pair gives a scene and the scene that the back key on Android leads to.
        string[][] routes =
        {
            new[] { "YgsOptikokuma", "anasayfa" }, new[] { "kttSinavlar", "YgsOptikokuma" },
            new[] { "YgsTestSonucu", "YgsPuanlama" }, new[] { "kttPuanlama", "YgsOptikokuma" }
        };
        foreach (string[] r in routes)
        {
            Open(r[0]);
            Assert.StartsWith("== " + r[1] + " ==", Run("key Escape"));
        }
        mydata.Ogrenci = false;
        // In teacher mode, kttPuanlama goes back to kttSinavlar instead of YgsOptikokuma.
        Open("kttPuanlama");
        Assert.StartsWith("== kttSinavlar ==", Run("key Escape"));
        // A key held down for several frames goes back one screen only.
        Open("kttPuanlama");
        Assert.StartsWith("== kttSinavlar ==", Run("key Escape 3"));

        // On a Linux player the back key leaves the scene where it is.
        Engine.Platform = RuntimePlatform.LinuxPlayer;
        Open("kttSinavlar");
        Assert.StartsWith("== kttSinavlar ==", Run("key Escape"));
    }
}

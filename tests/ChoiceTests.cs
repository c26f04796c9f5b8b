/*
 * Drives the test-choice flow through the scene runner, from the home screen through the branch,
 * book and test lists. Each Run returns the text of the screen it leads to, so the asserts check
 * the scene header it starts with and the items that list shows. Choosing a test must leave its
 * number in three places: the settings row of the database, the test_no PlayerPref and
 * mydata.test. A second test walks the back and home buttons along the same path.
 */
using Xunit;

public class ChoiceTests : AppTest
{
    [Fact]
    public void ChoosingUnitBookAndTestStoresTheSelectionAndShowsItOnTheMainMenu()
    {
        // Before any choice, the home screen names Sayılar Testi 1, so the later check for
        // Geometri Testi 2 shows that the choice replaced it.
        string home = Open("anasayfa");
        Assert.Contains("test_adi: \"Sayılar Testi 1\"", home);

        Run("tap anasayfa.Test_Sec");
        string units = Run("show");
        Assert.StartsWith("== branslar ==", units);
        Assert.Contains("kitapAdi: \"Fen Bilimleri\"", units);

        // Index 0 of the branch list is Matematik, so only Matematik books are listed and Fen
        // Bilimleri drops out.
        string books = Run("tap booksScrollItem.onImgGoClick 0");
        Assert.StartsWith("== kitaplar ==", books);
        Assert.Contains("uniteAdi: \"Matematik 2. Kitap\"", books);
        Assert.DoesNotContain("Fen Bilimleri", books);

        // Index 1 of the book list is Matematik 2. Kitap, whose two tests are 1003 and 1004.
        string tests = Run("tap unitsScrollItem.onImgGoClick 1");
        Assert.StartsWith("== tests ==", tests);
        Assert.Contains("    0\n      testAdi: \"Geometri Testi 1\"", tests);
        Assert.Contains("    1\n      testAdi: \"Geometri Testi 2\"", tests);

        // Item 1 is test 1004. The selection is read back through a new DatabaseManager, so it
        // must have been written to the database and not merely held by an instance.
        Assert.StartsWith("== menu ==", Run("tap testsScrollItem.itemClick 1"));
        Assert.Equal("1004", new DatabaseManager().getSecim());
        Assert.Equal("Geometri Testi 2", mydata.test.testAdi);

        home = Open("anasayfa");
        Assert.Contains("test_adi: \"Geometri Testi 2\"", home);
        Assert.Contains("kitap_adi: \"Matematik 2. Kitap\"", home);
        Assert.Equal("1004", UnityEngine.PlayerPrefs.GetString("test_no"));
    }

    [Fact]
    public void BackButtonsReturnAlongTheChoice()
    {
        Open("anasayfa");
        Run("tap anasayfa.Test_Sec");
        Run("tap booksScrollItem.onImgGoClick 0");
        Run("tap unitsScrollItem.onImgGoClick 0");
        // Going back from the tests list reaches the book list, and the book list's back button
        // (on unitsScrollView) reaches the branch list.
        Assert.StartsWith("== kitaplar ==", Run("tap testsScrollView.clickBtnGeri"));
        Assert.StartsWith("== branslar ==", Run("tap unitsScrollView.clickBtnGeri"));
        Run("tap booksScrollItem.onImgGoClick 1");
        Assert.StartsWith("== anasayfa ==", Run("tap unitsScrollView.clickBtnHome"));
        Run("tap anasayfa.Test_Sec");
        Assert.StartsWith("== anasayfa ==", Run("tap booksScrollView.clickBtnGeri"));
    }
}

/// <summary>
/// One entry of the unit, book and test lists that DatabaseManager fills for the choice screens.
/// </summary>
public class secimClass
{
    public int Id { get; set; }
    public string Unite { get; set; }
    public string Kitap { get; set; }
    public string Test { get; set; }
    public string data { get; set; }
    public string testno { get; set; }
}

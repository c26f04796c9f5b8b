/// <summary>
/// A question record of ids, a number, a test code and three text fields, all plain get-set
/// properties.
/// </summary>
public class Soru
{
    public int soruId { get; set; }
    public int soruBolumId { get; set; }
    public int soruNo { get; set; }
    public string soruKazanim { get; set; }
    public string soruVideo { get; set; }
    public string soruJoker { get; set; }
    public string testNo { get; set; }
}

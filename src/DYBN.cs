/// <summary>
/// Correct, wrong, blank and net of one section (Doğru, Yanlış, Boş, Net).
/// </summary>
public class DYBN
{
    public int dogru { get; set; }
    public int yanlis { get; set; }
    public int bos { get; set; }
    public float net { get; set; }
}

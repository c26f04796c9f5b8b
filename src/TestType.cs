/// <summary>
/// A sheet type from the Testtype table: its code (data), its area and its form number.
/// </summary>
public class TestType
{
    public int id { get; set; }
    public string data { get; set; }
    public Alan alan { get; set; }
    public int formTipi { get; set; }

    public TestType()
    {
        alan = new Alan();
    }
}

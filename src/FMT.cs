using System.Collections.Generic;

/// <summary>
/// The sheet form of a test: its areas.
/// </summary>
public class FMT
{
    public List<Alan> ALANLAR { get; set; }

    public FMT()
    {
        ALANLAR = new List<Alan>();
    }
}

using System.Collections.Generic;

/// <summary>
/// The video solutions of one code, as the video service answers them.
/// </summary>
public class video_tests
{
    public string id { get; set; }
    public string nm { get; set; }
    public string status { get; set; }
    public List<video_soru> data { get; set; }

    public video_tests()
    {
        data = new List<video_soru>();
    }
}

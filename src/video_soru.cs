/// <summary>
/// One entry of a video_tests list: an id and an html5 string.
/// </summary>
public class video_soru
{
    public string id { get; set; }
    public string html5 { get; set; }
}

/// <summary>
/// One row that getmepdf sends to the PDF service; JsonUtility writes its public fields.
/// </summary>
[System.Serializable]
public class gonderClass
{
    public int Dogru;
    public int Yanlis;
    public int Bos;
    public float Net;
    public float Puan;
    public string testno;
    public string testadi;
    public string testbaslik;
    public string adi;
    public string ono;
    public string optik;
}

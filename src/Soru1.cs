/*
 * Holds a Soru value and five string properties, all settable, with an empty constructor.
 */
using UnityEngine;

public class Soru1 
{
    public Soru soru1 { get; set; }
    public string testNo { get; set; }
    public string s { get; set; }
    public string adi { get; set; }
    public string baslik { get; set; }
    public string ders { get; set; }
    public Soru1()
    {

    }

}

/*
 * Static fields shared by every scene, holding selections, query results and settings; being
 * static, they keep their values across SceneManager loads. DatabaseManager refills kitaplar,
 * uniteler and testler and sets testyeni, while MainMenuControl reads and writes Ogrenci and
 * yeniOptik. The lists are created when the type initializes, so the first Clear call already
 * finds a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class mydata{

    public static secimClass kitap;
    public static secimClass unite;
    public static List<secimClass> kitaplar=new List<secimClass>();
    public static List<secimClass> uniteler = new List<secimClass>();
    public static List<secimClass> testler=new List<secimClass>();
    public static secimClass testyeni;
    public static string secim;
   
    public static int test_secim;
    public static TestType testType;
    public static string ogrenci_no = string.Empty;
    public static bool okumaekrani_eski = false;
    public static video_tests vt = new video_tests();
    public static bool ilkGuncelle = true;
    public static bool VoiceActive = true;
    public static bool speechActive = true;
    public static bool BipActive = false;
    public static float Volume = 0.7f;
    public static int kttbolumId=0;
    
    public static List<ogrenci> ogrenciler=new List<ogrenci>();
    public static OgrenciClass ogrenci=new OgrenciClass();
    public static List<OgrenciClass> kttOgrenciler = new List<OgrenciClass>();

    public static List<OgrenciClass> ygsOgrenciler = new List<OgrenciClass>();
    public static List<string> oncekiSonuclar = new List<string>();
    public static Test test = new Test();
    public static List<DYBN> dersNetlerimYGS = new List<DYBN>();
    /// <summary>
    /// Starting as true makes MainMenuControl.Start highlight imgOgrenci.
    /// </summary>
    public static bool Ogrenci = true;
    /// <summary>
    /// MainMenuControl.Start logs this value.
    /// </summary>
    public static bool guncellendi = false;
    public static bool yeniOptik = true;

    public static int yanlisDogru = 0;

    public static int maxPuan = 100;

    public static string geldigimYer2 = string.Empty;

    public static string qr = string.Empty;

    public static int secilen_soru;
    public static string ders;
    public static int dersID;
}

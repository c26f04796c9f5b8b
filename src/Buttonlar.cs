/*
 * Keeps a shared student/teacher flag in mydata.Ogrenci, shows it by colouring two images, and
 * picks which scene each exam button loads. Start applies the stored flag through the same
 * handlers a click uses, so the highlight matches the flag whenever the scene opens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class Buttonlar : MonoBehaviour {

    private Color myColor = new Color();
    private Color myColor2 = new Color();
    public Image imageOgrt, imageOgrn;
    // Use this for initialization
    void Start()
    {
        // Both colours must be parsed before the handler call below, because the handlers only
        // assign these fields.
        ColorUtility.TryParseHtmlString("#F0598BFF", out myColor);
        ColorUtility.TryParseHtmlString("#00FFFF", out myColor2);
        if (mydata.Ogrenci == true)
        {
            onOgrenciClick();
        }
        else
        {
            onOgretmenClick();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Teacher mode gives imageOgrt the first colour and imageOgrn the second, and onOgrenciClick
    /// swaps them, so only one image carries the first colour at a time.
    /// </summary>
    public void onOgretmenClick()
    {
        imageOgrt.color = myColor;
        imageOgrn.color = myColor2;
        mydata.Ogrenci = false;
    }

    public void onOgrenciClick()
    {
        imageOgrt.color = myColor2;
        imageOgrn.color = myColor;
        mydata.Ogrenci = true;
    }

    /// <summary>
    /// The YGS scene does not depend on the mode flag.
    /// </summary>
    public void onYGSClick()
    {
        mydata.yeniOptik = true;
        SceneManager.LoadScene("YgsOptikokuma" , LoadSceneMode.Single);
    }

    /// <summary>
    /// The flag decides between a student scene and a teacher scene, and onCBGClick makes the same
    /// choice.
    /// </summary>
    public void onLYSClick()
    {
        if (mydata.Ogrenci == true)
        {
            SceneManager.LoadScene("LysOptikokuma" , LoadSceneMode.Single);
        }else
        {
            SceneManager.LoadScene("LysOgretmen" , LoadSceneMode.Single);
        }
       
    }

    public void onCBGClick()
    {
        if (mydata.Ogrenci == true)
        {
            SceneManager.LoadScene("CBGOptikokuma" , LoadSceneMode.Single);
        }else
        {
            SceneManager.LoadScene("CBGOgretmen" , LoadSceneMode.Single);
        }
    }
    public void onExitClick()
    {
        Application.Quit();
    }
}

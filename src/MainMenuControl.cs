/*
 * Handles the main menu: button handlers load scenes by name or quit, and a slider or two buttons
 * set the static mydata.Ogrenci flag. The two buttons also recolor imgOgrenci and imgOgretmen so
 * the selected one shows myColor. Because the flag is static, Start restores the highlight after a
 * scene reload, and clickqr uses the same flag to choose the scene it opens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;

public class MainMenuControl : MonoBehaviour
{
    public Slider mSlider;

    public Image imgExit1, imgExit2;
    public Text imgExit3, imgExit4;
    public Button imgExit5, imgExit6;

    public Image imgOgretmen, imgOgrenci;
    Color myColor;

    void Awake()
    {

    }

    void Start()
    {
        // myColor is parsed before the branch because the else branch also uses it.
        ColorUtility.TryParseHtmlString("#F0598BFF", out myColor);
        Debug.Log(mydata.guncellendi.ToString());
        if (mydata.Ogrenci)
        {
            ColorUtility.TryParseHtmlString("#F0598BFF", out myColor);
            imgOgrenci.color = myColor;
            imgOgretmen.color = Color.white;
        }
        else
        {
            imgOgrenci.color = Color.white;
            imgOgretmen.color = myColor;
        }
    }

    void Update()
    {

    }

    public void clicktest()
    {
        SceneManager.LoadScene("okumadeneme");
    }
    /// <summary>
    /// Sets mydata.yeniOptik before loading so the next scene sees it; Ogrenci true opens
    /// YGSOptikokuma and false opens YGSOgretmen.
    /// </summary>
    public void clickqr()
    {
        mydata.yeniOptik = true;
        if (mydata.Ogrenci)
        {
            SceneManager.LoadScene("YGSOptikokuma");
        }
        else
        {
            SceneManager.LoadScene("YGSOgretmen");
        }
    }

    public void clickayarlar()
    {
    }

    public void clickkitap()
    {
        SceneManager.LoadScene("ScrollView");
    }

    public void clickCikis()
    {
        Application.Quit();
    }

    public void sliderChanged()
    {
        // A slider value of 1 sets Ogrenci to false, and any other value sets it to true.
        if (mSlider.value == 1)
        {
            mydata.Ogrenci = false;
        }
        else
        {
            mydata.Ogrenci = true;
        }
    }

    /// <summary>
    /// Toggles between 0 and 1; a value anywhere other than 1 moves to 1.
    /// </summary>
    public void sliderButton()
    {
        if (mSlider.value == 1)
        {
            mSlider.value = 0;
        }
        else
        {
            mSlider.value = 1;
        }
    }

    public void clickHakkimizda()
    {
        SceneManager.LoadScene("YGShakkimizda");
    }

    public void clickYardim()
    {
        SceneManager.LoadScene("yardim");
    }

    public void clickAnamenu()
    {
        SceneManager.LoadScene("bb");
    }
    
    public void ExitYes()
    {
        Application.Quit();
    }

    public void clickOgretmen()
    {
        imgOgrenci.color = Color.white;
        imgOgretmen.color = myColor;
        mydata.Ogrenci = false;
    }

    public void clickOgrenci()
    {
        imgOgrenci.color = myColor;
        imgOgretmen.color = Color.white;
        mydata.Ogrenci = true;
    }
}

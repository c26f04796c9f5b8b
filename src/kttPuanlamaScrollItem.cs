/*
 * One row of the answer review list for the selected section (mydata.kttbolumId) of the current
 * student's test. The row waits until it has been renamed to a question index and the section has
 * a non-empty answer key. Its next Update then shows the student's answer and the correct answer
 * for that question. It also loads the correct, blank or wrong icon from Resources.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class kttPuanlamaScrollItem : MonoBehaviour {
    public Text ogrCevap;
    public Text dogruCevap;
    public Image imgDurum;
    public Image imgVideo;
    bool baslangic;

    public Text kazanim;
    private string videoLink = string.Empty;

    private void OnEnable()
    {
        baslangic = true;
    }

    void OnGUI()
    {
       

    }

    void Update()
    {
        // While the answer key is empty, baslangic stays true, so the check repeats every frame
        // until a key exists.
        if (transform.name != "Item" && mydata.ogrenci.test.testBolumler.Bolumlerim[mydata.kttbolumId].bolumCevapAnahtari_A.Length > 0 && baslangic)
       {
            baslangic = false;
            try
            {       

                int gelenId = int.Parse(transform.name);
                // The row index picks one character from the answer key and one from the student's
                // answer string, and the two are compared as one-character strings.
                string dogru = mydata.ogrenci.test.testBolumler.Bolumlerim[mydata.kttbolumId].bolumCevapAnahtari_A.ToCharArray()[gelenId].ToString();
                string ogrcevap = mydata.ogrenci.test.testBolumler.Bolumlerim[mydata.kttbolumId].bolumOgrenciCevaplari.ToCharArray()[gelenId].ToString();

                // gelenId + 1 is added as a number before the string is appended, so index 0 is
                // shown as "1-) ".
                ogrCevap.text = gelenId + 1 + "-) " + ogrcevap;
                dogruCevap.text = "Doğru Cevap: " + dogru;

                
                if (ogrcevap == dogru)
                {

                    imgDurum.sprite = Resources.Load<Sprite>("UI/dogru");

                    
                }

                else if (ogrcevap == " ")
                {

                    imgDurum.sprite = Resources.Load<Sprite>("UI/bos");

                }
                else
                {

                    imgDurum.sprite = Resources.Load<Sprite>("UI/yanlis");

                    

                }
            }
             catch (UnityException e)
             { 
                 e.ToString();
             }
        
        
        }
       
    }



    
    public void onImgGoVideo()
    {
        
        Application.OpenURL(videoLink);
    }

    
}

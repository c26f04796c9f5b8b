/*
 * Builds a JSON payload of test results, posts it to a remote PDF service, and lets the user open
 * the link the service sends back. openPDf and openPDfOgr show the panel, hide and disable the
 * link button, then start a coroutine. sendit packs every entry of mydata.kttOgrenciler into
 * gonderClass records, while senditOgr packs only mydata.ogrenci. On success the response text is
 * stored in sonuc and the button is shown again, so buttonclick has a link to open only after a
 * request has succeeded. On failure the button stays hidden and pdfDurum shows a connection
 * message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class getmepdf : MonoBehaviour
{
    string json;
    /// <summary>
    /// Setting alpha and blocksRaycasts together hides the button and stops it from taking clicks.
    /// </summary>
    public CanvasGroup buton;
    public CanvasGroup panel;
    public Text pdfDurum;
    /// <summary>
    /// Holds the response text of the last successful request and starts empty, so buttonclick does
    /// nothing before any request succeeds.
    /// </summary>
    string sonuc = string.Empty;
    List<gonderClass> mList = new List<gonderClass>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void openPDf()
    {
        openPanel();
        buton.alpha = 0;
        buton.blocksRaycasts = false;
        StartCoroutine(sendit());
    }

   
    public void openPDfOgr()
    {
        openPanel();
        buton.alpha = 0;
        buton.blocksRaycasts = false;
        StartCoroutine(senditOgr());
    }

    public void openPanel()
    {
        panel.alpha = 1;
        panel.blocksRaycasts = true;
    }
    public void closePanel()
    {
        panel.alpha = 0;
        panel.blocksRaycasts = false;
    }

    
     /// <summary>
     /// Wraps the list because JsonUtility cannot serialize a bare List at the top level, so the
     /// JSON takes the form {"myList":[...]}.
     /// </summary>
     [System.Serializable]
    public class jsonObject
    {
        public List<gonderClass> myList = new List<gonderClass>();
    }

    /// <summary>
    /// Opens the text only if it parses as an absolute http or https URI; an empty sonuc or any
    /// other text is ignored.
    /// </summary>
    public void buttonclick()
    {

        string link = sonuc.Trim();
        Uri uri;
        if (Uri.TryCreate(link, UriKind.Absolute, out uri) &&
            (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp))
        {
            Application.OpenURL(link);
        }
    }

    IEnumerator sendit()
    {
        openPanel();
        // A new local list, so each call sends only the entries currently in mydata.kttOgrenciler.
        List<gonderClass> mList = new List<gonderClass>();
        foreach (OgrenciClass o in mydata.kttOgrenciler)
        {
            gonderClass g = new gonderClass();
            g.Bos = o.toplamBos;
            g.Dogru = o.toplamDogru;
            g.Yanlis = o.toplamYanlis;
            g.Net = o.toplamNet;
            g.Puan = o.toplamPuan;
            g.testno = o.test.testKodu;
            g.testadi = o.test.testAdi;
            g.testbaslik = o.test.testBaslik;
            // When the isim image is present, name and number are sent empty and the image goes as
            // base64 PNG in optik; otherwise the text name and number are sent.
            if(o.isim != null)
            {
                g.adi = string.Empty;
                g.ono = string.Empty;
                g.optik = Convert.ToBase64String(o.isim.EncodeToPNG());
            }
            else
            {
                g.adi = o.isimtxt;
                g.ono = o.ogrenci_no;
            }
            mList.Add(g);
        }

        jsonObject jo = new jsonObject();
        jo.myList = mList;
        json = JsonUtility.ToJson(jo);
        Debug.Log("vvv" + json);


        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        Dictionary<string, string> postHeader = new Dictionary<string, string>();
        postHeader.Add("Content-Type", "text/json");

        WWW www = new WWW("https://www.pdfservice.example/sinav/pdf.php", encoding.GetBytes(json), postHeader);
        // Suspends the coroutine until the request finishes, so the lines below run on a later
        // frame.
        yield return www;

        // A null error counts as success, and the whole response body is taken as the link.
        if (www.error == null)
        {
            Debug.Log(www.text);
            sonuc = www.text;
            pdfDurum.text = "PDF hazır.\n Lütfen butona tıklayınız.";
            buton.alpha = 1;
            buton.blocksRaycasts = true;
        }
        else
        {
            Debug.Log(www.error);    //WWW Download had an error:
            pdfDurum.text = "İnternet bağlantınızı kontrol ediniz!";
        }
    }


    IEnumerator senditOgr()
    {
        openPanel();
        OgrenciClass o = mydata.ogrenci;
        gonderClass g = new gonderClass();
        // Blank, correct and wrong counts come from the first section only, while Net and Puan use
        // the totals; Bolumlerim must have at least one entry.
        g.Bos = o.test.testBolumler.Bolumlerim[0].bolumBos;
        g.Dogru = o.test.testBolumler.Bolumlerim[0].bolumDogru;
        g.Yanlis = o.test.testBolumler.Bolumlerim[0].bolumYanlis;
        g.Net = o.toplamNet;
        g.Puan = o.toplamPuan;
        g.testno = o.test.testKodu;
        g.testadi = o.test.testAdi;
        g.testbaslik = o.test.testBaslik;
        // o.optik must be set, since EncodeToPNG is called on it directly.
        g.optik = Convert.ToBase64String(o.optik.EncodeToPNG());
       
        
        mList.Add(g);
        jsonObject jo = new jsonObject();
        jo.myList = mList;
        // The body is the single record g, so its fields sit at the top level of the JSON.
        json = JsonUtility.ToJson(g);
        Debug.Log("vvv" + json);


        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
        Dictionary<string, string> postHeader = new Dictionary<string, string>();
        postHeader.Add("Content-Type", "text/json");

        WWW www = new WWW("https://www.pdfservice.example/sinav/pdfOgr.php", encoding.GetBytes(json), postHeader);
        yield return www;

        if (www.error == null)
        {
            Debug.Log(www.text);
            sonuc = www.text;
            pdfDurum.text = "PDF hazır.\n Lütfen butona tıklayınız.";
            buton.alpha = 1;
            buton.blocksRaycasts = true;
        }
        else
        {
            Debug.Log(www.error);    //WWW Download had an error:
            pdfDurum.text = "İnternet bağlantınızı kontrol ediniz!";
        }

    }


}

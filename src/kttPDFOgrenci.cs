/*
 * Builds a one-page PDF of the current student's test result, saves it under the persistent data
 * path and opens it. The page holds the date, one row per section with correct, wrong and blank
 * counts, and a JPG of the student's optik texture. save shows the rc overlay, names the file from
 * the current time and starts the CreatePDF coroutine. CreatePDF hides the overlay again when it
 * is done, and onButtonClickKapat hides it on demand.
 */
using UnityEngine;
using System.Collections;
using sharpPDF;
using sharpPDF.Enumerators;
using System.Collections.Generic;

public class kttPDFOgrenci : MonoBehaviour
{
    public UnityEngine.UI.Text yazdirilan;

    public CanvasGroup rc;

    /// <summary>
    /// Replaced on every save by a time-stamped name, so two saves in the same second produce the
    /// same file name.
    /// </summary>
    internal string attacName = "Liste.pdf";

    // Use this for initialization
    void Start()
    {
   
    }

    public void save()
    {
        rc.alpha = 1f;
        rc.blocksRaycasts = true;
        string myDate = System.DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss");

        attacName = myDate + "-Ogrenci.pdf";
        // The PDF is started only when the test has fewer than two sections; otherwise the overlay
        // shown above stays up until onButtonClickKapat hides it.
        if (mydata.ogrenci.test.testBolumler.Bolumlerim.Count < 2)

        {
            StartCoroutine(CreatePDF());
        }



    }

     IEnumerator CreatePDF()
    {
        rc.alpha = 1f;
        rc.blocksRaycasts = true;
        pdfDocument myDoc = new pdfDocument("yenitest", "Me", false);
        pdfPage myFirstPage = myDoc.addPage();
        string theDate = System.DateTime.Now.ToString("dd/MM/yyyy");
        myFirstPage.addText(theDate, 500, 750, predefinedFont.csHelveticaOblique, 15, new pdfColor(predefinedColor.csBlack));
        myFirstPage.addText("TEST SONUCUM", 22, 750, predefinedFont.csTimes, 12, new pdfColor(predefinedColor.csBlack));

        for (int i = 0; i < mydata.ogrenci.test.testBolumler.Bolumlerim.Count; i++)
        {
            Bolum bolum = mydata.ogrenci.test.testBolumler.Bolumlerim[i];
            // Rows step down 10 units from y 380, so section 0 sits at 380 and section 3 at 350,
            // with columns at x 22, 122, 182 and 242.
            myFirstPage.addText(bolum.bolumAdi.ToString(), 22, 380 - (i * 10), predefinedFont.csTimes, 10, new pdfColor(predefinedColor.csBlack));
            myFirstPage.addText("Dogru  : " + bolum.bolumDogru.ToString(), 122, 380 - (i * 10), predefinedFont.csTimes, 10, new pdfColor(predefinedColor.csBlack));
            myFirstPage.addText("Yanlis : " + bolum.bolumYanlis.ToString(), 182, 380 - (i * 10), predefinedFont.csTimes, 10, new pdfColor(predefinedColor.csBlack));
            myFirstPage.addText("Bos : "    + bolum.bolumBos.ToString(),    242, 380 - (i * 10), predefinedFont.csTimes, 10, new pdfColor(predefinedColor.csBlack));
        }

        myFirstPage.addImage(mydata.ogrenci.optik.EncodeToJPG(100), 22, 400, mydata.ogrenci.optik.height, mydata.ogrenci.optik.width);



        // The page is fully built before this wait, and the file is written and opened only after
        // it, while the overlay is still shown.
        yield return new WaitForSeconds(2);
        yazdirilan.text = "Pdf kaydediliyor...";
        myDoc.createPDF(Application.persistentDataPath + "/" + attacName);


        // The local file path is passed to OpenURL so the platform opens the PDF that was just
        // written.
        Application.OpenURL(Application.persistentDataPath + "/" + attacName);

        rc.alpha = 0f;
        rc.blocksRaycasts = false;

    }
    public void onButtonClickKapat()
    {
        rc.alpha = 0f;
        rc.blocksRaycasts = false;
    }
}

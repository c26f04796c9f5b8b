/*
 * Builds a paged PDF table of every student in mydata.kttOgrenciler, saves it under the persistent
 * data path and opens it. Each row holds the number, the name (as an image or as text), correct,
 * wrong and blank counts, net and score. save shows the rc overlay, names the file from the
 * current time and starts CreatePDF when the list is not empty. CreatePDF splits the list into
 * pages of at most 20 rows and starts one WriteNewPage coroutine per page on a shared pdfDocument.
 * It then waits two seconds, writes the file, opens it and hides the overlay. Rows are printed in
 * the list's current order.
 */
using UnityEngine;
using System.Collections;
using sharpPDF;
using sharpPDF.Enumerators;
using System.Collections.Generic;

public class kttPDFOgrenciListesi : MonoBehaviour
{

    public UnityEngine.UI.Text yazdirilan;

    public CanvasGroup rc;
    internal string attacName = "Liste.pdf";

    // Use this for initialization
    void Start()
    {
   
    }

    public void save() {
        rc.alpha = 1f;
        rc.blocksRaycasts = true;
        string myDate = System.DateTime.Now.ToString("dd-MM-yyyy-HH-mm-ss");

        attacName = myDate + "-Liste.pdf";
        // With an empty list no coroutine starts, and the overlay set just above stays up until
        // onButtonClickKapat hides it.
        if (mydata.kttOgrenciler. Count > 0)

        {
            StartCoroutine(CreatePDF());
        }



    }

     IEnumerator waitforme()
    {

        bool dosyaVarmi = false;

        while (!dosyaVarmi)
        {
            if (System.IO.File.Exists(Application.persistentDataPath + "/" + attacName))
            {
                dosyaVarmi = true;
            }
        }

        yield return new WaitForSeconds(100);
    }

    /// <summary>
    /// Adds one page with a header, column titles and ogrenciSayisi rows read from list index start
    /// onward; sayfa is only printed as the page number at the bottom right. All drawing happens
    /// before the first yield, so a page started with StartCoroutine is complete when
    /// StartCoroutine returns, and pages are added in call order.
    /// </summary>
    public IEnumerator WriteNewPage(pdfDocument myDoc, int start, int sayfa, int ogrenciSayisi)
    {
        pdfPage myFirstPage = myDoc.addPage();
        string theDate = System.DateTime.Now.ToString("dd/MM/yyyy");
        myFirstPage.addText(sayfa.ToString(), 580, 10, predefinedFont.csHelveticaOblique, 8, new pdfColor(predefinedColor.csBlack));
        myFirstPage.addText("ÖGRENCI LISTESI", 10, 730, predefinedFont.csHelveticaOblique, 15, new pdfColor(predefinedColor.csBlack));
        myFirstPage.addText(theDate, 500, 750, predefinedFont.csHelveticaOblique, 15, new pdfColor(predefinedColor.csBlack));
        //tablo cizgileri
        myFirstPage.drawLine(19, 712, 528, 712);
        myFirstPage.addText("No", 22, 700, predefinedFont.csTimesBoldOblique, 10, new pdfColor(predefinedColor.csBlack));
        myFirstPage.addText("Isim", 52, 700, predefinedFont.csTimesBoldOblique, 10, new pdfColor(predefinedColor.csBlack));
        myFirstPage.addText("Dogru", 341, 700, predefinedFont.csTimesBoldOblique, 10, new pdfColor(predefinedColor.csBlack));
        myFirstPage.addText("Yanlis", 381, 700, predefinedFont.csTimesBoldOblique, 10, new pdfColor(predefinedColor.csBlack));
        myFirstPage.addText("Bos", 421, 700, predefinedFont.csTimesBoldOblique, 10, new pdfColor(predefinedColor.csBlack));
        myFirstPage.addText("Net", 461, 700, predefinedFont.csTimesBoldOblique, 10, new pdfColor(predefinedColor.csBlack));
        myFirstPage.addText("Puan", 500, 700, predefinedFont.csTimesBoldOblique, 10, new pdfColor(predefinedColor.csBlack));
        myFirstPage.drawLine(19, 698, 528, 698);

       
        int start_x = 23;
        // Each row is 25 units tall: row i's text sits at y 685 - 25i and its bottom rule at 671 -
        // 25i. Row 19, the last on a full page, has its rule at 196.
        int y_artis = 25;
        
        int i = 0;
        // number is the 1-based position printed in the No column, so start 20 prints 21 to 40.
        int number = start + 1;
        // The loop is bounded by the row counter i, not by ogr_no. Callers must keep start +
        // ogrenciSayisi within the list count, or indexing the list throws.
        for (int ogr_no = start; i < ogrenciSayisi; ogr_no++)
        {
            // Shows the zero-based index over the total, e.g. "20 / 45" while the first row of
            // page two is written.
            yazdirilan.text = ogr_no.ToString() + " / " + mydata.kttOgrenciler.Count;
            OgrenciClass oc = mydata.kttOgrenciler[ogr_no];
            //sıra ve isim
            myFirstPage.addText(number.ToString(), 23, 685 - (y_artis * i), predefinedFont.csTimes, 8, new pdfColor(predefinedColor.csBlack));
            // A stored name image takes the name column's place; without it the student number and
            // typed name are printed there.
            if (oc.isim != null)
                myFirstPage.addImage(oc.isim.EncodeToJPG(100), 51, (672 - (y_artis * i)), 35, 285);
            else
                myFirstPage.addText(oc.ogrenci_no + " - " + oc.isimtxt, 52, 685 - (y_artis * i), predefinedFont.csTimes, 8, new pdfColor(predefinedColor.csBlack));

            //dogru yanlis bos
            myFirstPage.addText(oc.toplamDogru.ToString(), 341, 685 - (y_artis * i), predefinedFont.csTimes, 8, new pdfColor(predefinedColor.csBlack));
            myFirstPage.addText(oc.toplamYanlis.ToString(), 381, 685 - (y_artis * i), predefinedFont.csTimes, 8, new pdfColor(predefinedColor.csBlack));
            myFirstPage.addText(oc.toplamBos.ToString(), 421, 685 - (y_artis * i), predefinedFont.csTimes, 8, new pdfColor(predefinedColor.csBlack));

            //ned - puan
            myFirstPage.addText(oc.toplamNet.ToString("F2"), 461, 685 - (y_artis * i), predefinedFont.csTimes, 8, new pdfColor(predefinedColor.csBlack));
            myFirstPage.addText(oc.toplamPuan.ToString("F2"), 501, 685 - (y_artis * i), predefinedFont.csTimes, 8, new pdfColor(predefinedColor.csBlack));

            //tablo yazilari son
            myFirstPage.drawLine(19, 671 - (y_artis * i), 528, 671 - (y_artis * i));


            i++;
            number++;
        }
        // Reduced by one so the vertical rules end at the last row's bottom rule: for 20 rows they
        // run from 712 down to 671 - 25*19 = 196.
        ogrenciSayisi = ogrenciSayisi - 1;
        // These vertical rules at fixed x positions separate the seven columns from the table's
        // top rule downward.
        myFirstPage.drawLine(19, 712, 19, 671 - (y_artis * ogrenciSayisi));
        myFirstPage.drawLine(49, 712, 49, 671 - (y_artis * ogrenciSayisi));

        myFirstPage.drawLine(338, 712, 338, 671 - (y_artis * ogrenciSayisi));
        myFirstPage.drawLine(378, 712, 378, 671 - (y_artis * ogrenciSayisi));
        myFirstPage.drawLine(418, 712, 418, 671 - (y_artis * ogrenciSayisi));
        myFirstPage.drawLine(458, 712, 458, 671 - (y_artis * ogrenciSayisi));
        myFirstPage.drawLine(488, 712, 488, 671 - (y_artis * ogrenciSayisi));
        myFirstPage.drawLine(528, 712, 528, 671 - (y_artis * ogrenciSayisi));

        yield return new WaitForSeconds(2);


    }

     IEnumerator CreatePDF()
    {
        rc.alpha = 1f;
        rc.blocksRaycasts = true;
        pdfDocument myDoc = new pdfDocument("yenitest", "Me", false);
        // Up to 20 students fit on a single page.
        if (mydata.kttOgrenciler.Count <= 20)
        {
            StartCoroutine(WriteNewPage(myDoc, 0, 1, mydata.kttOgrenciler.Count));
        }
        else
        {
            // For example, 45 students give maxsayfa 2 full pages (indexes 0–19 and 20–39) and
            // kalan 5 on page 3 starting at index 40. Exactly 40 students give two pages and no
            // remainder page.
            int maxsayfa = mydata.kttOgrenciler.Count / 20;
            for (int sayfaID = 0; sayfaID < maxsayfa; sayfaID++)
            {
                StartCoroutine( WriteNewPage(myDoc, 20 * sayfaID, sayfaID + 1, 20));
            }
            int kalan = mydata.kttOgrenciler.Count % 20;
            if (kalan > 0)
                StartCoroutine(WriteNewPage(myDoc, maxsayfa * 20, maxsayfa + 1, kalan));
        }

        // Every page was added synchronously when its coroutine started, so the document is
        // complete before this wait ends.
        yield return new WaitForSeconds(2);
        yazdirilan.text = "Pdf kaydediliyor...";
        myDoc.createPDF(Application.persistentDataPath + "/" + attacName);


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

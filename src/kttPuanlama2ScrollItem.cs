/*
 * One row of the per-section score list for the current student's test. Once the row's GameObject
 * has been renamed from "Item" to a section index, its next Update fills the texts from that
 * section. setList stores the index in mydata.kttbolumId, which the answer rows read.
 */
using UnityEngine;
using UnityEngine.UI;

public class kttPuanlama2ScrollItem : MonoBehaviour {

    public Text ders;
    public Text dogru;
    public Text yanlis;
    public Text bos;
    public Text net;

    bool baslangic;
    int id = 0;

    int dogrum = 0;
    int yanlisim = 0;
    int bosum = 0;
    float netim = 0;

    private void OnEnable()
    {
        // Re-armed on each enable, so a row shown again reloads its texts on the next Update.
        baslangic = true;
        
    }

    void OnGUI()
    {

    }

    void onActive()
    {
      
    }

    void Update()
    {
        if (transform.name != "Item" && baslangic)
       {
            baslangic = false;
            try
            {
                
                
                // The row's name, set by the scroll view to its loop index, selects the section
                // that all five texts read from.
                id = int.Parse(transform.name);
                dogru.text = mydata.ogrenci.test.testBolumler.Bolumlerim[id].bolumDogru.ToString();
                yanlis.text = mydata.ogrenci.test.testBolumler.Bolumlerim[id].bolumYanlis.ToString();
                bos.text = mydata.ogrenci.test.testBolumler.Bolumlerim[id].bolumBos.ToString();
                net.text = mydata.ogrenci.test.testBolumler.Bolumlerim[id].bolumNet.ToString("F2");
                ders.text = mydata.ogrenci.test.testBolumler.Bolumlerim[id].bolumAdi;
            }
            catch (UnityException e)
            {
               
            }
        }   
    }

    public void OnRemoveMe()
    {

        
    }

    public void setList()
    {
        mydata.kttbolumId = id;

    }
}

/*
 * Shows one student row in the results list. While no student is bound and the row is no longer
 * named "Item", Update parses the name as an index into mydata.kttOgrenciler and binds that
 * student. It then fills the totals, score, test name, and either the name image or the
 * number-and-name text. The click handlers set mydata.ogrenci from that index before loading a
 * scene. Removing a row deletes the student and reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class kttSinavScrollItem : MonoBehaviour {
    public kttSinavDynamicScrollView dynamicScrollView;

   
    public Text txtdenemeAdi;

    public CanvasGroup imgisim;
    public Text isimtxt;

    public Image texisim;
    public Image cikart;
   

    public Text txtYGS1;
   
    public Text txtpuan;
    

    private int id;

    OgrenciClass oc;
   

    void OnEnable()
    {
        
    }

    void OnGUI()
    {

    }



    void onActive()
    {
       

    }
    void Update()
    {
        // Binding happens once; after oc is set, the row no longer reads the list on later frames.
        if (oc == null && transform.name != "Item")
        {

            try
            {
                id = int.Parse(transform.name);
                oc = mydata.kttOgrenciler[id];


                txtYGS1.text = "Dogru: " + oc.toplamDogru + " Yanlış: " + oc.toplamYanlis + " Boş: " + oc.toplamBos + " Net: " + oc.toplamNet.ToString("F2");

                txtpuan.text = oc.toplamPuan.ToString("F2");


                if (oc.isim != null)
                {
                    imgisim.alpha = 1;
                    // The sprite covers the whole name texture, with its pivot at the center.
                    texisim.sprite = Sprite.Create(oc.isim, new Rect(0, 0, oc.isim.width, oc.isim.height), new Vector2(0.5f, 0.5f));

                }
                else
                {
                    imgisim.alpha = 0;

                    isimtxt.text = oc.ogrenci_no + " - " + oc.isimtxt;



                }

                txtdenemeAdi.text = oc.test.testAdi;
            }

            catch (UnityException e)
            {
               
            }	
        }


        
    }

    public void OnCliceItem()
    {

        mydata.ogrenci = mydata.kttOgrenciler[id];
        Application.LoadLevel("YgsPuanlama");



    }

    public void OnRemoveItem()
    {


        DestroyImmediate(this.gameObject);
        // Every later student moves down one index, so the scene is reloaded to rebuild the rows.
        mydata.kttOgrenciler.RemoveAt(id);
        Application.LoadLevel(Application.loadedLevel);

    }

    public void puanlama()
    {


        mydata.ogrenci = mydata.kttOgrenciler[id];
        // mydata.test is set as well because kttPuanlama2ScrollView builds its section rows from
        // mydata.test.
        mydata.test = mydata.kttOgrenciler[id].test;
        Application.LoadLevel("kttPuanlama");

    }


  
}

/*
 * Book list row: it shows mydata.kitaplar[id].Kitap with sprite sp1, where id is the index held in
 * its object name; a click passes that Kitap to GetTestler and opens the "tests" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class unitsScrollItem : MonoBehaviour
{
    public Text uniteAdi;
    public Image img;
    public Sprite sp1, sp2;
    private bool baslangic = false;
    private int id;
    public Image testimage;
    private DatabaseManager db = new DatabaseManager();

    private void OnEnable()
    {
        baslangic = true;
        // testimage is hidden on every enable, and nothing here turns it back on.
        testimage.enabled = false;
    }

    void OnGUI()
    {
    }

    void Update()
    {
        if(transform.name != "Item" && baslangic)
        {
            baslangic = false;
            try
            {
                id = int.Parse(transform.name);
                
                uniteAdi.text = mydata.kitaplar[id].Kitap;
                // overrideSprite changes the displayed sprite while leaving the Image's own sprite
                // field as it is.
                img.overrideSprite = sp1;
            }
            catch (UnityException e) { }

        }
        
    }

    

    public void onImgGoClick()
    {
        db.GetTestler(mydata.kitaplar[id].Kitap);
        SceneManager.LoadScene("tests");

    }
    

}

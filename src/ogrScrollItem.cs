/*
 * Fills one row of the student list. The spawner names each row by its index, and on the first
 * frame after enabling whose name differs from the template name "Item", the row parses that index
 * and shows that student's number and name. The delete button removes that student through
 * DatabaseManager and reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ogrScrollItem : MonoBehaviour
{
    DatabaseManager db2 = new DatabaseManager();
    bool baslangic;
    public Text testAdi;
    int id;

    void OnEnable()
    {
        baslangic = true;
    }

    void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.name != "Item" && baslangic)
        {
            baslangic = false;
            try
            {
                id = int.Parse(transform.name);
                testAdi.text = mydata.ogrenciler[id].ogrenci_no + " - " + mydata.ogrenciler[id].ad_soyad;
            }
            catch (UnityException)
            {
            }
        }
    }

    public void deleteOgrBtn()
    {
        db2.OgrenciSil(mydata.ogrenciler[id].id);
        SceneManager.LoadScene("ogrenciler");
    }


}

/*
 * Unit list row: its object name holds an index into mydata.uniteler; it shows that entry's Unite
 * text and, when clicked, passes the same text to GetKitaplar before loading the "kitaplar" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class booksScrollItem : MonoBehaviour
{
    public Text kitapAdi;
    private bool baslangic = false;
    private int id;
    private DatabaseManager dbmanager = new DatabaseManager();

    private void OnEnable()
    {
        baslangic = true;
    }

    void Update()
    {
       // Waits until the name differs from "Item", then runs once per enable.
       if(transform.name != "Item" && baslangic)
        {
            baslangic = false;
            try
            {
                id = int.Parse(transform.name);
                // For example, a row named "3" shows mydata.uniteler[3].Unite.
                kitapAdi.text = mydata.uniteler[id].Unite;
                

            }
            catch (UnityException e) { }

        }
        
    }

    public void onImgGoClick()
    {
        dbmanager.GetKitaplar(mydata.uniteler[id].Unite);
        SceneManager.LoadScene("kitaplar");

    }
}

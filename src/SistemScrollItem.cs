/*
 * Scroll-list row that, once enabled and renamed away from "Item", reads its own object name as an
 * integer index; clicking it loads the "sinavlar" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SistemScrollItem : MonoBehaviour
{
    public Text testAdi;
    private bool baslangic = false;
    private int id;
   
    private DatabaseManager db2 = new DatabaseManager();

    private void OnEnable()
    {
        baslangic = true;
    }

    void OnGUI()
    {
    }

    void Update()
    {
       // Setup runs once per enable, on the first frame whose object name is no longer the
       // template name "Item".
       if(transform.name != "Item" && baslangic)
        {
            baslangic = false;
            try
            {
                id = int.Parse(transform.name);
                
            }
            catch (UnityException e) { }

        }
        
    }

    public void itemClick()
    {
        SceneManager.LoadScene("sinavlar");
    }

   

}

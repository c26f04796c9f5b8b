/*
 * Test list row: it shows mydata.testler[id].Test, with id taken from its object name; a click
 * records the choice and loads the "menu" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class testsScrollItem : MonoBehaviour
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
       if(transform.name != "Item" && baslangic)
        {
            baslangic = false;
            try
            {
                id = int.Parse(transform.name);
                testAdi.text = mydata.testler[id].Test;
                

            }
            catch (UnityException e) { }

        }
        
    }

    public void itemClick()
    {
        // The index is stored first, then the test is loaded by its testno into mydata.test and
        // the testno is passed to setSecim, all before the scene changes.
        mydata.test_secim = id;
        mydata.test = db2.TestGetir2(mydata.testler[id].testno);
        db2.setSecim(mydata.testler[id].testno);
        
        SceneManager.LoadScene("menu");
        
        

    }

   

}

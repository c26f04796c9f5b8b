/*
 * Labels a list item with a question number taken from its object name and, when clicked, records
 * that index and opens the video scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class view_item : MonoBehaviour
{
    public Text soru_no;
    bool baslangic=false;
    int id=0;
    // Start is called before the first frame update
    void OnEnable()
    {
        baslangic = true;
    }


    void OnGUI() { }
    void onActive() { }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.transform.name!= "Item"){
            // The flag makes the label run once per enable; objects still named "Item" are
            // skipped, and a name "0" shows "1. SORU".
            if(baslangic){
                baslangic=false;
                try{
                    id = int.Parse(gameObject.transform.name);
                     soru_no.text =  ((id+1).ToString()+". SORU");
                }catch (UnityException){

                }
            }


        }
    }
    public void OnRemoveMe()
    {
    }


    public void click()
    {
        // id keeps 0 until a name has been parsed.
        mydata.secilen_soru = id;
        SceneManager.LoadScene("video");
    }
}

/*
 * Answer-review row: its object name is an answer index into the first section of the current
 * student's test, and it shows the marked answer, the correct answer, and a colour meaning
 * correct, blank or wrong.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class liste2ScrollItem : MonoBehaviour
{
    public Text cevap;
    public Text dogruCevap;
    public Image result;
    private bool baslangic = false;
    private int id;
   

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
                // Both strings are read at the same id, so the student answers must be at least as
                // long as the key that rows are counted from.
                char isaretlenen = mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumOgrenciCevaplari[id];

                char dogru = mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumCevapAnahtari_A[id];
                string turc = isaretlenen.ToString();
                // A space means the question was left unanswered, and it is shown as "-".
                if(turc == " ")
                {
                    turc = "-";
                }
                // The number shown is one-based: id 0 with answer A gives "1-) A".
                cevap.text = (id + 1) + "-) " + turc;
                dogruCevap.text = "Doğru Cevap: " + dogru.ToString();
                // Green on a match, yellow on a blank, red otherwise; equality is tested first, so
                // a blank that matches a blank key character counts as green.
                if (isaretlenen == dogru)
                    result.color = new Color32(35, 199, 77, 255);
                else if (isaretlenen.ToString() == " ")
                    result.color = new Color32(199, 194, 35, 255);
                else
                    result.color = new Color32(199, 35, 35, 255);


            }
            catch (UnityException e) { }

        }
        
    }



    public void onImgGoClick()
    {
    }
   

}

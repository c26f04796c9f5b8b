/*
 * Fills a grid with one row per section of mydata.test each time the view is enabled, then sizes
 * the scroll content to fit. It also fetches a ranking. clickSiralamaGetir shows the cvSiralama
 * panel and computes a 0–100 score from the first section. It sends that score with a device ID
 * from GetUniqueID and the test code. WaitForRequest shows the reply and hides the panel, or
 * leaves the panel up with an error message. GetUniqueID keeps the first ID it makes in
 * PlayerPrefs, so later calls return that same value.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class kttPuanlama2ScrollView : MonoBehaviour
{
    public GameObject item;
    public GridLayoutGroup gridLayout;
    public RectTransform scrollContent;

    public ScrollRect scrollRect;

    string sira;
    public CanvasGroup cvSiralama;

    public Text siralamaniz;
    public Text siralamaPanel;
    private void OnEnable()
    {
        InitializeList();


    }
    private void ClearOldElement()
    {
        for (int i = 0; i < gridLayout.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount and the child indexes
            // stay fixed while this loop runs.
            Destroy(gridLayout.transform.GetChild(i).gameObject);
        }
    }

    public void SetContentHeight()
    {
        // Height is n cells plus n - 1 gaps; for example, 4 rows with cell height 50 and spacing
        // 10 give 4*50 + 3*10 = 230. Width is fixed at 400.
        float height = (gridLayout.transform.childCount) * gridLayout.cellSize.y + (gridLayout.transform.childCount - 1) * gridLayout.spacing.y;
        scrollContent.sizeDelta = new Vector2(400, height);
    }

    private void InitializeList()
    {
        ClearOldElement();
        for (int i = 0; i < mydata.test.testBolumler.Bolumlerim.Count; i++)
        {
            // Each row is named by its index so kttPuanlama2ScrollItem can parse the name back
            // into a section index.
            InitializeNewItem(string.Empty + i);
        }
        SetContentHeight();
    }

    private void InitializeNewItem(string name)
    {
        GameObject currentItem = Instantiate<GameObject>(item);
        // The row is renamed before it is activated, so its first Update already sees an index
        // instead of "Item".
        currentItem.name = name;
        currentItem.transform.parent = gridLayout.transform;

        // Assigning transform.parent keeps the world scale, so the local scale is reset to one
        // afterward.
        currentItem.transform.localScale = Vector3.one;
        currentItem.SetActive(true);
    }

    /// <summary>
    /// Moves the scroll position linearly from 'from' to 'target' over 'time' seconds, one step per
    /// frame. Time 0.4 gives a rate of 2.5, so at 60 fps i grows by about 0.042 per frame and
    /// reaches 1 after about 24 frames; Mathf.Lerp clamps any overshoot.
    /// </summary>
    IEnumerator MoveTowardsTarget(float time, float from, float target)
    {
        float i = 0f;
        float rate = 1f / time;
        while (i < 1f)
        {
            i += rate * Time.deltaTime;
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(from, target, i);
            yield return 0;
        }
    }

    public void AddNewElement()
    {
        // The new row is named childCount + 1, and the target of 0 scrolls the vertical view to
        // its bottom.
        InitializeNewItem(string.Empty + (gridLayout.transform.childCount + 1));
        SetContentHeight();
        StartCoroutine(MoveTowardsTarget(0.4f, scrollRect.verticalNormalizedPosition, 0));
    }
    public void clickBtnGeri()
    {
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Returns the ID stored under the PlayerPrefs key "ID4" if one exists. Otherwise it stores and
    /// returns a new ID made of the hex seconds since a fixed epoch and two hex random numbers
    /// below 1,000,000,000. A new candidate is built and logged on every call, even when the stored
    /// ID is returned.
    /// </summary>
    public static string GetUniqueID()
    {
        string key = "ID4";

        var random = new System.Random();
        DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
        double timestamp = (System.DateTime.UtcNow - epochStart).TotalSeconds;

        
        string uniqueID = string.Format("{0:X}", Convert.ToInt32(timestamp)) + "-" +
                          string.Format("{0:X}", random.Next(1000000000)) + "-" +
                          string.Format("{0:X}", random.Next(1000000000));
        Debug.Log("Generated Unique ID: " + uniqueID);

       
        if (PlayerPrefs.HasKey(key))
        {
         uniqueID = PlayerPrefs.GetString(key);
        }
        else
        {
            PlayerPrefs.SetString(key, uniqueID);
            PlayerPrefs.Save();
        }

        Debug.Log("my unique id :" + uniqueID);
        
        return uniqueID;
        
    }

    IEnumerator WaitForRequest(WWW www)
    {
        // Yielding the WWW suspends this coroutine until the request completes.
        yield return www;

        if (www.error == null)
        {
            Debug.Log("WWW Ok! - result: " + www.text);
            sira = www.text;
            string tarih = System.DateTime.Now.ToString("dd-MM-yyyy|hh-mm-ss");

            // A reply containing a slash is read as rank and total candidates; any other reply is
            // shown unchanged.
            string[] bol = sira.Split('/');
            if(bol.Length > 1)
                siralamaniz.text = "Siralamanız : " + bol[0] + " - Toplam aday sayısı:" + bol[1];
            else {
                siralamaniz.text = sira;
            }
            
            cvSiralama.alpha = 0;
            cvSiralama.blocksRaycasts = false;
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            // On error the panel stays visible and shows this message instead of being hidden.
            siralamaPanel.text = "Hata: İnternet bağlantınızı kontrol ediniz!";
        }
    }

    void GetScore(string uid, string score, string sinavID, string testno)
    {
        string url = "http://www.quizranker.example/matematus/ranker.php?uid=" + uid + "&score=" + score +"&sid=" + sinavID + "&sno=" + testno;

        Debug.Log(url);
        WWWForm form = new WWWForm();
        var headers = new Hashtable();

        WWW www = new WWW(url);

        StartCoroutine(WaitForRequest(www));
    }

    public void clickSiralamaGetir()
    {
        cvSiralama.alpha = 1f;
        cvSiralama.blocksRaycasts = true;
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            string uid = GetUniqueID();

            // The score is the percentage of correct answers in the first section. For example, 30
            // correct, 5 wrong and 5 blank give 100/40 = 2.5 and a score of 75.
            double katsayi = 100.0 / (mydata.test.testBolumler.Bolumlerim[0].bolumDogru + mydata.test.testBolumler.Bolumlerim[0].bolumYanlis + mydata.test.testBolumler.Bolumlerim[0].bolumBos);
            double sonuc = katsayi * mydata.test.testBolumler.Bolumlerim[0].bolumDogru;

            // The test code is sent as both the exam ID and the test number.
            GetScore(uid, sonuc.ToString(), mydata.test.testKodu, mydata.test.testKodu);
        }
        else {
            siralamaPanel.text = "İnternet bağlantınız olmadığı için bu işlemi gerçekleştiremiyoruz!";
        }
    }
    public void ClickSiralamPanelKapat()
    {
        cvSiralama.alpha = 0;
        cvSiralama.blocksRaycasts = false;

    }
}

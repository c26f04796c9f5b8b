/*
 * Shows the teacher's results list. On enable it shows the participation count, fills the
 * wrong-per-correct and max score inputs from mydata, and recomputes each student's totals. It
 * then sorts the students by score from highest to lowest and builds one row per student, named by
 * list index. uygula stores the edited inputs in mydata and reloads the scene so this whole
 * process runs again. The other public methods clear the list or load other scenes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class kttSinavDynamicScrollView : MonoBehaviour {
    public GameObject item;
    public GridLayoutGroup gridLayout;
    public RectTransform scrollContent;

    public ScrollRect scrollRect;

    public InputField yanlisdogru;
    public InputField maxPuan;

    public Text txtkatilim;

    private static System.Comparison<OgrenciClass> cl;
    private void OnEnable()
    {
        txtkatilim.text = "Katılım: " + mydata.kttOgrenciler.Count.ToString();
        btnHesapla();

    }
    private void ClearOldElement()
    {
        for (int i = 0; i < gridLayout.transform.childCount; i++)
        {
            Destroy(gridLayout.transform.GetChild(i).gameObject);
        }
    }

    public void SetContentHeight()
    {
        float height = (gridLayout.transform.childCount) * gridLayout.cellSize.y + (gridLayout.transform.childCount - 1) * gridLayout.spacing.y;
        // Same height formula as the section list: n cells plus n - 1 gaps, with a fixed width of
        // 425.
        scrollContent.sizeDelta = new Vector2(425, height);
    }

    private void InitializeList()
    {
        ClearOldElement();
        for (int i = 0; i < mydata.kttOgrenciler.Count; i++)
        {
            InitializeNewItem(string.Empty + i);
        }
        SetContentHeight();
    }

    private void InitializeNewItem(string name)
    {
        GameObject currentItem = Instantiate<GameObject>(item);
        currentItem.name = name;
        currentItem.transform.parent = gridLayout.transform;

        currentItem.transform.localScale = Vector3.one;
        currentItem.SetActive(true);
    }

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
        Application.LoadLevel("ogretmen");

    }

    void btnHesapla()
    {
        yanlisdogru.text = mydata.yanlisDogru.ToString();
        maxPuan.text = mydata.maxPuan.ToString();

        // With no students, nothing is recomputed and no rows are built.
        if (mydata.kttOgrenciler.Count > 0)
        {

            foreach (OgrenciClass OGR in mydata.kttOgrenciler)
            {
                OGR.ToplamHesapla();

            }
            // Negating CompareTo sorts from highest to lowest, so index 0 holds the top score.
            // Rows are named after list indexes, so they must be built after the sort.
            mydata.kttOgrenciler.Sort(delegate(OgrenciClass x, OgrenciClass y) { return -1 * x.toplamPuan.CompareTo(y.toplamPuan); });
            InitializeList();
        }



    }

    public void clickBtnTemizle()
    {
        for (int i = 0; i < mydata.kttOgrenciler.Count; i++)
        {

            // Rows are found by the index names InitializeList gave them, before the list those
            // names index is cleared.
            GameObject jobButton = GameObject.Find(i.ToString());
            DestroyImmediate(jobButton);
        }
        mydata.kttOgrenciler.Clear();
        
        txtkatilim.text = "0";



    }

    public void uygula()
    {
        // Empty fields default to 0 for wrong-per-correct and 100 for the max score; other
        // non-numeric text still makes int.Parse throw.
        if (yanlisdogru.text == string.Empty)
        {
            yanlisdogru.text = "0";
        }
        if (maxPuan.text == string.Empty)
        {
            maxPuan.text = "100";
        }
        int s1 = int.Parse(yanlisdogru.text);
        int s2 = int.Parse(maxPuan.text);

        mydata.yanlisDogru = s1;
        mydata.maxPuan = s2;

        // Reloading the current scene runs OnEnable again, which recomputes every student's totals
        // with the new values.
        Application.LoadLevel(Application.loadedLevel);

    }

    public void gohome()
    {
        Application.LoadLevel(0);
    }

    public void goback()
    {
        Application.LoadLevel("YgsOptikokuma");
    }

    public void puanlama()
    {
        Application.LoadLevel("kttPuanlama");
    } 

}

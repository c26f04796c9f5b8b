using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class liste2ScrollView : MonoBehaviour
{
    public GameObject item;
    public UnityEngine.UI.GridLayoutGroup gridLayout; // this is the script that controls our grid layout
    public RectTransform scrollContent; // reference of our scroll rect content to set the items
    public ScrollRect scrollRect; // reference of our scroll rect
    
    public Text testbaslik, tarih, sonuc;

    public InputField ogrAdi, ogrNo;

   
    private void OnEnable()
    {
        InitializeList();

        
    }
    private void ClearOldElement()
    {
        // destroy old items
        for (int i = 0; i < gridLayout.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount does not shrink while
            // this loop runs.
            Destroy(gridLayout.transform.GetChild(i).gameObject);
        }

    }

    public void SetContentHeight() // we use it for positioning the content in the center of the scroll bar
    {
        // n cells plus n-1 gaps. With 20 cells of 50 and spacing 5, that is 1000 + 95 = 1095.
        float height = gridLayout.transform.childCount * gridLayout.cellSize.y + (gridLayout.transform.childCount - 1) * gridLayout.spacing.y;
        // The width is fixed at 313; only the height follows the item count.
        scrollContent.sizeDelta = new Vector2(313f, height);
    }

    private void InitializeList()
    {
        ClearOldElement(); // first we clear old items if we have any

        // One row per answer of the first section's key.
        for (int i = 0; i < mydata.ogrenci.test.testBolumler.Bolumlerim[0].bolumCevapAnahtari_A.Length; i++)
        {
            InitializeNewItem(string.Empty + i);
        }

        SetContentHeight(); // set content bound for stick it in the center of the scroll rect
    }

    private void InitializeNewItem(string name)
    {
        // instantiate an item in the prefab
        GameObject g = Instantiate(item);
        //we set the item name
        g.name = name;
        // we parent the item to content
        g.transform.parent = gridLayout.transform;
        // Setting parent keeps world scale, so local scale is reset to one.
        g.transform.localScale = Vector3.one;
        // Activation runs the item's OnEnable, which arms its one-time fill.
        g.SetActive(true);

    }

    // coroutine for moving to target 
    private IEnumerator MoveTowardsTarget(float time, float from, float target)
    {
        float i = 0.0f;
        // A time of 0.4 gives a rate of 2.5 per second. Lerp clamps the final step that passes 1.
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(from, target, i);
            yield return 0;
        }
    }

    /// <summary>
    /// Scrolls to 0, the bottom, over 0.4 seconds after adding an item.
    /// </summary>
    public void AddNewElement()
    {
        // instantiate a new item
        InitializeNewItem(string.Empty + (gridLayout.transform.childCount + 1));

        // reset content bounds
        SetContentHeight();

        // move to last position in scrollbar
        StartCoroutine(MoveTowardsTarget(0.4f, scrollRect.verticalNormalizedPosition, 0));
    }

    public void clickBtnGeri()
    {
        // Index 0 is the first scene in the build settings.
        SceneManager.LoadScene(0);
    }

    public void clickBtnKaydet()
    {
    }

    public void clickBtnSil()
    {

    }
    public void clickBtnUpdate()
    {

    }

}

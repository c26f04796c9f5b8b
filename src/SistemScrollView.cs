using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SistemScrollView : MonoBehaviour
{
    public GameObject item;
    public UnityEngine.UI.GridLayoutGroup gridLayout; // this is the script that controls our grid layout
    public RectTransform scrollContent; // reference of our scroll rect content to set the items
    public ScrollRect scrollRect; // reference of our scroll rect
    private DatabaseManager db2 = new DatabaseManager();
    public InputField ono,oadi;
    public Text uyari;
    /// <summary>
    /// Nothing is built on enable, so the grid keeps whatever children it already has.
    /// </summary>
    private void OnEnable()
    {
        
    }
    private void ClearOldElement()
    {
        // destroy old items
        for (int i = 0; i < gridLayout.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays fixed during the
            // loop.
            Destroy(gridLayout.transform.GetChild(i).gameObject);
        }

    }

    public void SetContentHeight() // we use it for positioning the content in the center of the scroll bar
    {
        // n cells plus n-1 gaps, e.g. 3 cells of 80 with spacing 10 give 240 + 20 = 260.
        float height = gridLayout.transform.childCount * gridLayout.cellSize.y + (gridLayout.transform.childCount - 1) * gridLayout.spacing.y;
        scrollContent.sizeDelta = new Vector2(313f, height);
    }

    private void InitializeList()
    {
        ClearOldElement(); // first we clear old items if we have any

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
        // Activation runs the item's OnEnable, which arms its one-time setup.
        g.SetActive(true);

    }

    // coroutine for moving to target 
    private IEnumerator MoveTowardsTarget(float time, float from, float target)
    {
        float i = 0.0f;
        // A time of 0.4 gives 2.5 per second. Lerp clamps the overshoot on the last frame.
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(from, target, i);
            yield return 0;
        }
    }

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

    public void clickBtnSave()
    {
        // Either field alone is enough to save, so a name without a number, or a number without a
        // name, is accepted.
        if (ono.text != string.Empty || oadi.text != string.Empty)
        {
            ogrenci yeni = new ogrenci();
            yeni.ad_soyad = oadi.text;
            yeni.ogrenci_no = ono.text;
            db2.OgrenciEkle(yeni);
            // The "tests" scene loads only when a record was passed to OgrenciEkle.
            SceneManager.LoadScene("tests");
            
        }
        
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class booksScrollView : MonoBehaviour
{
    public Text uyari;
    public GameObject item;
    public UnityEngine.UI.GridLayoutGroup gridLayout; // this is the script that controls our grid layout
    public RectTransform scrollContent; // reference of our scroll rect content to set the items
    public ScrollRect scrollRect; // reference of our scroll rect
    private DatabaseManager db2 = new DatabaseManager();
    private void OnEnable()
    {
        // Units are fetched only when the shared list is empty, so coming back to this scene
        // reuses the list already held.
        if(mydata.uniteler.Count == 0)
        {
            db2.GetUniteler();
        }

        InitializeList();

        
    }
    private void ClearOldElement()
    {
        // destroy old items
        for (int i = 0; i < gridLayout.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed and the loop
            // reaches every child.
            Destroy(gridLayout.transform.GetChild(i).gameObject);
        }

    }

    public void SetContentHeight() // we use it for positioning the content in the center of the scroll bar
    {
        // n cells plus n-1 gaps, e.g. 5 cells of 100 with spacing 10 give 5*100 + 4*10 = 540.
        float height = gridLayout.transform.childCount * gridLayout.cellSize.y + (gridLayout.transform.childCount - 1) * gridLayout.spacing.y;
        scrollContent.sizeDelta = new Vector2(313f, height);
    }

    private void InitializeList()
    {
        ClearOldElement(); // first we clear old items if we have any

        for (int i = 0; i < mydata.uniteler.Count; i++)
        {
            // The item's name is its index into mydata.uniteler; the item parses it back in
            // Update.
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
        // Activating the clone runs its OnEnable, which arms the one-time fill in Update.
        g.SetActive(true);

    }

    // coroutine for moving to target 
    private IEnumerator MoveTowardsTarget(float time, float from, float target)
    {
        float i = 0.0f;
        // A time of 0.4 gives a rate of 2.5 per second. The last step can pass 1, but Mathf.Lerp
        // clamps t.
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(from, target, i);
            yield return 0;
        }
    }

    /// <summary>
    /// A normalized position of 0 is the bottom of a vertical scroll rect.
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

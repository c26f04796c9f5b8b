/*
 * Builds the student list screen. On enable it loads all students into mydata.ogrenciler, destroys
 * old rows and spawns one copy of the item template per student, naming each copy by its index so
 * ogrScrollItem can find its data. The content height is then sized to fit the rows. Saving a new
 * student writes it through DatabaseManager and reloads the scene, which rebuilds the list from
 * the database.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ogrScrollView : MonoBehaviour
{

	public GameObject item;
	public GridLayoutGroup gridLayout;
	public RectTransform scrollContent;
	public ScrollRect scrollRect;
    DatabaseManager db2 = new DatabaseManager();
    public InputField ono;
    public InputField oadi;


    void OnEnable()
    {
        mydata.ogrenciler = db2.OgrencileriGetir();
        InitializeList();
    }


    void ClearOldElement()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
        // runs.
        for (int i = 0; i < gridLayout.transform.childCount; i++)
        {
            Destroy(gridLayout.transform.GetChild(i).gameObject);
        }
    }

    public void SetContentHeight()
    {
        // With 3 rows, a cell height of 100 and spacing of 10, the height is 3*100 + 2*10 = 320;
        // the width stays fixed at 313.
        float height = gridLayout.transform.childCount * gridLayout.cellSize.y + (gridLayout.transform.childCount - 1) * gridLayout.spacing.y;
		scrollContent.sizeDelta  = new Vector2 (313f, height);
	}

	void InitializeList()
	{
		ClearOldElement ();

        for (int i = 0; i < mydata.ogrenciler.Count; i++) 
		{
			// Names are the indexes "0", "1" and so on, which ogrScrollItem parses back into an
			// index.
			InitializeNewItem ("" + i);
		}
		SetContentHeight ();
	}

	void InitializeNewItem(string name)
	{
		GameObject newItem = Instantiate (item);
		newItem.name = name;
        newItem.transform.parent = this.gridLayout.transform;
        // Parenting keeps the world transform, so the scale is reset to one to match the grid.
        newItem.transform.localScale = Vector3.one;
		newItem.SetActive(true);
	}

	private IEnumerator MoveTowardsTarget(float time, float from, float target)
	{
		// A time of 0.4 gives a rate of 2.5 per second, so i reaches 1 after about 0.4 seconds,
		// and Lerp clamps any overshoot past the target.
		float i = 0f,rate = 1f/time;
		while (i < 1f) 
		{
			i += rate * Time.deltaTime;
			scrollRect.verticalNormalizedPosition = Mathf.Lerp (from, target, i);
			yield return 0;
		}
	}

	public void AddNewElement()
	{
		InitializeNewItem(""+(gridLayout.transform.childCount+1));
		SetContentHeight ();
        // Scrolls to the bottom, normalized position 0, so the new row comes into view.
        StartCoroutine(MoveTowardsTarget(0.4f, scrollRect.verticalNormalizedPosition, 0f));
    }

    public void clickBtnGeri()
    {
        SceneManager.LoadScene(0);
    }

    public void clickBtnSave()
    {
        // Saves when either field has text and does nothing when both are empty.
        if(ono.text != string.Empty || oadi.text != string.Empty)
        {
            ogrenci ogr = new ogrenci();
            ogr.ad_soyad = oadi.text;
            ogr.ogrenci_no = ono.text;
            db2.OgrenciEkle(ogr);
            SceneManager.LoadScene("ogrenciler");
        }


    }




}

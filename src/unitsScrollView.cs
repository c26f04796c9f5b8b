/*
 * Fills a scrollable grid with one prefab copy for each entry in mydata.kitaplar every time the
 * object is enabled, naming the copies by index from "0", then sizes the scroll content to fit
 * them. AddNewElement appends one more copy and animates the scroll to the bottom, and two buttons
 * change scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class unitsScrollView : MonoBehaviour {
    //İtem için prefab 
	public GameObject item;
	//Gridlayoutumuzu buraya bağlayalım.
	public GridLayoutGroup gridLayout;
	//Yükseküğünü artırıp azaltacağımız içerik elemanı
	public RectTransform scrollContent;
	public ScrollRect scrollRect;
	public Text kitapBaslik, uyari;

	DatabaseManager db2 = new DatabaseManager();

	void OnEnable() {
		InitializeList();
	}

	void ClearOldElement() {
        //Unity içindeki geri sil.
        for (int i = 0; i < gridLayout.transform.childCount; i++)
            Destroy(gridLayout.transform.GetChild(i).gameObject);
	}

	/// <summary>
	/// Height is the cell heights plus the gaps between them; with 3 children, cellSize.y 100 and
	/// spacing.y 10 it gives 3*100 + 2*10 = 320. Width is fixed at 313.
	/// </summary>
	public void SetContentHeight() {
		//İtem yüksekliği
		float height = gridLayout.transform.childCount * gridLayout.cellSize.y + 
			((gridLayout.transform.childCount - 1) * gridLayout.spacing.y);

        //Boyut burada belirlenir.
		scrollContent.sizeDelta = new Vector2(313f, height);
	}

	void InitializeList() {
		ClearOldElement();

        for (int i = 0; i < mydata.kitaplar.Count; i++)
        {
            InitializeNewItem(i + string.Empty);
        }
		SetContentHeight();
	}

	void InitializeNewItem(string name) {
        //Yeni ekleneceğin prefabı ayarlıyoruz.
        
        GameObject go = Instantiate(item);

        go.name = name;
        go.transform.parent = gridLayout.transform;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
    }




	/// <summary>
	/// rate is the share of the move done per second, so time 0.4 gives 2.5 and t passes 1 after
	/// about 0.4 seconds; Lerp clamps t, so the last frame lands exactly on target. Each yield
	/// waits one frame.
	/// </summary>
	IEnumerator MoveTowardsTarget(float time ,float from, float target) {
        float t = 0.0f;
        float rate = (1.0f / time);

        while (t < 1.0f)
        {
            t += rate * Time.deltaTime;
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(from, target, t);
            yield return 0;
        }
        
	}

	public void AddNewElement() {
		// The name is the child count plus one, so with 3 children the new item is named "4".
		InitializeNewItem(string.Empty + (gridLayout.transform.childCount + 1));
		SetContentHeight();
		//Aşağıda doğru hareketlendirelim
		StartCoroutine(MoveTowardsTarget(0.4f, scrollRect.verticalNormalizedPosition, 0.0f));
	}

	public void clickBtnGeri()
    {
            SceneManager.LoadScene("branslar");
    }

	public void clickBtnHome()
    {
            // Loads the first scene in the build settings.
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

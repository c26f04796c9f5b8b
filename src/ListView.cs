using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The reading scene's list of read students: one kttSinavScrollItem row per entry of
/// mydata.kttOgrenciler, named by its index and totalled as in kttSinavlar.
/// </summary>
public class ListView : MonoBehaviour
{
    public GameObject item;
    public GridLayoutGroup gridLayout;
    public RectTransform scrollContent;

    public void ListeyiOlustur()
    {
        StartCoroutine(Olustur());
    }

    // The reader adds the sheet just after it calls ListeyiOlustur, so the rows are built a frame later.
    IEnumerator Olustur()
    {
        yield return null;
        for (int i = 0; i < gridLayout.transform.childCount; i++)
        {
            Destroy(gridLayout.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < mydata.kttOgrenciler.Count; i++)
        {
            mydata.kttOgrenciler[i].ToplamHesapla();
            GameObject g = Instantiate(item);
            g.name = string.Empty + i;
            g.transform.parent = gridLayout.transform;
            g.transform.localScale = Vector3.one;
            g.SetActive(true);
        }
        float height = mydata.kttOgrenciler.Count * gridLayout.cellSize.y + (mydata.kttOgrenciler.Count - 1) * gridLayout.spacing.y;
        scrollContent.sizeDelta = new Vector2(425, height);
    }
}

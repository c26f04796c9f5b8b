/*
 * Shows a titled, scrollable grid of questions for the entry held in mydata.vt, fetching it from a
 * web service when nothing is cached. On enable, cached data goes straight to InitializeList;
 * otherwise veriGetir checks reachability and GetScore starts a request. WaitForRequest then
 * parses the JSON reply into mydata.vt, fills the title and builds the list. One prefab copy is
 * made per entry, named by its index. Failures appear in the cvInfo panel, which blocks clicks
 * while visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class view : MonoBehaviour
{
    //İtem için prefab 
	public GameObject item;
	//Gridlayoutumuzu buraya bağlayalım.
	public GridLayoutGroup gridLayout;
	//Yükseküğünü artırıp azaltacağımız içerik elemanı
	public RectTransform scrollContent;
	public ScrollRect scrollRect;
	public CanvasGroup cvLoading, cvInfo;
	public Text cvInfo_text;
	public Text title;
	void OnEnable() {
		if(mydata.vt.data.Count > 0)
        {
			// nm is split at each '/' and every part is appended to the title on its own line, so
			// "a/b" adds "a\nb\n".
			string[] arrayWord = mydata.vt.nm.Split('/');
			foreach (string word in arrayWord)
			{
				title.text += word + "\n";
			}
            InitializeList();
		}
		else{
			// The loading panel stays visible until a successful reply hides it.
			cvLoading.alpha = 1;
			veriGetir();
		}

	}

	void ClearOldElement() {
        //Unity içindeki geri sil.
        for (int i = 0; i < gridLayout.transform.childCount; i++)
        {
            Destroy(gridLayout.transform.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Same sizing as the cell heights plus gaps, here with a fixed width of 600.
	/// </summary>
	public void SetContentHeight() {
		//İtem yüksekliği
		float height = gridLayout.transform.childCount * gridLayout.cellSize.y + 
			((gridLayout.transform.childCount - 1) * gridLayout.spacing.y);

        //Boyut burada belirlenir.
		scrollContent.sizeDelta = new Vector2(600f, height);
	}

	void InitializeList() {
		ClearOldElement();

        for (int i = 0; i < mydata.vt.data.Count; i++)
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




	IEnumerator MoveTowardsTarget(float time ,float from, float target) {
        float t = 0.0f;
        float rate = (1.0f / time);

        while (t < 1.0f)
        {
            // With time 0.4, t grows by 2.5 per second and reaches 1 after about 0.4 seconds; Lerp
            // clamps t so the last frame sets target.
            t += rate * Time.deltaTime;
            scrollRect.verticalNormalizedPosition = Mathf.Lerp(from, target, t);
            yield return 0;
        }
        
	}

	public void AddNewElement() {
		InitializeNewItem(string.Empty + (gridLayout.transform.childCount + 1));
		SetContentHeight();
		//Aşağıda doğru hareketlendirelim
		StartCoroutine(MoveTowardsTarget(0.4f, scrollRect.verticalNormalizedPosition, 0.0f));
	}


	public void yenile()
    {
            // Reloads the current scene, which enables this object again.
            Application.LoadLevel(Application.loadedLevel);
    }

	public void clickBtnGeri()
    {
            Application.LoadLevel(0);
    }

	/// <summary>
	/// Returns the ID stored in PlayerPrefs under "ID4", so the value saved by the first call is
	/// reused on every later call and run. A candidate is built first from the whole seconds since
	/// a fixed UTC start and two random numbers below 1000000000, each in hexadecimal and joined
	/// with hyphens; it is kept only when nothing is stored yet.
	/// </summary>
	public static string GetUniqueID()
	{
		string key = "ID4";

		System.Random rand = new System.Random();

		DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
		double timestamp = (DateTime.UtcNow - epochStart).TotalSeconds;

		string uid = String.Format("{0:X}", Convert.ToInt32(timestamp)) + "-" + String.Format("{0:X}", rand.Next(1000000000)) + "-" + String.Format("{0:X}", rand.Next(1000000000));

		Debug.Log("Generated Unique ID: " + uid);

		if (PlayerPrefs.HasKey(key))
		{
			uid = PlayerPrefs.GetString(key);
		}
		else
		{
			PlayerPrefs.SetString(key, uid);
			PlayerPrefs.Save();
		}

		Debug.Log("my unique id :" + uid);
		return uid;
	}

    IEnumerator WaitForRequest(WWW www)
    {
        // Waits until the request finishes before error or text is read.
        yield return www;

        // check for errors
        if (www.error == null)
        {

			JsonData data = JsonMapper.ToObject(www.text);

			// The list is replaced before the status check, so a failed reply leaves it empty.
			mydata.vt.data = new List<video_soru>();
			// The status value must read exactly "True"; anything else shows the reply's error
			// field instead.
			if (data["status"].ToString().Equals("True"))
			{		
				mydata.vt.id = data["id"].ToString();
				mydata.vt.nm= data["nm"].ToString();
				mydata.vt.status= data["status"].ToString();
				string[] arrayWord = mydata.vt.nm.Split('/');
				foreach (string word in arrayWord)
				{
					title.text += word + "\n";
				}
				// Each element of the data array becomes one video_soru holding its id and html5
				// values.
				for (int i = 0; i < data["data"].Count; i++)
				{
					video_soru vs = new video_soru();
					vs.id = data["data"][i]["id"].ToString();
					vs.html5 = data["data"][i]["html5"].ToString();
					mydata.vt.data.Add(vs);
			
				}
				cvLoading.alpha = 0;
				InitializeList();
			}
			else{
				var res = data["error"].ToString();

				cvInfo.alpha = 1;
				cvInfo.blocksRaycasts = true;
				cvInfo_text.text = res;
			}

        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            cvInfo.alpha = 1;
            cvInfo.blocksRaycasts = true;
            cvInfo_text.text = "İnternet bağlantınız olmayabilir!";
        }
    }


	private void GetScore(){
		//url
		
			string url = "http://limit.example/mobile_solved/mobile_watch.php?action=qr_read&qr="+mydata.qr;
			Debug.Log(url);

            WWW getRequest = new WWW(url);
            // WaitForRequest handles the reply on later frames.
            StartCoroutine(WaitForRequest(getRequest));
	}
		
	

    public void veriGetir()
    {
		// NetworkReachability.NotReachable  yok//
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            cvInfo.alpha = 1;
			cvInfo.blocksRaycasts = true;
            cvInfo_text.text = "İnternet bağlantınız olmayabilir!";
        }				
			
       else
        {		
				GetScore();
            	cvInfo.alpha = 0;
				cvInfo.blocksRaycasts = false;
       }
    }
}

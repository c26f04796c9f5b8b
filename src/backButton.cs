/*
 * On Android, the back/Escape key loads a scene chosen by the name of the scene that was active
 * when this component started.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;          // bu kütüphane, sahneyi açmak için lazım

public class backButton : MonoBehaviour {
    public EasyTween exitButton;
    public EasyTween closeFooter;
    private static Dictionary<string, int> ck;

    /// <summary>
    /// Set only once, in Start, so the switch in Update always uses the start-time scene name.
    /// </summary>
    private string LoadedLevel = string.Empty;



    void Start () {
        LoadedLevel = Application.loadedLevelName;
        }


   

    void Update () {
		// Only Android is checked, so Escape does nothing in the editor or on any other platform.
		if (Application.platform == RuntimePlatform.Android )
		{
			// Back button or Escape
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Scene names not listed here, and "kulturmain", leave the current scene in place;
				// scene 0 is loaded by build index.
				switch(LoadedLevel)
				{
				case "YgsOptikokuma":
					    SceneManager.LoadScene(0);
						break;
				case "kulturmain":
					    break;
				case "YgsTestSonucu":
                        SceneManager.LoadScene("YgsPuanlama");
						break;
                    case "YgsPuanlama":
                        // The static mydata.Ogrenci flag picks the target: true goes to
                        // "YgsOptikokuma", false to "YgsSinavlar". The "kttPuanlama" case makes
                        // the same choice, with "kttSinavlar" as the false target.
                        if (mydata.Ogrenci)
                        {
                            SceneManager.LoadScene("YgsOptikokuma");
                        }
                        else
                        {
                            SceneManager.LoadScene("YgsSinavlar");
                        }
                        break;
				case "YgsOptikgoster":
                        SceneManager.LoadScene("YgsOptikokuma");
						break;
					case "YgsSinavlar":
                        SceneManager.LoadScene("YgsOptikokuma");
						break;
					case "kttPuanlama":
                         if (mydata.Ogrenci)
                        {
                            SceneManager.LoadScene("YgsOptikokuma");
                        }
                        else
                        {
                            SceneManager.LoadScene("kttSinavlar");
                        }

						break;
				case "kttSinavlar":
                        SceneManager.LoadScene("YgsOptikokuma");
						break;
				}

			}
		}

	}

}

using UnityEngine;
using System.IO;

public class DatabaseHelper : MonoBehaviour
{

    private SqliteDatabase sqlDB;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        string filepath = Path.Combine(Application.persistentDataPath, "optikus2");
        // Copy DB file inside internal memory
        string streamPath = Path.Combine(Application.streamingAssetsPath, "optikus2");

        // Copies only on first run, so a newer bundled database never replaces an existing copy.
        if (!File.Exists (filepath)) {
			if (Application.platform == RuntimePlatform.Android) {
				WWW loadDB = new WWW (streamPath);
				while (!loadDB.isDone) {
				}
				File.WriteAllBytes (filepath, loadDB.bytes);
			} else {
                File.Copy(streamPath, filepath, true);
			}
		}
       sqlDB = new SqliteDatabase(filepath);
    }
}

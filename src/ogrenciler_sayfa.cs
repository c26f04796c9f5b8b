using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Attached to the students scene; both lifecycle hooks are empty, so it adds no behaviour.
/// </summary>
public class ogrenciler_sayfa : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

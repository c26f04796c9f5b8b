/*
 * Drives the main page. Start clears mydata.vt.data, runs a one-time update if one is pending, and
 * then loads the active test through DatabaseManager and shows its names. The side-menu panels are
 * CanvasGroups that are shown or hidden by setting alpha and blocksRaycasts together. Before any
 * panel is shown, closeAll hides all five of them. The remaining handlers flip the student/teacher
 * flag in mydata or load other scenes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class anasayfa : MonoBehaviour {

	public Text test_adi,kitap_adi,mode_txt;
	public CanvasGroup info_optik_yatay,info_optik_dikey;
	public CanvasGroup menuCanvas;
	public CanvasGroup menuAnasayfa,menuGuncelle,menuIletisim,menuCikis,menuNasil;
	public EasyTween ea;
	public Guncelle guncelle;
	DatabaseHelper dbhelper;
	DatabaseManager db2;

	// Use this for initialization
	void Start () 
	{
		mydata.vt.data= new List<video_soru> ();
		dbhelper = new DatabaseHelper();
		db2 = new DatabaseManager();
		// ilkGuncelleme clears mydata.ilkGuncelle, so the forced update panel opens only while
		// that flag is still set.
		ilkGuncelleme();
		String test_no = db2.getSecim();
        Debug.Log("test_no:" + test_no);
        // When no test has been chosen, TestGetir3 supplies the default test, and its code is
        // stored under the "test_no" key in PlayerPrefs.
        if (test_no == null || test_no == String.Empty) {
			mydata.test = db2.TestGetir3();
			PlayerPrefs.SetString ("test_no", mydata.test.testKodu);
			test_adi.text = mydata.test.testAdi;
			kitap_adi.text = mydata.test.testBaslik;
		} else {
			mydata.test = db2.TestGetir2 (test_no);
			// A stored code that returns no test falls back to the same default as the empty case.
			if (mydata.test == null) {
				mydata.test = db2.TestGetir3 ();
			}
			test_adi.text = mydata.test.testAdi;
			kitap_adi.text = mydata.test.testBaslik;
			PlayerPrefs.SetString ("test_no", mydata.test.testKodu);
		}

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Flips the flag and sets the label to the new mode's name.
	/// </summary>
	public void changeMode() {
		if (mydata.Ogrenci) {
			mydata.Ogrenci = false;
			mode_txt.text = "Öğretmen";
		} else {
			mydata.Ogrenci = true;
			mode_txt.text = "Öğrenci";
		}
	}

  	public void open_panel_yatay() 
	{
		info_optik_yatay.alpha = 1;
		info_optik_yatay.blocksRaycasts = true;
	}
	public void open_panel_dikey()
	{
		info_optik_dikey.alpha = 1;
		info_optik_dikey.blocksRaycasts = true;
	}
	public void ogrenci_screen() {
		SceneManager.LoadScene("ogrenciler" , LoadSceneMode.Single);
	}
	public void open_panel_yatay_close() 
	{
		info_optik_yatay.alpha = 0;
		info_optik_yatay.blocksRaycasts = false;
	}
	public void open_panel_dikey_close()
	{
		info_optik_dikey.alpha = 0;
		info_optik_dikey.blocksRaycasts = false;
	}
	private void ilkGuncelleme() 
	{
		if (mydata.ilkGuncelle)
		{
			closeAll();
			menuGuncelle.alpha = 1;
			menuGuncelle.blocksRaycasts = true;
			mydata.ilkGuncelle = false;
			guncelle.clickGuncelle();
		}
	}
	public void menuButtonClick()
	{
		// Only an alpha of exactly 1 counts as open, and any other value opens the menu.
		if (menuCanvas.alpha == 1)
		{
			menuCanvas.alpha = 0;
			menuCanvas.blocksRaycasts = false;
		} else
		{
			menuCanvas.alpha = 1;
			menuCanvas.blocksRaycasts = true;
		}
	}
	public void MenuAnasayfa()
	{
		closeAll();
		menuAnasayfa.alpha = 1;
		menuAnasayfa.blocksRaycasts = true;
		ea.OpenCloseObjectAnimation();
		menuCanvas.alpha = 0;
		menuCanvas.blocksRaycasts = false;
	}
	public void MenuGuncelle()
	{
		closeAll();
		menuGuncelle.alpha = 1;
		menuGuncelle.blocksRaycasts = true;
		ea.OpenCloseObjectAnimation();
		menuCanvas.alpha = 0;
		menuCanvas.blocksRaycasts = false;
	}
	public void MenuIletisim()
	{
		closeAll();
		menuIletisim.alpha = 1;
		menuIletisim.blocksRaycasts = true;
		ea.OpenCloseObjectAnimation();
		menuCanvas.alpha = 0;
		menuCanvas.blocksRaycasts = false;
	}
	public void MenuCikis()
	{
		closeAll();
		menuCikis.alpha = 1;
		menuCikis.blocksRaycasts = true;
		ea.OpenCloseObjectAnimation();
		menuCanvas.alpha = 0;
		menuCanvas.blocksRaycasts = false;
	}
	/// <summary>
	/// Unlike the other menu handlers, this one does not call ea.OpenCloseObjectAnimation.
	/// </summary>
	public void MenuNasil()
	{
		closeAll();
		menuNasil.alpha = 1;
		menuNasil.blocksRaycasts = true;
		menuCanvas.alpha = 0;
		menuCanvas.blocksRaycasts = false;
	}

	private void closeAll() 
	{
		menuAnasayfa.alpha = 0;
		menuAnasayfa.blocksRaycasts = false;
		menuGuncelle.alpha = 0;
		menuGuncelle.blocksRaycasts = false;
		menuCikis.alpha = 0;
		menuCikis.blocksRaycasts = false;
		menuIletisim.alpha = 0;
		menuIletisim.blocksRaycasts = false;
		menuNasil.alpha = 0;
		menuNasil.blocksRaycasts = false;
	}
	public void yatay_optik_oku()
	{
		// Both optic buttons load the same scene. The horizontal one sets teacher mode (false) and
		// the vertical one sets student mode (true).
		mydata.Ogrenci = false;
		SceneManager.LoadScene("OptikokumaYatay" , LoadSceneMode.Single);
	}
	public void dikey_optik_oku()
	{
		mydata.Ogrenci = true;
		SceneManager.LoadScene("OptikokumaYatay", LoadSceneMode.Single);
	}

	public void CikisEvet() {
		Application.Quit();
	}

	/// <summary>
	/// Returns to the main panel but leaves menuCanvas and the animation untouched.
	/// </summary>
	public void CikisHayir() {
		closeAll();
		menuAnasayfa.alpha = 1;
		menuAnasayfa.blocksRaycasts = true;
	}

	public void Test_Sec() {
		SceneManager.LoadScene("branslar" , LoadSceneMode.Single);
	}

}

/*
 * Runs the intro screen. While it is active, Update loads the bottom ad banner once and checks for
 * the Escape exit screen. Persistent.testing resets the saved progress on Start. The static gogo
 * call, used by the graphics buttons, switches to level select and clears the once-only flags so
 * that the banner is loaded again on a later visit.
 */
using UnityEngine;

public class Menu_Intro : MonoBehaviour 
{
	public GameObject levelSelect;
	public GameObject moreGamesButton;

	static bool addedIAS = false;
	static bool addedAdmob = false;
	
	int frameCount = 0;

	void Start()
	{
		self = this;
		gameObject.SetActive(true);

		if (Persistent.testing)
		{
			PlayerPrefs.SetInt("shownRateScreen", 0);
			
			PlayerPrefs.SetInt("medal", 0);
			PlayerPrefs.SetFloat("best", 0);
			
			PlayerPrefs.Save();
		}
		
	}
	
	public static Menu_Intro self = null;

	// Update is called once per frame
	bool escWasDown = false;
	void Update () {

		// The static flag keeps the banner from being loaded again every frame. gogogo clears it.
		if (Persistent.self != null && !Persistent.disableAds && !addedAdmob) 
		{
			addedAdmob = true;
			AdMob_Manager.Instance.LoadBanner(AdmobAd.BannerAdType.Banner, AdmobAd.AdLayout.Bottom, true);

		}

		Persistent.checkEscapeKeyForExitScreen ();

		frameCount++;
	}
	
	public static void gogo()
	{
		if (self != null)
		{
			self.gogogo();	
		}
	}

	void gogogo()
	{
		levelSelect.SetActive(true);
		Menu_LevelSelect.show(false);
		gameObject.SetActive(false);

		addedIAS = false;
		addedAdmob = false;
		frameCount = 0;

		IAS_Manager.Instance.ResetMainBanners ();
	}
}

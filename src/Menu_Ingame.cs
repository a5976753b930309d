/*
 * A single persistent instance holds the in-game overlay panels, and other code opens or closes
 * them through static methods that go through self. Those methods pause or resume play, hide or
 * show the ad banner, and log screens. showRestartScreen also keeps the best distance and the
 * medal in PlayerPrefs.
 */
using UnityEngine;

public class Menu_Ingame : MonoBehaviour {
	public static Menu_Ingame self;
	public GameObject WinScreen;
	public GameObject WinScreenLastLevel;
	public GameObject RestartScreen;
	public GameObject MenuBackground;
	public GameObject enjoyScreen;
	public GameObject rateScreen;
	public GameObject clickGuard;
	public GameObject RestartScreenBasic;
	public GameObject backScreen;

	public GUIText medalText1;
	public GUIText medalText2;

	public GUIText bestScore1;
	public GUIText bestScore2;
	public GUIText myScore1;
	public GUIText myScore2;

	/// <summary>
	/// The first instance survives scene loads, and any later copy destroys itself, so self always
	/// points to that first instance.
	/// </summary>
	static bool created = false;

	public static string[] medalNames = {
		"Bronze",
		"Silver",
		"Gold",
		"Platinum",
		"Awesome",
		"Cheater"
	};	

	/// <summary>
	/// Hides every panel except backScreen. The check on self makes it a no-op before the first
	/// Awake.
	/// </summary>
	public static void clearMe()
	{
		if (self != null)
		{
			self.WinScreen.SetActive(false);
			self.WinScreenLastLevel.SetActive(false);
			self.RestartScreen.SetActive(false);
			self.MenuBackground.SetActive(false);
			self.enjoyScreen.SetActive(false);
			self.rateScreen.SetActive(false);
			self.clickGuard.SetActive(false);
			self.RestartScreenBasic.SetActive(false);
		}
	}

	void Awake ()
	{
		if (!created)
		{
			DontDestroyOnLoad (gameObject);
			created = true;
			self = this;
			
			if (clickGuard != null)
			{
				// Stretches the click guard over the whole screen so that it covers everything
				// behind an open panel.
				clickGuard.GetComponent<GUITexture>().pixelInset = new Rect(0,0, Screen.width, Screen.height);
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Pauses the level and hides the banner while the exit screen is up. hideBackScreen undoes
	/// both and resets the back-screen banners.
	/// </summary>
	public static void showBackScreen (int nextScreen = 0)
	{
		Menu_LevelSelect.pauseGame();
		self.backScreen.SetActive(true);

		AdMob_Manager.Instance.HideBanner (true);
		GoogleAnalytics.Instance.LogScreen ("Exit Screen: " + Menu_LevelSelect.currentLevelID);
	}

	public static void hideBackScreen()
	{
		Menu_LevelSelect.unPauseGame();

		self.backScreen.SetActive(false);

		AdMob_Manager.Instance.ShowBanner ();
		GoogleAnalytics.Instance.LogScreen ("ExitMenu: Level Continued: "  + Menu_LevelSelect.currentLevelID);

		IAS_Manager.Instance.ResetBackscreenBanners ();
	}

	public static void showEnjoyScreen()
	{
		Persistent.self.disableUI();
		self.enjoyScreen.SetActive(true);
		self.clickGuard.SetActive(true);
	}

	public static void showRateScreen()
	{
		clearMe();	

		iPhoneTextCS.self.clearMe();
		
		ControlHandler.hideControls();

		AdMob_Manager.Instance.HideBanner (false);

		self.rateScreen.SetActive(true);

		self.clickGuard.SetActive(true);
	}

	public static void showLevelPassed()
	{
		if (Menu_LevelSelect.currentLevelID != 20)
		{
			Menu_LevelSelect.nextLevel();
		}
		else
		{
			self.WinScreenLastLevel.SetActive(true);
		}
	}


	public static void showRestartScreenBasic()
	{
		ControlHandler.hideBottomControls ();
		self.RestartScreenBasic.SetActive(true);
	}
	/// <summary>
	/// The score is the bike position floored to whole metres. The medal is recomputed only when
	/// the score beats the stored best: above 20 gives Silver, above 40 Gold, above 100 Platinum
	/// and above 200 Awesome. For example, a new best of 150 stores id 3, Platinum. Otherwise the
	/// stored medal id is shown unchanged, with Bronze (0) as the default.
	/// </summary>
	public static void showRestartScreen()
	{
		self.RestartScreen.SetActive(true);

		float score = Mathf.Floor(Motorcycle_Controller.bikePos);
		float best = PlayerPrefs.GetFloat("best", 0);
		int curMedalId = PlayerPrefs.GetInt("medal", 0);
		if (score > best)
		{
			best = score;
			PlayerPrefs.SetFloat("best", best);

			if (best>20)
			{
				curMedalId = 1;
			}
			if (best>40)
			{
				curMedalId = 2;
			}
			if (best>100)
			{
				curMedalId = 3;
			}
			if (best>200)
			{
				curMedalId = 4;
			}
			PlayerPrefs.SetInt("medal", curMedalId);
		}

		// Each text is written to two GUIText fields.
		string medal = "Medal: " + medalNames[curMedalId];
		self.medalText1.text = medal;
		self.medalText2.text = medal;


		string tscoreBest = best + "m";
		self.bestScore1.text = tscoreBest;
		self.bestScore2.text = tscoreBest;

		string tscoreMy = score + "m";
		self.myScore1.text = tscoreMy;
		self.myScore2.text = tscoreMy;
	}
}

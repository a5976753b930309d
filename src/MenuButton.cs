/*
 * Each MenuButton is a screen button whose inspector flags choose what a click does, such as
 * restarting, advancing levels, opening store pages, picking a graphics mode or answering the exit
 * and rate screens. Every frame, Update counts down clickTimer, handles keyboard shortcuts once
 * the timer reaches -1, and then asks clicked() whether a press and release happened over the
 * button's GUITexture. clicked() reads touches on Android and iPhone and the mouse elsewhere.
 * After any click, the timer is reset, so every action is locked out again for a short run of
 * frames.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
	/// <summary>
	/// Frames of lock-out. Update lowers the timer by one per frame until -1, so the value 20 means
	/// 21 frames pass before the button reacts.
	/// </summary>
	public const int clickTimerDefault = 20;
	public int clickTimer = clickTimerDefault;
	
	/// <summary>
	/// Set in Awake by the button flagged adButton. If several are flagged, the last one to wake is
	/// kept.
	/// </summary>
	public static MenuButton currentAdvertButton;

	public bool buttonActive = false;
	public bool restartButton = false;
	public bool menuButton = false;
	public bool nextButton = false;
	public bool yesEnjoyButton = false;
	public bool yesRateButton = false;
	public bool noRateButton = false;
	public bool fastButton = false;
	public bool fancyButton = false;
	public bool bikiniButton = false;
	public bool restartIngame = false;
	public bool exitIngame = false;
	public bool submitButton = false;
	public bool highScoresButton = false;
	public bool adButton = false;
	public bool moreGamesButton = false;
	bool wasDownInside = false;
	int lastNumTouches = 0;

	public Vector3 startSize;

	/// <summary>
	/// Stays false until a frame is seen with no pointer over the button. A press that is still
	/// held from a previous screen therefore cannot count as a click.
	/// </summary>
	bool had_period_where_no_fingers_down = false; // so holding down on button from last and/or not going to be reloaded, works

	/// <summary>
	/// The preExit buttons and rateMeButton react only while Persistent's second camera is enabled.
	/// Every other button reacts only while that camera is disabled.
	/// </summary>
	public bool preExit_AdButton = false;
	public bool preExit_ContinueButton = false;
	public bool preExit_ExitButton = false;

	public bool rateMeButton = false;

	public void reLockButton()
	{
		clickTimer = clickTimerDefault;
	}

	void Awake()
	{
		if (adButton)
		{
			currentAdvertButton = this;
			reLockButton();
		}

		// The resting scale, which clicked() restores after enlarging the button for press
		// feedback.
		startSize = transform.localScale;
	}

	/// <summary>
	/// On mobile this is true if any touch lies over the button. Elsewhere it is true if the mouse
	/// is over it, pressed or not.
	/// </summary>
	bool anyFingersDown()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			foreach (Touch ntouch in Input.touches)
			{
				if (GetComponent<GUITexture>().HitTest(ntouch.position))
				{
					return true;
				}
			}
		}
		else
		{
			return GetComponent<GUITexture>().HitTest(Input.mousePosition);
		}
		return false;
	}
	
	bool clicked()
	{
		
		bool important = (preExit_AdButton || preExit_ExitButton || preExit_ContinueButton || rateMeButton);
		if (Persistent.self.secondCamera.enabled && !important)
		{
			return false;
		}
		if (!Persistent.self.secondCamera.enabled && important)
		{
			return false;
		}
		
		// Until the first frame with nothing over the button, this branch only checks for that
		// frame and never reports a click.
		if (!had_period_where_no_fingers_down)
		{
			// check, if no fingers, then we are good ..
			had_period_where_no_fingers_down = !anyFingersDown();
		}
		else
		{
			if (clickTimer > -1)
			{
				
				wasDownInside = false;
				return false;
			}
			// A touch click is a drop in the total touch count after some touch has been over the
			// button. For example, one finger rests on the button (lastNumTouches 1), then lifts
			// (numTouches 0), and wasDownInside is still true, so this returns true.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				bool allup = true;
				int numTouches = Input.touches.Length;
				foreach (Touch ntouch in Input.touches)
				{
					if (GetComponent<GUITexture>().HitTest(ntouch.position))
					{
						allup = false;
					}
				}
				
				if (!allup)
				{
					wasDownInside = true;
				}
				if (wasDownInside && lastNumTouches > numTouches)
				{
					wasDownInside = false;
					lastNumTouches = numTouches;
					return true;
				}
				else if (allup)
				{
					wasDownInside = false;
				}
				// The count is stored on every pass so that the next frame can compare against it.
				lastNumTouches = numTouches;
			}
			else
			{
				// The mouse button must go down and then up while the cursor is over the button.
				// Leaving the area clears wasDownInside, so a press that is dragged off and
				// released does not count.
				if (GetComponent<GUITexture>().HitTest(Input.mousePosition))
				{
					if (Input.GetMouseButtonDown(0))
					{
						wasDownInside = true;
					}
					if (Input.GetMouseButtonUp(0))
					{
						if (wasDownInside)
						{
							wasDownInside = false;
							return true;
						}
						wasDownInside = false;
					}
				}
				else
				{
					wasDownInside = false;
				}
			}
			
			// Ad buttons keep their size. All other buttons grow by 0.01 on each axis while held.
			if (!adButton && !preExit_AdButton)
			{
				if (wasDownInside)
				{
					transform.localScale = startSize + new Vector3(0.01f, 0.01f, 0.01f);
				}
				else
				{
					transform.localScale = startSize;
				}
			}
			
			return false;
		}
		return false;
	}

	bool escWasDown = false;
	void Update()
	{
		if (clickTimer > -1)
		{
			clickTimer -= 1;
		}

		// Keyboard shortcuts follow the same lock-out as clicks, and each one calls reLockButton
		// so a single key press cannot fire twice.
		if (clickTimer == -1) {
			if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.Space)) {
				if (nextButton) {
					reLockButton ();
					Persistent.removeToast ();
					doNextLevel ();
				}
				if (restartButton) {
					reLockButton ();
					Persistent.removeToast ();
					Menu_LevelSelect.restartLevel ();
				}
			}

	 

			if (Input.GetKeyDown (KeyCode.R) && restartIngame) {
				reLockButton ();
				Menu_LevelSelect.restartLevel ();
			}

			// Escape acts on release only after a press was seen. The release check runs before
			// the press check, so the earliest a press can be acted on is a later frame.
			if (Input.GetKeyUp (KeyCode.Escape) && escWasDown) {
				escWasDown = false;
				if (preExit_ContinueButton) {
					reLockButton ();
					Menu_Ingame.hideBackScreen ();
				}
			} 
			if (Input.GetKeyDown (KeyCode.Escape)) {
				escWasDown = true;
			}
		}

		if (clicked())
		{
			had_period_where_no_fingers_down = true;

			if (Persistent.self != null)
			{
				Persistent.self.hitSource.Play();
			}
			// Resetting the timer makes clicked() return false for the next 21 frames.
			clickTimer = clickTimerDefault;
			// The flags are tested independently, so a button with several flags set runs every
			// matching action in this order.
			if (adButton)
			{
				Application.OpenURL(AdvertButton.adURL);
			}
			if (submitButton)
			{
				Persistent.Toast("Connecting...", 5.0f);
			}
			if (highScoresButton)
			{
				Persistent.Toast("Connecting...", 5.0f);
			}
			if (restartButton || restartIngame)
			{
				Persistent.removeToast();
				Menu_LevelSelect.restartLevel();
			}
			if (menuButton || exitIngame)
			{
				Persistent.removeToast();
				Menu_LevelSelect.show(false);
				GoogleAnalytics.Instance.LogScreen("Level Exited: " + Menu_LevelSelect.currentLevelID);
			}
			if (nextButton)
			{
				Persistent.removeToast();
				doNextLevel();
			}
			
			if (noRateButton)
			{
				doNextLevel();
			}
			if (yesEnjoyButton)
			{
				Menu_Ingame.showRateScreen();
			}

			if (yesRateButton)
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.MonsterTruckRacing3D");
				
				Menu_LevelSelect.show(false);
				
			}

			if (moreGamesButton) {
				Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
			}

			if (preExit_AdButton)
			{
				if (GetComponent<PreBanner>())
				{
					GetComponent<PreBanner>().OnClick();
				}
				GoogleAnalytics.Instance.LogScreen("ExitMenu: IAS Click: " + Menu_LevelSelect.currentLevelID);
			}
			if (preExit_ContinueButton)
			{
				GoogleAnalytics.Instance.LogScreen("ExitMenu: Level Continued: "  + Menu_LevelSelect.currentLevelID);
				Menu_Ingame.hideBackScreen();
			}
			if (preExit_ExitButton)
			{
				GoogleAnalytics.Instance.LogScreen("ExitMenu: game quit " + Menu_LevelSelect.currentLevelID);
				Application.Quit();
			}

			if (rateMeButton)
			{

				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.MonsterTruckRacing3D");
			}

			// Graphics choices apply only while both singletons exist. Each choice then leaves the
			// intro through Menu_Intro.gogo.
			if (Persistent.self != null && Menu_Intro.self != null)
			{
				if (fastButton)
				{
					Persistent.setGraphicsFast();
					Menu_Intro.gogo();
				}
				if (fancyButton)
				{
					Persistent.setGraphicsFancy();
					Menu_Intro.gogo();
					NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
				}
				if (bikiniButton)
				{
					Persistent.setGraphicsBikini();
					Menu_Intro.gogo();
				}
			}


		}
	}

	/// <summary>
	/// From level 12 onward, the first advance shows the rate screen instead of the next level. The
	/// choice is recorded in PlayerPrefs and in a session flag. For example, at level 12 the rate
	/// screen appears, and noRateButton later calls this method again, which now advances. On level
	/// 20, the player returns to level select instead.
	/// </summary>
	void doNextLevel()
	{
		if (Menu_LevelSelect.currentLevelID >= 12 && PlayerPrefs.GetInt("shownRateScreen") != 1  && !Persistent.shownRateScreen)
		{
			PlayerPrefs.SetInt("shownRateScreen", 1);
			Persistent.shownRateScreen = true;
			Menu_Ingame.showRateScreen();
		}
		else if (Menu_LevelSelect.currentLevelID != 20)
		{
			Menu_LevelSelect.nextLevel();
		}
		else
		{
			Menu_LevelSelect.show(false);
		}
	}

	void OnMouseEnter()
	{
		buttonActive = true;
	}
	
	void OnMouseExit()
	{
		buttonActive = false;
	}
}

using UnityEngine;

/// <summary>
/// Lives for the whole run: the click sound, the pause camera, the toast and the game-wide flags.
/// Only the first instance survives scene loads. Later copies destroy themselves.
/// </summary>
public class Persistent : MonoBehaviour {
	public static Persistent self;
	public Camera secondCamera;
	public AudioSource hitSource;
	public GUIText toastText;

	public static bool testing = false;
	public static bool disableAds = false;
	public static bool shownRateScreen = false;
	public static bool lockCamera = false;
	public static bool inBikini = false;

	static bool created = false;
	float toastTime = 0;

	void Awake () {
		if (!created) {
			DontDestroyOnLoad (gameObject);
			created = true;
			self = this;
		} else {
			Destroy(gameObject);
		}
	}

	void Update () {
		if (toastTime > 0) {
			toastTime -= Time.deltaTime;
			if (toastTime <= 0)
				removeToast();
		}
	}

	public static void setGraphicsFast() {
		QualitySettings.SetQualityLevel(0);
		inBikini = false;
	}

	public static void setGraphicsFancy() {
		QualitySettings.SetQualityLevel(5);
		inBikini = false;
	}

	public static void setGraphicsBikini() {
		QualitySettings.SetQualityLevel(5);
		inBikini = true;
	}

	public static void Toast(string text, float seconds) {
		if (self != null) {
			self.toastText.text = text;
			self.toastTime = seconds;
		}
	}

	public static void removeToast() {
		if (self != null) {
			self.toastText.text = "";
			self.toastTime = 0;
		}
	}

	/// <summary>
	/// Escape opens the exit screen unless it is already up.
	/// </summary>
	public static void checkEscapeKeyForExitScreen() {
		if (Input.GetKeyDown(KeyCode.Escape) && !Menu_Ingame.self.backScreen.activeSelf)
			Menu_Ingame.showBackScreen();
	}

	public void disableUI() {
		Menu_Ingame.clearMe();
		ControlHandler.hideControls();
	}
}

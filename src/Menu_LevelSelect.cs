using UnityEngine;

/// <summary>
/// The level select and the flow between levels. Level N is scene N + 1, since scene 0 loads and
/// scene 1 is the menu. Only the first instance survives scene loads. Later copies destroy themselves.
/// </summary>
public class Menu_LevelSelect : MonoBehaviour {
	public static Menu_LevelSelect self;
	public static int currentLevelID = 0;
	public static bool playing = false;

	public GUITexture[] levelButtons;

	static bool created = false;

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
		// A level is unlocked up to levelMax, the unlock that BodyTrigger stores, and level 1 always is.
		if (Input.GetMouseButtonUp(0)) {
			for (int i = 0; i < levelButtons.Length; i++) {
				if (levelButtons[i].HitTest(Input.mousePosition) && i + 1 <= Mathf.Max(1, PlayerPrefs.GetInt("levelMax")))
					startLevel(i + 1);
			}
		}
	}

	static void startLevel(int levelID) {
		currentLevelID = levelID;
		playing = true;
		Menu_Ingame.clearMe();
		self.gameObject.SetActive(false);
		Application.LoadLevel(levelID + 1);
	}

	public static void nextLevel() {
		startLevel(currentLevelID + 1);
	}

	public static void restartLevel() {
		startLevel(currentLevelID);
	}

	public static void show(bool play) {
		playing = play;
		Menu_Ingame.clearMe();
		ControlHandler.clearMe();
		self.gameObject.SetActive(true);
	}

	public static void LevelComplete() {
		ControlHandler.hideBottomControls();
		Menu_Ingame.self.WinScreen.SetActive(true);
	}

	public static void LevelCrash(string text) {
		Menu_Ingame.showRestartScreen();
		GoogleAnalytics.Instance.LogScreen("Level Crashed: " + currentLevelID + text);
	}

	/// <summary>
	/// The exit screen's buttons answer only while the second camera is on.
	/// </summary>
	public static void pauseGame() {
		Time.timeScale = 0;
		Persistent.self.secondCamera.enabled = true;
	}

	public static void unPauseGame() {
		Time.timeScale = 1;
		Persistent.self.secondCamera.enabled = false;
	}

	/// <summary>
	/// Layer n lies at z n. For the camera this adds the distance that CameraFollow2D.setCamPos
	/// gives it, so following never jumps off where the level started it.
	/// </summary>
	public float getBikeLayer(int layer, bool forCamera) {
		if (!forCamera)
			return layer;
		return layer + (Persistent.inBikini ? -5.66f : CameraFollow2D.startPos.z);
	}
}

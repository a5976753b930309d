// The engine's part for the game's scripts: it builds the scenes in code (no scene files, no art:
// every button is a plain rectangle), runs frames, and turns typed commands into input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Play {
	/// <summary>
	/// Every object the builder made, in build order. Destroyed ones stay listed but compare equal
	/// to null, which find skips.
	/// </summary>
	static List<GameObject> made = new List<GameObject>();
	/// <summary>
	/// Next free cell of button's grid. The menu restarts it at 0 and a level at 48, so in-level
	/// buttons begin on the fourth row, at y 300 + 3 * 60 = 480.
	/// </summary>
	static int slot;

	/// <summary>
	/// Prefs are read before the first scene builds. They are written back only when input ends or
	/// the game calls Application.Quit.
	/// </summary>
	static void Main() {
		PlayerPrefs.Open("prefs.txt");
		start();
		string line;
		while (!Engine.quitting && (line = Console.ReadLine()) != null)
			Run(line);
		PlayerPrefs.Save();
	}

	public static void start() {
		// The builder must be set first. LoadLevel only records the number, and the end of this
		// frame clears the unkept objects, builds scene 0 and wakes it.
		Engine.buildScene = build;
		Application.LoadLevel(0);
		frame();
	}

	// The live object of that name, an active one first: several screens hold a menuButton.
	public static GameObject find(string name) {
		// Sorting by the negated flag puts active objects first, because false sorts before true.
		// Ties keep build order, and no match gives null.
		return made.Where(go => go != null && go.name == name).OrderBy(go => !go.activeInHierarchy).FirstOrDefault();
	}

	public static Vector3 centre(string name) {
		Rect r = find(name).GetComponent<GUITexture>().pixelInset;
		// For slot 0, the inset (20, 300, 50, 50) gives (45, 325, 0). This throws when the name is
		// unknown or its object has no GUITexture.
		return new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
	}

	public static void frame() {
		Engine.Frame();
		// The ground contact that the engine's physics would give: the bike rolls by its rear wheels' spin.
		Motorcycle_Controller bike = Motorcycle_Controller.self;
		if (bike != null)
			bike.transform.position += new Vector3(-bike.rearWheel_left.rigidbody.angularVelocity.z * Time.deltaTime, 0, 0);
	}

	public static void Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The third word counts frames for hold and touch. int.Parse throws on a word that is not
		// a number.
		int n = w.Length > 2 ? int.Parse(w[2]) : 1;
		// Input is cleared before anything else, so even an empty or unknown command leaves no
		// key, pointer or touch held over from the last one. The point (-1, -1) lies outside every
		// button.
		Input.keys.Clear();
		Input.mousePosition = new Vector3(-1, -1, 0);
		Input.touches = new Touch[0];
		if (w.Length == 0)
			return;
		// Targeted commands check the name first, since centre and hit would otherwise fail on
		// null.
		if (w.Length > 1 && new[] { "click", "touch", "hit" }.Contains(w[0]) && find(w[1]) == null) {
			Console.WriteLine("nothing is named " + w[1]);
			return;
		}
		switch (w[0]) {
		case "wait":
			for (int i = int.Parse(w[1]); i > 0; i--)
				frame();
			break;
		case "click":
			Input.mousePosition = centre(w[1]);
			Input.mouseHeld = true;
			// The pointer stays over the button on the release frame, so scripts see the button go
			// up over it.
			frame();
			Input.mouseHeld = false;
			frame();
			break;
		case "press":
		case "hold":
			KeyCode key;
			// Short arrow names work too: Up fails as a KeyCode, and then UpArrow parses.
			if (!Enum.TryParse(w[1], out key) && !Enum.TryParse(w[1] + "Arrow", out key)) {
				Console.WriteLine("no key " + w[1]);
				return;
			}
			Input.keys.Add(key);
			for (int i = 0; i < n; i++)
				frame();
			// The extra frame with no key lets scripts see the key released. With no count, hold
			// lasts one frame, like press.
			Input.keys.Clear();
			frame();
			break;
		case "touch":
			for (int i = 0; i < n; i++) {
				// The centre is read again each frame, so a button that a layout refresh moves is
				// still hit.
				Vector3 c = centre(w[1]);
				Input.touches = new[] { new Touch { position = new Vector2(c.x, c.y) } };
				frame();
			}
			Input.touches = new Touch[0];
			break;
		case "hit":
			// Level objects are named as their tags. The named object's collider reaches each
			// rider component's OnTriggerEnter as a contact would.
			find("rider").SendMessage("OnTriggerEnter", find(w[1]).GetComponent<Collider>());
			break;
		case "screen":
			Screen.width = int.Parse(w[1]);
			Screen.height = int.Parse(w[2]);
			break;
		case "show":
			show();
			break;
		default:
			Console.WriteLine("commands: wait N, click NAME, press KEY, hold KEY N, touch NAME N, hit TAG, screen W H, show");
			break;
		}
	}

	static void show() {
		GameObject[] shown = made.Where(go => go != null && go.activeInHierarchy).ToArray();
		// Lists buttons (objects with a GUITexture) and the in-game screens (children of
		// Menu_Ingame).
		Console.WriteLine("on screen: " + string.Join(" ", shown.Where(go => go.GetComponent<GUITexture>() != null || go.transform.parent != null && go.transform.parent.GetComponent<Menu_Ingame>() != null).Select(go => go.name)));
		foreach (GameObject go in shown.Where(go => go.GetComponent<GUIText>() != null && go.GetComponent<GUIText>().text != ""))
			Console.WriteLine(go.name + ": " + go.GetComponent<GUIText>().text);
		if (CameraFollow2D.self != null)
			Console.WriteLine("camera: " + CameraFollow2D.self.transform.position);
		Motorcycle_Controller bike = Motorcycle_Controller.self;
		if (bike != null)
			Console.WriteLine("bike: distance " + Motorcycle_Controller.bikePos.ToString("0.00") + ", rear wheel spin " + bike.rearWheel_left.rigidbody.angularVelocity.z + ", lean " + bike.rigidbody.angularVelocity.z + ", lift " + bike.rigidbody.velocity.y);
	}

	static GameObject make(string name, Transform parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		// The parent is set before SetActive so that waking judges the object within its
		// hierarchy. During a scene build, wake does nothing.
		go.transform.parent = parent;
		go.SetActive(active);
		made.Add(go);
		return go;
	}

	// A button gets a rectangle of its own, and a MenuButton when its name is one of MenuButton's flags.
	static GameObject button(string name, Transform parent, string flag = null) {
		GameObject go = make(name, parent);
		// Sixteen 50-pixel squares fit per row on a 60-pixel pitch, so slot 17 lies at (80, 360).
		go.AddComponent<GUITexture>().pixelInset = new Rect(20 + slot % 16 * 60, 300 + slot / 16 * 60, 50, 50);
		slot++;
		// Looks up a public MenuButton field by the flag, or by the name when no flag is given,
		// and sets it true. A name with no such field gets a plain rectangle.
		System.Reflection.FieldInfo f = typeof(MenuButton).GetField(flag ?? name);
		if (f != null)
			f.SetValue(go.AddComponent<MenuButton>(), true);
		return go;
	}

	static T field<T>(object target, string name, T value) {
		// Sets a public field by name. A name that the target lacks throws.
		target.GetType().GetField(name).SetValue(target, value);
		return value;
	}

	static void camera(string name) {
		make(name).AddComponent<CameraFollow2D>().transform.position = new Vector3(0, 5, -10);
	}

	static void build(int scene) {
		if (scene == 0) {
			make("loading").AddComponent<LoadingScript>();
		} else if (scene == 1) {
			slot = 0;
			menu();
		} else {
			// Every scene above 1 gets the same level.
			slot = 48;
			level();
		}
	}

	static void menu() {
		GameObject p = make("persistent");
		Persistent persistent = p.AddComponent<Persistent>();
		persistent.secondCamera = p.AddComponent<Camera>();
		// The camera is kept off here; pauseGame turns it on.
		persistent.secondCamera.enabled = false;
		persistent.hitSource = p.AddComponent<AudioSource>();
		persistent.hitSource.clip = new AudioClip { name = "click" };
		persistent.toastText = make("toast", p.transform).AddComponent<GUIText>();
		camera("camera");

		Menu_Intro intro = make("intro").AddComponent<Menu_Intro>();
		foreach (string b in new[] { "fastButton", "fancyButton", "bikiniButton" })
			button(b, intro.transform);
		intro.moreGamesButton = button("moreGamesButton", intro.transform);
		// Built inactive, so Menu_LevelSelect wakes only when the select is first shown.
		intro.levelSelect = make("levelSelect", null, false);
		// Button i of the array is named level(i + 1) and starts level i + 1.
		intro.levelSelect.AddComponent<Menu_LevelSelect>().levelButtons = Enumerable.Range(1, 20).Select(i => button("level" + i, intro.levelSelect.transform).GetComponent<GUITexture>()).ToArray();
		button("adButton", null);

		Menu_Ingame ingame = make("ingame").AddComponent<Menu_Ingame>();
		foreach (string s in new[] { "WinScreen nextButton menuButton", "WinScreenLastLevel menuButton", "RestartScreen restartButton menuButton submitButton highScoresButton",
				"RestartScreenBasic restartButton menuButton", "enjoyScreen yesEnjoyButton", "rateScreen yesRateButton noRateButton",
				"backScreen preExit_AdButton preExit_ContinueButton preExit_ExitButton rateMeButton", "clickGuard", "MenuBackground" }) {
			string[] w = s.Split(' ');
			// Each entry names a Menu_Ingame field. That field gets a hidden screen of the same
			// name, and the entry's remaining words become that screen's buttons.
			GameObject screen = field(ingame, w[0], make(w[0], ingame.transform, false));
			foreach (string b in w.Skip(1))
				button(b, screen.transform);
		}
		ingame.clickGuard.AddComponent<GUITexture>();
		find("preExit_AdButton").AddComponent<PreBanner>();
		foreach (string t in new[] { "medalText1", "medalText2", "bestScore1", "bestScore2", "myScore1", "myScore2" })
			field(ingame, t, make(t, ingame.RestartScreen.transform).AddComponent<GUIText>());
	}

	static void level() {
		camera("levelCamera");
		GameObject bike = make("bike");
		bike.AddComponent<Rigidbody>();
		Motorcycle_Controller controller = bike.AddComponent<Motorcycle_Controller>();
		controller.rearWheel_left = make("rearWheel_left", bike.transform);
		controller.rearWheel_right = make("rearWheel_right", bike.transform);
		controller.rearWheel_left.AddComponent<Rigidbody>();
		controller.rearWheel_right.AddComponent<Rigidbody>();
		GameObject body = make("body", bike.transform);
		body.AddComponent<Collider>();
		GameObject rider = make("rider", body.transform);
		rider.AddComponent<Collider>();
		BodyTrigger trigger = rider.AddComponent<BodyTrigger>();
		foreach (string c in new[] { "bonesCrackSound", "hitSound", "oohCrowdSound" })
			field(trigger, c, new AudioClip { name = c });

		ControlHandler controls = make("controls").AddComponent<ControlHandler>();
		// Restart and exit are also MenuButtons: restartIngame and exitIngame.
		foreach (string c in new[] { "brake", "throttle", "left", "right", "jump", "restart", "exit" })
			field(controls, c, button(c, controls.transform, c + "Ingame").GetComponent<GUITexture>());
		// The scene is authored with the layout that refresh gives for its screen.
		controls.refresh();
		make("text").AddComponent<iPhoneTextCS>();
		// Each object's name is also its tag, which the hit command relies on.
		foreach (string t in new[] { "StartTrigger", "Finish", "Ground" }) {
			GameObject go = make(t);
			go.tag = t;
			go.AddComponent<Collider>();
		}
	}
}

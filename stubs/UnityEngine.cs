// A plain stand-in for the Unity engine: only the members that the game's scripts call, each doing
// the plain thing, and what a host needs to build scenes and run frames (Engine, PlayerPrefs.Open,
// the Input fields). There is no renderer and no physics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		static bool alive(Object o) { return o is not null && !o.destroyed; }
		public static implicit operator bool(Object o) { return alive(o); }
		public static bool operator ==(Object a, Object b) { return alive(a) || alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Takes effect at the end of the frame.
		public static void Destroy(Object o) { Engine.doomed.Add((GameObject)o); }
		public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept, active = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this, name = name };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; Engine.wake(this); }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this, name = name };
			components.Add(c);
			Engine.wake(this);
			return c;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public void SendMessage(string method, object arg) {
			foreach (Component c in components.ToArray())
				Engine.call(c, method, arg);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { internal bool woke, begun; }
	public class Camera : Behaviour { }
	public class Collider : Component { }
	public class GUIText : Behaviour { public string text = ""; }

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public bool HitTest(Vector3 p) { return p.x >= pixelInset.x && p.x < pixelInset.x + pixelInset.width && p.y >= pixelInset.y && p.y < pixelInset.y + pixelInset.height; }
	}

	public class Transform : Component {
		/// <summary>
		/// Position is a plain field here, so moving a parent leaves its children where they are.
		/// In Unity, a child's world position follows its parent.
		/// </summary>
		public Vector3 position, eulerAngles, localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform up;
		public Transform parent {
			get { return up; }
			set { up?.children.Remove(this); up = value; up?.children.Add(this); }
		}
		public Transform root { get { return up is null ? this : up.root; } }
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			double deg = 180 / Math.PI;
			eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * deg), (float)(Math.Atan2(d.x, d.z) * deg), 0);
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		bool frozen;
		// A body whose rotation is frozen does not turn.
		public bool freezeRotation { get { return frozen; } set { frozen = value; if (value) angularVelocity = new Vector3(); } }
		/// <summary>
		/// Force goes straight into velocity, with no mass and no time step. Unity's default force
		/// mode adds force times the fixed step over mass. AddTorque does likewise.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force; }
		public void AddTorque(Vector3 torque) { if (!frozen) angularVelocity += torque; }
	}

	public class AudioClip : Object { }
	public enum AudioRolloffMode { Logarithmic, Linear }
	public class AudioSource : Behaviour {
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public AudioClip clip;
		public void Play() { Console.WriteLine("AudioSource.Play(" + (clip ? clip.name : "") + ")"); }
	}

	public static class Physics {
		// There are no collisions to ignore: the host reports trigger contacts itself.
		public static void IgnoreCollision(Collider a, Collider b) { }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color { public float r, g, b, a; }
	public struct Touch { public Vector2 position; }
	public enum KeyCode { UpArrow, DownArrow, LeftArrow, RightArrow, Space, Return, Escape, R }

	public static class Input {
		// The host sets these for each frame; the frame before tells a press from a hold.
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool mouseHeld;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		internal static bool lastMouseHeld;

		public static bool GetKeyDown(KeyCode k) { return keys.Contains(k) && !lastKeys.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !keys.Contains(k) && lastKeys.Contains(k); }
		public static float GetAxisRaw(string axis) {
			return axis == "Horizontal" ? held(KeyCode.RightArrow) - held(KeyCode.LeftArrow) : held(KeyCode.UpArrow) - held(KeyCode.DownArrow);
		}
		static float held(KeyCode k) { return keys.Contains(k) ? 1 : 0; }
		/// <summary>
		/// Only Jump is known, on Space. Any other name gives false here, where Unity throws for a
		/// button that is not set up.
		/// </summary>
		public static bool GetButton(string button) { return button == "Jump" && keys.Contains(KeyCode.Space); }
		/// <summary>
		/// The button number is ignored, so every button reads the one mouseHeld flag. Unity tracks
		/// each button separately.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return mouseHeld && !lastMouseHeld; }
		public static bool GetMouseButtonUp(int button) { return !mouseHeld && lastMouseHeld; }
	}

	public static class Screen { public static int width = 1024, height = 768; }

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// Every frame lasts a fixed sixtieth of a second scaled by timeScale. Unity measures the
		/// real frame time.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60; } }
	}

	public static class Mathf {
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class QualitySettings {
		public static void SetQualityLevel(int level) { Console.WriteLine("QualitySettings.SetQualityLevel(" + level + ")"); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		// Host: keeps the preferences in this file, starting from what it holds.
		public static void Open(string path) {
			file = path;
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
					values[line.Split('=')[0]] = line.Split('=')[1];
		}
		public static void Save() {
			if (file != null)
				File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
		}
		public static int GetInt(string key, int fallback = 0) { int v; return int.TryParse(get(key), out v) ? v : fallback; }
		public static float GetFloat(string key, float fallback = 0) { float v; return float.TryParse(get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : fallback; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		static string get(string key) { string s; values.TryGetValue(key, out s); return s; }
	}

	public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static int loadedLevel = -1;
		// Takes effect at the end of the frame.
		public static void LoadLevel(int level) { Engine.loading = level; }
		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL(" + url + ")"); }
		public static void Quit() { Console.WriteLine("Application.Quit()"); Engine.quitting = true; }
	}

	/// <summary>
	/// What the host needs and Unity has no call for: it builds the scene of each number that is
	/// loaded, runs frames, and learns when the game quits.
	/// </summary>
	public static class Engine {
		public static Action<int> buildScene;
		public static bool quitting;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static int loading = -1;
		static bool building;

		public static void Frame() {
			foreach (MonoBehaviour b in running(false))
				if (runs(b)) {
					b.begun = true;
					call(b, "Start");
				}
			// FixedUpdate runs once per frame here, or not at all while timeScale is 0. Unity runs
			// it on its own fixed step, as often as real time asks.
			if (Time.timeScale > 0)
				each("FixedUpdate");
			each("Update");
			each("LateUpdate");
			foreach (GameObject go in doomed.ToArray())
				kill(go);
			doomed.Clear();
			if (loading >= 0) {
				foreach (GameObject go in objects.ToArray())
					if (!go.transform.root.gameObject.kept)
						kill(go);
				Application.loadedLevel = loading;
				loading = -1;
				// A loaded scene wakes once it is built, so after the builder has set its fields.
				building = true;
				buildScene(Application.loadedLevel);
				building = false;
				foreach (GameObject go in objects.ToArray())
					wake(go);
			}
			Input.lastKeys = new HashSet<KeyCode>(Input.keys);
			Input.lastMouseHeld = Input.mouseHeld;
		}

		static bool runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
		static MonoBehaviour[] running(bool begun) {
			return objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(b => b.woke && b.begun == begun).ToArray();
		}
		static void each(string message) {
			foreach (MonoBehaviour b in running(true))
				if (runs(b))
					call(b, message);
		}

		// Awake runs once, when the object is first active in the hierarchy.
		internal static void wake(GameObject go) {
			if (building || !go.activeInHierarchy)
				return;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
				if (!b.woke) {
					b.woke = true;
					call(b, "Awake");
				}
			foreach (Transform child in go.transform.children.ToArray())
				wake(child.gameObject);
		}

		internal static void call(Component c, string method, params object[] args) {
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		static void kill(GameObject go) {
			if (go.destroyed)
				return;
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToArray())
				kill(child.gameObject);
		}
	}
}

using UnityEngine;

/// <summary>
/// The in-game text. The rate screen hides it.
/// </summary>
public class iPhoneTextCS : MonoBehaviour {
	public static iPhoneTextCS self;

	void Awake () {
		self = this;
	}

	public void clearMe() {
		gameObject.SetActive(false);
	}
}

/*
 * Increments a launch counter in PlayerPrefs, logs it to Google Analytics, then loads scene 1.
 */
using UnityEngine;

public class LoadingScript : MonoBehaviour {
	void Start() {
		int numLoads = PlayerPrefs.GetInt("numLoads", 0);
		numLoads++;
		PlayerPrefs.SetInt("numLoads", numLoads);
		GoogleAnalytics.Instance.LogScreen("Times Loaded: " + numLoads);
		Application.LoadLevel(1);
	}
}

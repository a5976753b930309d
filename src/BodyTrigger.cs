/*
 * Reacts to the rider's body trigger touching tagged objects: a StartTrigger starts the run once,
 * a Finish ends it as a win and unlocks the next level, and anything else counts as a crash with
 * sound unless crashing is disabled. The static finish and started flags are shared by every
 * instance and reset in Start. Checking Motorcycle_Controller.crash and finish stops a run from
 * ending both ways.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {

	public bool disableCrashing;
	public static bool finish = false;

	public AudioClip bonesCrackSound;
	public AudioClip hitSound;
	public AudioClip oohCrowdSound;

	AudioSource bonesCrackSC;
	AudioSource hitSC;
	AudioSource oohCrowdSC;

	public GUIText winText;
	public GUIText crashText;
	public Color winTextColor;
	public Color crashTextColor;

	public bool isFrontTrigger;
	
	public static bool started = true;
	void Start (){
		finish = false;
		started = false;
		// Keeps the trigger from reporting its own parent's collider, which would otherwise land
		// in the crash branch.
		if (transform.parent.collider)
			Physics.IgnoreCollision (collider, transform.parent.collider);
		
		//add audio components
		bonesCrackSC = gameObject.AddComponent<AudioSource>();
		hitSC = gameObject.AddComponent<AudioSource>();
		oohCrowdSC = gameObject.AddComponent<AudioSource>();
		
		//disable play on start
		bonesCrackSC.playOnAwake = false;
		hitSC.playOnAwake = false;
		oohCrowdSC.playOnAwake = false;
		
		//set rolloff mode
		bonesCrackSC.rolloffMode = AudioRolloffMode.Linear;
		hitSC.rolloffMode = AudioRolloffMode.Linear;
		oohCrowdSC.rolloffMode = AudioRolloffMode.Linear;
		
		//set clips
		bonesCrackSC.clip = bonesCrackSound;
		hitSC.clip = hitSound;
		oohCrowdSC.clip = oohCrowdSound;
	}
	
	void OnTriggerEnter(Collider obj){
		if(obj.gameObject.tag == "StartTrigger") {
			if (!started) {
				started = true;
				Motorcycle_Controller.started();
			}
		} else if (obj.gameObject.tag == "Finish" && !Motorcycle_Controller.crash && !finish) {
			finish = true;
			Motorcycle_Controller.isControllable = false;
			Motorcycle_Controller mC = transform.root.GetComponent<Motorcycle_Controller>();
			mC.rearWheel_left.rigidbody.freezeRotation = true;
			mC.rearWheel_right.rigidbody.freezeRotation = true;
			
			
			// Raises levelMax only when this level is at or past it; e.g. levelMax 3 on level 3
			// becomes 4, while a stored 20 is left unchanged.
			if (PlayerPrefs.GetInt("levelMax") <= Menu_LevelSelect.currentLevelID && PlayerPrefs.GetInt("levelMax") != 20)
				PlayerPrefs.SetInt("levelMax", Menu_LevelSelect.currentLevelID + 1);
			
			Menu_LevelSelect.LevelComplete ();
		} else if(disableCrashing) {
			return;
		} else if(!Motorcycle_Controller.crash && !finish) {
			Motorcycle_Controller.crash = true;
			bonesCrackSC.Play();
			hitSC.Play();
			oohCrowdSC.Play();
			
			Menu_LevelSelect.LevelCrash(string.Empty);
		}
	}
}

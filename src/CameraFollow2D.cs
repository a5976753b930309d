/*
 * Keeps one persistent camera that eases toward a target each frame while a level is playing, and
 * lets other code snap it back to its start pose. Position values live in static fields, so
 * setCamPos can reset them through the self reference.
 */
using UnityEngine;

public class CameraFollow2D : MonoBehaviour {
	
	public Transform target;
	private Transform cam;
	public static CameraFollow2D self;
	public static Vector3 startPos;
	private static float targX, targY, targZ;
	private static float followX, followY, followZ;
	
	private static bool created = false;
	private void Awake () {
		startPos = transform.position;
		targX = startPos.x;
		targY = startPos.y;
		targZ = startPos.z;
		followX = targX;
		followY = targY;
		followZ = targZ;
	}
	
	private void Start (){
		// Only the first instance survives scene loads and later copies destroy themselves, though
		// their Awake has already reset the shared start values.
		if(!created) {
			created = true;
			DontDestroyOnLoad(gameObject);
			self = this;
			cam = this.transform;
		} else {
			Destroy(this.gameObject);
		}
	}
	
	private void LateUpdate (){
    	if (target != null && Menu_LevelSelect.playing){
			// Each frame closes a fraction of the gap: at 50 fps delta is 0.052, so the camera
			// covers 5.2% of the remaining distance.
			float delta = Time.deltaTime * 2.6f;
    		targX = target.position.x;
			targY = target.position.y + 1;
			targZ = target.position.z;
			
			followX += (targX - followX) * delta; 
			followY += (targY - followY) * delta; 
			followZ += (targZ - followZ) * delta; 
			// The foolowing conditional compensates for Admob, because
			// whenever we get admob savvy again, the camera needs to shift back.
			if((Persistent.self != null && !Persistent.lockCamera)
			   || Persistent.self == null) {
				// Depth comes from the level's bike layer, not from followZ.
				cam.position = new Vector3(followX, followY, Menu_LevelSelect.self.getBikeLayer (0, true));
			}
			cam.LookAt(target);
		}
	}
	
	
	public static void setCamPos() {
		if(self != null) {
			if(Persistent.inBikini) {
				self.transform.position = new Vector3(startPos.x, startPos.y, -5.66f);
			} else {
				self.transform.position = startPos;
			}
			targX = startPos.x;
			targY = startPos.y;
			targZ = startPos.z;
			followX = targX;
			followY = targY;
			followZ = targZ;
			self.transform.eulerAngles = new Vector3(8,0,0);
		}
	}
}

/*
 * Turns on-screen touch buttons, arrow keys, axes and the Jump button into static per-frame input
 * flags for other code to read, and sizes the button textures for the current screen. Update
 * clears every flag, then sets them from input only while a level is playing and a motorcycle
 * exists, so a flag is true only in a frame where its input is active. Static helpers show or hide
 * the buttons through the self instance and do nothing before Start has set it.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour {
	public GUITexture brake;
	public GUITexture throttle;
	public GUITexture left;
	public GUITexture right;
	public GUITexture jump;
	public GUITexture restart;
	public GUITexture exit;
	
	public static ControlHandler self = null;
	private float ratioXsize;
	private float ratioYsize;
	private float ratioYposBrake;
	private float ratioXposThrottle;
	private float ratioXposBrake;

	private float ratioSizeArrows;
	private float ratioYPosArrows;
	private float ratioXPosLeftArrow;
	private float ratioXPosRightArrow;
	
	private float ratioYPositionUpArrow;
	private float ratioXPositionUpArrow;
	
	/// <summary>
	/// Standard layout values are pixels on a 1024 by 768 reference screen; refresh scales them to
	/// the real one.
	/// </summary>
	private float standardWidthSizeBrakeAndThrottle = 110;
	private float standardHeightSizeThrottle = 120;
	
	private float standardUpArrowYPos = 150;
	private float standardUpArrowXPos = 90;
	
	private float standardxPosBrake = 878.6f;
	private float standardxPosThrottle = 878.6f;

	private float standardyPosBrake = 150;
	private float standardyPosThrottle = 20;
	
	private float ratioYPosThrottle;
	
	
	private float standardSizeArrows = 120;
	
	private float standardxPosLeftArrows = 15;
	private float standardxPosRightArrows = 170;
	private float standardyPosArrows = 22;
	
	public static bool accelDown = false;
	public static bool revDown = false;
	public static bool rotRightDown = false;
	public static bool rotLeftDown = false;
	public static bool jumpDown = false;
	
	public static int frameCount = 0;
	
	void Start() {
		self = this;
	}
	
	/// <summary>
	/// Hides the five driving buttons but leaves restart and exit visible.
	/// </summary>
	public static void hideBottomControls() {
		if(self != null) {
			self.brake.gameObject.SetActive(false);
			self.left.gameObject.SetActive(false);
			self.right.gameObject.SetActive(false);
			self.jump.gameObject.SetActive(false);
			self.throttle.gameObject.SetActive(false);
		}
	}
	
	public static void hideControls() {
		if(self != null) {
			self.brake.gameObject.SetActive(false);
			self.throttle.gameObject.SetActive(false);
			self.left.gameObject.SetActive(false);
			self.right.gameObject.SetActive(false);
			self.restart.gameObject.SetActive(false);
			self.jump.gameObject.SetActive(false);
			self.exit.gameObject.SetActive(false);
			
				
		}
	}
	
	public static void showControls() {
		if(self != null) {
			self.brake.gameObject.SetActive(true);
			self.throttle.gameObject.SetActive(true);
			self.left.gameObject.SetActive(true);
			self.right.gameObject.SetActive(true);
			self.restart.gameObject.SetActive(true);
			self.jump.gameObject.SetActive(true);
			self.exit.gameObject.SetActive(true);
		}
	}
	
	void Update () {
		// Re-lays out the buttons on frame 0 and every 50th frame after, so a changed screen size
		// is picked up within 50 frames.
		if(frameCount % 50 == 0 && self != null)
			self.refresh();
		
		accelDown = false;
		revDown = false;
		rotRightDown = false;
		rotLeftDown = false;
		jumpDown = false;
		
		if(Menu_LevelSelect.playing && Motorcycle_Controller.self != null) {
			// Each touch is tested against every button, so several touches can set several flags,
			// and one touch over overlapping buttons sets each of them.
			foreach (Touch touch in Input.touches)  {
				if (throttle.HitTest(touch.position)) {
	                accelDown = true;
	            }
				if(brake.HitTest (touch.position)) {
					revDown = true;
				}
				if(left.HitTest (touch.position)) {
					rotLeftDown = true;
				}
				if(right.HitTest (touch.position)) {
					rotRightDown = true;
				}
				if(jump.HitTest(touch.position)) {
					jumpDown = true;
				}
			}
			// GetKeyDown is true only in the frame the key goes down; holding is covered by the
			// raw axis check.
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetAxisRaw("Vertical") > 0) {
				accelDown = true;
			}
			if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetAxisRaw("Vertical") < 0) {
				revDown = true;
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetAxisRaw("Horizontal") < 0) {
				rotLeftDown = true;
			}
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetAxisRaw("Horizontal") > 0) {
				rotRightDown = true;
			}
			if(Input.GetButton("Jump")) {
				jumpDown = true;
			}
		}
		frameCount++;
	}
	
	/// <summary>
	/// Deactivates the whole handler object, so its Update no longer runs.
	/// </summary>
	public static void clearMe() {
		if(self != null) {
			self.gameObject.SetActive(false);
		}
	}
	
	public void refresh() {
		// Width-based values scale by Screen.width/1024 and height-based ones by
		// Screen.height/768; on a 2048 by 1536 screen the arrows become 240 pixels square and the
		// throttle sits at x 1757.2.
		ratioSizeArrows = Screen.width * standardSizeArrows / 1024;
		ratioYPosArrows = Screen.height * standardyPosArrows  / 768;
		
		ratioYposBrake = Screen.height * standardyPosBrake / 768;
	
		ratioYPositionUpArrow = Screen.height * standardUpArrowYPos / 768;
		ratioXPositionUpArrow = Screen.width * standardUpArrowXPos/1024;
		
		ratioYPosThrottle = Screen.height  * standardyPosThrottle / 768;
		
		
		ratioXsize = Screen.width * standardWidthSizeBrakeAndThrottle / 1024;
		ratioYsize = Screen.height * standardHeightSizeThrottle/ 768;
		
		ratioXposThrottle = Screen.width * standardxPosThrottle / 1024;
		ratioXposBrake = Screen.width * standardxPosBrake / 1024;
		
		ratioXPosLeftArrow = Screen.width * standardxPosLeftArrows / 1024;
		ratioXPosRightArrow = Screen.width * standardxPosRightArrows / 1024;

		// Throttle and brake share the same x and size, differing only in height on screen.
		throttle.pixelInset = new Rect(ratioXposThrottle, ratioYPosThrottle, ratioXsize, ratioYsize);
		brake.pixelInset = new Rect(ratioXposBrake, ratioYposBrake, ratioXsize, ratioYsize);
		jump.pixelInset = new Rect(ratioXPositionUpArrow, ratioYPositionUpArrow, ratioSizeArrows, ratioSizeArrows);
		left.pixelInset = new Rect(ratioXPosLeftArrow, ratioYPosArrows, ratioSizeArrows, ratioSizeArrows);
		right.pixelInset = new Rect(ratioXPosRightArrow, ratioYPosArrows, ratioSizeArrows, ratioSizeArrows);
	}
}

using UnityEngine;

/// <summary>
/// The bike, on its root object with the body's Rigidbody. It answers ControlHandler's flags from
/// the start trigger until it crashes or finishes.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour {
	public static Motorcycle_Controller self;
	public static bool crash = false;
	public static bool isControllable = false;
	public static float bikePos = 0;

	public GameObject rearWheel_left;
	public GameObject rearWheel_right;

	public float wheelTorque = 1;
	public float leanTorque = 1;
	public float jumpForce = 1;

	float startX;

	void Start () {
		// Static flags outlive scene loads, so each level's bike resets them here.
		self = this;
		crash = false;
		isControllable = false;
		bikePos = 0;
		startX = transform.position.x;

		// The level's own camera is a copy that destroys itself, so the kept camera is handed
		// this bike and snaps back to the level's start.
		if (CameraFollow2D.self != null) {
			CameraFollow2D.self.target = transform;
			CameraFollow2D.setCamPos();
		}
	}

	public static void started() {
		isControllable = true;
	}

	void FixedUpdate () {
		bikePos = transform.position.x - startX;
		if (!isControllable || crash)
			return;

		// Forward along x is a negative turn about z.
		if (ControlHandler.accelDown)
			turnRearWheels(-wheelTorque);
		if (ControlHandler.revDown)
			turnRearWheels(wheelTorque);
		if (ControlHandler.rotLeftDown)
			rigidbody.AddTorque(new Vector3(0, 0, leanTorque));
		if (ControlHandler.rotRightDown)
			rigidbody.AddTorque(new Vector3(0, 0, -leanTorque));
		if (ControlHandler.jumpDown)
			rigidbody.AddForce(new Vector3(0, jumpForce, 0));
	}

	void turnRearWheels(float torque) {
		rearWheel_left.rigidbody.AddTorque(new Vector3(0, 0, torque));
		rearWheel_right.rigidbody.AddTorque(new Vector3(0, 0, torque));
	}
}

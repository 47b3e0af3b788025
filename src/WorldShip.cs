/*
 * Drives a ship from directional input: MoveTo sets a heading and starts acceleration, StopMove
 * lets it slow to rest, and Update moves it forward, turns it toward the heading and keeps the
 * follow camera on it.
 */
using UnityEngine;

public class WorldShip : MonoBehaviour {

	private float curSpeed = 0f;
	public float maxSpeeed = 20f;
	public float acceleration = 8f;
	public float deceleration = 10f;
	public float rotateSpeed = 2f;

	public Animator animator { get; set; }

	private bool isJoysticking = false;
	private Vector3 curDirect = Vector3.forward;

	private FollowTargetCamera followTargetCamera = null;

	// Use this for initialization
	void Start () {

		if (KofJoystickEvent.Instance != null) {
			KofJoystickEvent.Instance.ship = this;
		}

		followTargetCamera = Camera.main.GetComponent<FollowTargetCamera> ();

	}

	public void MoveTo(Vector3 direction) {

		isJoysticking = true;
		curDirect = direction;

	}

	public void StopMove() {
		isJoysticking = false;
	}

	// Update is called once per frame
	void Update () {

		if (isJoysticking) {

			// With the defaults the ship reaches 20 from rest in 2.5 seconds and stops from 20 in
			// 2 seconds.
			curSpeed += Time.deltaTime * acceleration;
			curSpeed = curSpeed > maxSpeeed ? maxSpeeed : curSpeed;

		} else {

			curSpeed -= Time.deltaTime * deceleration;
			curSpeed = curSpeed < 0f ? 0f : curSpeed;

		}

		if (curSpeed > 0f) {
			transform.position += transform.forward * curSpeed * Time.deltaTime;
		}


		// Headings of length 0.3 or less are ignored for turning.
		if (isJoysticking && curDirect.magnitude > 0.3f) {

			float angle = Vector3.Angle(transform.forward, curDirect);

			float leftDif = Vector3.Dot (-transform.right, curDirect);
			float rightDif = Vector3.Dot (transform.right, curDirect);

			// Turning stops once the remaining angle is smaller than one frame's step, so the ship
			// does not swing past the heading; the sign picks the side the heading lies on.
			if (angle > rotateSpeed * Time.deltaTime) {
				float turnSign = leftDif > rightDif ? -1 : 1;
				transform.Rotate (Vector3.up * rotateSpeed * Time.deltaTime * turnSign);
			}
		}

		if (isJoysticking) {
			Debug.DrawLine (transform.position, transform.position + curDirect.normalized * 20, Color.red);
			Debug.DrawLine (transform.position, transform.position + transform.forward * 20, Color.blue);
		}

		if (followTargetCamera != null) {
			followTargetCamera.UpdateTargetPosImmediate (transform.position);
		}

	}

}

/*
 * Steers a free-moving character toward the wheel angle relative to the camera. A first press
 * jumps, a second press while airborne stomps down, and a stomp that hits a block collider removes
 * that block. Update drives the character through CharacterController with gravity and resets the
 * flags on landing, while FixedUpdate refreshes world colliders near the model.
 */
using UnityEngine;

public class StompCharacter : Character {

	bool jumping;
	bool stomping;

	float verticalSpeed;

	public float jumpHeight = 5.0f;
	public float gravity = 60.0f;
	public float stompSpeed = 30f;

	public float moveSpeed = 20f;

	// Use this for initialization
	void Start () {
		Initialize();
	}

	public override void ButtonPressed(bool pressed) {

		if (pressed) {
			if (!jumping) {
				jumping = true;
				// sqrt(2 * height * gravity) is the launch speed that reaches jumpHeight; sqrt(2 *
				// 5 * 60) is about 24.5.
				verticalSpeed = Mathf.Sqrt(2 * jumpHeight * gravity);
			} else if (!stomping) {
				stomping = true;
				verticalSpeed = -stompSpeed;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Converts the wheel angle from radians to degrees and offsets it by 90 to get a yaw.
		Vector3 directionAngle = new Vector3(0,-wheelAngle * 180/Mathf.PI + 90,0);
		Quaternion cameraAngle = Quaternion.Euler(0, Camera.main.transform.rotation.eulerAngles.y, 0);

		characterModel.transform.rotation = Quaternion.RotateTowards(characterModel.transform.rotation, Quaternion.Euler(directionAngle) * cameraAngle, Time.smoothDeltaTime * 360f);

		Vector3 motion = characterModel.transform.forward.normalized;
		// Speed scales with the magnitude of ballRotationSpeed.
		motion = motion * Time.smoothDeltaTime * ballRotationSpeed.magnitude * moveSpeed;
		// fall down or jump up

		// Falling is capped at 20, a stomp at stompSpeed.
		verticalSpeed = Mathf.Max (stomping ? -stompSpeed : -20, verticalSpeed - Time.smoothDeltaTime * gravity);
		motion.y = verticalSpeed * Time.smoothDeltaTime;

		CollisionFlags collisionFlags = characterController.Move(motion);

		// landed
		if ((collisionFlags & CollisionFlags.Below) != 0) {
			// Touching ground ends both the jump and any stomp.
			if (jumping) {
				jumping = false;
				if (stomping) {
					stomping = false;
				}
			}
		}
	}

	void OnControllerColliderHit ( ControllerColliderHit hit  ){
		if (hit.gameObject.tag == "BlockCollider") {
			if (stomping) {
				BreakBlockBelowPoint (hit.point);
				stomping = false;
			}
		}
	}

	void BreakBlockBelowPoint ( Vector3 point ) {
		World.Instance.removeBlockAtPosition(point);
	}
	
	void FixedUpdate () {
		if ( !isActive ) return;
		World.Instance.UpdateCollidersForPosition(characterModel.transform.position);
	}
}

/*
 * Virtual joystick whose stick follows a dragging finger in polar form, capped 0.5 units from the
 * centre. Each frame Update turns that offset into the character's ballRotationSpeed and
 * wheelDirection, using a 0.2 dead zone. After release it eases the stick back to the centre.
 */
using UnityEngine;

public class HUDJoystick : HUDModuleBase {
	
	public GameObject stick;
	private float angle = 0f;
	private float distance = 0f;
	private bool isDragging = false;
	
	public override bool acceptTouch(Vector2 fingerPos) {
		// Test if the touch is on the stick
		isDragging = FingerUtils.tryPickObjectWithCamera(stick, fingerPos, activeCamera);
		// The pick result becomes isDragging, so a touch that misses the stick neither drags it
		// nor holds it out.
		return isDragging;
	}
		
	public override void FingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		isDragging = false;
	}
	
	public override void FingerMove(int fingerIndex, Vector2 fingerPos) {
		Vector3 mouseWorldPos = FingerUtils.GetWorldPosWithCamera(fingerPos, activeCamera, gameObject);
		
		Vector3 diff = mouseWorldPos - gameObject.transform.position;
	    angle = Mathf.Atan2(diff.y, diff.x);
		distance = Vector2.Distance(mouseWorldPos, gameObject.transform.position);
		
		distance = Mathf.Min(0.5f, distance);	
		
		this.PositionStick();
	}
	
	private void PositionStick () {
		stick.transform.localPosition = new Vector3(distance * Mathf.Cos(angle), distance * Mathf.Sin(angle), 0);
	}
	
	// Update is called once per frame
	void Update () {
		
		float runspeed = distance;
		// Held left (1) or right (2) outside the dead zone turns a character that turns by steps.
		targetCharacter.wheelDirection = isDragging && distance >= 0.2f && Mathf.Abs(Mathf.Cos(angle)) > 0.7f ? (Mathf.Cos(angle) < 0 ? 1 : 2) : 0;
		if (runspeed < 0.2f) {
			runspeed = 0f;
		}
		else {
			targetCharacter.wheelAngle = angle;
			// Subtracting the dead zone makes speed start from zero at its edge; at the 0.5 cap
			// the speed magnitude is 0.3.
			runspeed -= 0.2f;
		}
		
		targetCharacter.ballRotationSpeed = new Vector2(runspeed * Mathf.Cos(angle), runspeed * Mathf.Sin(angle));
		
		
		if(isDragging) return;
		
		// The angle is kept, so the stick shrinks back along the same line, and the speed falls to
		// zero once distance drops under 0.2.
		distance = Mathf.Lerp(distance, 0f, Time.smoothDeltaTime*20);

		this.PositionStick();
	}
}

using UnityEngine;

/// <summary>
/// Colour wheel: the angle picks the colour, a fling coasts, and the wheel snaps toward target when
/// slow.
/// </summary>
public class HUDColorWheel : HUDModuleBase {
	
	private bool isDragging;
	private float lastAngle = 0f;
	private float spinSpeed = 0f;
	private Quaternion target;
	private bool isSnapping = false;
	private int currentAngleIndex;// index sound for coloring wheel
	private float lastSpinSpeed;
	private float spinTime;
	
	// Use this for initialization
    void Start() {
		// Colour i sits at i·360/n plus 90 degrees; with 8 colours, colour 2 is at 180.
		float wheelAngle = (World.Instance.currentColor * 360f / World.Instance.numberOfColors());
		wheelAngle += 90f;
        transform.rotation = Quaternion.Euler(0.0F, 0.0F, wheelAngle);
		lastAngle = wheelAngle;

	}
	
	public override bool acceptTouch(Vector2 fingerPos) {
		// Test if the touch is on this object
		if(FingerUtils.tryPickObjectWithCamera(gameObject, fingerPos, activeCamera)) {
			return true;
		}
		return false;
	}
	
	public override void FingerDown(int fingerIndex, Vector2 fingerPos) {
		isDragging = true;
		lastAngle = angleForFingerPosition(fingerPos);
		spinSpeed = 0;
	}
	
	public override void FingerMove(int fingerIndex, Vector2 fingerPos) {
		float newAngle = angleForFingerPosition(fingerPos);
		// The shorter way round, so crossing the left side (180 to -180) is a small step.
		float deltaAngle = Mathf.DeltaAngle(lastAngle, newAngle);
		float currentAngle = transform.rotation.eulerAngles.z;
		
		currentAngle+=deltaAngle;

		transform.rotation = Quaternion.Euler(Vector3.forward * currentAngle);
		
		lastAngle = newAngle;
		// Smooths the per-move angle change into a flick speed used after release.
		spinSpeed = spinSpeed * 0.9f + deltaAngle*0.1f;
	}
		
	public override void FingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		isDragging = false;
	}
	
	float angleForFingerPosition(Vector2 fingerPos) {
		Vector3 mouseWorldPos = FingerUtils.GetWorldPosWithCamera(fingerPos, activeCamera, gameObject);
		
		Vector3 diff = mouseWorldPos - gameObject.transform.position;
	    float angle = (Mathf.Atan2(diff.y, diff.x)) * 180f / Mathf.PI;
		
		return angle;
	}
	
	void UpdateColor() {
		// Removes the 90 degree offset from Start; the result is wrapped into 0..360.
		int index = Mathf.RoundToInt(transform.rotation.eulerAngles.z);
		index -= 90;
		if (index < 0) {
			index += 360;
		}
		if (index > 360) {
			index -= 360;
		}
			
		// Integer division: with 8 colours each 45 degree slice is one index; a count not dividing
		// 360 leaves uneven slices.
		index /= (360/World.Instance.numberOfColors());
		targetCharacter.blockColor = index;
		World.Instance.currentColor = targetCharacter.blockColor;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(targetCharacter == null) return;
		
		UpdateColor();
		
		// Find the current angle
        float angle = transform.rotation.eulerAngles.z;
		
		// Make sure it aligns with one of 360/numberOfColors deviations
		float numberOfColors = World.Instance.numberOfColors();
		int oldAngleIndex = currentAngleIndex;
		// Tick index counts slices from raw 0 degrees, not from the 90 degree colour offset.
		currentAngleIndex = (int)(angle/(360f/numberOfColors));
		if (oldAngleIndex != currentAngleIndex) {
			float pitch = 0.6f + currentAngleIndex*0.1f;
			AudioManager.Play("colorwheelSpin", pitch);
		}
		
		spinTime += Time.deltaTime;
		// The win sound plays once, when a coast of over a second drops below 0.05.
		if (Mathf.Abs(lastSpinSpeed) >= 0.05f && Mathf.Abs(spinSpeed) < 0.05f && spinTime>1f) {// wheel has spun to a full stop
			AudioManager.Play("colorwheelWin", false);// playing win sound
		}
		lastSpinSpeed = spinSpeed;
		if (isDragging || Mathf.Abs(spinSpeed) < 0.05f) //stop counting spin time
			spinTime = 0f;
		
		if(isDragging) return;

		if(Mathf.Abs(spinSpeed) < 1.5f) {
			spinSpeed = spinSpeed * 0.95f;
		} 
		
		if(Mathf.Abs(spinSpeed) < 0.35f) {		
			// Snaps toward the current colour's slot, where Start puts it, at 50 degrees a second.
			target = Quaternion.Euler(0.0F, 0.0F, World.Instance.currentColor * 360f / World.Instance.numberOfColors() + 90f);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, target, Time.smoothDeltaTime*50);
			spinSpeed = 0;
		}
        else
        {
            isSnapping = false;
            angle += spinSpeed;
	        transform.rotation = Quaternion.Euler(Vector3.forward * angle);
			spinSpeed = spinSpeed * 0.99f;
        }
	}

}

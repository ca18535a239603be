using UnityEngine;

/// <summary>
/// Touch ball that spins the character's ball; its audio rises with spin speed.
/// </summary>
public class HUDBall : HUDModuleBase {

	public GameObject ball;
	
	public override bool acceptTouch(Vector2 fingerPos) {
		if(FingerUtils.tryPickObjectWithCamera(gameObject, fingerPos, activeCamera)) {
			return true;
		}
		return false;
	}
	
	//Drag to turn
	public override void FingerDown(int fingerIndex, Vector2 fingerPos) {
		// (done in touch event to avoid spin)
	}
	
	public override void FingerMove(int fingerIndex, Vector2 fingerPos) {		
		if(isDisabled) return;
			
		FingerGestures.Finger finger = FingerGestures.GetFinger(fingerIndex);
		
		// Eases toward this frame's finger motion in pixels; a factor of 20 at 60 fps is about
		// 0.33 per frame.
		targetCharacter.ballRotationSpeed = Vector2.Lerp(targetCharacter.ballRotationSpeed, fingerPos - finger.PreviousPosition, Time.deltaTime*20);
	}
		
	public override void FingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
			
	}
	
	void OnDisable() {
		//Stop character from spin around endlessly without input
		if(targetCharacter != null)
			targetCharacter.isIdling = true;
		
		if(audio.isPlaying)audio.Stop();
	}
	
	void OnEnable() {
		//Start character spin around when user enables input
		if(targetCharacter != null)
			targetCharacter.isIdling = false;
	}
	
	void Update() {
		if(targetCharacter == null) return;
		
		//Spin the wheel towards target speed. Set the target speed to zero if a long time has passed since last touch.
		targetCharacter.ballRotationSpeed = Vector2.Lerp(targetCharacter.ballRotationSpeed, Vector2.zero, Time.deltaTime*2);
		
		// Below 2.5 a second, stronger decay pulls slow spins to rest faster.
		if(targetCharacter.ballRotationSpeed.magnitude < 2.5f) {
			targetCharacter.ballRotationSpeed = Vector2.Lerp(targetCharacter.ballRotationSpeed, Vector2.zero, Time.deltaTime*4);
		}
		
		ball.transform.RotateAround(Vector3.right, targetCharacter.ballRotationSpeed.y * Time.smoothDeltaTime);
		ball.transform.RotateAround(Vector3.down, targetCharacter.ballRotationSpeed.x * Time.smoothDeltaTime);
			
		float speed = targetCharacter.ballRotationSpeed.magnitude;
			
		if(speed > 1.0f) {
			if(!audio.isPlaying) audio.Play();
			// Pitch goes from 0.6 at rest to 1.0 once speed reaches 40.
			audio.pitch = 0.6f + Mathf.Min(speed*0.01f, 0.4f);
			// Volume is 0 at speed 1 and caps at 0.4 from speed 11.
			audio.volume = Mathf.Clamp01((speed - 1f) * 0.1f) * 0.4f;
		} else {
			if(audio.isPlaying) audio.Stop();
		}
	}	
}

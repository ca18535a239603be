/*
 * Drives a two-position switch. A touch on the object plays the press and release animations. On
 * release, unless input is disabled, it flips the state, turns the switch part to 0 or 180 degrees
 * about X over several frames, and sends the new state to the target character. canSwitch blocks
 * presses while that turn runs, and OnDisable snaps to the last target and clears the flag so a
 * switch disabled mid-turn works again.
 */
using UnityEngine;
using System.Collections;

public class HUDBlockSwitch : HUDModuleBase {
	
	public GameObject button;
	public GameObject switchRotate;
	public string fingerDownAnimation;
	public string fingerUpAnimation;
	private Quaternion targetRotation;
	
	private bool isActive = true;
	private bool canSwitch = true;// unable to switch when animation is not finished
	
	void Start() {
		// The initial state comes from the character through the backing field, so
		// _targetCharacter must be assigned before Start runs.
		isActive = _targetCharacter.SwitchValue();
		if (isActive) {
			switchRotate.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}else {
			switchRotate.transform.localRotation = Quaternion.Euler(180f, 0f, 0f);
		}
		targetRotation = switchRotate.transform.localRotation;
	}
	
	public override bool acceptTouch(Vector2 fingerPos) {
		if (FingerUtils.tryPickObjectWithCamera(gameObject, fingerPos, activeCamera))
			return true;
		return false;
	}
	
	//Touch down animation only
	public override void FingerDown(int fingerIndex, Vector2 fingerPos) {
		if (!canSwitch)
			return;
		button.animation.Play(fingerDownAnimation);
	}
	
	public override void FingerMove(int fingerIndex, Vector2 fingerPos) {
		
	}
		
	public override void FingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		if (!canSwitch)
			return;
		button.animation.Play(fingerUpAnimation);
		
		if (!isDisabled)
		if(switchPosition()) {
			targetCharacter.ToggleSwitch(isActive);
		}
	}
	
	public override void UpdateTargetCharacter() {
		
	}
	
	void OnDisable() {
		switchRotate.transform.localRotation = targetRotation;
		button.animation.Play(fingerUpAnimation);
		canSwitch = true;
	}
	
	public bool switchPosition() {
		if (!canSwitch)
			return false;
		canSwitch = false;
		isActive = !isActive;
		if (isActive) {
			StartCoroutine(rotateSwitch(0f));
		}else {
			StartCoroutine(rotateSwitch(180f));
		}
		
		AudioManager.Play("switchToggle", false);
		
		return true;
	}
	
	
	IEnumerator rotateSwitch(float targetAngle) {
		targetRotation = Quaternion.Euler(targetAngle, 0f, 0f);
		// At 600 degrees a second a 180-degree flip takes about 0.3 seconds; the loop stops within
		// 1 degree and the line after it snaps onto the target exactly.
		while(Quaternion.Angle(targetRotation, switchRotate.transform.localRotation)>1f) {
			switchRotate.transform.localRotation = Quaternion.RotateTowards(switchRotate.transform.localRotation, targetRotation, Time.deltaTime*600f);
			yield return new WaitForEndOfFrame();
		}
		switchRotate.transform.localRotation = targetRotation;
		
		canSwitch = true;
	}
}

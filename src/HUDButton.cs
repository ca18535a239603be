/*
 * Press-and-release button with animation names set per instance. Finger down animates and, unless
 * disabled, sends ButtonPressed(true) and plays a sound; finger up always sends false.
 */
using UnityEngine;

public class HUDButton : HUDModuleBase {

	public GameObject buttonModel;
	public string buttonDownAnimation = "LeftButtonDown";
	public string buttonUpAnimation = "LeftButtonUp";
	
	public override bool acceptTouch(Vector2 fingerPos) {
		if(FingerUtils.tryPickObjectWithCamera(gameObject, fingerPos, activeCamera)) {
			return true;
		}
		return false;
	}
	
	public override void FingerDown(int fingerIndex, Vector2 fingerPos) {
		AnimateDown();
	}
		
	public override void FingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		AnimateUp();
	}

	void AnimateDown () {
		buttonModel.animation.Play(buttonDownAnimation);
		if(!isDisabled) {
			targetCharacter.ButtonPressed(true);
			AudioManager.Play("buttonPressed", false);
		}
		// Adds 1.5 to timeOfUsage on every press, including presses made while disabled.
		timeOfUsage += 1.5f;
	}

	void AnimateUp () {
		buttonModel.animation.Play(buttonUpAnimation);
		// Releases the character whatever isDisabled is, so a press that began before disabling
		// still ends.
		targetCharacter.ButtonPressed(false);
	}
	
	void OnDisable() {
		if(targetCharacter != null) {
			targetCharacter.ButtonPressed(false);
		}
	}
}

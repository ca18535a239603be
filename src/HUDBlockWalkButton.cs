/*
 * Hold-to-act button that sends SecondButtonPressed(true) on finger down and false on finger up.
 * Disabling the component or hiding the HUD through DisableHud also sends false, so the character
 * is not left pressed.
 */
using UnityEngine;

public class HUDBlockWalkButton : HUDModuleBase {

	public GameObject buttonModel;
	
	public override bool acceptTouch(Vector2 fingerPos) {
		if(FingerUtils.tryPickObjectWithCamera(gameObject, fingerPos, activeCamera)) {
			return true;
		}
		return false;
	}
	
	public override void FingerDown(int fingerIndex, Vector2 fingerPos) {
		if(!isDisabled) {
			buttonModel.animation.Play("LeftButtonDown");
			targetCharacter.SecondButtonPressed(true);
			AudioManager.Play("buttonPressed", false);
		}
	}
		
	public override void FingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		// The raise animation plays even while disabled, so the model always returns to its up
		// pose.
		buttonModel.animation.Play("LeftButtonUp");
		if(!isDisabled) {
			targetCharacter.SecondButtonPressed(false);
		}
	}
	
	void OnDisable() {
		if(targetCharacter != null) {
			targetCharacter.SecondButtonPressed(false);
		}
	}
	
	public override void DisableHud() {
		if(targetCharacter != null) {
			targetCharacter.SecondButtonPressed(false);
		}
	}
}

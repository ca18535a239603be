/*
 * Base for HUD controls. It holds the target character, the showing, disabled and dying flags, and
 * the enter and exit animations. Subclasses override acceptTouch, DisableHud and
 * UpdateTargetCharacter. Once isDying is set, ShowHUD and HideHUD return at once.
 */
using UnityEngine;
using System.Collections;

public class HUDModuleBase : TouchReceiver {
	
	public float timeOfUsage = 0f;
	
	public GameObject animationNode;

	public string enterAnimationName;
	public string exitAnimationName;
	
	public bool isShowing = true;
	public bool isDying = false;
	public bool isDisabled = false;
		
	public Character _targetCharacter;
	/// <summary>
	/// Assigning through the property runs UpdateTargetCharacter; writing _targetCharacter directly
	/// skips that hook.
	/// </summary>
	public Character targetCharacter {
		get { 
			return _targetCharacter; 
		}
		set {					
			_targetCharacter = value;
			UpdateTargetCharacter(); 
		}
	}
	
	public virtual void UpdateTargetCharacter() {
		
	}
	
	public virtual bool acceptTouch(Vector2 fingerPos) {
		return false;
	}
		
	public virtual void DisableHud() {
	
	}
	
	public void ShowHUD() {
		if (isDying || isShowing)
			return;
		
		isDisabled = false;
		isShowing = true;
		if(animationNode != null) animationNode.animation.Play(enterAnimationName);
	}
	
	public void HideHUD() {
		if (isDying || !isShowing)
			return;
		
		DisableHud();
	
		isDisabled = true;
		isShowing = false;
		if(animationNode != null) {
			if(animationNode.animation.IsPlaying(enterAnimationName)) {
				// If the enter clip is still playing, the exit clip starts one second into its
				// timeline.
				animationNode.animation[exitAnimationName].time = 1f;
			}
			animationNode.animation.Play(exitAnimationName);
		}
	}
	
	public void HideAndDie() {
		if (isDying)
			return;
		
		isDying = true;
		if (animationNode != null && isShowing) {
			// The exit clip is rewound before it plays, and the coroutine destroys the object when
			// it ends; without a node, or when already hidden, the object is destroyed at once.
			animationNode.animation[exitAnimationName].normalizedTime = 0;
			animationNode.animation.Play(exitAnimationName);
			
			StartCoroutine(playHideAnimationAndDisappear());
		}else {
			Destroy(gameObject);
		}
	}
	
	IEnumerator playHideAnimationAndDisappear() {
		while(animationNode.animation.IsPlaying(exitAnimationName)) {
			yield return new WaitForEndOfFrame();
		}
		
		Destroy(gameObject);
	}
}

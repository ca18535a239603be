/*
 * Routes finger events: a finger going down is bound to one showing HUD module that accepts it,
 * and only that module then gets its moves and lift, the binding ending at the lift. A lift with
 * no binding instead activates the character whose collider the finger's ray hits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hands each finger to the first shown HUD module that accepts it; a finger no module takes
/// selects the character it is lifted on.
/// </summary>
public class TouchController : MonoBehaviour {

	public GameObject[] characters;
	public GameObject toolControllerHolder;

	Dictionary<int, HUDModuleBase> fingerModules = new Dictionary<int, HUDModuleBase>();

	void Start() {
		ArrayList all = new ArrayList();
		foreach (GameObject c in characters)
			all.Add(c.GetComponent<Character>());
		// Every character gets the same list, in the order of characters.
		foreach (Character c in all)
			c.allCharacters = all;
	}

	void OnFingerDown(FingerEvent e) {
		foreach (HUDModuleBase module in FindObjectsOfType(typeof(HUDModuleBase))) {
			// Skipping modules that already hold a finger keeps each module to one finger; which
			// accepting module wins follows the order FindObjectsOfType returns.
			if (module.isShowing && !fingerModules.ContainsValue(module) && module.acceptTouch(e.Position)) {
				fingerModules[e.Finger.Index] = module;
				module.FingerDown(e.Finger.Index, e.Position);
				return;
			}
		}
	}

	void OnFingerMove(FingerMotionEvent e) {
		HUDModuleBase module;
		if (fingerModules.TryGetValue(e.Finger.Index, out module))
			module.FingerMove(e.Finger.Index, e.Position);
	}

	void OnFingerUp(FingerUpEvent e) {
		HUDModuleBase module;
		if (fingerModules.TryGetValue(e.Finger.Index, out module)) {
			fingerModules.Remove(e.Finger.Index);
			module.FingerUp(e.Finger.Index, e.Position, e.TimeHeldDown);
			return;
		}
		foreach (GameObject c in characters) {
			if (FingerUtils.tryPickObject(c, e.Position)) {
				toolControllerHolder.GetComponent<ToolController>().SetActiveCharacter(c.GetComponent<Character>());
				return;
			}
		}
	}
}

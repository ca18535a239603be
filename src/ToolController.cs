using UnityEngine;

/// <summary>
/// Switches the active character. toolSets[i] holds the HUD modules of the characters whose toolSet
/// is i; only the active character's set is shown, with the modules pointed at it.
/// </summary>
public class ToolController : MonoBehaviour {

	public GameObject[] toolSets;

	public Character activeCharacter;

	public void SetActiveCharacter(Character character) {
		if (character == activeCharacter)
			return;
		if (activeCharacter != null)
			activeCharacter.willDeactivateCharacter();
		activeCharacter = character;

		for (int i = 0; i < toolSets.Length; i++) {
			bool show = i == character.toolSet;
			foreach (HUDModuleBase module in toolSets[i].GetComponentsInChildren<HUDModuleBase>(true)) {
				if (show) {
					module.targetCharacter = character;
					module.ShowHUD();
				} else {
					module.HideHUD();
				}
			}
			toolSets[i].SetActive(show);
		}
		character.willBecomeActive();
	}
}

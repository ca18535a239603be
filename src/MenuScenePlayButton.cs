/*
 * Forwards clicks to the menu's play action unless the parental lock is showing.
 */
using UnityEngine;

public class MenuScenePlayButton : MonoBehaviour {

	public MenuSceneMenu menu;

	void OnClick() {
		if (!ParentalLock.visible) {
			menu.PlayButtonClicked();
		}
	}

}

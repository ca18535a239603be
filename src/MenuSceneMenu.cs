/*
 * Moves the menu camera between a start view and a level-select view through the main camera's
 * TweenTransform, swapping the play button for the level grid. Start stores the camera's first
 * pose in a new GameObject and sets the tween to call DidFinishTween here. If the menu was shown
 * before, Start jumps straight to level select and zooms in. zoomedIn chooses the tween direction,
 * and canExitApp lets Escape quit only on the start view.
 */
using System.Collections;
using UnityEngine;
using TelvelixGrowTool;

public class MenuSceneMenu : MonoBehaviour {
	private Transform cameraStartTransform;
	public Transform cameraLevelSelectTransform;
	public GameObject backButton;
	public GameObject playButton;
	public GameObject levelGrid;
	public TweenTransform tweenTransform;
	private bool zoomedIn;
	private bool canExitApp;

	void Awake() {
		/* We want to use NGUI tools for sound, so we set the sound volume from here */
		NGUITools.soundVolume = (PlayerPrefs.GetInt("sound_enabled", 1) == 1) ? 1f : 0f;
		// Audio is paused when the stored setting is 0; the default of 1 means sound on.
		AudioListener.pause = PlayerPrefs.GetInt("sound_enabled", 1) < 1;
	}

	void Start() {
		AndroidSettings.RegisterSetting(new AndroidSettings.ToggleSetting("sound_enabled", true));
		AndroidSettings.RegisterSetting(new AndroidSettings.ToggleSetting(Parents.ParentsPrefsKey, true));
		AndroidSettings.RegisterSetting(new AndroidSettings.ToggleSetting(Promo.PromoPrefsKey, true));
		AndroidSettings.RegisterSetting(new AndroidSettings.ToggleSetting("save_snapshots_enabled", true));
		ShowTelvelixNews();

		// Camera.main.transform moves during the tween, so a separate object keeps a fixed copy of
		// the starting pose.
		GameObject newCameraTransform = new GameObject();
		newCameraTransform.transform.position = Camera.main.transform.position;
		newCameraTransform.transform.rotation = Camera.main.transform.rotation;
		newCameraTransform.name = "Camera Start Position";
		cameraStartTransform = newCameraTransform.transform;

		tweenTransform = Camera.main.gameObject.GetComponent<TweenTransform>();
		tweenTransform.from = cameraStartTransform;
		tweenTransform.to = cameraLevelSelectTransform;
		tweenTransform.eventReceiver = gameObject;
		tweenTransform.callWhenFinished = "DidFinishTween";

		if (GameState.Instance.didShowMenu) {
			Camera.main.transform.position = cameraLevelSelectTransform.position;
			Camera.main.transform.rotation = cameraLevelSelectTransform.rotation;
			// The camera already sits at level select, so the tween starts there; DidFinishTween
			// later resets from to the start pose so that zooming out returns to it.
			tweenTransform.from = cameraLevelSelectTransform;

			PlayButtonClicked(true);
			playButton.SetActive(false);
		} else {
			canExitApp = true;
			playButton.SetActive(false);
			RestoreUI();
			ShowTelvelixNews();
		}
	}

	public void PlayButtonClicked() {
		PlayButtonClicked(true);
	}

	private void PlayButtonClicked(bool hideNews) {
		canExitApp = false;
		// Plays forward toward level select when zooming in and in reverse when zooming out; the
		// flag flips only after the direction and the fade target are chosen.
		tweenTransform.Play(!zoomedIn);
		if (zoomedIn) {
			levelGrid.GetComponent<FadeWidget>().FadeOut();
		} else {
			playButton.GetComponent<FadeWidget>().FadeOut();
		}
		zoomedIn = !zoomedIn;

		if (zoomedIn) {
			Facade.HideGUI(true);
		}
	}

	void DidFinishTween() {
		if (tweenTransform.from != cameraStartTransform) {
			tweenTransform.from = cameraStartTransform;
		}
		RestoreUI();
	}

	void RestoreUI() {
		if (zoomedIn) {
			levelGrid.SetActive(true);
		} else {
			canExitApp = true;
			playButton.SetActive(true);
			ShowTelvelixNews();
		}
	}

	public void DidSelectBox(Vector3 position) {
		playButton.SetActive(false);
	}

	void OnDestroy() {
		Facade.HideGUI(false);
	}

	void ShowTelvelixNews() {
		StartCoroutine(ShowTelvelixNewsAfterDelay(0.1f));
	}

	IEnumerator ShowTelvelixNewsAfterDelay(float delay) {
		yield return new WaitForSeconds(delay);

		// Checked after the delay, so the news GUI is skipped if the player zooms in during those
		// 0.1 seconds.
		if (!zoomedIn) {
			Facade.ShowGUI(true, false);
		}
	}

	void Update() {
		if (canExitApp && Input.GetKeyDown(KeyCode.Escape)) {
			if (!ParentalLock.visible) {
				Debug.Log("Exit!");
				Application.Quit();
			}
		}
	}

	private void OnApplicationPause(bool paused) {
		if (!paused) {
			AudioListener.pause = PlayerPrefs.GetInt("sound_enabled", 1) < 1;
		}
		// On resume the pause follows the stored sound setting; while the app is paused, audio is
		// always paused.
		if (paused) {
			AudioListener.pause = true;
		}
	}
}

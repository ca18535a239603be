/*
 * Declares Awake, Start, OnClick, pause and visibility handlers, all with empty bodies.
 */
using UnityEngine;

public class TelvelixNewsButton : MonoBehaviour {

	void Awake () {
	}
	
	void Start () {
	}

	void OnClick () {
	}
	
	void OnApplicationPause (bool paused) {
	}
	
	void UpdateButtonVisibility () {
	}
}

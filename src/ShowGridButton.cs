/*
 * On click, activates the assigned panel and deactivates this button's object.
 */
using UnityEngine;

public class ShowGridButton : MonoBehaviour {
  public GameObject panel;

	// Use this for initialization
	void Start () {	
	}

  void OnClick()
    {
    panel.SetActive(true);
    gameObject.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// Spins about Y at 40 degrees per second.
/// </summary>
public class RotateObject : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		transform.Rotate(0, Time.deltaTime*40, 0);
	}
}

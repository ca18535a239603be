using UnityEngine;

/// <summary>
/// Receives the fingers TouchController hands it; activeCamera is the camera that shows it.
/// </summary>
public class TouchReceiver : MonoBehaviour {

	public Camera activeCamera;

	public virtual void FingerDown(int fingerIndex, Vector2 fingerPos) {
	}

	public virtual void FingerMove(int fingerIndex, Vector2 fingerPos) {
	}

	public virtual void FingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
	}
}

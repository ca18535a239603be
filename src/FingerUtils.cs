using UnityEngine;

/// <summary>
/// Picks objects by a ray through the finger against their collider.
/// </summary>
public static class FingerUtils {

	public static bool tryPickObject(GameObject obj, Vector2 fingerPos) {
		return tryPickObjectWithCamera(obj, fingerPos, Camera.main);
	}

	public static bool tryPickObjectWithCamera(GameObject obj, Vector2 fingerPos, Camera camera) {
		RaycastHit hit;
		return obj.collider.Raycast(camera.ScreenPointToRay(fingerPos), out hit, Mathf.Infinity);
	}

	/// <summary>
	/// The world point under the finger at the object's depth from the camera.
	/// </summary>
	public static Vector3 GetWorldPosWithCamera(Vector2 fingerPos, Camera camera, GameObject obj) {
		float depth = camera.WorldToScreenPoint(obj.transform.position).z;
		return camera.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, depth));
	}
}

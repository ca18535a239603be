using UnityEngine;
using System.Collections;

/// <summary>
/// A paint shot: flies along an arc shotHeight above the middle of its path and repaints where it
/// lands, the top block of that column or the ground, with the shot's colour, and marks the cell on
/// the ground grid.
/// </summary>
public class PaintManShot : MonoBehaviour {

	public static float shotHeight = 3f;
	public float flightTime = 0.5f;

	/// <summary>
	/// The point at t (0 to 1) on the Catmull-Rom spline through the points, the end points doubled.
	/// </summary>
	public static Vector3 CatmullRomStep(float t, Vector3[] points) {
		int n = points.Length - 1;
		int i = t * n < n - 1 ? (int)(t * n) : n - 1;
		float u = t * n - i;
		Vector3 a = points[i > 0 ? i - 1 : 0], b = points[i], c = points[i + 1], d = points[i + 2 < n ? i + 2 : n];
		return 0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * u * u + (3f * b - a - 3f * c + d) * u * u * u);
	}

	public void StartShot(Vector3 from, Vector3 to, Color color, int blockColor) {
		renderer.material.color = color;
		StartCoroutine(Fly(new Vector3[] { from, (from + to) * 0.5f + Vector3.up * shotHeight, to }, blockColor));
	}

	IEnumerator Fly(Vector3[] path, int blockColor) {
		for (float t = 0; t < 1f; t += Time.deltaTime / flightTime) {
			transform.position = CatmullRomStep(t, path);
			yield return null;
		}
		transform.position = path[2];
		World.Instance.updateBlockTypeAtPosition(path[2], blockColor + 1);
		((TextureGrid)FindObjectOfType(typeof(TextureGrid))).shotAtPosition(path[2], blockColor);
		Destroy(gameObject);
	}
}

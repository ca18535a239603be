using UnityEngine;
using System.Collections;

/// <summary>
/// The shattered block: its pieces (child transforms) take the block's colour, fly outward and fall
/// for a short time, then the object goes back to the pool with the pieces in place again.
/// </summary>
public class BlockExplosion : MonoBehaviour {

	public Block block;
	public float duration = 0.6f;

	Vector3[] startPositions;

	void Awake() {
		startPositions = new Vector3[transform.childCount];
		for (int i = 0; i < startPositions.Length; i++)
			startPositions[i] = transform.GetChild(i).localPosition;
	}

	public void Explode() {
		StartCoroutine(Fly());
	}

	IEnumerator Fly() {
		Vector3[] velocities = new Vector3[startPositions.Length];
		for (int i = 0; i < velocities.Length; i++) {
			velocities[i] = startPositions[i].normalized * 3f + Vector3.up * Random.Range(2f, 5f);
			transform.GetChild(i).renderer.material.color = World.Instance.colorForBlockType(block.type - 1);
		}
		for (float t = 0; t < duration; t += Time.deltaTime) {
			for (int i = 0; i < velocities.Length; i++) {
				velocities[i] += Vector3.down * 20f * Time.deltaTime;
				transform.GetChild(i).localPosition += velocities[i] * Time.deltaTime;
			}
			yield return null;
		}
		for (int i = 0; i < startPositions.Length; i++)
			transform.GetChild(i).localPosition = startPositions[i];
		ObjectPool.instance.PoolObject(gameObject);
	}
}

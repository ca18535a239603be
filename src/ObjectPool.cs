using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses clones of the prefabs, by prefab name. bufferAmount clones of each are made at start, so
/// a call that takes only pooled objects gets one; pooled objects are inactive children of the pool.
/// </summary>
public class ObjectPool : MonoBehaviour {

	public static ObjectPool instance;

	public GameObject[] objectPrefabs;
	public int bufferAmount = 4;

	Dictionary<string, List<GameObject>> pooledObjects = new Dictionary<string, List<GameObject>>();

	void Awake() {
		instance = this;
		foreach (GameObject prefab in objectPrefabs) {
			pooledObjects[prefab.name] = new List<GameObject>();
			for (int i = 0; i < bufferAmount; i++)
				PoolObject(NewObject(prefab));
		}
	}

	GameObject NewObject(GameObject prefab) {
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.name = prefab.name;
		return obj;
	}

	/// <summary>
	/// Returns a pooled object of that prefab, or with onlyPooled false a new one when none is left;
	/// null otherwise.
	/// </summary>
	public GameObject GetObjectForType(string objectType, bool onlyPooled) {
		List<GameObject> pooled = pooledObjects[objectType];
		if (pooled.Count > 0) {
			GameObject obj = pooled[pooled.Count - 1];
			pooled.RemoveAt(pooled.Count - 1);
			obj.transform.parent = null;
			obj.SetActive(true);
			return obj;
		}
		if (onlyPooled)
			return null;
		return NewObject(System.Array.Find(objectPrefabs, p => p.name == objectType));
	}

	public void PoolObject(GameObject obj) {
		obj.SetActive(false);
		obj.transform.parent = transform;
		pooledObjects[obj.name].Add(obj);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a scene file holds in Unity, made in code: objects, their parts and wiring. Roots are made
/// inactive so that fields are wired before Awake; Scene.Activate wakes them in order.
/// </summary>
public static class Build {

	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// A new object under parent (a root when parent is null), at a local position.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, Vector3 position = default(Vector3)) {
		var go = new GameObject(name);
		if (parent == null) {
			go.SetActive(false);
			roots.Add(go);
		} else {
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// A prefab served by Resources.Load under path (and ObjectPool's type name, its last part).
	/// </summary>
	public static GameObject Prefab(string path) {
		GameObject go = Engine.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
		Engine.RegisterResource(path, go);
		return go;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default(Vector3)) {
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		return box;
	}

	/// <summary>
	/// A placeholder Animation with clips of the given names, each lasting length seconds.
	/// </summary>
	public static Animation Clips(GameObject go, float length, params string[] names) {
		var animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		foreach (string name in names) animation.AddClip(name, length);
		return animation;
	}

	public static AudioClip Sound(string name) {
		return new AudioClip { name = name };
	}

	/// <summary>
	/// Wakes the roots made since the last call, in the order they were made.
	/// </summary>
	public static void Activate() {
		foreach (GameObject go in roots) go.SetActive(true);
		roots.Clear();
	}
}

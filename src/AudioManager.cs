/*
 * Keeps one AudioSource per clip, each made in Awake as a named child. The static Play overloads
 * look the clip up by name through the last AudioManager to wake, and all of them end in the
 * private Play, which sets loop and pitch and starts the source.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the sound clips by name, each through its own AudioSource on a child of this object.
/// </summary>
public class AudioManager : MonoBehaviour {

	static AudioManager instance;

	public AudioClip[] clips;

	Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

	void Awake() {
		instance = this;
		foreach (AudioClip clip in clips) {
			GameObject child = new GameObject(clip.name);
			child.transform.parent = transform;
			AudioSource source = child.AddComponent<AudioSource>();
			source.clip = clip;
			source.playOnAwake = false;
			// A later clip with the same name replaces the earlier one in the lookup.
			sources[clip.name] = source;
		}
	}

	public static void Play(string name) {
		Play(name, false);
	}

	public static void Play(string name, bool loop) {
		Play(name, loop, 1f);
	}

	public static void Play(string name, float pitch) {
		Play(name, false, pitch);
	}

	public static void Play3D(string name, Transform at) {
		AudioSource source;
		if (instance.sources.TryGetValue(name, out source))
			source.transform.position = at.position;
		Play(name);
	}

	static void Play(string name, bool loop, float pitch) {
		AudioSource source;
		if (!instance.sources.TryGetValue(name, out source))
			return;
		source.loop = loop;
		source.pitch = pitch;
		source.Play();
	}
}

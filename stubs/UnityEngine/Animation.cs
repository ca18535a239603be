// Stand-in for UnityEngine's Animation and Animator (Unity engine is not available here): clips are names with a length; states advance each frame, nothing is posed.
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationClip : Object {
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState {
		public float length, speed = 1, time;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public float normalizedTime { set => time = value * length; }
	}

	public class Animation : Behaviour {
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> S { get {
			if (states == null) {
				states = new Dictionary<string, AnimationState>();
				foreach (var c in clips) states[c.name] = new AnimationState { length = c.length, wrapMode = c.wrapMode };
			}
			return states;
		} }

		public AnimationState this[string name] => S.TryGetValue(name, out var s) ? s : null;

		public void AddClip(AnimationClip clip, string newName) {
			if (clip.name != newName) clip = new AnimationClip { name = newName, length = clip.length, wrapMode = clip.wrapMode };
			clips.Add(clip);
			S[newName] = new AnimationState { length = clip.length, wrapMode = clip.wrapMode };
		}

		// Host helper: a placeholder clip of the given length.
		public void AddClip(string name, float length) => AddClip(new AnimationClip { name = name, length = length }, name);

		public bool Play(string animation) {
			var s = this[animation];
			if (s == null) return false;
			foreach (var o in S.Values) if (o != s && o.layer == s.layer) { o.enabled = false; o.time = 0; }
			s.enabled = true;
			return true;
		}

		/// <summary>
		/// Switches at once with no blending; Unity's CrossFade fades the new state in over 0.3
		/// seconds while fading the others out.
		/// </summary>
		public void CrossFade(string animation) => Play(animation);

		public void Stop(string name) { var s = this[name]; s.enabled = false; s.time = 0; }

		public bool IsPlaying(string name) => this[name]?.enabled == true;

		void Update() {
			foreach (var s in S.Values) {
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				// Default is treated as Once here, whereas Unity takes Default from the clip's or
				// the Animation's own wrap setting.
				if (s.time >= s.length && (s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once)) { s.enabled = false; s.time = 0; }
			}
		}
	}

	public struct AnimatorStateInfo {
		public int nameHash;
	}

	public class Animator : Behaviour {
		public void SetBool(string name, bool value) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
	}
}

// Stand-in for UnityEngine's audio (Unity engine is not available here): sources and the listener keep what is set; nothing sounds.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1, time;
		public int timeSamples;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void PlayDelayed(float delay) => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioListener : Behaviour {
		public static bool pause;
	}
}

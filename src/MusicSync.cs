/*
 * Plays looping tracks through two AudioSources and cross-fades between them in step. The static
 * ChangeTrack reaches the most recently awoken instance: the first request plays at once, a
 * request made mid-fade is queued, and any other starts a fade. Update waits delayBeforeFade,
 * aligns the sample positions, then shifts volume from the current channel to the other until
 * FadeEnd swaps them and plays any queued track.
 */
using UnityEngine;

public class MusicSync : MonoBehaviour {
	private static MusicSync _instance;

	public AudioClip[] tracks;
	public float volume = 1.0f;
	public float crossFadeLength = 1.0f;
	public float delayBeforeFade = 1.0f;
	public int syncTestsBeforeForcePlay = 10;

	private AudioSource _currentChannel;
	private AudioSource _toChannel;

	private float _delayTimer;
	private int _syncTests;
	private int _currentTrack = -1;
	private int _toTrack = -1;
	private int _queuedTrack = -1;
	private bool _isFading;

	private bool musicEnabled = true;

	void Awake () {
		_instance = this;
		musicEnabled = MusicEnabled();
		SetupChannels ();
	}

	private void SetupChannels() {
		_currentChannel = gameObject.AddComponent<AudioSource> ();
		_currentChannel.loop = true;
		_currentChannel.playOnAwake = false;
		_currentChannel.volume = volume;

		_toChannel = gameObject.AddComponent<AudioSource> ();
		_toChannel.loop = true;
		_toChannel.playOnAwake = false;

		UpdateMusicState();
	}

	private bool MusicEnabled() {
      return (PlayerPrefs.GetInt("music_enabled", 1 /* default on */) > 0);
    }

	private void UpdateMusicState() {
		musicEnabled = MusicEnabled();
		if (musicEnabled) {
			_toChannel.Stop ();
			_currentChannel.Stop ();
		}
	}

	public static void ChangeTrack(int toTrack) {
		_instance.TryChangeTrack (toTrack);
    }

	private void TryChangeTrack (int toTrack) {
		// Ignores the track already playing when idle and the one already being faded in.
		if((_currentTrack == toTrack && !_isFading) || _toTrack == toTrack) {
			return;
		}
		if (toTrack >= tracks.Length || toTrack < 0) {
			Debug.LogError ("Incorrect track number supplied: "+toTrack);
			return;
		}
		if (_currentTrack < 0) {
			_currentTrack = toTrack;
			_currentChannel.clip = tracks[_currentTrack];
			if (musicEnabled) {
				_currentChannel.Play ();
			}
			return;
		} else if (_isFading) {
			// Only the latest queued request survives, and it runs when the fade ends.
			_queuedTrack = toTrack;
			return;
		} else {
			StartFade (toTrack);
		}
	}

	private void StartFade(int toTrack) {
		_toTrack = toTrack;
		_toChannel.clip = tracks[_toTrack];
		_toChannel.volume = 0.0f;
		// Offsets the start so the two tracks line up when the delayed play begins: current at 10s
		// with a 1s delay starts at 11s, wrapped by the clip length.
		_toChannel.time = (_currentChannel.time + delayBeforeFade) % _toChannel.clip.length;
		if (musicEnabled) {
			_toChannel.PlayDelayed (delayBeforeFade);
		}
		_delayTimer = 0.0f;
		_syncTests = 0;
		_isFading = true;
	}

	void Update () {
		if (!musicEnabled) {
			return;
		}

		if (_isFading) {
			if (_delayTimer < delayBeforeFade) {
				_delayTimer += Time.deltaTime;
				return;
			} else {
				if (TrySyncTracks() == false) { return; }
				
				// With volume 1 and length 1 at 60 fps this drops about 0.017 per frame, so the
				// fade takes about a second while the pair sums to volume.
				float currentVol = _currentChannel.volume - (Time.deltaTime / crossFadeLength * volume);
				_currentChannel.volume = currentVol;
				_toChannel.volume = volume - currentVol;
				if (currentVol <= 0.0f) {
					FadeEnd ();
				}
			}
		}
	}

	private bool TrySyncTracks() {
		if (_toChannel.timeSamples == _currentChannel.timeSamples || _syncTests >= syncTestsBeforeForcePlay) {
			// Pinning the counter at the limit lets later frames pass straight through.
			_syncTests = syncTestsBeforeForcePlay;
			return true;
		}
		_toChannel.timeSamples = _currentChannel.timeSamples;
		_syncTests++;
		return false;
	}

	private void FadeEnd() {
		_currentChannel.Stop ();
		var switchChannel = _currentChannel;
		_currentChannel = _toChannel;
		_toChannel = switchChannel;

		_currentTrack = _toTrack;
		_toTrack = -1;
		_isFading = false;

		

		if (_queuedTrack >= 0) {
			TryChangeTrack (_queuedTrack);
			_queuedTrack = -1;
		}
	}
}

/*
 * Plays the assigned audio source on enable if the music_enabled preference is positive or unset,
 * otherwise stops it.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
  public AudioSource audioSource;

	private bool MusicEnabled() {
      return (PlayerPrefs.GetInt("music_enabled", 1 /* default on */) > 0);
    }

  void OnEnable () 
  {
    UpdateState();
  }

  void UpdateState ()
  {
    if(MusicEnabled())
    {
      audioSource.Play ();
    }
    else
    {
      audioSource.Stop ();
    }
  }
}

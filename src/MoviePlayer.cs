/*
 * Picks the intro clip by screen width (mid quality above 600 pixels, otherwise low, and always
 * low for one listed device model), waits 0.1 s, starts the facade and plays the clip, then loads
 * MenuScene after 0.5 s.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
	
public class MoviePlayer : MonoBehaviour 
{
	IEnumerator Start () 
	{
        string clipName = "IntroMovieLow.mp4";
        if (Screen.width > 600)
        {
            clipName = "IntroMovieMid.mp4";
        }

        if (SystemInfo.deviceModel == "HTC HTC Desire X") // this one crashes with high res
        {
            clipName = "IntroMovieLow.mp4";
        }

        yield return new WaitForSeconds(0.1f);
        TelvelixGrowTool.Facade.OnApplicationStart();
        TelvelixGrowTool.Facade.PlayIntroMovie(clipName);

        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("MenuScene");
	}
}

/*
 * On start, hands frame-rate setup to FPSHelper.SetTargetFPS.
 */
using UnityEngine;

public class SetTargetFPS : MonoBehaviour 
{
	void Start()
	{
        FPSHelper.SetTargetFPS();
	}
}

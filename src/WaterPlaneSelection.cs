using UnityEngine;

/*
 * This script chooses a water plane based on the devices hardware.
 * PXA1088 boards get the simple water plane.
 */

public class WaterPlaneSelection : MonoBehaviour
{
	public GameObject reflectiveBumpWater;
	public GameObject reflectiveWater;
	public GameObject simpleWater;
	private string[] boardsToExclude = { "PXA1088" };

	// Use this for initialization
	void Start ()
	{
		// Boards match by substring, so any board name that contains an entry gets simple water.
		string androidBoardInfo = TelvelixGrowTool.Facade.DeviceInfo () ["AndroidBoard"] as string;
		// Bump-mapped reflective water is the default; a matching board swaps it for simple water.
		simpleWater.SetActive (false);
		reflectiveBumpWater.SetActive (true);

		for (int i = 0; i < boardsToExclude.Length; i++) {
			if (androidBoardInfo.IndexOf (boardsToExclude [i]) > -1) {
				simpleWater.SetActive (true);
				reflectiveBumpWater.SetActive (false);
				break;
			}
		}
	}
}

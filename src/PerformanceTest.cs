/*
 * Spawns Block prefabs on a 100 by 100 grid around the origin, leaving out a cross where either
 * coordinate's magnitude is under 10.
 */
using UnityEngine;

public class PerformanceTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
    int totalBlocks = 0;
    int max = 1000;
    for(int i = -50; i < 50; i++)
    {
      for(int j = -50; j < 50; j++)
      {
        if(Mathf.Abs(i) < 10 ||
          Mathf.Abs(j) < 10)
        { continue;}
        totalBlocks++;
        GameObject block = (GameObject)GameObject.Instantiate(Resources.Load("BuildingObjects/Block", typeof(GameObject)));
        block.transform.position = new Vector3(i,0,j);
      }
      // The check runs once per row of 81 blocks, so it stops at 1053.
      if(totalBlocks > max) {break;}
    }
    Debug.Log("Added "+totalBlocks+" blocks");
	}	
}

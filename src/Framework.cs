using UnityEngine;

/// <summary>
/// Both methods are empty, so this component does no work.
/// </summary>
public class Framework : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}

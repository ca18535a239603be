using UnityEngine;

/// <summary>
/// Pins one shadow under each of four legs.
/// </summary>
public class SpiderLegShadows : MonoBehaviour {

	//shadow stuff
	public GameObject shadow1; //Taken from SelectionCircle and adjusted slightly: These should be linked to spider legs
	public GameObject shadow2;
	public GameObject shadow3;
	public GameObject shadow4;

	public GameObject leg1;
	public GameObject leg2;
	public GameObject leg3;
	public GameObject leg4;

	// Update is called once per frame
	void Update () {
		
		// Shadows follow leg X and Z at a fixed height of 0.5.
		shadow1.transform.position = new Vector3 (leg1.transform.position.x, 0.5f, leg1.transform.position.z);
		shadow2.transform.position = new Vector3 (leg2.transform.position.x, 0.5f, leg2.transform.position.z);
		shadow3.transform.position = new Vector3 (leg3.transform.position.x, 0.5f, leg3.transform.position.z);
		shadow4.transform.position = new Vector3 (leg4.transform.position.x, 0.5f, leg4.transform.position.z);
	}
}

using UnityEngine;

/// <summary>
/// Keeps a ring and direction arrow tinted in the character colour under a character.
/// </summary>
public class SelectionCircle : MonoBehaviour {
	public GameObject rootbone; //We need a gameobject to attach characters to in the exceute / add action buttons funktion
	public GameObject ring;
	public GameObject arrow;

	public Color charactercolor;
	public Renderer arrowrenderer;
	public Renderer ringrenderer;
	public float verticalOffset;

	// Use this for initialization
	void Start () {
		ChangeColor ();
	}
	
	void ChangeColor()
	{
		// Accessing material creates per-renderer copies, so each character's tint stays separate.
		arrowrenderer.material.color = charactercolor;
		ringrenderer.material.color = charactercolor;
	}

	// Update is called once per frame
	//this is a bit weird, but should move the circle directly under the character and regardless to the turning angle
	void LateUpdate () {
		// Y is rounded to the nearest whole unit so the ring sits on the block level instead of
		// bobbing with the bone.
		ring.transform.position = new Vector3 (rootbone.transform.position.x, Mathf.Round (rootbone.transform.position.y) + verticalOffset, rootbone.transform.position.z);
		// Only yaw is copied, so the arrow stays flat when the bone tilts.
		Vector3 turnarrow = Vector3.up * rootbone.transform.rotation.eulerAngles.y;
		arrow.transform.rotation = Quaternion.Euler (turnarrow);
	}
}

using UnityEngine;

/// <summary>
/// Inherits the block property and lowering; its Start and Update add nothing.
/// </summary>
public class SingleBlockShatter : SingleBlock {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

using UnityEngine;

/// <summary>
/// On the main camera: eases towards the active character's followObject() plus offset, so the
/// camera first pans from where it starts and then follows.
/// </summary>
public class CameraOffsetCalculator : MonoBehaviour {
	public Vector3 offset = new Vector3(0, 10, -10);
	public float speed = 4f;

	private ToolController toolController;

	void Start () {
		toolController = FindObjectOfType(typeof(ToolController)) as ToolController;
	}

	void LateUpdate () {
		if (toolController.activeCharacter == null) return;
		Vector3 target = toolController.activeCharacter.followObject().transform.position + offset;
		transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * speed);
	}

	public Vector3 GetOffset () {
		return offset;
	}

	public void SetOffset (Vector3 newOffset) {
		offset = newOffset;
	}
}

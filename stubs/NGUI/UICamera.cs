// Stand-in for NGUI's UICamera (NGUI is not available here): a finger going down and up on one collider seen by this camera sends OnClick to it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	Dictionary<int, Collider> pressed = new Dictionary<int, Collider>();

	void Update()
	{
		foreach (Touch t in Input.touches)
		{
			bool up = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
			if (t.phase != TouchPhase.Began && !up) continue;
			RaycastHit hit;
			Collider c = Physics.Raycast(camera.ScreenPointToRay(t.position), out hit, camera.farClipPlane, camera.cullingMask) ? hit.collider : null;
			Collider down;
			if (!up) pressed[t.fingerId] = c;
			else if (pressed.TryGetValue(t.fingerId, out down) && pressed.Remove(t.fingerId) && t.phase == TouchPhase.Ended && c != null && c == down)
				c.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}

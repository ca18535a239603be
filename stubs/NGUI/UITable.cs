// Stand-in for NGUI's UITable (NGUI is not available here): lays its active children out in a grid, sorted by name.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
		list.Sort((a, b) => string.Compare(a.name, b.name));
		float w = 0f, h = 0f;
		foreach (Transform t in list)
			foreach (UIWidget wi in t.GetComponentsInChildren<UIWidget>())
			{
				w = Mathf.Max(w, wi.transform.localScale.x);
				h = Mathf.Max(h, wi.transform.localScale.y);
			}
		for (int i = 0; i < list.Count; i++)
		{
			int c = columns > 0 ? i % columns : i, r = columns > 0 ? i / columns : 0;
			list[i].localPosition = new Vector3(padding.x + w / 2 + c * (w + 2 * padding.x), -(padding.y + h / 2 + r * (h + 2 * padding.y)), list[i].localPosition.z);
		}
	}
}

// Stand-in for NGUI's TweenTransform (NGUI is not available here): moves its transform between two transforms over a duration.
using UnityEngine;

public class TweenTransform : MonoBehaviour
{
	public Transform from;
	public Transform to;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor, direction = 1f;

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	void Update()
	{
		// Progress is always linear here; NGUI's tweener also offers eased methods and an
		// animation curve.
		factor += direction * (duration > 0f ? Time.deltaTime / duration : 1f);
		bool done = factor > 1f || factor < 0f;
		factor = Mathf.Clamp01(factor);
		if (from != null && to != null)
		{
			transform.position = Vector3.Lerp(from.position, to.position, factor);
			transform.rotation = Quaternion.RotateTowards(from.rotation, to.rotation, Quaternion.Angle(from.rotation, to.rotation) * factor);
			transform.localScale = Vector3.Lerp(from.localScale, to.localScale, factor);
		}
		if (!done) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
}

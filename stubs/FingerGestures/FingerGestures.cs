// Stand-in for the FingerGestures library (not available here): tracks the fingers from Input each frame and broadcasts finger events to the scene.
using System.Collections.Generic;
using UnityEngine;

public class FingerEvent
{
	public FingerGestures.Finger Finger;
	public Vector2 Position;
}

public class FingerMotionEvent : FingerEvent { }

public class FingerUpEvent : FingerEvent
{
	public float TimeHeldDown;
}

public class FingerGestures : MonoBehaviour
{
	public class Finger
	{
		public int Index;
		public Vector2 Position, PreviousPosition;
		internal float downTime;
	}

	static FingerGestures instance;
	Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

	void Awake() { instance = this; }

	public static Finger GetFinger(int index)
	{
		Finger f;
		if (!instance.fingers.TryGetValue(index, out f)) instance.fingers[index] = f = new Finger { Index = index };
		return f;
	}

	void Update()
	{
		foreach (Touch t in Input.touches)
		{
			Finger f = GetFinger(t.fingerId);
			f.PreviousPosition = t.phase == TouchPhase.Began ? t.position : f.Position;
			f.Position = t.position;
			switch (t.phase)
			{
				case TouchPhase.Began:
					f.downTime = Time.time;
					Send("OnFingerDown", new FingerEvent(), f);
					break;
				case TouchPhase.Moved:
					Send("OnFingerMove", new FingerMotionEvent(), f);
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					Send("OnFingerUp", new FingerUpEvent { TimeHeldDown = Time.time - f.downTime }, f);
					break;
			}
		}
	}

	static void Send(string message, FingerEvent e, Finger f)
	{
		e.Finger = f;
		e.Position = f.Position;
		foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
			if (t.parent == null) t.gameObject.BroadcastMessage(message, e, SendMessageOptions.DontRequireReceiver);
	}
}

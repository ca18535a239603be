// Stand-in for UnityEngine's Input, Touch, TouchPhase and KeyCode (Unity engine is not available here): fed by the host through Engine.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input {
		internal static readonly List<(int id, int kind, Vector2 pos)> events = new List<(int, int, Vector2)>();
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static readonly List<Touch> list = new List<Touch>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static Touch[] touches { get { return list.ToArray(); } }
		public static int touchCount { get { return list.Count; } }
		public static Touch GetTouch(int i) { return list[i]; }
		/// <summary>
		/// Only keys fed through Engine.PressKey before a frame count here, each true for that one
		/// frame; Unity reads the real keyboard.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		internal static void Clear() { events.Clear(); pressed.Clear(); list.Clear(); down.Clear(); }

		// kind: 0 down, 1 move, 2 up. An event a finger cannot show this frame waits, with that finger's later ones, for the next.
		internal static void NewFrame() {
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
			list.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < list.Count; i++) list[i] = new Touch { fingerId = list[i].fingerId, position = list[i].position, phase = TouchPhase.Stationary };
			var later = new List<(int id, int kind, Vector2 pos)>();
			var held = new HashSet<int>();
			foreach (var e in events) {
				int i = list.FindIndex(t => t.fingerId == e.id);
				if (held.Contains(e.id) || i >= 0 && (list[i].phase == TouchPhase.Ended || e.kind == 2 && list[i].phase == TouchPhase.Began)) {
					held.Add(e.id);
					later.Add(e);
				} else if (i < 0) {
					if (e.kind == 0) list.Add(new Touch { fingerId = e.id, position = e.pos, phase = TouchPhase.Began });
				} else {
					Touch t = list[i];
					t.deltaPosition += e.pos - t.position;
					t.position = e.pos;
					if (e.kind == 2) t.phase = TouchPhase.Ended;
					else if (t.phase != TouchPhase.Began) t.phase = TouchPhase.Moved;
					list[i] = t;
				}
			}
			events.Clear();
			events.AddRange(later);
		}
	}
}

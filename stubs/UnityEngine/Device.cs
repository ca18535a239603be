// Stand-in for UnityEngine's immediate-mode GUI buttons and Android Java bridge (Unity engine is not available here): GUI.Button reads taps; Java calls do nothing and return defaults.
using System;

namespace UnityEngine {
	public static class GUI {
		// True in the frame a finger goes down inside the rectangle (GUI origin is top-left).
		public static bool Button(Rect position, string text) {
			for (int i = 0; i < Input.touchCount; i++) {
				Touch t = Input.GetTouch(i);
				float x = t.position.x, y = Screen.height - t.position.y;
				if (t.phase == TouchPhase.Began && x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height) return true;
			}
			return false;
		}
	}

	public class AndroidJavaObject : IDisposable {
		public AndroidJavaObject(string className, params object[] args) { }
		public T GetStatic<T>(string fieldName) => default;
		public void CallStatic(string methodName, params object[] args) { }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}

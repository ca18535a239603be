// Stand-in for UnityEngine's Camera (Unity engine is not available here): perspective and orthographic projection between world, viewport and screen; Render draws nothing.
using System;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60, orthographicSize = 5, nearClipPlane = .3f, farClipPlane = 1000, depth;
		public bool orthographic;
		public int cullingMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;

		public static Camera[] allCameras => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();
		public static Camera main => allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera");

		public Rect pixelRect { get {
			float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
			return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
		} }
		public float aspect => pixelRect.width / pixelRect.height;

		/// <summary>
		/// This draws nothing, unlike Unity, which renders the view.
		/// </summary>
		public void Render() { }

		// Half the view height at depth z.
		float Half(float z) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360) * z;

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 c = transform.InverseTransformDirection(position - transform.position);
			float s = Half(c.z);
			Rect r = pixelRect;
			return new Vector3(r.x + (.5f + c.x / (2 * s * aspect)) * r.width, r.y + (.5f + c.y / (2 * s)) * r.height, c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float s = Half(position.z);
			return transform.position + transform.TransformDirection(new Vector3((position.x - .5f) * 2 * s * aspect, (position.y - .5f) * 2 * s, position.z));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Rect r = pixelRect;
			return ViewportToWorldPoint(new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z));
		}

		public Ray ScreenPointToRay(Vector3 position) {
			position.z = nearClipPlane;
			Vector3 o = ScreenToWorldPoint(position);
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
	}
}

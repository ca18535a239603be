// Stand-in for UnityEngine's Transform (Unity engine is not available here): full TRS hierarchy with scale; enumerating yields the children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Transform up_;
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// Position, rotation and scale are plain fields here, so code such as localPosition.x = 1
		/// compiles, which it does not against Unity's properties.
		/// </summary>
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return up_; } set { SetParent(value); } }
		public void SetParent(Transform p, bool worldPositionStays = true) {
			bool was = gameObject.live;
			Vector3 pos = position, s = lossyScale;
			Quaternion rot = rotation;
			Link(p);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				if (p is not null) { Vector3 q = p.lossyScale; s = new Vector3(Div(s.x, q.x), Div(s.y, q.y), Div(s.z, q.z)); }
				localScale = s;
			}
			Engine.Refresh(gameObject, was);
		}
		internal void Link(Transform p) { up_?.children.Remove(this); up_ = p; p?.children.Add(this); }
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Vector3 position {
			get { return up_ is null ? localPosition : up_.TransformPoint(localPosition); }
			set { localPosition = up_ is null ? value : up_.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return up_ is null ? localRotation : up_.rotation * localRotation; }
			set { localRotation = up_ is null ? value : Quaternion.Inverse(up_.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale { get { return up_ is null ? localScale : Vector3.Scale(up_.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Transform root { get { return up_ is null ? this : up_.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// Children are enumerated from a copy, so reparenting inside a foreach skips none; Unity's
		/// enumerator reads children by index, so detaching one during the loop skips the next.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return up_ is null ? v : up_.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (up_ is not null) p = up_.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void RotateAround(Vector3 axis, float radians) { rotation = Quaternion.AngleAxis(radians * Mathf.Rad2Deg, axis) * rotation; }

		public Transform Find(string path) {
			Transform t = this;
			foreach (string n in path.Split('/')) if ((t = t.children.Find(c => c.name == n)) is null) return null;
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}
}

// Stand-in for UnityEngine's physics (Unity engine is not available here): box colliders, raycasts, layers and a CharacterController that stops against box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public abstract class Collider : Component {
		public bool enabled = true;
		internal abstract void Box(out Vector3 center, out Vector3 size);

		internal static float A(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
		internal static Vector3 Axis(int i, float s) => new Vector3(i == 0 ? s : 0, i == 1 ? s : 0, i == 2 ? s : 0);

		internal void WorldBox(out Vector3 lo, out Vector3 hi) {
			Box(out Vector3 c, out Vector3 s);
			lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			hi = -lo;
			for (int i = 0; i < 8; i++) {
				Vector3 p = transform.TransformPoint(c + new Vector3(((i & 1) - .5f) * s.x, ((i >> 1 & 1) - .5f) * s.y, ((i >> 2 & 1) - .5f) * s.z));
				lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
				hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
			}
		}

		public Bounds bounds { get { WorldBox(out Vector3 lo, out Vector3 hi); return new Bounds((lo + hi) * .5f, hi - lo); } }

		// Slab test in the collider's local space; a ray starting inside the box does not hit it.
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Box(out Vector3 c, out Vector3 s);
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float near = 0, far = maxDistance;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				float oi = A(o, i), di = A(d, i), lo = A(c, i) - A(s, i) / 2, hi = A(c, i) + A(s, i) / 2;
				if (di == 0) { if (oi < lo || oi > hi) return false; continue; }
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > near) { near = t1; axis = i; }
				far = Math.Min(far, t2);
				if (near > far) return false;
			}
			if (axis < 0) return false;
			// Only the distance and collider are set in this stub, whereas Unity's hit also
			// carries the point, normal and more.
			hit.distance = near;
			hit.collider = this;
			return true;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero, size = Vector3.one;
		internal override void Box(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public struct RaycastHit {
		public float distance;
		public Collider collider;
	}

	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		/// <summary>
		/// Only Unity's built-in layer names are known here, so a layer name from the project's
		/// settings gives -1, where Unity returns its index.
		/// </summary>
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = float.PositiveInfinity, int layerMask = ~4) {
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
				if ((layerMask & 1 << c.gameObject.layer) != 0 && c.Raycast(ray, out RaycastHit h, distance)) {
					hit = h; distance = h.distance; found = true;
				}
			return found;
		}
	}

	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class ControllerColliderHit {
		public Collider collider;
		public Vector3 point;
		public GameObject gameObject => collider.gameObject;
	}

	public class CharacterController : Collider {
		public float radius = .5f, height = 2;
		public Vector3 center = new Vector3(0, 1, 0);
		internal override void Box(out Vector3 c, out Vector3 s) { c = center; s = new Vector3(radius * 2, height, radius * 2); }

		// Moves an upright box axis by axis, each axis stopping at the first box collider in the way.
		public CollisionFlags Move(Vector3 motion) {
			const float eps = 1e-3f;
			var boxes = new List<(BoxCollider b, Vector3 lo, Vector3 hi)>();
			// Only BoxColliders stop the controller in this stub. Unity's controller collides with
			// other colliders too and applies a slope limit and step offset.
			foreach (BoxCollider b in Object.FindObjectsOfType(typeof(BoxCollider)))
				if (b.enabled && b.gameObject != gameObject) { b.WorldBox(out Vector3 l, out Vector3 h); boxes.Add((b, l, h)); }
			Vector3 p = transform.TransformPoint(center), e = new Vector3(radius, height / 2, radius), moved = Vector3.zero;
			var flags = CollisionFlags.None;
			var hits = new List<ControllerColliderHit>();
			foreach (int a in new[] { 0, 2, 1 }) {
				float m = A(motion, a);
				if (m == 0) continue;
				float lo = A(p, a) - A(e, a), hi = A(p, a) + A(e, a);
				(BoxCollider b, Vector3 lo, Vector3 hi) by = default;
				foreach (var x in boxes) {
					bool across = true;
					for (int j = 0; j < 3; j++)
						if (j != a && Math.Min(A(p, j) + A(e, j), A(x.hi, j)) - Math.Max(A(p, j) - A(e, j), A(x.lo, j)) <= eps) across = false;
					if (!across) continue;
					if (m < 0 && lo >= A(x.hi, a) - eps && A(x.hi, a) - lo > m) { m = A(x.hi, a) - lo; by = x; }
					if (m > 0 && hi <= A(x.lo, a) + eps && A(x.lo, a) - hi < m) { m = A(x.lo, a) - hi; by = x; }
				}
				p += Axis(a, m);
				moved += Axis(a, m);
				if (by.b == null) continue;
				flags |= a != 1 ? CollisionFlags.Sides : A(motion, a) < 0 ? CollisionFlags.Below : CollisionFlags.Above;
				hits.Add(new ControllerColliderHit { collider = by.b,
					point = new Vector3(Math.Clamp(p.x, by.lo.x, by.hi.x), Math.Clamp(p.y, by.lo.y, by.hi.y), Math.Clamp(p.z, by.lo.z, by.hi.z)) });
			}
			transform.position += moved;
			foreach (var h in hits) SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
			return flags;
		}
	}
}

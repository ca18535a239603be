// Stand-in for UnityEngine's Object, its attributes and SendMessageOptions (Unity engine is not available here): fake-null ==, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Dead(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }

		protected virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// Instantiating null fails here with a NullReferenceException from the CloneAsset call;
		/// Unity throws an ArgumentException instead.
		/// </summary>
		public static Object Instantiate(Object original) { return Make(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		static Object Make(Object o) {
			if (o is GameObject || o is Component) return Engine.CloneTree(o);
			Object c = o.CloneAsset();
			c.destroyed = false;
			c.name = o.name + "(Clone)";
			return c;
		}

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { if (o is not null) Engine.destroyQueue.Add((o, Time.time + t)); }
		public static void DontDestroyOnLoad(Object o) {
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g is not null) g.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type t) { Object[] a = FindObjectsOfType(t); return a.Length > 0 ? a[0] : null; }
		public static Object[] FindObjectsOfType(Type t) {
			List<Object> r = new List<Object>();
			foreach (GameObject g in Engine.objects.ToArray()) {
				if (!g.live) continue;
				if (t.IsInstanceOfType(g)) r.Add(g);
				foreach (Component c in g.comps) if (t.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type[] types;
		public RequireComponent(Type a, Type b = null, Type c = null) { types = new[] { a, b, c }; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
}

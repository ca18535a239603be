// Stand-in for UnityEngine's GameObject, Component, Behaviour, MonoBehaviour and coroutine yields (Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, prefab, keep;
		public Transform transform { get; }
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not one defined in
		/// the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted as a layer here; Unity accepts only 0 to 31 and logs an error for
		/// other values.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { for (Transform t = transform; t is not null; t = t.parent) if (!t.gameObject.self) return false; return true; } }
		internal bool live {
			get {
				if (destroyed) return false;
				for (Transform t = transform; ; t = t.parent) {
					if (!t.gameObject.self) return false;
					if (t.parent is null) return !t.gameObject.prefab;
				}
			}
		}
		public void SetActive(bool value) { if (self == value) return; bool was = live; self = value; Engine.Refresh(this, was); }

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type q in r.types) if (q != null && GetComponent(q) is null) AddComponent(q);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			if (live) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type t) { foreach (Component c in comps) if (t.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return Tree(false).OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Tree(includeInactive).OfType<T>().ToArray(); }
		IEnumerable<Component> Tree(bool all) { return all || activeInHierarchy ? Sub(all) : Enumerable.Empty<Component>(); }
		IEnumerable<Component> Sub(bool all) {
			foreach (Component c in comps.ToArray()) yield return c;
			foreach (Transform t in transform) if (all || t.gameObject.self) foreach (Component c in t.gameObject.Sub(all)) yield return c;
		}

		public void SendMessage(string m, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) {
			if (activeInHierarchy) Deliver(comps.ToArray(), m, value, o);
		}
		public void SendMessage(string m, SendMessageOptions o) { SendMessage(m, null, o); }
		public void BroadcastMessage(string m, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) {
			Deliver(Tree(false).ToArray(), m, value, o);
		}
		void Deliver(Component[] cs, string m, object value, SendMessageOptions o) {
			bool got = false;
			foreach (Component c in cs) if (!c.destroyed) got |= Engine.Send(c, m, value);
			if (!got && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + m + " has no receiver!");
		}

		public static GameObject Find(string name) {
			string[] p = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in Engine.objects.ToArray()) {
				if (!g.live || g.name != p[0]) continue;
				if (p.Length == 1) return g;
				Transform t = g.transform.Find(p[1]);
				if (t is not null && t.gameObject.live) return t.gameObject;
			}
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Component : Object {
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string m, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(m, value, o); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }
		public AudioSource audio { get { return gameObject.audio; } }
	}

	public class Behaviour : Component {
		internal bool on = true, onEnabled;
		public bool enabled {
			get { return on; }
			set { if (on == value) return; on = value; if (awoken && gameObject.live) Engine.Enable(this, value); }
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopRoutines(c => (object)c.owner == this); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}

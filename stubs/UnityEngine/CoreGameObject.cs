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
		public string tag = "Untagged";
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
		public bool CompareTag(string t) { return tag == t; }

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
		public Component GetComponent(string t) { return comps.FirstOrDefault(c => c.GetType().Name == t); }
		public Component[] GetComponents(Type t) { return comps.Where(t.IsInstanceOfType).ToArray(); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public Component GetComponentInChildren(Type t) { return Tree(false).FirstOrDefault(t.IsInstanceOfType); }
		public T GetComponentInChildren<T>() { return Tree(false).OfType<T>().FirstOrDefault(); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return Tree(includeInactive).Where(t.IsInstanceOfType).ToArray(); }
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
		public void BroadcastMessage(string m, SendMessageOptions o) { BroadcastMessage(m, null, o); }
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
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.live && g.tag == tag).ToArray(); }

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
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string t) { return gameObject.tag == t; }

		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string t) { return gameObject.GetComponent(t); }
		public Component[] GetComponents(Type t) { return gameObject.GetComponents(t); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type t) { return gameObject.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return gameObject.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string m, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(m, value, o); }
		public void SendMessage(string m, SendMessageOptions o) { gameObject.SendMessage(m, null, o); }
		public void BroadcastMessage(string m, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(m, value, o); }
		public void BroadcastMessage(string m, SendMessageOptions o) { gameObject.BroadcastMessage(m, null, o); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public Camera camera { get { return gameObject.camera; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
	}

	public class Behaviour : Component {
		internal bool on = true, onEnabled;
		public bool enabled {
			get { return on; }
			set { if (on == value) return; on = value; if (awoken && gameObject.live) Engine.Enable(this, value); }
		}
	}

	public class MonoBehaviour : Behaviour {
		public bool useGUILayout = true;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string m, object value = null) { return Engine.StartRoutine(this, Engine.Call(this, m, value) as IEnumerator, m); }
		public void StopCoroutine(string m) { Engine.StopRoutines(c => (object)c.owner == this && c.method == m); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopRoutines(c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopRoutines(c => c == routine); }
		public void StopAllCoroutines() { Engine.StopRoutines(c => (object)c.owner == this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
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

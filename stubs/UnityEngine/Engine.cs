// Host side of the Unity engine stand-in (Unity engine is not available here): scenes, frame steps, life cycle, coroutines, cloning, input feed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static float frameTime = 1f / 30f;
		public static string resourcesFolder = "Resources";
		public static string currentScene { get; private set; }
		public static bool quitRequested { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object o, float t)> destroyQueue = new List<(Object, float)>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static string pendingScene;
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly object missing = new object();

		public static void Reset() {
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			objects.Clear(); destroyQueue.Clear(); resources.Clear(); routines.Clear(); scenes.Clear(); sceneNames.Clear();
			PlayerPrefs.values.Clear();
			Input.Clear();
			Time.time = 0f; Time.frameCount = 0; Time.timeScale = 1f;
			currentScene = pendingScene = null;
			quitRequested = false;
		}

		public static void RegisterScene(string name, Action build) { if (!scenes.ContainsKey(name)) sceneNames.Add(name); scenes[name] = build; }
		public static void LoadScene(string name) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent is null && !g.prefab && !g.keep) DestroyNow(g);
			currentScene = name;
			build();
			foreach (Component c in Live()) Send(c, "OnLevelWasLoaded", sceneNames.IndexOf(name));
		}

		public static GameObject CreatePrefab(string name) {
			GameObject g = new GameObject(name);
			g.prefab = true;
			return g;
		}
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
		public static void Step() {
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
			Input.NewFrame();
			for (bool any = true; any; ) {
				any = false;
				foreach (Component c in Live())
					if (c.awoken && !c.started && On(c)) { c.started = any = true; Send(c, "Start"); }
			}
			// FixedUpdate runs exactly once per Step here; Unity runs it zero or more times per
			// frame to follow its fixed time step.
			Phase("FixedUpdate");
			Phase("Update");
			Resume(false);
			Phase("LateUpdate");
			// OnGUI runs once per frame here, where Unity calls it several times per frame, once
			// for each GUI event.
			Phase("OnGUI");
			Resume(true);
			var due = destroyQueue.FindAll(d => d.t <= Time.time);
			destroyQueue.RemoveAll(d => d.t <= Time.time);
			foreach (var d in due) DestroyNow(d.o);
			Time.time += Time.deltaTime;
			Time.frameCount++;
		}

		internal static void Quit() { quitRequested = true; foreach (Component c in Live()) Send(c, "OnApplicationQuit"); }
		public static void SetPaused(bool paused) { foreach (Component c in Live()) Send(c, "OnApplicationPause", paused); }
		public static void FingerDown(int fingerId, Vector2 screenPos) { Input.events.Add((fingerId, 0, screenPos)); }
		public static void FingerMove(int fingerId, Vector2 screenPos) { Input.events.Add((fingerId, 1, screenPos)); }
		public static void FingerUp(int fingerId, Vector2 screenPos) { Input.events.Add((fingerId, 2, screenPos)); }
		public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

		static List<Component> Live() {
			var l = new List<Component>();
			foreach (GameObject g in objects) if (g.live) l.AddRange(g.comps);
			return l;
		}
		static bool On(Component c) { return !c.destroyed && c.gameObject.live && (!(c is Behaviour b) || b.on); }
		static void Phase(string m) { foreach (Component c in Live()) if (c.started && On(c)) Send(c, m); }

		// Messages: methods of any access found by name (none or one parameter), cached per type.
		internal static object Call(Component c, string m, object arg) {
			MethodInfo[] ms;
			if (!methods.TryGetValue((c.GetType(), m), out ms)) {
				var l = new List<MethodInfo>();
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == m && mi.GetParameters().Length <= 1) l.Add(mi);
				methods[(c.GetType(), m)] = ms = l.ToArray();
			}
			foreach (MethodInfo mi in ms) {
				ParameterInfo[] p = mi.GetParameters();
				if (p.Length == 1 && arg != null && !p[0].ParameterType.IsInstanceOfType(arg)) continue;
				try { return mi.Invoke(c, p.Length == 0 ? null : new[] { arg }); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			}
			return missing;
		}
		internal static bool Send(Component c, string m, object arg = null) {
			object r = Call(c, m, arg);
			if (r is IEnumerator e && c is MonoBehaviour b) StartRoutine(b, e);
			return r != missing;
		}

		// Life cycle
		internal static void Refresh(GameObject g, bool was) {
			bool now = g.live;
			if (now && !was) Activate(g);
			else if (was && !now) Deactivate(g);
		}
		static void Activate(GameObject g) {
			foreach (Component c in g.comps.ToArray()) if (g.live) Wake(c);
			foreach (Transform t in g.transform) if (t.gameObject.self && g.live) Activate(t.gameObject);
		}
		internal static void Wake(Component c) {
			if (c.destroyed) return;
			if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
			if (c is Behaviour b && b.on && c.gameObject.live) Enable(b, true);
		}
		internal static void Enable(Behaviour b, bool on) {
			if (b.onEnabled == on) return;
			b.onEnabled = on;
			Send(b, on ? "OnEnable" : "OnDisable");
		}
		static void Deactivate(GameObject g) {
			foreach (Component c in g.comps.ToArray()) if (c is Behaviour b) Enable(b, false);
			StopRoutines(r => ReferenceEquals(r.owner.gameObject, g));
			foreach (Transform t in g.transform) Deactivate(t.gameObject);
		}
		internal static void DestroyNow(Object o) {
			if (o is null || o.destroyed) return;
			if (o is GameObject g) {
				if (g.live) Deactivate(g);
				Kill(g);
				g.transform.Link(null);
			} else if (o is Component c) {
				// Destroying a Transform is silently ignored here; Unity refuses it as well but
				// logs an error.
				if (c is Transform) return;
				if (c is Behaviour b) Enable(b, false);
				StopRoutines(r => ReferenceEquals(r.owner, c));
				c.gameObject.comps.Remove(c);
				if (c.awoken) Send(c, "OnDestroy");
				c.destroyed = true;
			} else o.destroyed = true;
		}
		static void Kill(GameObject g) {
			foreach (Transform t in g.transform) Kill(t.gameObject);
			foreach (Component c in g.comps) { if (c.awoken) Send(c, "OnDestroy"); c.destroyed = true; }
			StopRoutines(r => ReferenceEquals(r.owner.gameObject, g));
			g.destroyed = true;
			objects.Remove(g);
		}

		// Coroutines
		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e) {
			if (e == null) return null;
			if (!b.gameObject.live) { Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!"); return null; }
			var c = new Coroutine { owner = b, routine = e };
			routines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c) {
			bool more = false;
			try { more = c.routine.MoveNext(); } catch (Exception x) { Debug.LogException(x); }
			if (c.done) return;
			if (!more) { StopRoutines(r => r == c); return; }
			c.wait = c.routine.Current;
			c.frame = Time.frameCount;
			if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
		}
		static void Resume(bool endOfFrame) {
			foreach (Coroutine c in routines.ToArray()) {
				if (c.done) continue;
				if (c.wait is WaitForEndOfFrame ? endOfFrame : !endOfFrame && (c.wait is Coroutine w ? w.done
					: Time.frameCount > c.frame && (!(c.wait is WaitForSeconds) || Time.time + 1e-4f >= c.until)))
					Advance(c);
			}
		}
		internal static void StopRoutines(Predicate<Coroutine> p) { routines.RemoveAll(c => p(c) && (c.done = true)); }

		// Instantiate: clone the hierarchy, copy serialized fields, point references inside it at the clones.
		internal static Object CloneTree(Object o) {
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject n = Copy(g, null, map);
			foreach (var kv in map) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
			n.name = g.name + "(Clone)";
			n.transform.localPosition = g.transform.position;
			n.transform.localRotation = g.transform.rotation;
			if (n.live) Activate(n);
			return (Object)map[o];
		}
		static GameObject Copy(GameObject g, Transform parent, Dictionary<object, object> map) {
			var n = new GameObject(g.name) { tag = g.tag, layer = g.layer, self = g.self };
			Transform s = g.transform, t = n.transform;
			t.Link(parent);
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			map[g] = n; map[s] = t;
			foreach (Component c in g.comps)
				if (!(c is Transform)) {
					var k = (Component)Activator.CreateInstance(c.GetType(), true);
					k.gameObject = n;
					n.comps.Add(k);
					map[c] = k;
				}
			foreach (Transform ch in s) Copy(ch.gameObject, t, map);
			return n;
		}
		static void CopyFields(object s, object d, Dictionary<object, object> map) {
			for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Ser(f.FieldType))
						f.SetValue(d, CopyValue(f.GetValue(s), map));
			if (s is Behaviour b) ((Behaviour)d).on = b.on;
		}
		/// <summary>
		/// Jagged arrays, nested lists and any struct, even one without [Serializable], pass this
		/// check, so clones get copies of fields that Unity's serializer would leave at their
		/// defaults.
		/// </summary>
		static bool Ser(Type t) {
			if (t.IsArray) return t.GetArrayRank() == 1 && Ser(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Ser(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}
		static object CopyValue(object v, Dictionary<object, object> map) {
			object n;
			switch (v) {
				// A null field stays null in the clone; Unity's serializer turns null arrays,
				// lists and serializable-class fields into empty instances.
				case null: case string _: return v;
				case Object o: return map.TryGetValue(o, out n) ? n : o;
				case Array a:
					var r = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
					return r;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object x in l) nl.Add(CopyValue(x, map));
					return nl;
			}
			if (v.GetType().IsValueType || !Ser(v.GetType())) return v;
			n = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, n, map);
			return n;
		}
	}
}

// Stand-in for UnityEngine's Time, Application, Resources, TextAsset, PlayerPrefs, Debug, Screen and SystemInfo (Unity engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Each frame lasts Engine.frameTime scaled by timeScale, not the measured wall-clock time
		/// Unity uses; smoothDeltaTime below just repeats this value without Unity's averaging over
		/// recent frames.
		/// </summary>
		public static float deltaTime { get { return Engine.frameTime * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int frameCount { get; internal set; }
	}

	public static class Application {
		static string Dir(string p) { Directory.CreateDirectory(p); return p; }
		static string persistent = Path.Combine(Path.GetTempPath(), "game-data"), cache = Path.Combine(Path.GetTempPath(), "game-cache");
		public static string persistentDataPath { get { return Dir(persistent); } set { persistent = value; } }
		public static string temporaryCachePath { get { return Dir(cache); } set { cache = value; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get { return Engine.currentScene; } }
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void Quit() { Engine.Quit(); }
	}

	public static class Resources {
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type) {
			Object o;
			if (Engine.resources.TryGetValue(path, out o) && type.IsInstanceOfType(o)) return o;
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new[] { ".txt", ".xml", ".bytes" }) {
					string f = Path.Combine(Engine.resourcesFolder, path + ext);
					if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
				}
			// A missing texture or material path gives a new placeholder, cached under that path,
			// where Unity returns null.
			if (type == typeof(Texture2D)) o = new Texture2D(64, 64);
			else if (type == typeof(Material)) o = new Material(Shader.Find("Diffuse"));
			else return null;
			o.name = Path.GetFileName(path);
			return Engine.resources[path] = o;
		}
		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object {
		public byte[] bytes { get; }
		public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values are kept only in memory here, not saved to disk as in Unity.
		/// </summary>
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogException(Exception e) { Log("Exception: " + e); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Screen {
		public static int width { get; } = 1024;
		public static int height { get; } = 768;
	}

	public static class SystemInfo {
		public static string deviceModel { get; } = "PC";
	}
}

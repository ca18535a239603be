using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started as the example starts it, in a data folder of its own; the commands are the
/// start command's. Disposing fails the test if a script threw.
/// </summary>
public sealed class Play : IDisposable {

	public readonly Host host;
	public readonly string data;
	readonly StringWriter log = new StringWriter();
	readonly TextWriter error = Console.Error;

	public Play(string scene, string data = null) {
		this.data = data ?? Path.Combine(Path.GetTempPath(), "blocks-test-" + Guid.NewGuid().ToString("N"));
		Console.SetError(log);
		host = new Host(this.data);
		UnityEngine.Random.InitState(7);
		Engine.LoadScene(scene);
		Engine.Step();
	}

	public string Log { get { return log.ToString(); } }

	public string Persistent { get { return Application.persistentDataPath; } }

	public string Do(params string[] lines) {
		var s = new StringBuilder();
		foreach (string line in lines) s.Append(host.Run(line));
		return s.ToString();
	}

	public static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public void Dispose() {
		Console.SetError(error);
		Engine.Reset();
		try { Directory.Delete(data, true); } catch (IOException) { }
		Assert.DoesNotContain("Exception:", Log);
	}
}

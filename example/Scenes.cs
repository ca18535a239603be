using UnityEngine;

/// <summary>
/// The scene builders the host registers with the engine stand-in, by scene name.
/// </summary>
public static partial class Scenes {

	public static void Register() {
		Engine.RegisterScene("Intro", Intro);
		Engine.RegisterScene("MenuScene", MenuScene);
		Engine.RegisterScene("MainScene", MainScene);
		Engine.RegisterScene("SaveTest", SaveTest);
		Engine.RegisterScene("PerformanceTest", PerformanceTest);
		Engine.RegisterScene("Pickers", Pickers);
	}

	static GameObject Camera(string name, string tag, int cullingMask) {
		GameObject go = Build.Obj(name);
		go.tag = tag;
		go.AddComponent<Camera>().cullingMask = cullingMask;
		return go;
	}

	/// <summary>
	/// The intro: the movie, then MenuScene.
	/// </summary>
	static void Intro() {
		Camera("Main Camera", "MainCamera", -1);
		Build.Obj("MoviePlayer").AddComponent<MoviePlayer>();
		Build.Obj("SetTargetFPS").AddComponent<SetTargetFPS>();
		Build.Activate();
	}

	/// <summary>
	/// The save test screen: its OnGUI Save and Load buttons.
	/// </summary>
	static void SaveTest() {
		Camera("Main Camera", "MainCamera", -1);
		Build.Obj("SaveWorld").AddComponent<SaveWorld>();
		Build.Activate();
	}

	/// <summary>
	/// PerformanceTest fills the scene with BuildingObjects/Block; the world beside it takes a
	/// lowered SingleBlock.
	/// </summary>
	static void PerformanceTest() {
		Camera("Main Camera", "MainCamera", -1);
		GameObject block = Build.Prefab("BuildingObjects/Block");
		GameObject blockRenderer = Build.Obj("Renderer", block);
		blockRenderer.AddComponent<MeshRenderer>();
		block.AddComponent<SingleBlock>().rendererObject = blockRenderer;
		WorldObjects();
		Build.Obj("PerformanceTest").AddComponent<PerformanceTest>();
		Build.Activate();
		// An empty world for a lowered SingleBlock (MainScene's LevelStart does this there).
		World.Instance.chunks.initChunks();
	}
}

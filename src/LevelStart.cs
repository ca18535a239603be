using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// On the object named "LevelStart": fills World's chunks with a new or saved world, lets the
/// camera pan in, and on Escape saves the level with its thumbnail and goes back to the menu.
/// </summary>
public class LevelStart : MonoBehaviour {
	public bool CameraPanDone;
	public float panTime = 2f;

	private VoxelChunks chunks;

	IEnumerator Start () {
		chunks = World.Instance.chunks;
		chunks.initChunks();
		string path = GameState.Instance.levelToLoad;
		bool load = path != null && File.Exists(path);
		if (!load) chunks.createVoxels();
		// Loading waits for GroundChunk.Start (random ground) and the characters' Start.
		yield return null;
		yield return null;
		if (load) WorldSaveContainer.LoadWorld(chunks, path);
		else {
			// Each chunk was drawn as it was filled, before its neighbours: draw all again.
			chunks.WillSerialize();
			chunks.DidSerialize();
			SetSelectedCharacter(GameObject.Find("TouchController").GetComponent<TouchController>().characters[0].GetComponent<Character>());
		}
		yield return new WaitForSeconds(panTime);
		CameraPanDone = true;
	}

	void Update () {
		if (!CameraPanDone || !Input.GetKeyDown(KeyCode.Escape)) return;
		// A new level gets a dated name, so the grid lists the newest first.
		string path = GameState.Instance.levelToLoad ?? Path.Combine(Application.persistentDataPath, "VERSION3_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml");
		new WorldSaveContainer().SaveWorld(chunks, path);
		(FindObjectOfType(typeof(ScreenShotCamera)) as ScreenShotCamera).SaveScreenShot(path + ".png");
		Application.LoadLevel("MenuScene");
	}

	public void SetSelectedCharacter (Character character) {
		(FindObjectOfType(typeof(ToolController)) as ToolController).SetActiveCharacter(character);
	}

	public void SetCameraOffset (Vector3 offset) {
		(FindObjectOfType(typeof(CameraOffsetCalculator)) as CameraOffsetCalculator).SetOffset(offset);
	}
}

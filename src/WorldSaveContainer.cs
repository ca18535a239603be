/*
 * Holds a level's save state for XmlSerializer: voxel chunk contents, the selected color and
 * character, the camera offset and named character poses. SaveWorld gathers these from the live
 * scene and writes the XML to a file. The LoadWorld overloads read it from a file or a Resources
 * text asset, put characters back by name, copy block data into the caller's existing chunks, and
 * restore the selection, camera offset and color.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[XmlRoot("WorldSaveContainer")]
public class WorldSaveContainer {
	[XmlElement("VoxelChunk")]
	public VoxelChunks voxelChunks;
	
	[XmlElement("SelectedColor")]
	public int selectedColor;

	[XmlElement("SelectedCharacter")]
	public string selectedCharacter;

	[XmlElement("CameraOffset")]
	public Vector3 cameraOffset;

	[XmlElement("CharacterPositions")]
	public List<NamedPosition> characterPositions = new List<NamedPosition>();


	public WorldSaveContainer () {
	}

	private void WillSerialize (VoxelChunks chunks) {

	}

	private void SerializeCharacterPositions () {

		// save character positions & selected
		var touchController = GameObject.Find ("TouchController").GetComponent<TouchController>();

		// positions
		var characters = touchController.characters;
		foreach (GameObject c in characters) {
			CharacterPosition cp = new CharacterPosition ();
			cp.position = c.transform.position;
			cp.rotation = c.transform.rotation;

			// Poses are keyed by GameObject name, which is how loading finds each character again.
			NamedPosition namedPosition = new NamedPosition { Key = c.name, Value = cp };

			characterPositions.Add (namedPosition);
		}

		// selected
		ToolController toolController = touchController.toolControllerHolder.GetComponent<ToolController> ();
		selectedCharacter = toolController.activeCharacter.gameObject.name;

		selectedColor = World.Instance.currentColor;

		// also save the camera offset
		cameraOffset = (UnityEngine.Object.FindObjectOfType (typeof(CameraOffsetCalculator)) as CameraOffsetCalculator).GetOffset ();
	}

	private void UnSerializeCharacterPositions () {

		// restore all the character positions
		foreach (var namedPosition in characterPositions) {
			var c = GameObject.Find (namedPosition.Key);
			// A saved name with no matching object in the scene is skipped rather than failing.
			if (c == null) {
				continue;
			}

			c.transform.position = namedPosition.Value.position;
			c.transform.rotation = namedPosition.Value.rotation;
		}
	}

	public void SaveWorld (VoxelChunks chunks, string path) {
		chunks.WillSerialize (); // ick, this is so it isn't serialized out with the xml
		SerializeCharacterPositions ();
		this.voxelChunks = chunks;

		var xmlSerializer = new XmlSerializer (typeof(WorldSaveContainer));
		
		// FileMode.Create overwrites any existing file at the path.
		using (var stream = new FileStream (path, FileMode.Create)) {
			xmlSerializer.Serialize (stream, this);
		}
	}

	public static void LoadNewWorld (VoxelChunks chunks, string resourceName) {
		var txt = Resources.Load ("Levels/" + resourceName) as TextAsset;

		if (txt == null) {
			Debug.LogError ("Couldn't find level file: " + resourceName);
			return;
		}

		var txtStream = new MemoryStream ();
		// The writer is left open because disposing it would close the stream, and rewinding
		// Position to 0 lets the deserializer read from the start.
		var writer = new StreamWriter (txtStream);
		writer.Write (txt.text);
		writer.Flush ();
		txtStream.Position = 0;

		WorldSaveContainer.LoadWorld (chunks, txtStream);
	}

	public static void LoadWorld (VoxelChunks chunks, string path) {
		// FileMode.Open throws if the file is missing, and the stream overload closes the stream.
		var stream = new FileStream (path, FileMode.Open);
		WorldSaveContainer.LoadWorld (chunks, stream);
	}

	public static void LoadWorld (VoxelChunks chunks, Stream stream) {
		var xmlSerializer = new XmlSerializer (typeof(WorldSaveContainer));
		var readerSettings = new XmlReaderSettings ();
		// With no resolver, external resources the XML refers to are not fetched.
		readerSettings.XmlResolver = null;
		
		// The using block also disposes the stream the caller passed in.
		using (stream) {
			var saveContainer = xmlSerializer.Deserialize (XmlReader.Create (stream, readerSettings)) as WorldSaveContainer;
			saveContainer.UnSerializeCharacterPositions ();

			// apparently the chunks aren't serialized, only their contents
			chunks.blockSave = saveContainer.voxelChunks.blockSave;
			chunks.groundColors = saveContainer.voxelChunks.groundColors;
			chunks.shadows = saveContainer.voxelChunks.shadows;
			// Fields are copied into the caller's chunks, so that object is kept, before
			// DidSerialize is called on it.
			chunks.DidSerialize ();

			var levelStart = UnityEngine.Object.FindObjectOfType (typeof(LevelStart)) as LevelStart;
			levelStart.SetSelectedCharacter (GameObject.Find (saveContainer.selectedCharacter).GetComponent<Character>());
			levelStart.SetCameraOffset (saveContainer.cameraOffset);

			World.Instance.currentColor = saveContainer.selectedColor;

			stream.Flush ();

			saveContainer = null;
		}
	}

}

/// <summary>
/// A key-value pair is used because XmlSerializer cannot serialize a Dictionary directly.
/// </summary>
public class NamedPosition {
	public string Key;
	public CharacterPosition Value;
}

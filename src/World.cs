using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene singleton over the VoxelChunks; LevelStart fills them. Block types are colour index + 1.
/// </summary>
public class World : MonoBehaviour {
	public static World _instance;
	public static World Instance {
		get {
			if (_instance == null) _instance = FindObjectOfType(typeof(World)) as World;
			return _instance;
		}
	}

	public VoxelChunks chunks = new VoxelChunks();
	public event System.Action<int> changedActiveColor;

	private int color;
	private ColorSettings settings;
	private Dictionary<Vector3, GameObject> colliders = new Dictionary<Vector3, GameObject>();

	void Awake () {
		_instance = this;
	}

	public int currentColor {
		get { return color; }
		set {
			color = value;
			if (changedActiveColor != null) changedActiveColor(value);
		}
	}

	public int numberOfColors () {
		return Settings().blockColors.Length;
	}

	/// <summary>
	/// 0..numberOfColors()-1 are the wheel colours; 32 and up the ground tones (ground types 33..).
	/// </summary>
	public Color colorForBlockType (int type) {
		return type < 32 ? Settings().blockColors[type] : Settings().groundColors[type - 32];
	}

	ColorSettings Settings () {
		if (settings == null) settings = GameObject.Find("ColorSettings").GetComponent<ColorSettings>();
		return settings;
	}

	public int blockHeightForPosition (Vector3 position) { return chunks.blockHeightForPosition(position); }
	public bool hasBlockAtPosition (Vector3 position, int height) { return chunks.hasBlockAtPosition(position, height); }
	public Vector3 blockCoordinatesForWorldPosition (Vector3 position) { return chunks.blockCoordinatesForWorldPosition(position); }
	public void addBlockAtPosition (Vector3 position, Block block) { chunks.addBlockAtPosition(position, block); }
	public void addBlockAtPosition (Vector3 position, Block block, int y) { chunks.addBlockAtPosition(position, block, y); }
	public void addBlockAtPosition (Vector3 position, int type, int height) { chunks.addBlockAtPosition(position, type, height); }
	public Block removeBlockAtPosition (Vector3 position) { return chunks.removeBlockAtPosition(position); }
	public Block removeBlockAtPosition (Vector3 position, int height) { return chunks.removeBlockAtPosition(position, height); }
	public bool updateBlockTypeAtPosition (Vector3 position, int type) { return chunks.updateBlockTypeAtPosition(position, type); }

	/// <summary>
	/// Gives every block of the 5x5 columns around the position a 1x1x1 BoxCollider, kept by cell,
	/// and deactivates those of empty cells there; colliders elsewhere stay as they are. Column
	/// centres lie on whole numbers from -29 to 30.
	/// </summary>
	public void UpdateCollidersForPosition (Vector3 position) {
		for (int x = -2; x <= 2; x++) {
			for (int z = -2; z <= 2; z++) {
				Vector3 column = new Vector3(Mathf.Floor(position.x + 0.5f) + x, 0, Mathf.Floor(position.z + 0.5f) + z);
				if (column.x < -29 || column.x > 30 || column.z < -29 || column.z > 30) continue;
				for (int height = 1; height <= VoxelRenderer.height; height++) {
					Vector3 cell = column + Vector3.up * (height - 0.5f);
					bool hasBlock = chunks.hasBlockAtPosition(column, height);
					GameObject go;
					if (!colliders.TryGetValue(cell, out go)) {
						if (!hasBlock) continue;
						go = new GameObject("BlockCollider");
						go.tag = "BlockCollider";
						go.AddComponent<BoxCollider>();
						go.transform.parent = transform;
						go.transform.position = cell;
						colliders.Add(cell, go);
					}
					go.SetActive(hasBlock);
				}
			}
		}
	}
}

/*
 * Holds one 10 by 10 chunk of a block grid whose data lives in the shared voxelChunks arrays, and
 * maps world positions to chunk cells to read and change them. initialize must run first: it
 * creates the chunk's GameObject under WorldHolder with a VoxelRenderer and a child GroundChunk.
 * The other methods convert points through that GameObject's transform and find cells through the
 * renderer's keyForIndex. Most edits write the block array, refresh that column's ground shadow,
 * and re-render voxels and ground.
 */
using UnityEngine;

public class VoxelChunk {
	public Vector3 position;
	public string name;
	private GameObject gameObject;
    private VoxelRenderer voxelRenderer;
	private GroundChunk groundChunk;
    public VoxelChunks voxelChunks;
	
	public int offset;
	
	/// <summary>
	/// These give where this chunk's cells start in the shared 60-wide ground arrays; they are
	/// handed to GroundChunk.
	/// </summary>
	public int groundOffsetX;
	public int groundOffsetY;
	
	public int voxelOffsetX;
	public int voxelOffsetY;
	public int voxelOffsetZ;


    public void initialize() {
	    if (gameObject == null) {
			gameObject = new GameObject();
		}
		
		if (voxelRenderer == null) {
            voxelRenderer = gameObject.AddComponent(typeof(VoxelRenderer)) as VoxelRenderer;
        } 
		// GameObject.Find needs an active object named WorldHolder. If none exists it returns
		// null, and the next line throws.
		GameObject worldHolder = GameObject.Find("WorldHolder");
		
		gameObject.transform.parent = worldHolder.transform;
        voxelRenderer.voxelChunks = voxelChunks;
        
        voxelRenderer.voxelOffsetX = voxelOffsetX;
        voxelRenderer.voxelOffsetY = voxelOffsetY;
		voxelRenderer.voxelOffsetZ = voxelOffsetZ;
		
		voxelRenderer.Initialize();
		
		gameObject.name = name;
        gameObject.transform.position = position;
		gameObject.layer = 15;
		
		
		GameObject groundGameObject = new GameObject("Ground Chunk");
		groundGameObject.transform.position = position;
		groundGameObject.transform.parent = gameObject.transform;
		// The GroundChunk fills its tiles in its own Start, which Unity runs later, so ground
		// colors are not yet set when initialize returns.
		groundChunk = groundGameObject.AddComponent(typeof(GroundChunk)) as GroundChunk;
		
		groundChunk.groundOffsetX = groundOffsetX;
		groundChunk.groundOffsetY = groundOffsetY;
		groundChunk.voxelChunks = voxelChunks;
	}

	public void WillSerialize() {
		
	}

	public void DidSerialize() {
		
	}

	public void CreateVoxels() {
        voxelRenderer.createVoxels();
	}
	
    private int keyForIndex(int x, int y, int z) {
        return voxelRenderer.keyForIndex(x, y, z);
    }
	
	public void paintAtPosition (Vector3 position, int color) {
		// The (int) cast truncates toward zero, so local points between -1 and 0 also map to cell
		// 0.
		position = gameObject.transform.InverseTransformPoint(position);
		int x = (int) position.x;
		int z = (int) position.z;
        groundChunk.paint(x, z, color);
	}
	
	/// <summary>
	/// Shades the cell by the lowest occupied layer among layers 0 to 6. If none of these is
	/// occupied, height 8 makes the stored shadow 0.
	/// </summary>
	void UpdateShadowAtPosition (int x, int z) {
		for (int height=0; height <7; height++) {
			int key = keyForIndex(x, height, z);
			if (voxelChunks.blocks[key].type > 0) {
                groundChunk.shade(x, z, height);
				return;
			}
		}
        groundChunk.shade(x, z, 8);
	}
	
	/// <summary>
	/// Returns one above the top occupied layer, which is where the next stacked block goes. Blocks
	/// at layers 0 and 1 give 2, and an empty column gives 0. Bounds are tested on the float
	/// coordinates, so negative points are not truncated into cell 0.
	/// </summary>
	public int heightAtPosition (Vector3 point) {
		point = gameObject.transform.InverseTransformPoint(point);
		int x = (int)point.x;
		int z = (int)point.z;
        if (point.x < 0 || point.x >= 10 || point.z < 0 || point.z >= 10) {
            return 0;
        }
		for (int height=7; height>=0; height--) {
			int key = keyForIndex(x, height, z);
			Block block = voxelChunks.blocks[key];
			if (block.type > 0) {
				return height+1;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the lowest occupied layer among 0 to 6 plus one. An empty column gives -1 and a
	/// point outside the chunk gives 0.
	/// </summary>
	public int lowestBlockHeight (Vector3 point) {
		point = gameObject.transform.InverseTransformPoint(point);
		if (point.x < 0 || point.x >= 10 || point.z < 0 || point.z >= 10) {
			return 0;
		}
		int x = (int)point.x;
		int z = (int)point.z;
		for (int height=0; height<7; height++) {
			int key = keyForIndex(x, height, z);
			if (voxelChunks.blocks[key].type > 0) {
				return height+1;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// Returns the world position of the cell corner at the top occupied layer itself, not one
	/// above it. It uses layer 0 for an empty column or a point outside the chunk.
	/// </summary>
	public Vector3 blockCoordinatesForWorldPosition (Vector3 position) {
		Vector3 point = gameObject.transform.InverseTransformPoint(position);
		int x = (int)point.x;
		int z = (int)point.z;
		if (point.x < 0 || point.x >= 10 || point.z < 0 || point.z >= 10) {
			return gameObject.transform.TransformPoint(new Vector3(x, 0, z));
		}
		for (int height=7; height>=0; height--) {
			int key = keyForIndex(x, height, z);
			if (voxelChunks.blocks[key].type > 0) {
				return gameObject.transform.TransformPoint(new Vector3(x, height, z));
			}
		}
		return gameObject.transform.TransformPoint(new Vector3(x, 0, z));
	}
	
	/// <summary>
	/// Clears the topmost block and returns the Block read before clearing. An empty column returns
	/// a new Block.
	/// </summary>
	public Block removeBlockAtPosition (Vector3 point) {
		point = gameObject.transform.InverseTransformPoint(point);
		int x = (int)point.x;
		int z = (int)point.z;
		for (int height=7; height>=0; height--) {
			int key = keyForIndex(x, height, z);
			if (voxelChunks.blocks[key].type > 0) {
                Block block = voxelChunks.blocks[key];
				voxelChunks.blocks[key].type = 0;
				UpdateShadowAtPosition(x, z);
                RenderChunk();
				return block;
			}
		}
        return new Block();
    }
	
	public Block removeBlockAtPosition (Vector3 point, int height) {
		point = gameObject.transform.InverseTransformPoint(point);
		int x = (int)point.x;
		int z = (int)point.z;
		// height counts from 1, like heightAtPosition's result, so height 1 is layer 0.
		int layer = height - 1;
		int key = keyForIndex(x, layer, z);
		if (voxelChunks.blocks[key].type > 0) {
			Block block = voxelChunks.blocks[key];
			voxelChunks.blocks[key].type = 0;
			UpdateShadowAtPosition(x, z);
			RenderChunk();
			return block;
		}
        return new Block();
    }
	
	public void BreakBottomBlock (Vector3 point) {
		point = gameObject.transform.InverseTransformPoint(point);
		int x = (int)point.x;
		int z = (int)point.z;
		int key = keyForIndex(x, 0, z);
		Block block = voxelChunks.blocks[key];
		if (block.type > 0) {
			voxelChunks.blocks[key].type = 0;
			RenderChunk();
		}
	}
	
	/// <summary>
	/// Clears layers 0, 1 and 2 whether or not they hold blocks, then re-renders once.
	/// </summary>
	public void BreakBottomThree (Vector3 point) {
		point = gameObject.transform.InverseTransformPoint(point);
		int x = (int)point.x;
		int z = (int)point.z;
		for (int height=0; height<3; height++) {
			int key = keyForIndex(x, height, z);
			voxelChunks.blocks[key].type = 0;
		}
		RenderChunk();
	}
	
	public void addBlock (Vector3 point) {
		// The block goes into the layer heightAtPosition reports, which puts it on top of the
		// column.
		int height = heightAtPosition(point);
		// A full column has no layer left.
		if (height >= VoxelRenderer.height) {
			return;
		}
		point = gameObject.transform.InverseTransformPoint(point);
		int x = (int)point.x;
		int z = (int)point.z;
		int key = keyForIndex(x, height, z);
		voxelChunks.blocks[key].display = 63;
		voxelChunks.blocks[key].type = 1;
		UpdateShadowAtPosition(x, z);
		RenderChunk();
	}
	
	public void addBlock (Vector3 point, Block block) {
        int height = heightAtPosition(point);
		if (height >= VoxelRenderer.height) {
			return;
		}
		point = gameObject.transform.InverseTransformPoint(point);
		int x = (int)point.x;
		int z = (int)point.z;
		int key = keyForIndex(x, height, z);
		block.display = 63;
		voxelChunks.blocks[key] = block;
		UpdateShadowAtPosition(x, z);
		RenderChunk();
    }
	
	/// <summary>
	/// This overload and the next write the given layer y directly, with no check for a full column
	/// or an existing block.
	/// </summary>
	public void addBlock (Vector3 point, int type, int y) {
		point = gameObject.transform.InverseTransformPoint(point);
		int x = (int)point.x;
		int z = (int)point.z;
		int key = keyForIndex(x, y, z);
		voxelChunks.blocks[key].display = 63;
		voxelChunks.blocks[key].type = (byte)type;
		UpdateShadowAtPosition(x, z);
		RenderChunk();
	}
	
	public void addBlock (Vector3 point, Block block, int y) {
		point = gameObject.transform.InverseTransformPoint(point);
		int x = (int)point.x;
		int z = (int)point.z;
		int key = keyForIndex(x, y, z);
		block.display = 63;
		voxelChunks.blocks[key] = block;
		UpdateShadowAtPosition(x, z);
		RenderChunk();
	}
	
	/// <summary>
	/// Recolors the topmost block whose type differs from type, searching down past blocks that
	/// already have it. For example, with layer 1 of type 3 over layer 0 of type 2 and type 3
	/// requested, layer 0 changes. If no block qualifies, the ground cell is painted instead. Only
	/// the voxels are re-rendered.
	/// </summary>
	public bool updateBlockType (Vector3 point, int type) {
		point = gameObject.transform.InverseTransformPoint(point);
		int x = (int)point.x;
		int z = (int)point.z;
		for (int height=7; height>=0; height--) {
			int key = keyForIndex(x, height, z);
			if (voxelChunks.blocks[key].type > 0 && voxelChunks.blocks[key].type != type) {
                voxelChunks.blocks[key].type = (byte) type;
                RenderChunk(false);
                return true;
            }
		}
        groundChunk.paint(x, z, type);
        return true;
	}

    public void paintGroundAtPosition (Vector3 point, int type) {
        point = gameObject.transform.InverseTransformPoint(point);
        int x = (int)point.x;
        int z = (int)point.z;
        groundChunk.paint(x, z, type);
    }
	
	/// <summary>
	/// height counts from 1, so the key uses height - 1.
	/// </summary>
	public bool hasBlockAtPosition (Vector3 point, int height) {
        // return false if height is > 8; bounce back
        if (height > 8) {
            return false;
        }
        point = gameObject.transform.InverseTransformPoint(point);
        int x = (int)point.x;
        int z = (int)point.z;
        int key = keyForIndex(x, height - 1, z);
        return (voxelChunks.blocks[key].type > 0);
    }
	
	private void RenderChunk (bool mesh) {
		voxelRenderer.RenderChunk(mesh);
	}
	
	public void RenderChunk () {
		voxelRenderer.RenderChunk();
        groundChunk.CreateMesh();
	}
	
	public void DestroyChunk () {
        voxelChunks = null;
		voxelRenderer = null;
		groundChunk = null;
	}

}

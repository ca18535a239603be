/*
 * Holds the world-wide voxel data for a 6×6 grid of chunks and routes world-position edits to the
 * chunk that covers them. initChunks allocates blocks, neighbors, shadows and groundColors and
 * creates every chunk; each chunk gets a back reference plus offsets into these shared arrays.
 * Lookups turn world x/z into the key x*100+z, and when no chunk covers the point the methods
 * return 0, false, Vector3.zero or a default Block, or do nothing. Several edits then re-render
 * the adjacent chunk when the point sits at a chunk border. WillSerialize and DidSerialize copy
 * block types into and out of blockSave around XML serialization.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

[XmlRoot("VoxelChunks")]
public class VoxelChunks
{
	/// <summary>
	/// Chunks per axis; with VoxelRenderer.side 10 the world is 60 cells wide, matching the fixed
	/// 60 in keyForIndex and groundColors.
	/// </summary>
	private static int width = 6;// 60 / 10;

	public byte[] groundColors;
	
	/// <summary>
	/// One entry per world cell, indexed by VoxelRenderer.keyForIndex; kept out of XML, where
	/// blockSave carries the types instead.
	/// </summary>
	[XmlIgnore]
	public Block[] blocks;
	
	/// <summary>
	/// 24 shading bytes per cell, written by VoxelRenderer.UpdateNeighbors starting at key*24.
	/// </summary>
	[XmlIgnore]
	public byte[] neighbors;
	
	[XmlArray("Shadows")]
	public byte[] shadows;
	
	
	/// <summary>
	/// Holds only block type bytes; null until WillSerialize fills it.
	/// </summary>
	[XmlArray("Blocks"), XmlArrayItem("Block")]
	public byte[] blockSave;
	
	/// <summary>
	/// Keyed by chunk grid x*100+z, e.g. chunk (2,3) is 203.
	/// </summary>
	private Dictionary<int, VoxelChunk> chunks = new Dictionary<int, VoxelChunk>();

	/// <summary>
	/// Chunk indices run 0..5, and the world origin is -29.5+10*index, so chunk (2,3) sits at
	/// (-9.5, 0, 0.5) with offset (2*6+3)*10*10*8 = 12000. Dictionary.Add throws when the same (x,
	/// z) is added twice. initialize is called only after the back reference and every offset are
	/// assigned.
	/// </summary>
	public void addChunkAtPosition(int x, int z)
	{
		var chunk = new VoxelChunk();
        chunk.position = new Vector3(-29.5f+ x * 10, 0, -29.5f+z * 10);
        chunk.name = "Chunk " + x + "-" + z;
		
		chunks.Add(x * 100 + z, chunk);
		
		chunk.voxelChunks = this;
		chunk.offset = (x * VoxelChunks.width + z) * VoxelRenderer.side * VoxelRenderer.side * VoxelRenderer.height;
		chunk.groundOffsetX = x * VoxelRenderer.side;
		chunk.groundOffsetY = z * VoxelRenderer.side;
		chunk.voxelOffsetX = x * VoxelRenderer.side;
		chunk.voxelOffsetY = 0;
		chunk.voxelOffsetZ = z * VoxelRenderer.side;
		chunk.initialize();
	}
	

	
	
	/// <summary>
	/// Leaves chunks null, so every lookup through chunkForPosition fails until initChunks builds a
	/// new map.
	/// </summary>
	public void DestroyChunks()
	{
		foreach (KeyValuePair<int, VoxelChunk> pair in chunks)
        {
			pair.Value.DestroyChunk();
		}
		
		chunks.Clear ();
		chunks = null;
		blockSave = null;
		shadows = null;
		blocks = null;
		neighbors = null;
		groundColors = null;
	}

	/// <summary>
	/// Needs blocks allocated by initChunks; copies only the type byte of each of the 6*6*10*10*8 =
	/// 28800 cells, not display or coordinates.
	/// </summary>
	public void WillSerialize ()
	{
		this.blockSave = new byte[VoxelChunks.width*VoxelChunks.width*VoxelRenderer.side*VoxelRenderer.side*VoxelRenderer.height];

		for(int i = 0; i < VoxelChunks.width*VoxelChunks.width*VoxelRenderer.side*VoxelRenderer.side*VoxelRenderer.height; i++)
		{
			this.blockSave[i] = this.blocks[i].type;
		}
	}
	
	/// <summary>
	/// A zero in blockSave leaves the current cell type in place instead of clearing it. Every
	/// chunk is then re-rendered, iterating over a ToList snapshot of the map.
	/// </summary>
	public void DidSerialize ()
	{
		for(int i = 0; i < VoxelChunks.width*VoxelChunks.width*VoxelRenderer.side*VoxelRenderer.side*VoxelRenderer.height; i++)
		{
			if(blockSave[i] == 0)
				continue;
			
			this.blocks[i].type = blockSave[i];
		}
		
		foreach (KeyValuePair<int, VoxelChunk> pair in chunks.ToList())
        {
			pair.Value.RenderChunk();
		}
	}

	/// <summary>
	/// Allocates fresh arrays, discarding any previous cells: 28800 blocks, 691200 neighbor bytes,
	/// 3600 shadow bytes, 3600 ground colours. The map must be empty (new, or rebuilt after
	/// DestroyChunks) because addChunkAtPosition uses Dictionary.Add. Chunks are created x-major.
	/// </summary>
	public void initChunks()
	{
		this.blocks = new Block[VoxelRenderer.side*VoxelRenderer.side*VoxelRenderer.height*VoxelChunks.width*VoxelChunks.width];
		this.neighbors = new byte[VoxelRenderer.side*VoxelRenderer.side*VoxelRenderer.height*24*VoxelChunks.width*VoxelChunks.width];
		this.shadows = new byte[VoxelRenderer.side*VoxelRenderer.side*VoxelChunks.width*VoxelChunks.width];
		this.groundColors = new byte[60*60];
		// DestroyChunks drops the chunk map.
		if(this.chunks == null)
			this.chunks = new Dictionary<int, VoxelChunk>();
	
		for(int i = 0; i < VoxelChunks.width; i++ )
		{
			for(int z = 0; z < VoxelChunks.width; z++ )
			{
				this.addChunkAtPosition(i, z);
			}	
		}
	}

	/// <summary>
	/// x takes -20, -9, 2, 13 and z takes -20, -8, 4, 16; z = 4 is skipped by the |z| &lt; 5 test.
	/// The rest map to chunk x 0, 2, 3, 4 and z 0, 2, 4, e.g. (-9, -8) gives floor(2.05) = 2 and
	/// floor(2.15) = 2. That makes 12 calls, all inside the grid, so after initChunks the lookup
	/// never returns null.
	/// </summary>
	public void createVoxels()
	{
		for(int i = -20; i < 20; i += 11 )
		{
			for(int z = -20; z < 20; z += 12 )
			{
				if(Mathf.Abs(z) < 5)
				{
					continue;
				}
				var vr = this.chunkForPosition(new Vector3(i, 0, z));
				vr.CreateVoxels();
			}
		}
	}
	

	
	/// <summary>
	/// Rounds down. Example: x = 5.2 gives (34.7)/10 = 3, so chunk 3; x = -31 gives -1, no chunk.
	/// </summary>
	private int keyForPosition(Vector3 position)
	{
		var xi = (int)Mathf.Floor((position.x+29.5f) / 10);
		var zi = (int)Mathf.Floor((position.z+29.5f) / 10);
		
		// Same x*100+z key as addChunkAtPosition, so the chunk placed at -29.5+10*x maps back to
		// x.
		return xi*100+zi;
	}
	
	/// <summary>
	/// Returns null when the point lies outside the 6×6 grid.
	/// </summary>
	private VoxelChunk chunkForPosition(Vector3 position)
	{
		var key = keyForPosition(position);
		
		if(chunks.ContainsKey(key))
		{
			return chunks[key];	
		}

		return null;
	}

	/// <summary>
	/// Adding 100 keeps world coordinates, about -30..30, positive before rounding. xp % 10 == 0
	/// covers the last unit before a chunk's right border: x = -19.6 (chunk 0) gives round(80.4) =
	/// 80, so the chunk at -17.6 (chunk 1) is re-rendered. A remainder of 1 covers the first unit
	/// after a border and picks the chunk to the left. z works the same with forward and back, and
	/// corner combinations also re-render the diagonal chunk. Only neighbouring chunks are
	/// re-rendered here.
	/// </summary>
	private void UpdateVoxelChunk(Vector3 position)
	{
		var xp = Mathf.RoundToInt(Mathf.Abs(position.x + 100));
		var zp = Mathf.RoundToInt(Mathf.Abs(position.z + 100));

		if(xp % 10 == 1)
		{
			var xc = this.chunkForPosition(position + 2 * Vector3.left);
			if(xc != null) xc.RenderChunk();
		}

		if(xp % 10 == 0)
		{
			var xc = this.chunkForPosition(position + 2 * Vector3.right);
			if(xc != null) xc.RenderChunk();
		}

		if(zp % 10 == 0)
		{
			var zc = this.chunkForPosition(position + 2 * Vector3.forward);
			if(zc != null) zc.RenderChunk();
		}

		if(zp % 10 == 1)
		{
			var zc = this.chunkForPosition(position + 2 * Vector3.back);
			if(zc != null) zc.RenderChunk();
		}

		if(zp % 10 == 0 && xp % 10 == 0)
		{
			var zc = this.chunkForPosition(position + 2 * Vector3.forward + 2 * Vector3.right);
			if(zc != null) zc.RenderChunk();
		}

		if(zp % 10 == 1 && xp % 10 == 0)
		{
			var zc = this.chunkForPosition(position + 2 * Vector3.back + 2 * Vector3.right);
			if(zc != null) zc.RenderChunk();
		}

		if(zp % 10 == 0 && xp % 10 == 1)
		{
			var zc = this.chunkForPosition(position + 2 * Vector3.forward + 2 * Vector3.left);
			if(zc != null) zc.RenderChunk();
		}

		if(zp % 10 == 1 && xp % 10 == 1)
		{
			var zc = this.chunkForPosition(position + 2 * Vector3.back + 2 * Vector3.left);
			if(zc != null) zc.RenderChunk();
		}
	}

	/// <summary>
	/// A point outside the grid reads as height 0.
	/// </summary>
	public int blockHeightForPosition(Vector3 position)
	{
		var ch = this.chunkForPosition(position);

		if(ch == null)
			return 0;

		return ch.heightAtPosition(position);
	}

	public int lowestBlockHeight(Vector3 position)
	{
		
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return 0;
		
		return ch.lowestBlockHeight(position);
	}


	public bool hasBlockAtPosition(Vector3 position, int height)
	{
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return false;
		
		return ch.hasBlockAtPosition(position, height);
	}

	public Vector3 blockCoordinatesForWorldPosition(Vector3 position)
	{
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return Vector3.zero;
		
		return ch.blockCoordinatesForWorldPosition(position);
	}

	/// <summary>
	/// Returns a default Block (type 0) when no chunk covers the point; otherwise the neighbour
	/// refresh runs after the removal.
	/// </summary>
	public Block removeBlockAtPosition(Vector3 position)
	{
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return new Block();
		
		var block = ch.removeBlockAtPosition(position);


		UpdateVoxelChunk(position);


		return block;
	}

	public Block removeBlockAtPosition(Vector3 position, int height)
	{
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return new Block();
		
		var block = ch.removeBlockAtPosition(position, height);

		
		UpdateVoxelChunk(position);
		
		
		return block;
	}

	/// <summary>
	/// The neighbour refresh follows, so border chunks pick up the change.
	/// </summary>
	public void BreakBottomBlock(Vector3 position)
	{
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return;
		
		ch.BreakBottomBlock(position);

		
		UpdateVoxelChunk(position);
	}

	public void BreakBottomThree(Vector3 position)
	{
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return;
		
		ch.BreakBottomThree(position);
	}


	public void addBlockAtPosition(Vector3 position)
	{
		var ch = this.chunkForPosition(position);
		if(ch == null)
			return;

		ch.addBlock(position);
	}
	
	/// <summary>
	/// yPosition is passed to the chunk unchanged.
	/// </summary>
	public void addBlockAtPosition(Vector3 position, Block block, int yPosition)
	{		
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return;

		ch.addBlock(position, block, yPosition);
		
		UpdateVoxelChunk(position);
	}
	
	public void addBlockAtPosition(Vector3 position, int type, int height)
	{		
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return;
		
		ch.addBlock(position, type, height);
		
		UpdateVoxelChunk(position);
	}
	
	public void addBlockAtPosition(Vector3 position, Block block)
	{		
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return;
		
		ch.addBlock(position, block);
		
		UpdateVoxelChunk(position);
	}
	

	private int worldKey(Vector3 position)
	{
		var xi = (int)(position.x);
		var zi = (int)(position.z);
		
		return xi*100+zi;
	}
	

	/// <summary>
	/// false when no chunk covers the point; otherwise the chunk's own result.
	/// </summary>
	public bool updateBlockTypeAtPosition(Vector3 position, int type)
	{
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return false;
		
		return ch.updateBlockType(position, type);
	}
	
	/// <summary>
	/// Same lookup as updateBlockTypeAtPosition, but the result is discarded.
	/// </summary>
	public void paintAtPosition(Vector3 position, int type)
	{
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return;
		
		ch.updateBlockType(position, type);
	}

	
	/// <summary>
	/// Ignored outside the grid.
	/// </summary>
	public void paintGroundAtPosition(Vector3 position, int type)
	{
		var ch = this.chunkForPosition(position);
		
		if(ch == null)
			return;

		ch.paintGroundAtPosition(position, type);
	}
}

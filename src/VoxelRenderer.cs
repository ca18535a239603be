/*
 * Builds the mesh for one 10×10×8 chunk of a 60×60 world whose cells live in the shared
 * VoxelChunks arrays. keyForIndex turns chunk-local x, y, z into a world index through the voxel
 * offsets, so reads at local -1 or 10 reach into the neighbouring chunk's cells. createVoxels
 * fills the lower layers at random and calls RenderChunk. RenderChunk first runs UpdateNeighbors,
 * which recomputes each occupied cell's visible faces and 24 shading bytes, then hands each
 * visible face to BlockHelper and loads the result into the MeshFilter's mesh. voxelChunks and the
 * offsets must be set before any of this runs, and one material is shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoxelRenderer : MonoBehaviour {
	/// <summary>
	/// Chunk edge length in cells. VoxelChunks sizes its arrays from side and height, while
	/// keyForIndex and UpdateNeighbors use a fixed world width of 60 = 6 chunks × 10.
	/// </summary>
	public static int side = 10;
	public static int height = 8;
	
	/// <summary>
	/// Static, so one instance is loaded once and shared by all renderers.
	/// </summary>
	private static Material material;
	
	byte[] ground;
	
	public VoxelChunks voxelChunks;
	
	/// <summary>
	/// World cell offset of this chunk's origin in multiples of side; keyForIndex adds X and Z, and
	/// Y takes no part in the index.
	/// </summary>
	public int voxelOffsetX;
	public int voxelOffsetY;
	public int voxelOffsetZ;
	
	
	/// <summary>
	/// Adds MeshFilter and MeshRenderer only when they are absent.
	/// </summary>
	void Start () {

		
		if(gameObject.GetComponent<MeshFilter>() == null)
		{
			gameObject.AddComponent<MeshFilter>();	
		}
		
		if(gameObject.GetComponent<MeshRenderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();	
		}
		
		gameObject.renderer.sharedMaterial = material;
		
		// The first renderer to start loads the material from Resources and clones it; later ones
		// reuse the static copy.
		if(material == null)
        {
			material = (Material)Instantiate(Resources.Load("Materials/block_color_vertex_texture", typeof(Material)));
		}
		
		renderer.material = material;
	}



	public void Initialize ()
	{

	}
	
	
	/// <summary>
	/// Sets coordinates only; type and display stay 0, which is an empty cell.
	/// </summary>
	public Block voxelForPosition(int x, int y, int z)
	{
		return new Block { x=x,y=y,z=z };
	}
	
	/// <summary>
	/// Index into the world-wide arrays, laid out z-major with y fastest. Example: z=1, x=2, y=3
	/// gives 480+16+3 = 499. The arguments are local to the chunk and are shifted by the voxel
	/// offsets first.
	/// </summary>
	public int keyForIndex( int x, int y, int z)
	{
		z = (z+this.voxelOffsetZ);
		x = (x+this.voxelOffsetX);
		
		// Valid only for world x and z in 0..59 and y in 0..7; the largest result, 59*480+59*8+7 =
		// 28799, is the last cell of blocks.
		return z * 60 * VoxelRenderer.height + x * VoxelRenderer.height + y;
	}

	
	
	
	
	/// <summary>
	/// Drops the shared-data reference and frees the mesh that RenderChunk filled.
	/// </summary>
	public void OnDestroy()
	{
		this.voxelChunks = null;
		// The chunk's own mesh, made by the first read of MeshFilter.mesh.
		MeshFilter filter = gameObject.GetComponent<MeshFilter>();
		if(filter != null) Destroy(filter.sharedMesh);
	}

	
	
	/// <summary>
	/// Overwrites the lower height-2 = 6 layers of this chunk with random cells, and layers 6 and 7
	/// keep whatever they held. y runs inside x, so the cell at y-1 has already been written by
	/// this call when its top flag is cleared.
	/// </summary>
	public void createVoxels()
	{
		for(int x = 0; x < side; x ++)
		{
			for(int y = 0; y < height-2; y ++)
			{	
				for(int z = 0; z < side; z ++)
				{
					var voxel = voxelForPosition(x, y, z);
					
					var canPlace = true;
					
					if(y > 0)
					{
						var belowKey = this.keyForIndex(x, y-1, z);
						
						var below = this.voxelChunks.blocks[belowKey];
						
						if(below.type == 0)
						{
							//nobody's home
						}
						else
						{
							// Hides the top face of the occupied cell below. UpdateNeighbors
							// recomputes face flags for occupied cells during RenderChunk, so
							// these values are provisional.
							below.display &= ~(int)BlockDisplay.showTop;
						}
						
						this.voxelChunks.blocks[belowKey] = below;
						
					}
					

					
					// Every face starts visible until UpdateNeighbors recomputes it.
					voxel.display = (int)BlockDisplay.showTop |
						(int)BlockDisplay.showRight |
						(int)BlockDisplay.showLeft |
						(int)BlockDisplay.showBottom |
						(int)BlockDisplay.showBack |
						(int)BlockDisplay.showFront;
					
					// Roughly 47% of cells get a block. The type is value*6 + 1 truncated, e.g.
					// value 0.4 gives 3.4, stored as 3.
					if(Random.value > 0.53f && canPlace)
					{
						voxel.type = (byte)((Random.value * 6) + 1);
					}
					else
					{
						voxel.type = 0;
					}	
					
					var key = this.keyForIndex(x, y, z);
					
					this.voxelChunks.blocks[key] = voxel;
				}
			}	
		}	
		
		// Builds the mesh right away from the new cells.
		RenderChunk();
	}
	
	/// <summary>
	/// Visits every cell of this chunk. It clears the cell's 24 shading bytes at key*24; for
	/// occupied cells it then recomputes display and adds occlusion weight to face corners. The
	/// slots each face uses, as RenderChunk reads them: top 0–3, right 4–7, left 8–11, front 12–15,
	/// back 16–19. Neighbour tests compare world xp and zp with 0 and 59, so reads never leave the
	/// world but do cross chunk borders. A cell's result therefore depends on the adjacent chunk's
	/// contents.
	/// </summary>
	void UpdateNeighbors()
	{
		// Weight added per occupied edge neighbour; the three-axis corner neighbours below add a
		// literal 2.
		const byte strength = 2;
		// 6 chunks × 10 cells, used for the world-edge tests.
		var worldWidth = 60;
		for(int x = 0; x < side; x ++)
		{
			for(int y = 0; y < height; y ++)
			{
				for(int z = 0; z < side; z ++)
				{
					var key = keyForIndex(x, y, z);
					
					var start = key * 24;
					
					for(int i = 0; i < 24; i ++)
					{
						this.voxelChunks.neighbors[start + i] = 0;
					}
					
					
					// Empty cells keep all-zero shading and their previous display value.
					if(this.voxelChunks.blocks[key].type == 0)
						continue;
					
					var zp = (z+this.voxelOffsetZ);
					var xp = (x+this.voxelOffsetX);
					
					var voxel = this.voxelChunks.blocks[key];
					voxel.display = 0;
					// A side face shows when the cell beyond it is empty or the cell lies on the
					// world edge; left is -x, right +x, front -z, back +z.
					if((xp > 0  && this.voxelChunks.blocks[keyForIndex(x-1, y, z)].type == 0)    || xp == 0)
					{
						voxel.display = voxel.display | (int)BlockDisplay.showLeft;
					}
					if(( xp<(worldWidth-1) && this.voxelChunks.blocks[keyForIndex(x+1, y, z)].type == 0)  || xp == (worldWidth-1))
					{
						voxel.display = voxel.display | (int)BlockDisplay.showRight;
					}
					if((zp > 0 && this.voxelChunks.blocks[keyForIndex(x, y, z-1)].type == 0)     || zp == 0)
					{
						voxel.display = voxel.display | (int)BlockDisplay.showFront;
					}
					if((zp < (worldWidth-1) && this.voxelChunks.blocks[keyForIndex(x, y, z+1)].type == 0) || zp == (worldWidth-1))
					{
						voxel.display = voxel.display | (int)BlockDisplay.showBack;
					}
					
					// Top always shows on the top layer, y = 7.
					if((y == height-1 || (y < height-1 && this.voxelChunks.blocks[keyForIndex(x, y+1, z)].type == 0)))
					{
						voxel.display = voxel.display | (int)BlockDisplay.showTop;
					}
					
					// Bottom shows only above an empty cell, never at y = 0.
					if((y > 0 && this.voxelChunks.blocks[keyForIndex(x, y-1, z)].type == 0))
					{
						voxel.display = voxel.display | (int)BlockDisplay.showBottom;
					}
					
					// Written back because Block is a struct, so voxel is a copy.
					this.voxelChunks.blocks[key] = voxel;
					
					// An occupied cell up and to the left adds 2 to top slots 0, 1 and left slots
					// 9, 10.
					if(xp > 0 && y < height-1 && this.voxelChunks.blocks[keyForIndex(x-1, y+1, z)].type > 0)
					{
						voxelChunks.neighbors[start+0] = (byte)(voxelChunks.neighbors[start+0] + strength);
						voxelChunks.neighbors[start+1] = (byte)(voxelChunks.neighbors[start+1] + strength);
						voxelChunks.neighbors[start+9] = (byte)(voxelChunks.neighbors[start+9] + strength);
						voxelChunks.neighbors[start+10] = (byte)(voxelChunks.neighbors[start+10] + strength);
					}
					
					if(xp < worldWidth-1 && y < height-1 && this.voxelChunks.blocks[keyForIndex(x+1, y+1, z)].type > 0)
					{
						voxelChunks.neighbors[start+2] = (byte)(voxelChunks.neighbors[start+2] + strength);
						voxelChunks.neighbors[start+3] = (byte)(voxelChunks.neighbors[start+3] + strength);
						voxelChunks.neighbors[start+5] = (byte)(voxelChunks.neighbors[start+5] + strength);
						voxelChunks.neighbors[start+6] = (byte)(voxelChunks.neighbors[start+6] + strength);
					}
					
					// Up and toward -z adds to top 0, 3 and front 13, 14.
					if(zp > 0 && y < height-1 && this.voxelChunks.blocks[keyForIndex(x, y+1, z-1)].type > 0)
					{
						voxelChunks.neighbors[start+0] = (byte)(voxelChunks.neighbors[start+0] + strength);
						voxelChunks.neighbors[start+3] = (byte)(voxelChunks.neighbors[start+3] + strength);
						voxelChunks.neighbors[start+13] = (byte)(voxelChunks.neighbors[start+13] + strength);
						voxelChunks.neighbors[start+14] = (byte)(voxelChunks.neighbors[start+14] + strength);
					}
					
					if(zp < worldWidth-1 && y < height-1 && this.voxelChunks.blocks[keyForIndex(x, y+1, z+1)].type > 0)
					{
						voxelChunks.neighbors[start+1] = (byte)(voxelChunks.neighbors[start+1] + strength);
						voxelChunks.neighbors[start+2] = (byte)(voxelChunks.neighbors[start+2] + strength);
						voxelChunks.neighbors[start+17] = (byte)(voxelChunks.neighbors[start+17] + strength);
						voxelChunks.neighbors[start+18] = (byte)(voxelChunks.neighbors[start+18] + strength);
					}
					
					
					// Lower neighbours touch only side faces; here they reach left slots 8 and 11.
					if(xp > 0 && y > 0 && this.voxelChunks.blocks[keyForIndex(x-1, y-1, z)].type > 0)
					{
						voxelChunks.neighbors[start+8] = (byte)(voxelChunks.neighbors[start+8] + strength);
						voxelChunks.neighbors[start+11] = (byte)(voxelChunks.neighbors[start+11] + strength);
					}
					
					if(xp < worldWidth-1 && y > 0 && this.voxelChunks.blocks[keyForIndex(x+1, y-1, z)].type > 0)
					{
						voxelChunks.neighbors[start+4] = (byte)(voxelChunks.neighbors[start+4] + strength);
						voxelChunks.neighbors[start+7] = (byte)(voxelChunks.neighbors[start+7] + strength);
					}
					
					if(zp > 0 && y > 0 && this.voxelChunks.blocks[keyForIndex(x, y-1, z-1)].type > 0)
					{
						voxelChunks.neighbors[start+12] = (byte)(voxelChunks.neighbors[start+12] + strength);
						voxelChunks.neighbors[start+15] = (byte)(voxelChunks.neighbors[start+15] + strength);
					}
					
					if(zp < worldWidth-1 && y > 0 && this.voxelChunks.blocks[keyForIndex(x, y-1, z+1)].type > 0)
					{
						voxelChunks.neighbors[start+16] = (byte)(voxelChunks.neighbors[start+16] + strength);
						voxelChunks.neighbors[start+19] = (byte)(voxelChunks.neighbors[start+19] + strength);
					}
					
					// Same-level diagonal neighbours add to the two side faces they border, e.g.
					// x+1, z-1 touches front 14, 15 and right 4, 5.
					if(xp<worldWidth-1 && zp > 0 && this.voxelChunks.blocks[keyForIndex(x+1, y, z-1)].type > 0)
					{
						voxelChunks.neighbors[start+14] = (byte)(voxelChunks.neighbors[start+14] + strength);
						voxelChunks.neighbors[start+15] = (byte)(voxelChunks.neighbors[start+15] + strength);
						voxelChunks.neighbors[start+5] = (byte)(voxelChunks.neighbors[start+5] + strength);
						voxelChunks.neighbors[start+4] = (byte)(voxelChunks.neighbors[start+4] + strength);
					}
					
					if(xp<worldWidth-1 && zp<worldWidth-1 && this.voxelChunks.blocks[keyForIndex(x+1, y, z+1)].type > 0)
					{
						voxelChunks.neighbors[start+6] = (byte)(voxelChunks.neighbors[start+6] + strength);
						voxelChunks.neighbors[start+7] = (byte)(voxelChunks.neighbors[start+7] + strength);
						voxelChunks.neighbors[start+16] = (byte)(voxelChunks.neighbors[start+16] + strength);
						voxelChunks.neighbors[start+17] = (byte)(voxelChunks.neighbors[start+17] + strength);
					}
					
					if(xp>0 && zp<worldWidth-1 && this.voxelChunks.blocks[keyForIndex(x-1, y, z+1)].type > 0)
					{
						voxelChunks.neighbors[start+18] = (byte)(voxelChunks.neighbors[start+18] + strength);
						voxelChunks.neighbors[start+19] = (byte)(voxelChunks.neighbors[start+19] + strength);
						voxelChunks.neighbors[start+8] = (byte)(voxelChunks.neighbors[start+8] + strength);
						voxelChunks.neighbors[start+9] = (byte)(voxelChunks.neighbors[start+9] + strength);
					}
					
					if(xp>0 && zp>0 && this.voxelChunks.blocks[keyForIndex(x-1, y, z - 1)].type > 0)
					{
						voxelChunks.neighbors[start+13] = (byte)(voxelChunks.neighbors[start+13] + strength);
						voxelChunks.neighbors[start+12] = (byte)(voxelChunks.neighbors[start+12] + strength);
						voxelChunks.neighbors[start+10] = (byte)(voxelChunks.neighbors[start+10] + strength);
						voxelChunks.neighbors[start+11] = (byte)(voxelChunks.neighbors[start+11] + strength);
					}
					
					// A neighbour diagonal on all three axes adds 2 to the three face corners
					// meeting there: +x, +y, +z reaches top 2, right 6 and back 17.
					if(xp<worldWidth-1 && y<height-1 && zp<worldWidth-1 && this.voxelChunks.blocks[keyForIndex(x+1, y+1, z+1)].type > 0)
					{
						voxelChunks.neighbors[start+2] = (byte)(voxelChunks.neighbors[start+2] + 2);
						voxelChunks.neighbors[start+6] = (byte)(voxelChunks.neighbors[start+6] + 2);
						voxelChunks.neighbors[start+17] = (byte)(voxelChunks.neighbors[start+17] + 2);
						
					}
					if(xp>0 && y<height-1 && zp<worldWidth-1 && this.voxelChunks.blocks[keyForIndex(x-1, y+1, z+1)].type > 0)
					{
						voxelChunks.neighbors[start+1] = (byte)(voxelChunks.neighbors[start+1] + 2);
						voxelChunks.neighbors[start+18] = (byte)(voxelChunks.neighbors[start+18] + 2);
						voxelChunks.neighbors[start+9] = (byte)(voxelChunks.neighbors[start+9] + 2);
					}
					
					if(xp<worldWidth-1 && y<height-1 && zp>0 && this.voxelChunks.blocks[keyForIndex(x+1, y+1, z-1)].type > 0)
					{
						voxelChunks.neighbors[start+3] = (byte)(voxelChunks.neighbors[start+3] + 2);
						voxelChunks.neighbors[start+5] = (byte)(voxelChunks.neighbors[start+5] + 2);
						voxelChunks.neighbors[start+14] = (byte)(voxelChunks.neighbors[start+14] + 2);
					}
					
					if(xp>0 && y<height-1 && zp>0 && this.voxelChunks.blocks[keyForIndex(x-1, y+1, z-1)].type > 0)
					{
						voxelChunks.neighbors[start+0] = (byte)(voxelChunks.neighbors[start+0] + 2);
						voxelChunks.neighbors[start+10] = (byte)(voxelChunks.neighbors[start+10] + 2);
						voxelChunks.neighbors[start+13] = (byte)(voxelChunks.neighbors[start+13] + 2);
					}
					
					if(xp<worldWidth-1 && y>0 && zp<worldWidth-1 && this.voxelChunks.blocks[keyForIndex(x+1, y-1, z+1)].type > 0)
					{
						voxelChunks.neighbors[start+16] = (byte)(voxelChunks.neighbors[start+16] + 2);
						
						voxelChunks.neighbors[start+7] = (byte)(voxelChunks.neighbors[start+7] + 2);
					}
					
					if(xp>0 && y>0 && zp<worldWidth-1 && this.voxelChunks.blocks[keyForIndex(x-1, y-1, z+1)].type > 0)
					{
						voxelChunks.neighbors[start+19] = (byte)(voxelChunks.neighbors[start+19] + 2);
						voxelChunks.neighbors[start+8] = (byte)(voxelChunks.neighbors[start+8] + 2);
					}
					
					if(xp<worldWidth-1 && y>0 && zp>0 && this.voxelChunks.blocks[keyForIndex(x+1, y-1, z-1)].type > 0)
					{
						voxelChunks.neighbors[start+4] = (byte)(voxelChunks.neighbors[start+4] + 2);
						
						voxelChunks.neighbors[start+15] = (byte)(voxelChunks.neighbors[start+15] + 2);
					}
					
					if(xp>0 && y>0 && zp>0 && this.voxelChunks.blocks[keyForIndex(x-1, y-1, z-1)].type > 0)
					{
						voxelChunks.neighbors[start+12] = (byte)(voxelChunks.neighbors[start+12] + 2);
						voxelChunks.neighbors[start+11] = (byte)(voxelChunks.neighbors[start+11] + 2);
					}
					
					// A cell two above adds 3 to all top corners; only when that cell is empty can
					// a cell three above add 2. Example: with (x-1, y+1, z) and (x, y+2, z)
					// occupied, top slot 0 = 2 + 3 = 5 and slot 2 = 3.
					if(y<(height-2) && this.voxelChunks.blocks[keyForIndex(x, y+2, z)].type > 0)
					{
						voxelChunks.neighbors[start+0] = (byte)(voxelChunks.neighbors[start+0] + 3);
						voxelChunks.neighbors[start+1] = (byte)(voxelChunks.neighbors[start+1] + 3);
						voxelChunks.neighbors[start+2] = (byte)(voxelChunks.neighbors[start+2] + 3);
						voxelChunks.neighbors[start+3] = (byte)(voxelChunks.neighbors[start+3] + 3);
					}
					else if (y<(height-3) && this.voxelChunks.blocks[keyForIndex(x, y+3, z)].type > 0)
					{
						voxelChunks.neighbors[start+0] = (byte)(voxelChunks.neighbors[start+0] + 2);
						voxelChunks.neighbors[start+1] = (byte)(voxelChunks.neighbors[start+1] + 2);
						voxelChunks.neighbors[start+2] = (byte)(voxelChunks.neighbors[start+2] + 2);
						voxelChunks.neighbors[start+3] = (byte)(voxelChunks.neighbors[start+3] + 2);
					}
					
					// Ground-layer cells add 4 to the same side-face slots that lower neighbours
					// use: 4, 7, 8, 11, 12, 15, 16, 19.
					if(y == 0)
					{
						voxelChunks.neighbors[start+12] = (byte)(voxelChunks.neighbors[start+12] + 4);
						voxelChunks.neighbors[start+15] = (byte)(voxelChunks.neighbors[start+15] + 4);
						voxelChunks.neighbors[start+7] = (byte)(voxelChunks.neighbors[start+7] + 4);
						voxelChunks.neighbors[start+4] = (byte)(voxelChunks.neighbors[start+4] + 4);
						voxelChunks.neighbors[start+8] = (byte)(voxelChunks.neighbors[start+8] + 4);
						voxelChunks.neighbors[start+11] = (byte)(voxelChunks.neighbors[start+11] + 4);
						voxelChunks.neighbors[start+16] = (byte)(voxelChunks.neighbors[start+16] + 4);
						voxelChunks.neighbors[start+19] = (byte)(voxelChunks.neighbors[start+19] + 4);
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// UpdateNeighbors must run first, because face flags and shading bytes come from it. The loop
	/// walks the chunk in local coordinates and hands each visible face, with its four shading
	/// bytes, to BlockHelper, which receives the four lists that become the mesh. Bottom faces get
	/// a constant 4 per corner instead of shading bytes.
	/// </summary>
	public void RenderChunk (bool updateCollider) {
		
		UpdateNeighbors();
		
		List<Vector3> newVertices = new List<Vector3>();
		List<Vector2> newUV = new List<Vector2>();
		List<int> newTriangles = new List<int>();
		List<Color> newColors = new List<Color>();
		
		for (int x=0; x<side; x++) {
			for (int y=0; y<height; y++) {
				for (int z=0; z<side; z++) {
					
					var key = keyForIndex(x, y, z);
					
					if(this.voxelChunks.blocks[key].type == 0)
					{
						continue;
					}
					
					// Start of this cell's 24 shading bytes in the shared array.
					var nPos = 24*key;
					
					var voxel = this.voxelChunks.blocks[key];
					
					// Each face flag gates one BlockHelper call with that face's four slots.
					if((voxel.display & (int)BlockDisplay.showTop) != 0)
					{
						BlockHelper.AddTopSide(newVertices, newTriangles, newUV, x, y, z, voxel.type, newColors, 
						                       this.voxelChunks.neighbors[nPos], 
						                       this.voxelChunks.neighbors[nPos+1], 
						                       this.voxelChunks.neighbors[nPos+2], 
						                       this.voxelChunks.neighbors[nPos+3]);
					}
					
					
					if((voxel.display & (int)BlockDisplay.showBottom) != 0)
					{
						BlockHelper.AddBottomSide(newVertices, newTriangles, newUV, x, y, z, voxel.type, newColors, 
						                          4, 
						                          4, 
						                          4, 
						                          4);
					}					
					
					if((voxel.display & (int)BlockDisplay.showRight) != 0)
					{
						BlockHelper.AddRightSide(newVertices, newTriangles, newUV, x, y, z, voxel.type, newColors, 
						                         this.voxelChunks.neighbors[nPos+4], 
						                         this.voxelChunks.neighbors[nPos+5], 
						                         this.voxelChunks.neighbors[nPos+6], 
						                         this.voxelChunks.neighbors[nPos+7]);
					}
					
					if((voxel.display & (int)BlockDisplay.showLeft) != 0)
					{
						BlockHelper.AddLeftSide(newVertices, newTriangles, newUV, x, y, z, voxel.type, newColors, 
						                        this.voxelChunks.neighbors[nPos+8], 
						                        this.voxelChunks.neighbors[nPos+9], 
						                        this.voxelChunks.neighbors[nPos+10], 
						                        this.voxelChunks.neighbors[nPos+11]);

					}
					if((voxel.display & (int)BlockDisplay.showBack) != 0)
					{
						BlockHelper.AddBackSide(newVertices, newTriangles, newUV, x, y, z, voxel.type, newColors, 
						                        this.voxelChunks.neighbors[nPos+16], 
						                        this.voxelChunks.neighbors[nPos+17], 
						                        this.voxelChunks.neighbors[nPos+18], 
						                        this.voxelChunks.neighbors[nPos+19]);
					}
					
					if((voxel.display & (int)BlockDisplay.showFront) != 0)
					{
						BlockHelper.AddFrontSide(newVertices, newTriangles, newUV, x, y, z, voxel.type, newColors, 
						                         this.voxelChunks.neighbors[nPos+12], 
						                         this.voxelChunks.neighbors[nPos+13], 
						                         this.voxelChunks.neighbors[nPos+14], 
						                         this.voxelChunks.neighbors[nPos+15]);
					}
					
				}
			}
		}
		
		// Fetched again, so RenderChunk also works when called before Start has added the
		// components.
		MeshFilter filter = gameObject.GetComponent<MeshFilter>();
		if(filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}
		
		// Later renders reuse this mesh rather than allocating a new one; the null branch is a
		// fallback.
		Mesh mesh = filter.mesh;
		
		if(mesh == null)
		{
			mesh = new Mesh();
			filter.mesh = mesh;
		}
		
		// Clear comes first so the new vertex array is not checked against old triangle indices;
		// vertices are set before triangles for the same reason.
		mesh.Clear();
		mesh.vertices = newVertices.ToArray();
		mesh.triangles = newTriangles.ToArray();
		mesh.uv = newUV.ToArray();
		mesh.colors = newColors.ToArray();
	}
	
	/// <summary>
	/// Overload that passes true.
	/// </summary>
	public void RenderChunk ()
	{
		RenderChunk(true);
	}
}

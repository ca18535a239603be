/*
 * Builds the flat ground mesh for one 10 by 10 patch of cells, reading tile colors and shadow
 * values from the 60-wide arrays shared through voxelChunks at groundOffsetX and groundOffsetY.
 * Start gives each tile a random color and a random texture quadrant, then builds the mesh. paint,
 * shade and removeShade change one shared cell and rebuild the whole patch. CreateMesh first
 * recomputes per-corner shading in createNeighbours, so each tile darkens at edges and corners
 * that touch a shadowed neighbour, even one that belongs to another chunk.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroundChunk : MonoBehaviour {
    public int groundOffsetX = 0;
    public int groundOffsetY = 0;
    /// <summary>
    /// Every GroundChunk shares this material; it is loaded once and assigned as sharedMaterial.
    /// </summary>
    private static Material material;
    public VoxelChunks voxelChunks;
    /// <summary>
    /// Holds four corner shade bytes per tile and is rebuilt from scratch on each CreateMesh.
    /// </summary>
    private byte[] ground;
    /// <summary>
    /// Start fills this once with four entries per tile, walking x outer and z inner as CreateMesh
    /// does, and every rebuild reuses it.
    /// </summary>
    private List<Vector2> uvs = new List<Vector2>();
	
	
	void Start () {
	    if (gameObject.GetComponent<MeshFilter>() == null) {
            gameObject.AddComponent<MeshFilter>();
        }
	
	    if (gameObject.GetComponent<MeshRenderer>() == null) {
            gameObject.AddComponent<MeshRenderer>();
        }
        if (material == null) {
			material = Instantiate(Resources.Load("Materials/ground_chunk_material", typeof(Material))) as Material;
		}
		gameObject.renderer.sharedMaterial = material;
        for (int x = 0; x < 10; x++) {
            for (int z = 0; z < 10; z++) {
                // Random.value lies in 0 to 1 inclusive, so the truncated color runs from 33 to
                // 41, or 42 when the value is exactly 1. This overwrites any color already stored
                // for these cells.
                byte color = (byte)(Random.value * 9f + 33);
                voxelChunks.groundColors[x + groundOffsetX + ((z + groundOffsetY) * 60)] = color;
            }//                                            \/  width of CraneWorld
        }
        CreateUVS();
		CreateMesh();
	}
	
	void CreateUVS () {
        for (int x = 0; x < 10; x++) {
            for (int z = 0; z < 10; z++) {
                float uvX = 0;
                float uvY = 0;
                // Each offset is 0 or 0.5, which picks one of four texture quadrants per tile. The
                // four UVs follow in the order lower-left, upper-left, upper-right, lower-right of
                // that quadrant.
                if (Random.value > 0.5) {
                    uvX = 0.5f;
                }
                if (Random.value > 0.5) {
                    uvY = 0.5f;
                }
                uvs.Add(new Vector2( uvX ,        uvY           ));
                uvs.Add(new Vector2( uvX ,        uvY + 0.5f    ));
                uvs.Add(new Vector2( uvX + 0.5f , uvY + 0.5f    ));
                uvs.Add(new Vector2( uvX + 0.5f , uvY           ));
            }
        }
    }

    public void paint(int x, int z, int type) {
        voxelChunks.groundColors[x + groundOffsetX + ((z + groundOffsetY) * 60)] = (byte)type;
        CreateMesh();
    }

    public void shade(int x, int z, int height) {
        // Stores 8 - height. A lowest block at layer 0 gives 8, one at layer 6 gives 2, and height
        // 8 gives 0, which means no shadow.
        voxelChunks.shadows[x + groundOffsetX + ((z + groundOffsetY) * 60)] = (byte)(8 - height);
        CreateMesh();
    }

    public void removeShade(int x, int z, int height) {
        // Clears the cell's shadow outright; the height argument is not read.
        voxelChunks.shadows[x + groundOffsetX + ((z + groundOffsetY) * 60)] = 0;
        CreateMesh();
    }

    private void createNeighbours() {
        int width = 60;
        byte neighbourShade = 2;
        // Corners per tile are ordered 0 at (-x,-z), 1 at (-x,+z), 2 at (+x,+z) and 3 at (+x,-z),
        // as the neighbour tests below show.
        ground = new byte[10 * 10 * 4];
        for (int z = 0; z < 10; z++) {
            for (int x = 0; x < 10; x++) {
                int index = (z * 10 + x) * 4;
                int worldZ = z + groundOffsetY;
                int worldX = x + groundOffsetX;
                // A shadowed tile starts all four corners at its own value. An unshadowed tile
                // keeps the 0 that the new array holds.
                if (voxelChunks.shadows[(worldX) + ((worldZ) * width)] > 0) {
                    byte shadow = voxelChunks.shadows[(worldX) + ((worldZ) * width)];
                    ground[index + 0] = shadow;
                    ground[index + 1] = shadow;
                    ground[index + 2] = shadow;
                    ground[index + 3] = shadow;
                }
                // Each shadowed edge neighbour adds 2 to the two corners on that side, and each
                // shadowed diagonal adds 2 to the one corner it touches. The width checks stop
                // lookups at the 60-cell world edge, not at the chunk edge. For example, a tile
                // with shadow 8 whose left neighbour is shaded ends with corners 10, 10, 8, 8. At
                // most three neighbours touch a corner, so a value peaks at 8 + 6 = 14.
                if (worldX > 0 && voxelChunks.shadows[(worldX - 1) + ((worldZ) * width)] > 0) {
                    ground[index] += neighbourShade;
                    ground[index + 1] += neighbourShade;
                }
                if (worldX < (width - 1) && voxelChunks.shadows[(worldX + 1) + ((worldZ) * width)] > 0) {
                    ground[index + 2] += neighbourShade;
                    ground[index + 3] += neighbourShade;
                }
                if (worldZ > 0 && voxelChunks.shadows[(worldX) + ((worldZ - 1) * width)] > 0) {
                    ground[index +  0] += neighbourShade;
                    ground[index +  3] += neighbourShade;
                }
                if (worldZ < (width - 1) && voxelChunks.shadows[(worldX) + ((worldZ + 1) * width)] > 0) {
                    ground[index +  1] += neighbourShade;
                    ground[index +  2] += neighbourShade;
                }

                if (worldX < (width - 1) && worldZ < (width - 1) && voxelChunks.shadows[(worldX + 1) + ((worldZ + 1) * width)] > 0) {
                    ground[index +  2] += neighbourShade;
                }

                if (worldX > 0 && worldZ < (width - 1) && voxelChunks.shadows[(worldX - 1) + ((worldZ + 1) * width)] > 0) {
                    ground[index +  1] += neighbourShade;
                }

                if (worldX < (width - 1) && worldZ > 0 && voxelChunks.shadows[(worldX + 1) + ((worldZ - 1) * width)] > 0) {
                    ground[index +  3] += neighbourShade;
                }

                if (worldX > 0 && worldZ > 0 && voxelChunks.shadows[(worldX - 1) + ((worldZ - 1) * width)] > 0) {
                    ground[index +  0] += neighbourShade;
                }
            }
        }
    }
	
	public void CreateMesh () {
        createNeighbours();
		List<Vector3> verts = new List<Vector3>();
		List<int> tris = new List<int>();
        List<Color> colors = new List<Color>();
        for (int x = 0; x < 10; x++) {
            for (int z = 0; z < 10; z++) {
                // This is the same index createNeighbours uses, since (x + z*10)*4 equals (z*10 +
                // x)*4. The ground sits one unit down, at y = -1.
                int index = (x + (z * 10)) * 4;
                BlockHelper.AddGroundSide(
                    verts,
                    tris,
                    x,
                    -1,
                    z,
                    voxelChunks.groundColors[x + groundOffsetX + ((z + groundOffsetY) * 60)],
                    colors,
                    ground[index + 0],
                    ground[index + 1],
                    ground[index + 2],
                    ground[index + 3]
                );
            }
        }
		
		MeshFilter filter = gameObject.GetComponent<MeshFilter>(); // this seems stupid
        if (filter == null) {
            filter = gameObject.AddComponent<MeshFilter>();
        }
        // The mesh is assigned back to the filter only when it had to be created. Clear empties a
        // reused mesh before the new arrays are set.
        Mesh mesh = filter.mesh;
        if (mesh == null) {
            mesh = new Mesh();
            filter.mesh = mesh;
        }
        mesh.Clear();
        mesh.vertices = verts.ToArray();
        mesh.triangles = tris.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.colors = colors.ToArray();
	}
}

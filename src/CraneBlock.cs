/*
 * Shows a block carried by the crane as a one-cube mesh built from BlockHelper faces. After Drop
 * is called, it eases the block into a grid cell and hands it to the world. Setting block rebuilds
 * the mesh, and Start builds it again after giving the renderer the class-wide material. The drop
 * coroutine waits for both the motion and the BlockManCreateBlock animation to end before it adds
 * the block to World and returns this object to ObjectPool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CraneBlock : MonoBehaviour {
    public GameObject blockRenderer;
    public GameObject blockParent;
    /// <summary>
    /// Whichever instance starts first loads and instantiates it once, and every CraneBlock
    /// renderer then shares it.
    /// </summary>
    private static Material material;
	public int height;
	public FS_ShadowSimple shadows;
	
	public Block _block;
	
	/// <summary>
	/// The setter rebuilds the mesh at once. Start also calls CreateBlockMesh, which reads
	/// block.type, so a block should be assigned by the time Start runs.
	/// </summary>
	public Block block {
		get {
			return _block;
		}
		
		set {
			_block = value;
			MatchTextureToBlockType();
		}
	}
	
	void Start () {
		if (material == null) {
			material = Instantiate(Resources.Load("Materials/block_color_vertex_texture", typeof(Material))) as Material;
		}
		blockRenderer.renderer.material = material;
		CreateBlockMesh();
	}
	
	/// <summary>
	/// Unity runs Awake before Start, so the shadow geometry is refreshed before the block mesh is
	/// built.
	/// </summary>
	void Awake () {
		shadows.UpdateGeometry ();
	}
	
	void CreateBlockMesh () {
		List<Vector3> verts = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<int> tris = new List<int>();
		List<Color> colors = new List<Color>();
		
		int offsetTiles = 0;
		// A block at height 0 passes 4 instead of 0 as the four trailing arguments of the four
		// side faces. The top face always gets 0 and the bottom face always gets 6.
		if (height == 0) {
			offsetTiles = 4;
		}
		
		BlockHelper.AddTopSide(
	        verts,
	        tris,
	        uvs,
	        0,
	        0,
	        0,
	        block.type,
	        colors,
	        0, 0, 0, 0
	    );
	
	    BlockHelper.AddRightSide(
	        verts,
	        tris,
	        uvs,
	        0,
	        0,
	        0,
			block.type,
	        colors,
	        offsetTiles, 0, 0, offsetTiles
	    );

	    BlockHelper.AddLeftSide(
	        verts,
	        tris,
	        uvs,
	        0,
	        0,
	        0,
			block.type,
	        colors,
	        offsetTiles, 0, 0, offsetTiles
	    );

	    BlockHelper.AddBackSide(
	        verts,
	        tris,
	        uvs,
	        0,
	        0,
	        0,
			block.type,
	        colors,
	        offsetTiles, 0, 0, offsetTiles
	    );
	
	    BlockHelper.AddFrontSide(
	        verts,
	        tris,
	        uvs,
	        0,
	        0,
	        0,
			block.type,
	        colors,
	        offsetTiles, 0, 0, offsetTiles
	    );
	
	    BlockHelper.AddBottomSide(
	        verts,
	        tris,
	        uvs,
	        0,
	        0,
	        0,
	        block.type,
	        colors,
			6, 6 ,6 ,6
	    );
		
		MeshFilter filter = blockRenderer.GetComponent<MeshFilter>();
        // An existing filter.mesh is reused. Clear empties it before the new arrays are assigned,
        // so the new triangle indices are never checked against the old vertex count.
        Mesh mesh = filter.mesh;
        if (mesh == null) {
            mesh = new Mesh();
        }
        mesh.Clear();
        mesh.vertices = verts.ToArray();
        mesh.triangles = tris.ToArray();
        mesh.uv = uvs.ToArray();
		mesh.colors = colors.ToArray();
        filter.mesh = mesh;
	}
	
	void MatchTextureToBlockType () {
		CreateBlockMesh();
	}
	
	/// <summary>
	/// Resets this object's scale and rotation and shrinks blockParent to 0.45 before the coroutine
	/// starts. The coroutine restores both scales at its end, so a pooled object comes back at
	/// normal size.
	/// </summary>
	public void Drop () {
		transform.localScale = Vector3.one;
		transform.rotation = Quaternion.Euler(Vector3.zero);
		blockParent.transform.localScale = Vector3.one*0.45f;
		StartCoroutine(moveBlockDown());
	}
	
	IEnumerator moveBlockDown () {
        blockParent.animation.Play("BlockManCreateBlock");
        Vector3 position = gameObject.transform.position;
		// The target is the cell's coordinates moved by 0.5 on x and z to the cell centre, with y
		// set to this block's height.
		Vector3 targetPosition = World.Instance.blockCoordinatesForWorldPosition(position);
        targetPosition.x += 0.5f;
        targetPosition.z += 0.5f;
        targetPosition.y = height;
		// Snaps the yaw down to a multiple of 90. For example, 135 degrees gives (int)1.5 = 1, so
		// the target is 90.
		float targetRotationY = (int)(gameObject.transform.rotation.eulerAngles.y / 90 ) * 90;
		while (Vector3.Distance(gameObject.transform.position, targetPosition) > 0.02f) {
			// Each frame covers a fraction smoothDeltaTime * 5 of the remaining distance, so the
			// motion slows near the target and the loop ends within 0.02 units. Rotation turns at
			// most 10 degrees per frame.
			gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, targetPosition, Time.smoothDeltaTime * 5);
			gameObject.transform.rotation = Quaternion.RotateTowards(gameObject.transform.rotation, Quaternion.Euler(0, targetRotationY, 0), 10);
			yield return new WaitForEndOfFrame();
		}
        while (blockParent.animation.IsPlaying("BlockManCreateBlock")) {
            yield return new WaitForEndOfFrame();
        }
        // The block is added with currentColor + 1 as its type, and only after the animation has
        // also finished.
        World.Instance.addBlockAtPosition(transform.position, World.Instance.currentColor + 1, height);
        ObjectPool.instance.PoolObject(gameObject);
		blockParent.transform.localScale = Vector3.one;
        transform.localScale = Vector3.one;
    }
}

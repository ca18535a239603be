/*
 * Builds block mesh data one cube face at a time by appending to vertex, triangle, UV and color
 * lists owned by the caller. Each face method takes the block's integer corner (x, y, z), adds one
 * unit quad on that face, and shades its four vertices from a block-type color darkened by
 * per-corner light values plus a fixed per-face darkness. Each face adds four vertices, four
 * colors and, except for the ground face, four UVs, so these lists stay parallel and triangle
 * indices point at matching entries.
 */
using UnityEngine;
using System.Collections.Generic;

// here are all the coordinates for the 8 possible vertices of the cube
public class BlockHelper : MonoBehaviour 
{
	/// <summary>
	/// Maps the four corners, in the order every face adds them, onto the whole 0–1 texture square.
	/// </summary>
	public static void addUvs(List<Vector2> uvs)
	{
		uvs.Add(new Vector2(0f,0f)); 
		uvs.Add(new Vector2(0f,1f)); 
		uvs.Add(new Vector2(1f,1f)); 
		uvs.Add(new Vector2(1f,0f)); 
	}

	/// <summary>
	/// Each corner is blended toward black by t = light × shadow + darkness. Example: light 2,
	/// shadow 0.1, darkness 0.15 gives t = 0.35; Color.Lerp clamps t, so t of 1 or more gives pure
	/// black. The palette lookup uses type − 1, so block types are one above the palette index.
	/// </summary>
	private static void addColors( int type, List<Color> colors, int l1, int l2, int l3, int l4, float darkness, float shadow = 0.1f )
	{
		Color newColorUnderground = World.Instance.colorForBlockType( type-1 );

		colors.Add(Color.Lerp(newColorUnderground,Color.black,l1*shadow+darkness));
		colors.Add(Color.Lerp(newColorUnderground,Color.black,l2*shadow+darkness));
		colors.Add(Color.Lerp(newColorUnderground,Color.black,l3*shadow+darkness));
		colors.Add(Color.Lerp(newColorUnderground,Color.black,l4*shadow+darkness));
	}
	
	public static void AddTopSide( List<Vector3> vertices, List<int> triangles, List<Vector2> uvs, int x, int y, int z, int type,
	                               List<Color> colors, int light1, int light2, int light3, int light4)
	{
		// currentSide is the index the first new vertex will get: with 8 vertices already present
		// the triangles are (8,9,10) and (10,11,8), splitting the quad along its
		// first-to-third-corner diagonal; every face repeats this.
		int currentSide = vertices.Count;
		
		// side 0 - top side, y+1
		vertices.Add(new Vector3 (x, y+1, z));
		vertices.Add(new Vector3 (x, y+1, z+1));
		vertices.Add(new Vector3 (x+1, y+1, z+1));
		vertices.Add(new Vector3 (x+1, y+1, z));
		triangles.Add(currentSide+0);
		triangles.Add(currentSide+1);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+3);
		triangles.Add(currentSide+0);
		
		// The top face adds no fixed darkness, only 0.1 per light step.
		addColors(type, colors, light1, light2, light3, light4, 0f, 0.1f);
		
		addUvs (uvs);
	}

	/// <summary>
	/// Appends the +X face at x+1 with fixed darkness 0.15.
	/// </summary>
	public static void AddRightSide( List<Vector3> vertices, List<int> triangles, List<Vector2> uvs, int x, int y, int z, int type, 
	                                 List<Color> colors, int light1, int light2, int light3, int light4 )
	{
		int currentSide = vertices.Count;
		// side 1 - right side, x+1
		vertices.Add(new Vector3 (x+1, y, z));
		vertices.Add(new Vector3 (x+1, y+1, z));
		vertices.Add(new Vector3 (x+1, y+1, z+1));
		vertices.Add(new Vector3 (x+1, y, z+1));
		triangles.Add(currentSide+0);
		triangles.Add(currentSide+1);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+3);
		triangles.Add(currentSide+0);	
		
		addColors(type, colors, light1, light2, light3, light4, 0.15f, 0.1f);

		addUvs (uvs);
	}

	/// <summary>
	/// Appends the −Y face in the plane y, shaded like the top with no fixed darkness.
	/// </summary>
	public static void AddBottomSide(  List<Vector3> vertices, List<int> triangles, List<Vector2> uvs, int x, int y, int z,int type, 
	                               List<Color> colors, int light1, int light2, int light3, int light4 )
	{
		int currentSide = vertices.Count;
		vertices.Add(new Vector3 (x, y, z));
		vertices.Add(new Vector3 (x+1, y, z));
		vertices.Add(new Vector3 (x+1, y, z+1));
		vertices.Add(new Vector3 (x, y, z+1));
		triangles.Add(currentSide+0);
		triangles.Add(currentSide+1);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+3);
		triangles.Add(currentSide+0);
		
		addColors(type, colors, light1, light2, light3, light4, 0f, 0.1f);

		addUvs (uvs);
	}

	/// <summary>
	/// Appends the −X face in the plane x with fixed darkness 0.09.
	/// </summary>
	public static void AddLeftSide(  List<Vector3> vertices, List<int> triangles, List<Vector2> uvs, int x, int y, int z, int type,
	                             List<Color> colors, int light1, int light2, int light3, int light4 )
	{
		int currentSide = vertices.Count;
		vertices.Add(new Vector3 (x, y, z+1));
		vertices.Add(new Vector3 (x, y+1, z+1));
		vertices.Add(new Vector3 (x, y+1, z));
		vertices.Add(new Vector3 (x, y, z));
		triangles.Add(currentSide+0);
		triangles.Add(currentSide+1);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+3);
		triangles.Add(currentSide+0);	
		
		addColors(type, colors, light1, light2, light3, light4, 0.09f, 0.1f);

		addUvs (uvs);
	}

	/// <summary>
	/// Appends the +Z face at z+1 with fixed darkness 0.05, the lightest of the four side faces.
	/// </summary>
	public static void AddBackSide(  List<Vector3> vertices, List<int> triangles, List<Vector2> uvs, int x, int y, int z, int type,
	                             List<Color> colors, int light1, int light2, int light3, int light4  )
	{
		int currentSide = vertices.Count;
		vertices.Add(new Vector3 (x+1, y, z+1));
		vertices.Add(new Vector3 (x+1, y+1, z+1));
		vertices.Add(new Vector3 (x, y+1, z+1));
		vertices.Add(new Vector3 (x, y, z+1));
		triangles.Add(currentSide+0);
		triangles.Add(currentSide+1);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+3);
		triangles.Add(currentSide+0);

		addColors(type, colors, light1, light2, light3, light4, 0.05f, 0.1f);		
		    
		addUvs (uvs);
	}

	/// <summary>
	/// Appends the −Z face in the plane z with fixed darkness 0.18, the darkest of all faces.
	/// </summary>
	public static void AddFrontSide(  List<Vector3> vertices, List<int> triangles, List<Vector2> uvs, int x, int y, int z, int type,
	                              List<Color> colors, int light1, int light2, int light3, int light4  )
	{
		int currentSide = vertices.Count;
		vertices.Add(new Vector3 (x, y, z));
		vertices.Add(new Vector3 (x, y+1, z));
		vertices.Add(new Vector3 (x+1, y+1, z));
		vertices.Add(new Vector3 (x+1, y, z));
		triangles.Add(currentSide+0);
		triangles.Add(currentSide+1);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+3);
		triangles.Add(currentSide+0);
		
		addColors(type, colors, light1, light2, light3, light4, 0.18f, 0.1f);


		addUvs (uvs);
	}

	/// <summary>
	/// Writes the same +Y quad as AddTopSide but adds no UVs and uses a shadow step of 0.075, so
	/// each light step darkens less.
	/// </summary>
	public static void AddGroundSide( List<Vector3> vertices, List<int> triangles, int x, int y, int z, int type,
	                              List<Color> colors, int light1, int light2, int light3, int light4 )
	{
		int currentSide = vertices.Count;
		
		// side 0 - top side, y+1
		vertices.Add(new Vector3 (x, y+1, z));
		vertices.Add(new Vector3 (x, y+1, z+1));
		vertices.Add(new Vector3 (x+1, y+1, z+1));
		vertices.Add(new Vector3 (x+1, y+1, z));
		triangles.Add(currentSide+0);
		triangles.Add(currentSide+1);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+2);
		triangles.Add(currentSide+3);
		triangles.Add(currentSide+0);

		addColors(type, colors, light1, light2, light3, light4, 0f, 0.075f);		
	}
}

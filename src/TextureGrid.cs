/*
 * Paints single pixels of a per-instance copy of a ground color texture with block colors, and
 * keeps a dictionary of block types keyed by grid position.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextureGrid : MonoBehaviour
{
	private Texture2D texture;
	private Dictionary<int,int> gridTypes = new Dictionary<int, int>();

	void Start()
	{
		texture = (Texture2D)Instantiate(Resources.Load("Textures/ground_color_grid",typeof(Texture2D)));
		renderer.material.SetTexture("_MainTex",texture);
	}

	public void shotAtPosition( Vector3 position, int type )
	{
		// Position is rounded, negated and shifted by 32, so x = 5.4 gives pixel 27 and x = 0 the
		// centre pixel 32.
		int xPos = -(int)Mathf.Round(position.x) + ( 64/2 );
		int yPos = -(int)Mathf.Round(position.z) + ( 64/2 );

		texture.SetPixel(xPos, yPos, World.Instance.colorForBlockType(type));
		texture.Apply();
	}

	private int keyForPosition( int x, int y )
	{
		// Example: (3, 7) gives key 307.
		return x*100+y;
	}
	
	private void SetTypeAtPosition( int x, int y, int type )
	{
		int key = keyForPosition(x,y);
		gridTypes.Add(key, type );
	}

	public int GetTypeAtPosition( int x, int y )
	{
		int key = keyForPosition(x,y);
		if(gridTypes.ContainsKey(key)) {
			return gridTypes[key];
		}
		return -1;
	}

}

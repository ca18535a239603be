/*
 * Shows one block by moving its material's texture offset to the tile for its type, and can drop
 * itself one unit before giving the block to World.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SingleBlock : MonoBehaviour {

    public GameObject rendererObject;
	
	private Block _block;
	
	public Block block {
		get {
			return _block;
		}
		
		set {
			_block = value;
			UpdateTexture();
		}
	}
	
	/// <summary>
	/// After subtracting 1, odd values get x offset 0.5. Values 0 to 1 get y -0.75, 2 to 3 get
	/// -0.5, 4 to 5 get -0.25, and higher values get 0. For example, type 4 becomes 3 and gives
	/// (0.5, -0.5).
	/// </summary>
	public Vector2 UVoffsetForColor (int color) {
		color -= 1;
		float offsetX = (color % 2) * 0.5f;
		float offsetY = -0.75f;
		if (color > 5) {
			offsetY = 0;
		} else if (color > 3) {
			offsetY = -0.25f;
		} else if (color > 1) {
			offsetY = -0.5f;
		}
		return new Vector2(offsetX, offsetY);
	}
	
	void UpdateTexture () {
		Vector2 offset = UVoffsetForColor(block.type);
		rendererObject.renderer.material.mainTextureOffset = offset;
	}
	
	public void moveDownOne (int targetY) {
		StartCoroutine(moveBlockDown(targetY));
    }
    
    IEnumerator moveBlockDown (int targetY) {
        Vector3 position = gameObject.transform.position;
		int i=0;
		// Ten steps of 0.1 lower the block by one unit over ten frames.
		while (i<10) {
			position.y -= 0.1f;
			gameObject.transform.position = position;
			yield return new WaitForEndOfFrame();
			i++;
		}
		World.Instance.addBlockAtPosition(gameObject.transform.position, block, targetY);
    	gameObject.SetActive(false);
    }
}

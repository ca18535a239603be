/*
 * Renders still images from this object's own camera, which stays disabled except while capturing.
 * Both methods copy the main camera's position and rotation, point the camera at a new render
 * texture and render one frame. SaveScreenShot reads it back as RGB24, writes a PNG to the given
 * path and destroys both textures; ReturnScreenshot returns its 1024×1024 render texture
 * undestroyed and still set as the camera's target.
 */
using UnityEngine;

public class ScreenShotCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		camera.enabled = false;
	}

	public void SaveScreenShot(string path) 
	{
		camera.transform.position = Camera.main.transform.position;
		camera.transform.rotation = Camera.main.transform.rotation;

		int size = 512;
		if (Screen.width < 600) 
		{
			size = 128;
		} 
		else if (Screen.width < 1200) 
		{
			size = 256;
		}
		size = 512; // upres everything, for now
		 
		RenderTexture renderTexture = new RenderTexture (size, size, 32);
		camera.targetTexture = renderTexture;
		camera.enabled = true;

		camera.Render ();

		// ReadPixels copies from whichever render texture is active, so it is set here and reset
		// to null once the pixels are read.
		RenderTexture.active = renderTexture;
		int width = renderTexture.width;
		int height = renderTexture.height;
		Texture2D texture = new Texture2D (width, height, TextureFormat.RGB24, false);
		texture.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		byte[] bytes = texture.EncodeToPNG ();

		System.IO.File.WriteAllBytes (path, bytes);

		RenderTexture.active = null;
		camera.enabled = false;
		Destroy (renderTexture);
		Destroy (texture);
	}

	public RenderTexture ReturnScreenshot() {
				RenderTexture renderTexture = new RenderTexture (1024, 1024, 32);
				camera.targetTexture = renderTexture;

				camera.transform.position = Camera.main.transform.position;
				camera.transform.rotation = Camera.main.transform.rotation;
				
		camera.enabled = true;				
		camera.Render();
		
		camera.enabled = false;
		return renderTexture;
	}
}

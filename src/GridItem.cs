/*
 * Loads a level's thumbnail from disk in a coroutine and puts it on a fresh unlit material;
 * didLoadImage stays false from LoadImage or WillLoadImage until that material is in place.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A level tile's thumbnail, read from the level path plus ".png" and shown on texture.
/// </summary>
public class GridItem : MonoBehaviour
{
    public UITexture texture;
    public string imageName;
    public bool didLoadImage = false;

    Texture2D image;

    public void WillLoadImage()
    {
        didLoadImage = false;
    }

    public void LoadImage()
    {
        didLoadImage = false;
        StartCoroutine(LoadImageRoutine());
    }

    IEnumerator LoadImageRoutine()
    {
        WWW load = new WWW("file:///" + imageName + ".png");
        while(!load.isDone) {
            yield return new WaitForEndOfFrame();
        }
        // Destroys the previously held texture before the new one replaces the reference, so
        // repeated loads keep only one.
        UnloadTextures();
        image = load.texture;
        texture.material = new Material(Shader.Find("Unlit/Texture"));
        texture.material.mainTexture = image;
        didLoadImage = true;
    }

    public void UnloadTextures()
    {
        if(image != null) {
            Destroy(image);
            image = null;
        }
        texture.material = null;
    }
}

/*
 * Builds a page of up to four level tiles in a two-column grid, creating its objects directly
 * rather than from a pool. Each file path gets a tile whose image loads asynchronously from that
 * path plus ".png", and a null entry gets a new-level frame. didLoadFiles compares loadedFiles
 * with addedFiles to report whether every tile is ready.
 */
using System;
using System.Collections;

using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class LevelGridPage : MonoBehaviour
{
    int addedFiles = 0;
    int loadedFiles = 0;

    ArrayList fileNames;
    
    public void LoadLevels(ArrayList fileNames)
    {
        // A page holds up to four entries.
        for(int i = 0; i < Mathf.Min(fileNames.Count, 4); i ++) {
            string file = (string)fileNames[i];
            
            if(file != null) {
                addFile(file);
            } else {
                AddButton();
            }
            
            addedFiles ++;
        }
    }

    Vector3 getLocalPosition()
    {
        // Slot n goes to column n % 2 and row n / 2; slot 3 gives (150, -150).
        int x = addedFiles % 2;
        // Two columns per row, 300 units apart.
        int y = addedFiles / 2;
        
        return new Vector3(-150 + x * 300, 150 - y * 300);
    }

    void addFile(string path)
    {
        GameObject target = new GameObject("Button");
        target.transform.parent = transform;
        target.transform.localPosition = Vector3.zero;
        target.transform.localScale = Vector3.one;
        target.layer = LayerMask.NameToLayer("UI");
        target.transform.localPosition = getLocalPosition();
        

        // The name uses addedFiles before LoadLevels increments it, so tiles are named File-0,
        // File-1 and so on.
        target.name = "File-" + addedFiles;
        
        StartCoroutine(this.loadImage(path, target));
    }
    
    IEnumerator loadImage(string path, GameObject target)
    {
        yield return new WaitForEndOfFrame();
        Texture2D img = null;
        if(path != null) {
            string imagePath = "file:///" + path + ".png";

            WWW load = new WWW(imagePath);
            while(!load.isDone) {
                yield return new WaitForEndOfFrame();
            }
            img = load.texture;            
            load.Dispose();
        } else {
            img = (Texture2D)Instantiate(Resources.Load("Textures/grid_item_new", typeof(Texture2D)));
        }
        
        // The image is shown through an NGUI UITexture widget with an unlit material at 256 by
        // 256.
        UITexture ut = NGUITools.AddWidget<UITexture>(target);
        ut.material = new Material(Shader.Find("Unlit/Texture"));
        ut.material.mainTexture = img;
        ut.transform.localScale = new Vector3(256, 256, 1);
        
        ut.name = "NEW";
        
        // didLoadFiles compares this with addedFiles; AddButton counts its tile as loaded.
        loadedFiles ++;
    }
    
    void AddButton()
    {
        GameObject target = (GameObject)Instantiate(Resources.Load("Menu/LevelFrameNewLevel", typeof(GameObject)));
        target.transform.parent = transform;
        target.transform.localScale = Vector3.one;
        target.transform.localPosition = getLocalPosition();
        loadedFiles ++;
    }
    
    void AddFrame(GameObject target)
    {
        // Adds the LevelFrame prefab as a child centered on the target and sizes its sprite
        // pixel-perfect.
        GameObject frame = (GameObject)Instantiate(Resources.Load("Menu/LevelFrame", typeof(GameObject)));
        frame.transform.parent = target.transform;
        frame.transform.localPosition = Vector3.zero;
        
        frame.GetComponent<UISprite>().MakePixelPerfect();
    }
    
    public bool didLoadFiles()
    {
        // Also true before any tile is added, when both counters are 0.
        return loadedFiles == addedFiles;
    }
}

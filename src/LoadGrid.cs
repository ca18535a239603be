/*
 * Fills a UI table with level buttons: one fixed entry with no level path, then one for each
 * matching XML save in the persistent data folder, each given its file path. A coroutine per save
 * loads a thumbnail from that same path plus .png onto the button.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;

public class LoadGrid : MonoBehaviour {
  int addedFiles = 0;

	// Use this for initialization
	void Start () {
    addedFiles = 0;
    Debug.Log(GameState.Instance.levelToLoad);
    addFile(null,"AMapGridBoxNew");

    string path = Application.persistentDataPath;
    DirectoryInfo dir = new DirectoryInfo(path);
    FileInfo[] files = dir.GetFiles();

    for (int i = files.Length - 1; i >= 0; i--)
    {
      FileInfo file = files[i];
      // Keeps files whose path contains .xml and VERSION3 but not png, so a thumbnail such as
      // a.VERSION3.xml.png is skipped.
      if (file.FullName.IndexOf(".xml") < 0)
      {
        continue;
      }
      if(file.FullName.IndexOf("VERSION3") < 0)
      {
        continue;
      }
      if(file.FullName.IndexOf("png") > 0)
      {
        continue;
      }
      addFile(file.FullName,"MapGridBox");
    }
    GetComponent<UITable>().Reposition();
	}

  private void addFile(string path, string boxName) {
    GameObject box = (GameObject)GameObject.Instantiate(Resources.Load("GUI/"+boxName, typeof(GameObject)));
    box.transform.parent = gameObject.transform;
    
    // Each box is placed one unit further right, and Reposition on the table lays them out
    // afterwards.
    box.transform.position = Vector3.right * addedFiles;
    box.transform.localScale = Vector3.one;
    box.name = "Child " + addedFiles;
		GameObject targetItem = box.transform.FindChild("Button").gameObject;
    targetItem.GetComponent<LoadLevelButton>().level = path;

    if(path != null)
    {
      StartCoroutine (loadImage(path, targetItem));
    }

    addedFiles++;
  }
 
  IEnumerator loadImage(string path, GameObject targetItem)
  {
    path = "file:///"+path+".png";

    Debug.Log("Loading: "+path);
    WWW load = new WWW (path);
 
    while (!load.isDone) {
      yield return new WaitForEndOfFrame();
    }
    Debug.Log("DID LOAD");

    // The loaded image's size replaces this texture's starting size.
    Texture2D img = new Texture2D(512, 512, TextureFormat.ARGB32, true);
    load.LoadImageIntoTexture(img);
    load.Dispose();

    UITexture ut = NGUITools.AddWidget<UITexture>(targetItem);
    ut.material.mainTexture = img;
    ut.MakePixelPerfect();
    ut.transform.localScale = new Vector3(128F,128F,1F);
  }
}

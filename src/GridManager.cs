/*
 * Builds a paged grid of saved level files from the persistent data folder, six entries per page,
 * with a new-level entry placed first. A page change takes a pooled GridPage and places it one
 * screen width to the side. MoveToCenter then slides it to the center while the old page slides
 * out, pools the old page and starts loading thumbnails. The isScrolling flag blocks new page
 * loads and level selection until a slide finishes. Delete mode is one flag shared with the delete
 * button and the current page's items. Each deletion removes the file from disk and from the list,
 * refreshes the page and toggles delete mode.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class GridManager : MonoBehaviour
{
    public GridPagination pagination;

    public GameObject previousButton;
    public GameObject nextButton;

    public DeleteButton deleteButton;
    public CameraFade fade;
    public UICamera cameraMouseController;
    
    private GameObject currentPageObject;
    private int currentPage = -1;

    /// <summary>
    /// Holds GridFileInfo entries; after Start, index 0 is the entry with a null fileName, followed
    /// by the matching files in descending full-path order.
    /// </summary>
    private ArrayList files = new ArrayList();

    /// <summary>
    /// Set at the start of LoadPage and cleared when MoveToCenter finishes or on disable; while
    /// set, LoadPage returns at once and CanSelectLevel reports false.
    /// </summary>
    private bool isScrolling = false;

    private bool deleteModeActive = false;
    
    void Start()
    {
        LoadFileNames();

        // The null fileName is what GridPage turns into the new-level button; it is appended and
        // the list reversed, so it lands at index 0 ahead of the files in reverse sort order.
        GridFileInfo emptyButton = new GridFileInfo();
        emptyButton.index = -1;
        emptyButton.fileName = null;
        files.Add(emptyButton);
        
        files.Reverse();
        
        // LoadPage(true) increments the page before loading, so subtracting one here reopens the
        // page stored in GameState; a stored 0 gives -1, which becomes page 0.
        currentPage = GameState.Instance.currentMenuPage - 1;
        GameState.Instance.didShowMenu = true;
        LoadPage(true);
    }

    void UpdateTotalPages()
    {
        // Ceiling of entries over six, for example 13 entries gives 12 / 6 + 1 = 3 pages and 6
        // entries gives 1.
        pagination.totalPages = (files.Count - 1) / 6 + 1;
        // A count of 1 means only the new-level entry is left, so there is nothing to delete and
        // the toggle is hidden.
        if(files.Count == 1) {
            deleteButton.gameObject.SetActive(false);
        } else {
            deleteButton.gameObject.SetActive(true);
        }
    }
    
    void LoadPage(bool forward)
    {
        if(isScrolling) {
            return;
        }
        
        isScrolling = true;
        
        // Backward never goes below page 0; a backward call on page 0 loads page 0 again.
        if(forward) {
            currentPage ++;
        } else if(currentPage > 0) {
            currentPage --;
        }
        
        UpdateButtons();
        UpdateTotalPages();
        
        pagination.currentPage = currentPage;
        GameState.Instance.currentMenuPage = currentPage;
        
        GameObject newPageObject = ObjectPool.instance.GetObjectForType("GridPage", true);
        newPageObject.transform.parent = transform;
        newPageObject.transform.localScale = Vector3.one;
        
        ArrayList files = filesForCurrentPage();
        
        // The offset is divided by the parent's x scale so that one screen width is expressed in
        // this object's local units; the new page enters from the right going forward and from the
        // left going back.
        if(forward) {
            newPageObject.transform.localPosition = new Vector3(Screen.width / transform.parent.localScale.x,0,0);
        } else {
            newPageObject.transform.localPosition = new Vector3(-Screen.width / transform.parent.localScale.x,0 ,0);
        }
        
        newPageObject.GetComponent<GridPage>().PrepareLoadLevels(files);
        newPageObject.GetComponent<GridPage>().SetDeleteModeActive(false);
        newPageObject.GetComponent<GridPage>().gridManager = this;
        // isScrolling stays true until this coroutine reaches its end.
        StartCoroutine(MoveToCenter(newPageObject.GetComponent<GridPage>(), forward));
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
        // Turns delete mode off and clears isScrolling so that a page load after re-enabling is
        // not blocked.
        if(deleteModeActive) {
            ToggleDeleteMode();
        }
        isScrolling = false;
    }
    
    IEnumerator MoveToCenter(GridPage page, bool forward)
    {
        if(currentPageObject != null) {
            // Stops coroutines on the outgoing page, such as thumbnail loading started by its
            // LoadLevels.
            currentPageObject.GetComponent<GridPage>().StopAllCoroutines();
        }

        // The Lerp factor is smoothDeltaTime * width * 4 / 500; at width 1000 and 60 fps that is
        // about 0.13, so each frame closes roughly 13% of the remaining distance until within 1
        // unit.
        float speed = Screen.width * 4;
            
        // The outgoing page moves to the side opposite the one the new page entered from.
        Vector3 target = new Vector3(-Screen.width / transform.parent.localScale.x, 0, 0);
        if(!forward) {
            target *= -1;
        }

        while(Vector3.Distance(page.transform.localPosition, Vector3.zero) > 1) {
            
            page.transform.localPosition = Vector3.Lerp(page.transform.localPosition, Vector3.zero, Time.smoothDeltaTime * speed / 500);
            
            if(currentPageObject != null) {
                currentPageObject.transform.localPosition = Vector3.Lerp(currentPageObject.transform.localPosition, target, Time.smoothDeltaTime * speed / 500);
            }

            yield return new WaitForEndOfFrame();
        }


        // The loop stops within 1 unit, so the page is snapped exactly to the center.
        page.transform.localPosition = Vector3.zero;

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        
        // The old page's textures are unloaded and it is pooled before the new page starts loading
        // its images.
        if(currentPageObject != null) {
            currentPageObject.GetComponent<GridPage>().ReturnItems();
            ObjectPool.instance.PoolObject(currentPageObject);   
        }
        
        page.GetComponent<GridPage>().LoadLevels();
        currentPageObject = page.gameObject;
        
        // Runs after the old page's textures are unloaded, releasing assets and memory no longer
        // referenced.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        
        isScrolling = false;
    }

    ArrayList filesForCurrentPage()
    {
        ArrayList theseFiles = new ArrayList();

        // Page p covers indexes p*6 to p*6+5, clamped to the list size; with 8 entries page 1
        // gives indexes 6 and 7, and a page past the end gives an empty list.
        int max = currentPage * 6 + 6;
        if(max >= files.Count) {
            max = files.Count;
        }
        
        for(int i = currentPage * 6 ; i < max; i ++) {
            theseFiles.Add(files[i]);
        }
        
        return theseFiles;
    }
    
    
    void UpdateButtons()
    {
        // The next arrow is hidden when the current page reaches the last entry, for example 12
        // entries on page 1 gives max 12, so it is hidden.
        int max = currentPage * 6 + 6;
        if(max >= files.Count) {
            max = files.Count;
            nextButton.SetActive(false);
        } else {
            nextButton.SetActive(true);
        }
        
        if(currentPage > 0) {
            previousButton.SetActive(true);
        } else {
            previousButton.SetActive(false);
        }
    }
    
    /// <summary>
    /// Keeps only paths containing ".xml" and "VERSION3" and skips any with "png" after the first
    /// character; index records the position in the list before the new-level entry is added and
    /// the list is reversed.
    /// </summary>
    void LoadFileNames()
    {
        string documentDir = Application.persistentDataPath;
        
        DirectoryInfo dir = new DirectoryInfo(documentDir);
        foreach(FileInfo f in dir.GetFiles().OrderBy(x => x.FullName).ToArray()) {
            if(f.FullName.IndexOf(".xml") < 0) {
                continue;
            }
            
            if(f.FullName.IndexOf("VERSION3") < 0) {
                continue;
            }
            
            if(f.FullName.IndexOf("png") > 0) {
                continue;
            }
            
            GridFileInfo fileInfo = new GridFileInfo();
            fileInfo.fileName = f.FullName;
            fileInfo.index = files.Count;
            
            files.Add(fileInfo);
        }
    }

    /// <summary>
    /// Runs after an entry has been removed from files. If the current page is now empty, it
    /// scrolls back one page; otherwise the existing page rearranges its items in place.
    /// </summary>
    void ReloadCurrentPage(GridFileInfo removedFile)
    {
        ArrayList newPageFiles = filesForCurrentPage();
        
        if(newPageFiles.Count == 0) {
            LoadPage(false);
        } else {
            currentPageObject.GetComponent<GridPage>().ReloadFiles(newPageFiles, removedFile);
        }

        UpdateTotalPages();
    }

    public void DeleteFile(GridFileInfo fileInfo)
    {
        // The file leaves disk and the list before the reload, so filesForCurrentPage already
        // reflects the removal.
        DeleteFileFromDisk(fileInfo.fileName);
        files.Remove(fileInfo);

        ReloadCurrentPage(fileInfo);
        
        ToggleDeleteMode();
    }
    
    void DeleteFileFromDisk(string path)
    {
        Debug.Log(path);
        // The companion thumbnail at the same path plus ".png" is only deleted when the main file
        // existed.
        FileInfo file = new FileInfo(path);
        
        if(file.Exists) {
            File.Delete(path);
            Debug.Log("Deleting " + path);

            path += ".png";
            file = new FileInfo(path);

            if(file.Exists) {
                File.Delete(path);
            }
        } else {
            Debug.Log("Didnt exist");
        }
    }
    
    public void ChangePage(bool forward)
    {
        LoadPage(forward);
    }

    /// <summary>
    /// Delete mode hides both page arrows; leaving it recomputes them from the current page.
    /// </summary>
    void UpdateMode()
    {
        if(deleteModeActive) {
            nextButton.SetActive(false);
            previousButton.SetActive(false);
        } else {
            UpdateButtons();
        }
        
        if(currentPageObject != null) {
            currentPageObject.GetComponent<GridPage>().SetDeleteModeActive(deleteModeActive);
        }
    }

    void UpdateDeleteButton()
    {
        deleteButton.SetDeleteModeActive(deleteModeActive);
    }

    public void ToggleDeleteMode()
    {
        deleteModeActive = !deleteModeActive;
        UpdateDeleteButton();
        UpdateMode();
    }

    /// <summary>
    /// Used by LevelButton and the back button to ignore input while a page is sliding.
    /// </summary>
    public bool CanSelectLevel()
    {
        return isScrolling == false;
    }

    public void DidSelectLevel()
    {
        // Disabling the UICamera stops further UI input during the fade to "MainScene".
        cameraMouseController.enabled = false;
        fade.FadeOut("MainScene", false);
    }
}

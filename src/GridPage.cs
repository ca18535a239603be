/*
 * Lays out up to six pooled items for one page in a three-column grid: one GridItem per saved
 * file, and a new-level button for an entry with a null fileName. Items take slots in order
 * through addedFiles, which GetLocalPosition turns into coordinates. After the page slides in,
 * LoadLevels loads thumbnails one at a time. After a deletion, ReloadFiles removes the deleted
 * item, slides the rest into their new slots and adds the entry that moved onto the page. Item
 * events are passed on to the GridManager.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

public class GridPage : MonoBehaviour
{
    public GridManager gridManager;

    /// <summary>
    /// Pooled objects in slot order; the new-level object held in button is skipped wherever
    /// LevelButton or GridItem behaviour is needed.
    /// </summary>
    private ArrayList items = new ArrayList();
    
    int addedFiles = 0;
    
    GameObject button;
    
    
    public void PrepareLoadLevels(ArrayList fileNames)
    {
        // Items left from earlier use of this pooled page are returned first, and slot counting
        // restarts at 0.
        ReturnItems();
        
        addedFiles = 0;

        for(int i = 0; i < Mathf.Min(fileNames.Count, 6); i ++) {
            GridFileInfo fileInfo = (GridFileInfo)fileNames[i];
            
            if(fileInfo.fileName != null) {
                AddFile(fileInfo);
            } else {
                AddButton();
            }
            addedFiles ++;
        }
    }

    public void LoadLevels()
    {
        StartCoroutine(LoadNextImage());
    }

    public void SetDeleteModeActive(bool active)
    {
        foreach(GameObject item in items) {
            if(item == button) {
                continue;
            }
        
            LevelButton lb = item.GetComponent<LevelButton>();
            lb.SetDeleteModeActive(active);
        }
    }
    
    /// <summary>
    /// All items are notified first; the images then load strictly one after another, each waiting
    /// for didLoadImage before the next starts.
    /// </summary>
    IEnumerator LoadNextImage()
    {
        foreach(GameObject item in items) {
            if(item == button) {
                continue;
            }
        
            GridItem gridItem = item.GetComponent<GridItem>();
            gridItem.WillLoadImage();
        }
        
        foreach(GameObject item in items) {
            if(item == button) {
                continue;
            }
            
            GridItem gridItem = item.GetComponent<GridItem>();
            gridItem.LoadImage();
            
            while(!gridItem.didLoadImage) {
                yield return new WaitForEndOfFrame();
            }
        }
    }
    
    Vector3 GetLocalPosition()
    {
        // Slot n goes to column n % 3 and row n / 3, 270 units apart with row 0 at y 150; slot 4
        // gives (0, -120).
        int x = addedFiles % 3;
        int y = addedFiles / 3;

        int xd = 270;
        return new Vector3(-xd + x * xd, 150 - y * 270);
    }

    void AddFile(GridFileInfo file)
    {
        GameObject target = ObjectPool.instance.GetObjectForType("GridItem", false);
        target.transform.parent = transform;
        target.transform.localScale = Vector3.one;
        target.transform.localPosition = GetLocalPosition();
        items.Add(target);
        
        target.GetComponent<GridItem>().imageName = file.fileName;
        
        target.GetComponent<LevelButton>().parentPage = this;
        target.GetComponent<LevelButton>().gridFileInfo = file;
    }

    void AddButton()
    {
        button = ObjectPool.instance.GetObjectForType("LevelFrameNewLevel", false);
        button.transform.parent = transform;
        button.transform.localScale = Vector3.one;
        button.transform.localPosition = GetLocalPosition();

        button.GetComponent<NewLevelButton>().levelButton.parentPage = this;
        items.Add(button);
    }

    /// <summary>
    /// Unloads textures on items that have a GridItem, pools every item and empties the list.
    /// </summary>
    public void ReturnItems()
    {
        foreach(GameObject gameObject in items) {
            GridItem item = gameObject.GetComponent<GridItem>();
            if(item != null) {
                item.UnloadTextures();
            }
            ObjectPool.instance.PoolObject(gameObject);   
        }
        
        items.Clear();
    }

    public void ReloadFiles(ArrayList files, GridFileInfo removedFile)
    {
        // Only the first item whose gridFileInfo matches the removed entry is pooled.
        for(int i = 0 ; i < items.Count; i ++) {
            if((GameObject)items[i] == button) {
                continue;
            }
            
            GameObject gameObject = (GameObject)items[i];
            LevelButton lb = gameObject.GetComponent<LevelButton>();
            if(lb.gridFileInfo == removedFile) {
                
                items.Remove(lb.gameObject);
                ObjectPool.instance.PoolObject(lb.gameObject);
                break;
            }
        }
        
        addedFiles = 0;

        // When the new-level button holds slot 0, the remaining items are laid out from slot 1.
        if(items.Count > 0 && (GameObject)items[0] == button) {
            addedFiles = 1;
        }
        
        for(int i = 0 ; i < items.Count; i ++) {
            GameObject gameObject = (GameObject)items[i];
            if(gameObject == button) {
                continue;
            }
            LevelButton lb = gameObject.GetComponent<LevelButton>();
            
            Vector3 position = GetLocalPosition();
            // The z value is the item's list index; MoveIntoPlace applies z at once and animates
            // only x and y.
            position.z = i;
            
            lb.MoveIntoPlace(position);
            addedFiles ++;
        }
        
        // Six entries means the page is still full after the removal, so the entry now at index 5
        // is added. Its image is loaded at once, and it starts half a screen width to the right of
        // its slot before sliding in.
        if(files.Count == 6) {
            this.AddFile((GridFileInfo)files[5]);
            GameObject lastItem = (GameObject)items[5];
            lastItem.GetComponent<GridItem>().LoadImage();
            
            lastItem.transform.localPosition = GetLocalPosition() + Vector3.right * Screen.width * 0.5f;
            lastItem.GetComponent<LevelButton>().MoveIntoPlace(GetLocalPosition());
        }
    }

    /// <summary>
    /// Passes the deletion up to the manager, which updates disk, the list and this page.
    /// </summary>
    public void DeleteItem(GridFileInfo fileInfo)
    {
        gridManager.DeleteFile(fileInfo);
    }
    
    public bool CanSelectLevel()
    {
        return gridManager.CanSelectLevel();
    }
    
    public void DidSelectLevel()
    {
        gridManager.DidSelectLevel();
    }
}

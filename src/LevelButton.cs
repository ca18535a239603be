/*
 * Handles clicks on a grid item. When the manager is not scrolling and delete mode is off, it
 * stores the chosen file name in GameState, or null if there is no gridFileInfo, and starts the
 * scene change. In delete mode clicks are ignored and the delete button is shown. DeleteMe sends
 * its own entry up through the page to the manager, and MoveIntoPlace animates the item to a new
 * slot.
 */
using System.Collections;
using UnityEngine;

public class LevelButton : MonoBehaviour
{
    public GridDeleteButton deleteButton;
    public GridPage parentPage;
    
    public GridFileInfo gridFileInfo;
    
    private bool deleteModeOn = false;
    
    void OnClick()
    {
        if(!parentPage.CanSelectLevel()) {
            return;
        }
    
        if(deleteModeOn) {
            return;
        } else {
            if(gridFileInfo != null) {
                GameState.Instance.levelToLoad = gridFileInfo.fileName;
            } else {
                GameState.Instance.levelToLoad = null;
            }
            
            parentPage.DidSelectLevel();
        }
    }
    
    public void SetDeleteModeActive(bool active)
    {
        deleteModeOn = active;
        // Each mode change, and each enable below, resets the delete button to Idle.
        deleteButton.state = GridDeleteButton.GridDeleteButtonState.Idle;
        deleteButton.gameObject.SetActive(active);
    }

    void OnEnable()
    {
        if(deleteButton != null) {
            deleteButton.state = GridDeleteButton.GridDeleteButtonState.Idle;
        }
    }
    
    public void DeleteMe()
    {
        Debug.Log("Level button delete");
        parentPage.DeleteItem(gridFileInfo);
    }
    
    public void MoveIntoPlace(Vector3 position)
    {
        Vector3 localPosition = transform.localPosition;
        
        
        // Only z jumps straight to the target; x and y are animated by MoveTo.
        localPosition.z = position.z;
        transform.localPosition = localPosition; 
        
        // Cancels any earlier move so that only the latest target is animated.
        StopAllCoroutines();
        StartCoroutine(MoveTo(position));
    }

    IEnumerator MoveTo(Vector3 position)
    {
        // Integer division: width 1080 gives 5, so each frame Lerp covers deltaTime * 5 of the
        // remaining distance.
        float speed = Screen.width / 200;

        while(Vector3.Distance(position, transform.localPosition) > 0) {
            transform.localPosition = Vector3.Lerp(transform.localPosition, position, Time.deltaTime * speed);
            yield return new WaitForEndOfFrame();
        }
    }
}

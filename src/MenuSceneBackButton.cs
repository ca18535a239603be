/*
 * Back button for the level grid that also responds to the Escape key. A click is passed to the
 * menu's play action unless a reference is missing or the grid is scrolling. Escape only works
 * from half a second after each enable until a back action runs.
 */
using UnityEngine;
using System.Collections;

public class MenuSceneBackButton : MonoBehaviour
{
    public MenuSceneMenu menu;
    public GridManager gridManager;
    
    bool canClickBack;
    
    void Update()
    {
        if(!canClickBack) {
            return;
        }
    
        if(Input.GetKeyDown(KeyCode.Escape)) {
            OnClick();
        }
    }
    
    void OnEnable()
    {
        canClickBack = false;
        StartCoroutine(EnableBack());
    }
    
    IEnumerator EnableBack()
    {
        yield return new WaitForSeconds(0.5f);
        canClickBack = true;
    }
    
    void OnClick()
    {
        if(gridManager == null) {
            return;
        }
        
        if(menu == null) {
            return;
        }
        
        if(!gridManager.CanSelectLevel()) {
            return;
        }
        
        // Blocks further Escape presses until the object is enabled again.
        canClickBack = false;
        menu.PlayButtonClicked();
    }
}

/*
 * Creates three level boxes in a row and turns finger events into box presses. A press selects the
 * first box under the finger, and moving off that box cancels the press. Lifting over the box
 * plays the lid animation and, half a second later, reports the box's world position to the menu.
 */
using System.Collections;

using UnityEngine;

public class LevelBoxes : MonoBehaviour
{
    public MenuSceneMenu menu;
    
    ArrayList boxes = new ArrayList();
    LevelBox selectedBox;
    
    void Start()
    {
        // Boxes are placed at local x -1, 0 and 1.
        for(int i = 0 ; i < 3; i ++) {
            GameObject box = (GameObject)Instantiate(Resources.Load("Menu/LevelBox", typeof(GameObject)));
            box.transform.parent = transform;
            box.transform.localPosition = new Vector3(-1 + i, 0,0);
            box.transform.localRotation = Quaternion.Euler(Vector3.zero);

            LevelBox levelBox = box.GetComponent<LevelBox>();
            levelBox.levelBoxes = this;
            
            boxes.Add(levelBox);
        }
    }
    
    void OnFingerDown(FingerEvent e)
    {
        foreach(LevelBox box in boxes) {
            if(FingerUtils.tryPickObject(box.gameObject, e.Position) == true) {
                box.FingerDown();
                selectedBox = box;
                return;
            }
        }   
    }
    
    void OnFingerUp(FingerUpEvent e)
    {
        // selectedBox is set only by a press on a box and cleared on lift or when the finger
        // leaves it.
        if(selectedBox == null) {
            return;
        }
        
        
        if(FingerUtils.tryPickObject(selectedBox.gameObject, e.Position) == true) {
            selectedBox.FingerUp();
            StartCoroutine(this.didSelectBox(selectedBox));
        }
        
        // Cleared whether or not the lift landed on the box, so each press triggers at most one
        // selection.
        selectedBox = null;
    }

    void OnFingerMove(FingerMotionEvent e)
    {
        if(selectedBox == null) {
            return;
        }
        
        if(FingerUtils.tryPickObject(selectedBox.gameObject, e.Position) == false) {
            selectedBox.FingerOut();
            selectedBox = null;
        }
    }

    IEnumerator didSelectBox(LevelBox box)
    {
        yield return new WaitForSeconds(0.5f);
        menu.DidSelectBox(box.transform.position);
    }
}

/*
 * Pages through files four entries at a time using LevelGridPage. Each page change creates a new
 * page object, places it one screen width to the side and moves it to the center at constant speed
 * while the previous page moves out. The previous page is destroyed once the new one arrives. The
 * next and previous arrows are shown or hidden from the current page's position in the list.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


public class LevelSprite : MonoBehaviour
{
    public GameObject nextButton;
    public GameObject previousButton;
    
    ArrayList files = new ArrayList();
    
    GameObject currentPageObject;
    /// <summary>
    /// Starts at -1 so that Start's LoadPage(true) opens page 0.
    /// </summary>
    int currentPage = -1;

    void Start()
    {
        LoadPage(true);
    }

    void LoadPage(bool forward)
    {
        if(forward) {
            currentPage ++;
        } else if(currentPage > 0) {
            currentPage --;
        }
        
        GameObject levelPage = new GameObject();
        levelPage.layer = this.gameObject.layer;
        levelPage.transform.parent = transform;
        levelPage.transform.localPosition = Vector3.zero;
        levelPage.transform.localScale = Vector3.one;
        
        LevelGridPage page = levelPage.AddComponent<LevelGridPage>();
        
        ArrayList newPageFiles = new ArrayList();

        // Page p covers indexes p*4 to p*4+3, clamped; with 6 files, page 1 gives indexes 4 and 5
        // and hides the next arrow.
        int max = currentPage * 4 + 4;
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
        
        for(int i = currentPage * 4 ; i < max; i ++) {
            newPageFiles.Add(files[i]);
        }
        
        page.LoadLevels(newPageFiles);
        
        if(forward) {
            // The offset is one raw screen width, with no correction for parent scale.
            page.transform.localPosition = new Vector3(Screen.width,0,0);
        } else {
            page.transform.localPosition = new Vector3(-Screen.width,0 ,0);
        }
        
        StartCoroutine(moveToCenterWhenLoaded(page, forward));
        
    }
    
    IEnumerator moveToCenterWhenLoaded(LevelGridPage l, bool forward)
    {
        // MoveTowards runs at twice the screen width per second, so at width 800 the page crosses
        // 800 units in 0.5 s; the loop ends when it reaches the center exactly.
        float speed = Screen.width * 2;
                
        Vector3 target = new Vector3(-Screen.width, 0, 0);
        if(!forward) {
            target *= -1;
        }

        while(Vector3.Distance(l.transform.localPosition, Vector3.zero) > 0) {
            
            l.transform.localPosition = Vector3.MoveTowards(l.transform.localPosition, Vector3.zero, Time.smoothDeltaTime * speed);
            
            if(currentPageObject != null) {
                currentPageObject.transform.localPosition = Vector3.MoveTowards(currentPageObject.transform.localPosition, target, Time.smoothDeltaTime * speed);
            }
            yield return new WaitForEndOfFrame();
        }


        // The previous page is destroyed only after the new page has reached the center.
        if(currentPageObject) {
            Destroy(currentPageObject);
        }
        currentPageObject = l.gameObject;
    }

    public void ChangePage(bool forward)
    {
        LoadPage(forward);
    }
}

/*
 * Shows one indicator per page under the indicators object and slides that row so the current
 * page's indicator sits at the row's origin. Setting totalPages rebuilds the indicators only when
 * the value changes, and 0 is stored as 1.
 */
using UnityEngine;
using System.Collections;

public class GridPagination : MonoBehaviour {

    public int currentPage = 0;
    public GameObject indicators;
    
    /// <summary>
    /// Starts at -1, so the first assignment of any non-negative count rebuilds the indicators.
    /// </summary>
    private int _totalPages = -1;

    public int totalPages {
        get {
            return _totalPages;
        }

        set {
            if(_totalPages != value) {
                _totalPages = value;
                
                if(_totalPages == 0) {
                    _totalPages = 1;
                }
                
                UpdateTotalPages();
            }
        }
    }

    // Use this for initialization
    void Start () {
        indicators.transform.localPosition = Vector3.zero;
        indicators.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Destroys every existing child, then creates one indicator per page from the resource, 30
    /// units apart.
    /// </summary>
    void UpdateTotalPages()
    {
        ArrayList oldIndicators = new ArrayList();
        for(int i = 0 ; i < indicators.transform.childCount; i ++) {
            oldIndicators.Add(indicators.transform.GetChild(i).gameObject);
        }
        
        foreach(GameObject gameObject in oldIndicators) {
            Destroy(gameObject);
        }
        
        oldIndicators.Clear();
        
        for(int i = 0 ; i < _totalPages; i ++) {
            GameObject newIndicator = (GameObject)Instantiate(Resources.Load("Menu/Grid/PaginationIndicator", typeof(GameObject)));
            newIndicator.transform.parent = indicators.transform;
            newIndicator.transform.localScale = new Vector3(34, 34, 1);
            newIndicator.transform.localPosition = Vector3.right * i * 30;
        }        
    }

    // Update is called once per frame
    void Update () {
        Vector3 pos = indicators.transform.localPosition;
        
        // The row moves 30 units left per page, for example page 2 gives x -60; Lerp with
        // deltaTime * 20 eases it toward that value.
        float target = -currentPage * 30;
        if(pos.x != target) {
            pos.x = Mathf.Lerp(pos.x, target, Time.deltaTime * 20);
            indicators.transform.localPosition = pos;
        }
    }
}

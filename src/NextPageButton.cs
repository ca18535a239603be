/*
 * On click, passes nextPage to the grid's ChangePage.
 */
using UnityEngine;

public class NextPageButton : MonoBehaviour {

	public bool nextPage = false;
	public GridManager grid;

	void OnClick() {
		grid.ChangePage(nextPage);
	}

}

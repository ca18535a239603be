using UnityEngine;

/// <summary>
/// Toggles the grid's delete mode on a tap; activeSprite shows while the mode is on.
/// </summary>
public class DeleteButton : MonoBehaviour
{
    public GridManager grid;
    public GameObject activeSprite;

    public void SetDeleteModeActive(bool active)
    {
        activeSprite.SetActive(active);
    }

    void OnClick()
    {
        grid.ToggleDeleteMode();
    }
}

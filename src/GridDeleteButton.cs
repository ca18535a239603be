using UnityEngine;

/// <summary>
/// A tile's delete control, shown in delete mode: the first tap deletes the tile's level; LevelButton
/// sets it back to Idle.
/// </summary>
public class GridDeleteButton : MonoBehaviour
{
    public enum GridDeleteButtonState
    {
        Idle,
        Deleting
    }

    public GridDeleteButtonState state = GridDeleteButtonState.Idle;
    public LevelButton levelButton;

    void OnClick()
    {
        if(state != GridDeleteButtonState.Idle) {
            return;
        }
        state = GridDeleteButtonState.Deleting;
        levelButton.DeleteMe();
    }
}

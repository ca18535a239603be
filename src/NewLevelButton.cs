/*
 * Holds the LevelButton that GridPage links to its page for the new-level tile.
 */
using UnityEngine;

public class NewLevelButton : MonoBehaviour
{
    public LevelButton levelButton;
}

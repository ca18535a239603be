/*
 * On click, stores this button's level path in GameState and reloads MainScene.
 */
using UnityEngine;

public class LoadLevelButton : MonoBehaviour {

  public string level;

  void OnClick()
    {
    Debug.Log("Loading level: "+level);
    GameState.Instance.levelToLoad = level;
    Debug.Log(GameState.Instance.levelToLoad);
    Application.LoadLevel("MainScene");//then restart the game
    }
}

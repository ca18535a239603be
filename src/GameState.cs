using UnityEngine;

/// <summary>
/// What the menu and MainScene share: kept across scenes, made on first use.
/// </summary>
public class GameState : MonoBehaviour {
	private static GameState instance;
	public static GameState Instance {
		get {
			if (instance == null) {
				instance = new GameObject("GameState").AddComponent<GameState>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	public string levelToLoad;
	public int currentMenuPage;
	public bool didShowMenu;
}

/*
 * Builds the menu scenes, which both start from StartScreen. StartScreen makes the main and UI
 * cameras, the UI root, and MenuSceneMenu with its Play button and an inactive level grid.
 * MenuScene then fills the grid with paging and delete controls and gives ObjectPool the page,
 * tile and new-level prefabs. Pickers adds the other pickers beside the start screen. UI objects
 * get layer 5 either through UIPrefab or by inheriting it from their parent through Build.Obj, so
 * only the UI camera renders them.
 */
using UnityEngine;

public static partial class Scenes {

	/// <summary>
	/// Layer 5 holds the UI: the main camera renders everything except this layer, and the UI
	/// camera renders only this layer.
	/// </summary>
	const int UI = 5;

	/// <summary>
	/// The start screen and its level grid: pages of saved levels from ObjectPool, paging, delete mode,
	/// the fade into MainScene; music and the spinning model.
	/// </summary>
	static void MenuScene() {
		GameObject ui;
		UICamera uiCamera;
		// StartScreen hands back the UI root and the UI camera through its out parameters.
		MenuSceneMenu menu = StartScreen(out ui, out uiCamera);
		GameObject page = UIPrefab("GridPage");
		page.AddComponent<GridPage>();
		GameObject item = UIPrefab("GridItem");
		// The tile's collider is 256 by 256, the same size as its thumbnail's scale.
		Build.Box(item, new Vector3(256, 256, 1));
		LevelButton level = item.AddComponent<LevelButton>();
		GridItem gridItem = item.AddComponent<GridItem>();
		gridItem.texture = Build.Obj("Thumbnail", item).AddComponent<UITexture>();
		gridItem.texture.transform.localScale = new Vector3(256, 256, 1);
		// Each tile has its own 64-unit delete button at (100, 100, -10), nearer the UI camera
		// than the tile; it starts inactive.
		GameObject tileDelete = Button("TileDeleteButton", item, new Vector3(100, 100, -10), 64);
		level.deleteButton = tileDelete.AddComponent<GridDeleteButton>();
		// The tile's LevelButton and its delete button point at each other.
		level.deleteButton.levelButton = level;
		tileDelete.SetActive(false);
		ObjectPool pool = Build.Obj("ObjectPool").AddComponent<ObjectPool>();
		// The pool's prefabs are the page, the tile and the new-level tile.
		pool.objectPrefabs = new[] { page, item, NewLevelFrame() };
		UIPrefab("Menu/Grid/PaginationIndicator").AddComponent<UISprite>();

		CameraFade fade = ui.AddComponent<CameraFade>();
		// The fade sprite sits at z -100, in front of the UI, and starts at alpha 0 (fully clear)
		// until CameraFade raises it.
		fade.widget = Build.Obj("FadeSprite", ui, new Vector3(0, 0, -100)).AddComponent<UISprite>();
		fade.widget.alpha = 0;
		GameObject grid = menu.levelGrid;
		// The grid manager and all the grid controls are children of the inactive level grid, so
		// none of them wakes while the grid stays inactive.
		GridManager manager = Build.Obj("GridManager", grid).AddComponent<GridManager>();
		manager.fade = fade;
		manager.cameraMouseController = uiCamera;
		// The pagination sits 330 below the grid's centre, with its indicators under it.
		manager.pagination = Build.Obj("Pagination", grid, new Vector3(0, -330)).AddComponent<GridPagination>();
		manager.pagination.indicators = Build.Obj("Indicators", manager.pagination.gameObject);
		// The page buttons stand 450 to the right and left of centre; nextPage is true only for
		// the right one.
		manager.nextButton = PageButton("NextButton", grid, 450, true, manager);
		manager.previousButton = PageButton("PreviousButton", grid, -450, false, manager);
		// The delete button sits at the top right, (450, 300), and its delete-mode sprite starts
		// hidden under it.
		GameObject delete = Button("DeleteButton", grid, new Vector3(450, 300));
		manager.deleteButton = delete.AddComponent<DeleteButton>();
		manager.deleteButton.grid = manager;
		manager.deleteButton.activeSprite = Build.Obj("DeleteModeActive", delete);
		manager.deleteButton.activeSprite.AddComponent<UISprite>();
		manager.deleteButton.activeSprite.SetActive(false);
		// The back button mirrors it at the top left and is wired to both the menu and the grid
		// manager.
		menu.backButton = Button("BackButton", grid, new Vector3(-450, 300));
		MenuSceneBackButton back = menu.backButton.AddComponent<MenuSceneBackButton>();
		back.menu = menu;
		back.gridManager = manager;

		GameObject music = Build.Obj("MusicPlayer");
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = Build.Sound("MenuMusic");
		// MusicPlayer is given the source that holds the menu music clip.
		music.AddComponent<MusicPlayer>().audioSource = source;
		Build.Obj("MenuModel").AddComponent<RotateObject>();
		Build.Activate();
	}

	/// <summary>
	/// The other level pickers beside the start screen LevelBoxes reports to: LoadGrid behind its
	/// ShowGridButton, LevelSprite, and the three LevelBoxes picked by FingerGestures.
	/// </summary>
	static void Pickers() {
		GameObject ui;
		UICamera uiCamera;
		MenuSceneMenu menu = StartScreen(out ui, out uiCamera);
		Build.Obj("FingerGestures").AddComponent<FingerGestures>();

		GameObject panel = Build.Obj("LoadGridPanel", ui, new Vector3(-500, 370));
		// The load grid is a three-column table that starts inactive; ShowGridButton holds a
		// reference to it.
		panel.AddComponent<UITable>().columns = 3;
		panel.AddComponent<LoadGrid>();
		panel.SetActive(false);
		Button("ShowGridButton", ui, new Vector3(-400, 300)).AddComponent<ShowGridButton>().panel = panel;
		// Each of the two map-box prefabs gets a 128-unit button child carrying LoadLevelButton.
		foreach (string box in new[] { "GUI/MapGridBox", "GUI/AMapGridBoxNew" })
			Button("Button", UIPrefab(box), Vector3.zero, 128).AddComponent<LoadLevelButton>();

		LevelSprite levels = Build.Obj("LevelSprite", ui, new Vector3(250, 100)).AddComponent<LevelSprite>();
		levels.nextButton = Build.Obj("LevelSpriteNext", ui, new Vector3(450, 100));
		levels.previousButton = Build.Obj("LevelSpritePrevious", ui, new Vector3(50, 100));
		// The new-level frame is built only so that it is registered under its Resources path; the
		// returned object is not kept.
		NewLevelFrame();
		UIPrefab("Menu/LevelFrame").AddComponent<UISprite>();

		Build.Obj("LevelBoxes").AddComponent<LevelBoxes>().menu = menu;
		// The level box prefab has a 0.8 cube collider and a lid 0.4 up, at the box's top face,
		// with three 0.5-second finger clips.
		GameObject levelBox = Build.Prefab("Menu/LevelBox");
		Build.Box(levelBox, new Vector3(0.8f, 0.8f, 0.8f));
		GameObject lid = Build.Obj("Lid", levelBox, new Vector3(0, 0.4f, 0));
		Build.Clips(lid, 0.5f, "FingerDown", "FingerOut", "FingerUp");
		levelBox.AddComponent<LevelBox>().lid = lid;
		Build.Activate();
	}

	/// <summary>
	/// What MenuSceneMenu is wired to: the main camera with its zoom tween, the zoomed pose, the UI
	/// camera (1 unit a pixel) and root, the Play button and the inactive level grid.
	/// </summary>
	static MenuSceneMenu StartScreen(out GameObject ui, out UICamera uiCamera) {
		// The main camera stands at (0, 1, -10), and its TweenTransform starts disabled.
		GameObject main = Camera("Main Camera", "MainCamera", ~(1 << UI));
		main.transform.position = new Vector3(0, 1, -10);
		main.AddComponent<TweenTransform>().enabled = false;
		GameObject uiView = Camera("UICamera", "Untagged", 1 << UI);
		// The UI camera's own object is on layer 5 too.
		uiView.layer = UI;
		uiView.transform.position = new Vector3(0, 0, -500);
		uiView.camera.orthographic = true;
		// Setting the orthographic size to half the screen height makes one world unit one pixel;
		// for example, a height of 768 gives 384. The int division drops half a pixel on odd
		// heights.
		uiView.camera.orthographicSize = Screen.height / 2;
		uiCamera = uiView.AddComponent<UICamera>();
		ui = Build.Obj("UIRoot");
		// The layer must be set before the Play button and grid are made under the root, because
		// Build.Obj copies the parent's layer to each child.
		ui.layer = UI;
		MenuSceneMenu menu = Build.Obj("MenuSceneMenu").AddComponent<MenuSceneMenu>();
		// The zoomed pose is a separate root at (0, 1, -5), 5 units closer than the main camera.
		menu.cameraLevelSelectTransform = Build.Obj("CameraLevelSelect", null, new Vector3(0, 1, -5)).transform;
		// Play is a 200-unit button 250 below centre.
		menu.playButton = Button("PlayButton", ui, new Vector3(0, -250), 200);
		menu.playButton.AddComponent<FadeWidget>();
		menu.playButton.AddComponent<MenuScenePlayButton>().menu = menu;
		menu.levelGrid = Build.Obj("LevelGrid", ui);
		menu.levelGrid.AddComponent<FadeWidget>();
		// The grid is made inactive here, and MenuScene builds its controls inside it afterwards.
		menu.levelGrid.SetActive(false);
		return menu;
	}

	static GameObject UIPrefab(string path) {
		GameObject go = Build.Prefab(path);
		// The layer is set on the prefab itself, because Build.Prefab gives it no parent to copy a
		// layer from.
		go.layer = UI;
		return go;
	}

	/// <summary>
	/// A tappable placeholder: a sprite and a square collider.
	/// </summary>
	static GameObject Button(string name, GameObject parent, Vector3 position, float size = 96) {
		GameObject go = Build.Obj(name, parent, position);
		go.AddComponent<UISprite>();
		// The collider is a size-by-size square, 1 deep; size defaults to 96.
		Build.Box(go, new Vector3(size, size, 1));
		return go;
	}

	static GameObject PageButton(string name, GameObject grid, float x, bool next, GridManager manager) {
		GameObject go = Button(name, grid, new Vector3(x, 0));
		NextPageButton button = go.AddComponent<NextPageButton>();
		button.nextPage = next;
		button.grid = manager;
		return go;
	}

	/// <summary>
	/// The new-level tile, for the grid's pool and Resources.
	/// </summary>
	static GameObject NewLevelFrame() {
		GameObject frame = UIPrefab("Menu/LevelFrameNewLevel");
		Build.Box(frame, new Vector3(256, 256, 1));
		// The new-level tile's NewLevelButton uses the LevelButton on the same object.
		frame.AddComponent<NewLevelButton>().levelButton = frame.AddComponent<LevelButton>();
		Build.Obj("Frame", frame).AddComponent<UISprite>();
		return frame;
	}
}

/*
 * Drives the menu scenes through the Play harness and checks scene changes, camera zoom, quitting,
 * grid paging and tile deletion. Menu seeds a fresh folder with blank level files and thumbnails
 * before the scene starts. Tiles reads back the level tiles sorted by file name. Each test then
 * sends frame, tap and key commands through Do and asserts on scene objects and GameState.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests {

	/// <summary>
	/// A menu with count saved levels (blank level files, each with a thumbnail beside it).
	/// </summary>
	static Play Menu(int count, string scene = "MenuScene") {
		// A new GUID per call gives every test its own data folder, which Play's Dispose deletes
		// afterwards.
		string data = Path.Combine(Path.GetTempPath(), "blocks-test-" + System.Guid.NewGuid().ToString("N"));
		string persistent = Directory.CreateDirectory(Path.Combine(data, "persistent")).FullName;
		byte[] png = new Texture2D(8, 4).EncodeToPNG();
		for (int i = 1; i <= count; i++) {
			// The names differ only in i, so for counts up to 9 they sort in the order written and
			// level 8 ends in 20240101120008000.xml.
			string level = Path.Combine(persistent, "VERSION3_2024010112000" + i + "000.xml");
			File.WriteAllText(level, "");
			File.WriteAllBytes(level + ".png", png);
		}
		return new Play(scene, data);
	}

	static GridItem[] Tiles() {
		// Sorting by imageName makes the last element the highest file name, whatever order the
		// grid created the tiles in.
		return Object.FindObjectsOfType(typeof(GridItem)).Cast<GridItem>().OrderBy(t => t.imageName).ToArray();
	}

	[Fact]
	public void IntroPlaysTheMovieThenLoadsMenuScene() {
		using (var play = new Play("Intro")) {
			play.Do("frames 30");
			Assert.Equal("MenuScene", Application.loadedLevelName);
			Assert.Equal(60, Application.targetFrameRate);
		}
	}

	[Fact]
	public void PlayZoomsToTheGridAndBackOrEscapeZoomsOut() {
		using (var play = Menu(0)) {
			Vector3 start = Camera.main.transform.position;
			// The frame counts are waits for the zoom; after 70 frames the camera must sit exactly
			// at CameraLevelSelect's position.
			play.Do("frames 30", "tap PlayButton", "frames 70");
			Assert.NotNull(GameObject.Find("GridManager"));
			Assert.Equal(GameObject.Find("CameraLevelSelect").transform.position, Camera.main.transform.position);
			play.Do("tap BackButton", "frames 40");
			Assert.Null(GameObject.Find("GridManager"));
			Assert.Equal(start, Camera.main.transform.position);
			play.Do("tap PlayButton", "frames 70", "key Escape", "frames 40");
			Assert.Null(GameObject.Find("GridManager"));
			Assert.False(Engine.quitRequested);
		}
	}

	[Fact]
	public void EscapeOnTheStartScreenQuitsUnlessTheParentalLockShows() {
		using (var play = Menu(0)) {
			play.Do("frames 30", "lock on", "key Escape");
			Assert.False(Engine.quitRequested);
			play.Do("lock off", "key Escape");
			Assert.True(Engine.quitRequested);
		}
	}

	[Fact]
	public void GridShowsTheNewLevelTileAndFiveLevelsThenTheRestOnTheNextPage() {
		// With eight levels, the first page holds the new-level tile plus 5 levels and the second
		// holds the remaining 3, so there are two page indicators.
		using (var play = Menu(8)) {
			play.Do("frames 30", "tap PlayButton", "frames 90");
			GridItem[] tiles = Tiles();
			Assert.Equal(5, tiles.Length);
			Assert.All(tiles, t => Assert.True(t.didLoadImage));
			Assert.NotNull(GameObject.Find("LevelFrameNewLevel"));
			Assert.EndsWith("VERSION3_20240101120008000.xml", tiles.Last().imageName);
			Assert.Equal(2, GameObject.Find("Indicators").transform.childCount);
			Assert.Null(GameObject.Find("PreviousButton"));
			play.Do("tap NextButton", "frames 60");
			tiles = Tiles();
			Assert.Equal(3, tiles.Length);
			Assert.Null(GameObject.Find("LevelFrameNewLevel"));
			Assert.Null(GameObject.Find("NextButton"));
			Assert.Equal(1, GameState.Instance.currentMenuPage);
			// Reloading the scene keeps currentMenuPage at 1, so the grid reopens on the second
			// page with its 3 tiles.
			play.Do("scene MenuScene", "frames 90");
			Assert.Equal(3, Tiles().Length);
		}
	}

	[Fact]
	public void DeleteModeRemovesATilesLevelAndThumbnailAndThePageReflows() {
		using (var play = Menu(6)) {
			// Six levels leave one tile on page 1. Deleting it empties that page, so the grid
			// falls back to page 0 with 5 tiles and a single indicator.
			play.Do("frames 30", "tap PlayButton", "frames 90", "tap NextButton", "frames 60");
			Assert.Single(Tiles());
			string level = Tiles()[0].imageName;
			play.Do("tap DeleteButton", "frames 2", "tap TileDeleteButton", "frames 60");
			Assert.False(File.Exists(level));
			Assert.False(File.Exists(level + ".png"));
			Assert.Equal(5, Directory.GetFiles(play.Persistent, "*.xml").Length);
			Assert.Equal(0, GameState.Instance.currentMenuPage);
			Assert.Equal(5, Tiles().Length);
			Assert.Equal(1, GameObject.Find("Indicators").transform.childCount);
		}
	}

	[Fact]
	public void WithNoSavedLevelTheDeleteButtonIsHidden() {
		using (var play = Menu(0)) {
			play.Do("frames 30", "tap PlayButton", "frames 90");
			Assert.NotNull(GameObject.Find("LevelFrameNewLevel"));
			Assert.Null(GameObject.Find("DeleteButton"));
		}
	}
}

/*
 * Checks the picker scene's parts: a level box's lid animation and the hidden play button, an
 * empty level-grid page and one filled from thumbnails, and a load grid that lists a level saved
 * in the main scene and reopens it from its box.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PickerTests {

	[Fact]
	public void ALevelBoxOpensItsLidAndTheMenuHidesPlay() {
		using (var play = new Play("Pickers")) {
			play.Do("frames 30");
			Animation lid = Object.FindObjectsOfType(typeof(LevelBox)).Cast<LevelBox>().First().lid.animation;
			play.Do("tap LevelBox(Clone)");
			// The lid animation is already playing on the tap's frame, while PlayButton only
			// disappears after 20 more frames.
			Assert.True(lid.IsPlaying("FingerUp"));
			Assert.NotNull(GameObject.Find("PlayButton"));
			play.Do("frames 20");
			Assert.Null(GameObject.Find("PlayButton"));
		}
	}

	[Fact]
	public void LevelSpriteShowsAnEmptyPageWithBothButtonsHidden() {
		using (var play = new Play("Pickers")) {
			play.Do("frames 30");
			Assert.Equal(1, GameObject.Find("LevelSprite").transform.childCount);
			Assert.Null(GameObject.Find("LevelSpriteNext"));
			Assert.Null(GameObject.Find("LevelSpritePrevious"));
			// Only thumbnails are written, not the xml files, yet LoadLevels is expected to make
			// one UITexture for each of the 4 paths.
			var levels = new System.Collections.ArrayList();
			for (int i = 0; i < 4; i++) {
				levels.Add(Path.Combine(play.Persistent, "VERSION3_" + i + ".xml"));
				File.WriteAllBytes(levels[i] + ".png", new Texture2D(8, 4).EncodeToPNG());
			}
			LevelGridPage page = new GameObject("Page").AddComponent<LevelGridPage>();
			page.LoadLevels(levels);
			play.Do("frames 5");
			Assert.Equal(4, page.GetComponentsInChildren<UITexture>().Length);
		}
	}

	[Fact]
	public void LoadGridListsTheSavedLevelsWithThumbnailsAndABoxOpensItsLevel() {
		using (var play = new Play("MainScene")) {
			// The jump leaves a block at (0,0,3) and Escape writes the only level file; the later
			// height check of 1 shows that this block came back from that file.
			play.Do("frames 90", "tap BlockManJumpButton", "frames 30", "key Escape", "frames 3", "scene Pickers", "frames 5", "tap ShowGridButton", "frames 5");
			Transform panel = GameObject.Find("LoadGridPanel").transform;
			Assert.Equal(2, panel.childCount);
			string level = Directory.GetFiles(play.Persistent, "*.xml").Single();
			LoadLevelButton box = panel.FindChild("Child 1/Button").GetComponent<LoadLevelButton>();
			Assert.Equal(level, box.level);
			Assert.NotNull(box.GetComponentInChildren<UITexture>());
			Vector2 at = Host.PointOf(box.gameObject);
			play.Do("tapat " + at.x + " " + at.y, "frames 5");
			Assert.Equal("MainScene", Application.loadedLevelName);
			Assert.Equal(level, GameState.Instance.levelToLoad);
			Assert.Equal(1, World.Instance.blockHeightForPosition(new Vector3(0, 0, 3)));
		}
	}
}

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
		}
	}
}

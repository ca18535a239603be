/*
 * Checks scene behaviour other than character moves: which water object a board gets, objects that
 * follow characters, the colour wheel's mesh and tints, the performance scene's blocks, music
 * cross-fades and the menu's sound settings. Near compares positions with Vector3's ==, which
 * accepts a squared distance below about 1e-10. When it fails, it prints both vectors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests {

	static void Near(Vector3 expected, GameObject go) {
		Assert.True(expected == go.transform.position, expected + " != " + go.transform.position);
	}

	[Fact]
	public void WaterIsSimpleOnAPXA1088BoardAndBumpMappedOnOthers() {
		using (var play = new Play("MainScene")) {
			// Each board switch is followed by a scene reload, and the reload decides which single
			// water object exists.
			play.Do("board golden_PXA1088", "scene MainScene");
			Assert.NotNull(GameObject.Find("SimpleWater"));
			Assert.Null(GameObject.Find("ReflectiveBumpWater"));
			Assert.Null(GameObject.Find("ReflectiveWater"));
			play.Do("board generic", "scene MainScene");
			Assert.Null(GameObject.Find("SimpleWater"));
			Assert.NotNull(GameObject.Find("ReflectiveBumpWater"));
			Assert.Null(GameObject.Find("ReflectiveWater"));
		}
	}

	[Fact]
	public void RingAndShadowFollowTheCharacterAndLegShadowsTheCranesLegs() {
		using (var play = new Play("MainScene")) {
			play.Do("frames 10", "tap BlockManWalkButton", "frames 30");
			Vector3 m = GameObject.Find("BlockManModel").transform.position;
			// The ring keeps the model's x and z and sits at its rounded height plus 0.05. The
			// shadow sits two units straight above the model.
			Near(new Vector3(m.x, Mathf.Round(m.y) + 0.05f, m.z), GameObject.Find("BlockManRing"));
			Near(m + Vector3.up * 2, GameObject.Find("BlockManShadow"));
			GameObject leg = GameObject.Find("CraneLeg1");
			Vector3 start = leg.transform.position;
			// The first assert proves that the drag really moved a leg, so the shadow checks
			// follow an actual move.
			play.Do("tap Crane", "drag CraneJoystickStick 60 0 40");
			Assert.NotEqual(start, leg.transform.position);
			for (int i = 1; i <= 4; i++) {
				Vector3 p = GameObject.Find("CraneLeg" + i).transform.position;
				// Each leg shadow keeps its own leg's x and z, at the fixed height 0.5.
				Near(new Vector3(p.x, 0.5f, p.z), GameObject.Find("CraneLegShadow" + i));
			}
		}
	}

	[Fact]
	public void TheWheelMeshHasASlicePerColourAndAColourChangeTintsWhatShowsIt() {
		using (var play = new Play("MainScene")) {
			play.Do("frames 10");
			Color[] colors = Play.Find<ColorSettings>("ColorSettings").blockColors;
			Mesh mesh = Play.Find<MeshFilter>("BlockManColorWheel").mesh;
			// Each colour takes 12 vertices. The first vertex of each slice carries that slice's
			// colour, in blockColors order.
			Assert.Equal(colors.Length * 12, mesh.vertices.Length);
			Assert.Equal(colors, mesh.colors.Where((c, i) => i % 12 == 0));
			play.Do("drag BlockManColorWheel 0 100", "frames 30");
			// The drag must pick a colour other than 0. The wheel centre's material and PaintMan's
			// nozzle must then both show that colour.
			Assert.NotEqual(0, World.Instance.currentColor);
			Color color = World.Instance.colorForBlockType(World.Instance.currentColor);
			Assert.Equal(color, GameObject.Find("BlockManColorWheelCentre").renderer.material.color);
			Assert.Equal(color, Play.Find<ParticleSystem>("PaintManNozzle").startColor);
		}
	}

	[Fact]
	public void PerformanceTestPlacesItsBlocksAndALoweredSingleBlockEndsUpInTheWorld() {
		using (var play = new Play("PerformanceTest")) {
			SingleBlock[] blocks = Object.FindObjectsOfType(typeof(SingleBlock)).Cast<SingleBlock>().ToArray();
			// The scene must hold 1053 single blocks, log that count and keep every one at least
			// 10 away from the origin on both x and z.
			Assert.Equal(1053, blocks.Length);
			Assert.Contains("Added 1053 blocks", play.Log);
			Assert.All(blocks, b => Assert.True(Mathf.Abs(b.transform.position.x) >= 10 && Mathf.Abs(b.transform.position.z) >= 10));
			SingleBlock block = blocks[0];
			block.transform.position = new Vector3(5, 2, 5);
			block.block = new Block { type = 5 };
			// One block is moved by hand to (5, 2, 5), given type 5 and lowered. After 12 frames
			// it is hidden and stored in the world.
			block.moveDownOne(0);
			play.Do("frames 12");
			Assert.False(block.gameObject.activeSelf);
			Assert.Equal(1, World.Instance.blockHeightForPosition(new Vector3(5, 0, 5)));
			// (5 + 29) * 60 + (5 + 29) = 2074 is column (5, 5). Times 8 gives its first level,
			// which must now hold type 5.
			Assert.Equal(5, World.Instance.chunks.blocks[(34 * 60 + 34) * 8].type);
		}
	}

	[Fact]
	public void TappingAnotherCharacterCrossFadesToItsTrack() {
		using (var play = new Play("MainScene")) {
			play.Do("frames 10");
			AudioSource[] channels = GameObject.Find("MusicSync").GetComponents<AudioSource>();
			System.Func<string, AudioSource> track = n => channels.Single(a => a.clip != null && a.clip.name == n);
			Assert.True(track("BlockManTrack").isPlaying);
			play.Do("tap Crane", "frames 45");
			Assert.True(track("BlockManTrack").isPlaying);
			// 45 frames into the switch, both tracks still play and the crane's volume is only
			// partway up.
			Assert.InRange(track("CraneTrack").volume, 0.1f, 0.9f);
			play.Do("frames 30");
			Assert.False(track("BlockManTrack").isPlaying);
			Assert.True(track("CraneTrack").isPlaying);
			// 30 frames later only the crane's track plays, at full volume to three decimals.
			Assert.Equal(1, track("CraneTrack").volume, 3);
		}
	}

	[Fact]
	public void StartScreenFollowsTheMusicAndSoundSettingsAndPausesTheSound() {
		using (var play = new Play("MenuScene")) {
			Assert.True(Play.Find<AudioSource>("MusicPlayer").isPlaying);
			Assert.Equal(1, NGUITools.soundVolume);
			Assert.False(AudioListener.pause);
			// Pause and resume toggle AudioListener.pause while both settings are on.
			play.Do("pause");
			Assert.True(AudioListener.pause);
			play.Do("resume");
			Assert.False(AudioListener.pause);
			PlayerPrefs.SetInt("music_enabled", 0);
			PlayerPrefs.SetInt("sound_enabled", 0);
			// With both settings off, the menu is reloaded and 29 frames pass before the checks.
			play.Do("scene MenuScene", "frames 29");
			Assert.Equal(40, GameObject.Find("MenuModel").transform.rotation.eulerAngles.y, 2);
			Assert.False(Play.Find<AudioSource>("MusicPlayer").isPlaying);
			Assert.Equal(0, NGUITools.soundVolume);
			Assert.True(AudioListener.pause);
			play.Do("resume");
			// With sound disabled, resume leaves the listener paused.
			Assert.True(AudioListener.pause);
		}
	}
}

/*
 * Drives whole scenes through Play.Do scripts of frame waits, taps, joystick and wheel drags,
 * seeds and scene reloads, then checks the characters against the world's block data. H asks
 * World.Instance for a column's height. Type and Ground index the raw chunk arrays themselves, so
 * they assume a grid 60 columns wide, offset by 29, with eight levels per column. Each test owns a
 * Play in a using block, so every test starts from a freshly loaded scene. Assert.Equal on Vector3
 * goes through its exact Equals, so asserted positions must land exactly on whole values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests {

	/// <summary>
	/// Y is fixed at 0, so only x and z choose the column.
	/// </summary>
	static int H(int x, int z) { return World.Instance.blockHeightForPosition(new Vector3(x, 0, z)); }

	/// <summary>
	/// Levels are 1-based here. For example, x 0, z 3, level 1 gives ((3 + 29) * 60 + 29) * 8 + 0 =
	/// 15592. World x and z run from -29 to 30 onto indices 0 to 59.
	/// </summary>
	static int Type(int x, int z, int level) { return World.Instance.chunks.blocks[((z + 29) * 60 + x + 29) * 8 + level - 1].type; }

	/// <summary>
	/// Uses the same cell index as Type without the level factor, so (0, 3) gives 32 * 60 + 29 =
	/// 1949.
	/// </summary>
	static int Ground(int x, int z) { return World.Instance.chunks.groundColors[(z + 29) * 60 + x + 29]; }

	/// <summary>
	/// Passes level - 1 so that callers use the same 1-based levels as Type. The 5 is forwarded
	/// unchanged.
	/// </summary>
	static void Add(int x, int z, int level) { World.Instance.addBlockAtPosition(new Vector3(x, 0, z), 5, level - 1); }

	[Fact]
	public void BlockManWalksTurnsStacksAndStepsDownAndUp() {
		using (var play = new Play("MainScene")) {
			Transform man = GameObject.Find("BlockMan").transform;
			// After the 90-frame wait, one walk tap moves him exactly one tile along +z.
			play.Do("frames 90", "tap BlockManWalkButton", "frames 20");
			Assert.Equal(new Vector3(0, 0, 4), man.position);
			play.Do("drag BlockManJoystick 100 0 2", "frames 20");
			// A rightward joystick drag turns him to face +x, a yaw of 90 degrees.
			Assert.Equal(90, Mathf.RoundToInt(man.eulerAngles.y));
			play.Do("tap BlockManJumpButton", "frames 30");
			// Jumping stacks a block under him, so he stands at height 1 on a column one block
			// high.
			Assert.Equal(new Vector3(0, 1, 4), man.position);
			Assert.Equal(1, H(0, 4));
			play.Do("tap BlockManWalkButton", "frames 40");
			// Walking forward off that block steps him down to the ground at x 1.
			Assert.Equal(new Vector3(1, 0, 4), man.position);
			// Two leftward drags turn him back to face -x, so the next walk climbs him onto the
			// block he left.
			play.Do("drag BlockManJoystick -100 0 2", "frames 20", "drag BlockManJoystick -100 0 2", "frames 20", "tap BlockManWalkButton", "frames 40");
			Assert.Equal(new Vector3(0, 1, 4), man.position);
		}
	}

	[Fact]
	public void BlockManBreaksTheBlockAboveHisHeadAsHeStacks() {
		using (var play = new Play("MainScene")) {
			// The seed makes the reloaded scene repeat exactly. The two right turns and three
			// walks then bring him to the origin.
			play.Do("seed 109", "scene MainScene", "frames 90", "drag BlockManJoystick 100 0 2", "frames 20", "drag BlockManJoystick 100 0 2", "frames 20",
				"tap BlockManWalkButton", "frames 20", "tap BlockManWalkButton", "frames 20", "tap BlockManWalkButton", "frames 20");
			Transform man = GameObject.Find("BlockMan").transform;
			Assert.Equal(new Vector3(0, 0, 0), man.position);
			// He stands at ground level, yet the column there is three high, so the stacked blocks
			// sit above his head.
			Assert.Equal(3, H(0, 0));
			play.Do("tap BlockManJumpButton", "frames 30");
			Assert.Equal(new Vector3(0, 1, 0), man.position);
			// After the jump only the block under him remains; the ones that were above are gone.
			Assert.Equal(1, H(0, 0));
		}
	}

	[Fact]
	public void CraneDropsItsBlockLiftsItAndDropsItOnAnotherColumn() {
		using (var play = new Play("MainScene")) {
			// Once the crane is active, the first button press lowers its block onto column (6,
			// 3).
			play.Do("frames 90", "tap Crane", "frames 30", "tap CraneButton", "frames 40");
			Assert.Equal(1, H(6, 3));
			Transform indicator = GameObject.Find("StretchManIndicator(Clone)").transform;
			Assert.Equal((6f, 3f), (indicator.position.x, indicator.position.z));
			play.Do("tap CraneButton", "frames 40");
			// A second press picks the block up again, leaving the column empty.
			Assert.Equal(0, H(6, 3));
			// The drags shift the drop column to (6, 2) before the next press.
			play.Do("drag CraneJoystick -100 0 2", "frames 30", "drag CraneJoystick 100 0 2", "tap CraneButton", "frames 40");
			Assert.Equal(1, H(6, 2));
		}
	}

	[Fact]
	public void PaintManRepaintsTheGroundThenTheTopBlock() {
		using (var play = new Play("MainScene")) {
			play.Do("frames 90", "tap PaintMan", "frames 30", "tap PaintManButton", "frames 30");
			// With nothing stacked at (0, 3), painting changes the ground colour slot of that
			// column.
			Assert.Equal(1, Ground(0, 3));
			Texture2D grid = (Texture2D)GameObject.Find("GroundGrid").renderer.material.mainTexture;
			Assert.Equal(World.Instance.colorForBlockType(0), grid.GetPixel(32, 29));
			// The wheel drag changes the current colour, and BlockMan then stacks a block of type
			// 1 at (0, 3).
			play.Do("drag PaintManColorWheel 0 100 30", "tap BlockMan", "tap BlockManJumpButton", "frames 30");
			Assert.Equal(1, Type(0, 3, 1));
			play.Do("tap PaintMan", "frames 30", "tap PaintManButton", "frames 30");
			// With a block now on the column, painting recolours that top block instead of the
			// ground.
			Assert.Equal(3, Type(0, 3, 1));
		}
	}

	[Fact]
	public void StomperJumpsAndStompsTheBlockBelow() {
		using (var play = new Play("MainScene")) {
			// BlockMan stacks a block at (0, 3) and walks off it, leaving the column one high for
			// the Stomper.
			play.Do("frames 90", "tap BlockManJumpButton", "frames 30", "tap BlockManWalkButton", "frames 40");
			Assert.Equal(1, H(0, 3));
			play.Do("tap Stomper", "frames 30", "drag StomperJoystick 100 0", "frames 10");
			Transform stomper = GameObject.Find("Stomper").transform;
			// The check uses two decimals because a short drag need not stop on a whole tile.
			Assert.Equal(-1, stomper.position.x, 2);
			// Jumping, steering toward +x and jumping again lands him on (0, 3), and the stomp
			// removes that block.
			play.Do("tap StomperJumpButton", "drag StomperJoystick 100 0 3", "tap StomperJumpButton", "frames 30");
			Assert.Equal(0, H(0, 3));
		}
	}

	[Fact]
	public void StompBreaksOnlyTheTopBlockItLandsOnAndHeStaysOnTheOtherWhileTheCraneIsActive() {
		using (var play = new Play("MainScene")) {
			Transform stomper = GameObject.Find("Stomper").transform;
			play.Do("frames 90", "tap Stomper", "frames 30");
			Add(0, 3, 1);
			Add(0, 3, 2);
			// Placing him 0.3 off the column's centre checks that the stomp still picks the stack
			// he lands on.
			stomper.position = new Vector3(0.3f, 2, 3);
			play.Do("tap StomperJumpButton", "frames 5", "tap StomperJumpButton", "frames 30");
			// Of the two added blocks, only the top one is broken.
			Assert.Equal(1, H(0, 3));
			play.Do("tap Crane", "frames 30", "tap Stomper", "frames 30");
			// After switching to the Crane and back, he still stands on the remaining block at
			// height 1.
			Assert.Equal(1, stomper.position.y, 2);
		}
	}

	[Fact]
	public void TappingACharacterActivatesItWithItsHudMusicTrackAndCamera() {
		using (var play = new Play("MainScene")) {
			ToolController tools = Play.Find<ToolController>("ToolController");
			MusicSync music = Play.Find<MusicSync>("MusicSync");
			play.Do("frames 90");
			string[] names = { "BlockMan", "Crane", "PaintMan", "Stomper" };
			Character[] all = names.Select(n => Play.Find<Character>(n)).ToArray();
			// The order 1, 2, 3, 0 activates each character once and ends on BlockMan, so every
			// character is also switched away from.
			foreach (int i in new[] { 1, 2, 3, 0 }) {
				play.Do("tap " + names[i], "frames 90");
				Assert.Same(all[i], tools.activeCharacter);
				// Exactly one tool set and one character may be active, and it must be the tapped
				// one.
				for (int j = 0; j < 4; j++) {
					Assert.Equal(i == j, tools.toolSets[j].activeSelf);
					Assert.Equal(i == j, all[j].isActive);
				}
				Assert.All(tools.toolSets[i].GetComponentsInChildren<HUDModuleBase>(), m => Assert.Same(all[i], m.targetCharacter));
				// Single throws if no source is playing or if several are, so this also checks
				// that the other tracks have stopped.
				Assert.Same(music.tracks[i], music.GetComponents<AudioSource>().Single(s => s.isPlaying).clip);
				Vector3 offset = Camera.main.GetComponent<CameraOffsetCalculator>().GetOffset();
				// The camera must sit within 0.1 of the followed object's position plus the
				// calculator's offset.
				Assert.True(Vector3.Distance(all[i].followObject().transform.position + offset, Camera.main.transform.position) < 0.1f);
			}
		}
	}

	[Fact]
	public void ColourWheelSetsTheColourOfTheNextBlockAndItStaysAcrossASwitchOfCharacter() {
		using (var play = new Play("MainScene")) {
			// This particular drag across the wheel leaves colour index 3 selected.
			play.Do("frames 90", "drag BlockManColorWheel -55 23 40", "frames 10");
			Assert.Equal(3, World.Instance.currentColor);
			play.Do("tap BlockManJumpButton", "frames 30");
			// The next stacked block gets type 4 while the current colour is 3.
			Assert.Equal(4, Type(0, 3, 1));
			play.Do("tap PaintMan", "frames 10");
			// Switching to PaintMan keeps the colour that BlockMan's wheel selected.
			Assert.Equal(3, World.Instance.currentColor);
		}
	}

	[Fact]
	public void ASmallTurnAcrossTheWheelsLeftSideCoastsBackToTheColoursSlotAndAWheelWithNoCharacterWaits() {
		using (var play = new Play("MainScene")) {
			play.Do("frames 90");
			Transform wheel = GameObject.Find("BlockManColorWheel").transform;
			Vector2 centre = Host.PointOf(wheel.gameObject);
			// Drives the finger directly through Engine: it moves 10 pixels downward at 40 pixels
			// left of the wheel's centre, and each move gets its own step.
			Engine.FingerDown(0, centre + new Vector2(-40, 5));
			Engine.Step();
			Engine.FingerMove(0, centre + new Vector2(-40, -5));
			Engine.Step();
			Engine.FingerUp(0, centre + new Vector2(-40, -5));
			play.Do("frames 90");
			// That small turn coasts back to colour 0, with the wheel resting at 90 degrees about
			// z, to one decimal.
			Assert.Equal(0, World.Instance.currentColor);
			Assert.Equal(90, wheel.eulerAngles.z, 1);
			// The added wheel has no character, so the two frames only need to pass without an
			// exception.
			new GameObject("Wheel").AddComponent<HUDColorWheel>();
			play.Do("frames 2");
		}
	}

	[Fact]
	public void ABlockSwitchTurnedOffBeforeItsFirstToggleKeepsItsStartingPose() {
		using (var play = new Play("MainScene")) {
			HUDBlockSwitch toggle = new GameObject("Switch").AddComponent<HUDBlockSwitch>();
			toggle.button = new GameObject("SwitchButton");
			toggle.fingerUpAnimation = "Up";
			Build.Clips(toggle.button, 0.2f, "Up");
			toggle.switchRotate = new GameObject("SwitchRotate");
			toggle._targetCharacter = Play.Find<Character>("BlockMan");
			play.Do("frames 1");
			// The switch is turned off after one frame, before any toggle. Its rotation must still
			// read 180 degrees about x.
			toggle.gameObject.SetActive(false);
			Assert.Equal(0, Quaternion.Angle(Quaternion.Euler(180, 0, 0), toggle.switchRotate.transform.localRotation));
		}
	}

	[Fact]
	public void BlockManRefusesToWalkPastTheWorldsEdgeOrIntoAnotherCharacter() {
		using (var play = new Play("MainScene")) {
			Transform man = GameObject.Find("BlockMan").transform;
			play.Do("frames 90");
			// With the Stomper on the tile in front, the walk is refused and BlockMan stays on (0,
			// 3).
			GameObject.Find("Stomper").transform.position = new Vector3(0, 0, 4);
			play.Do("tap BlockManWalkButton", "frames 20");
			Assert.Equal(new Vector3(0, 0, 3), man.position);
			// Up on a stack, with the other on one as high in front of him.
			for (int level = 1; level <= 3; level++) { Add(0, 3, level); Add(0, 4, level); }
			man.position = new Vector3(0, 3, 3);
			play.Do("tap BlockManWalkButton", "frames 20");
			// The equally high stack in front blocks the step from his three-high stack, so he
			// stays put.
			Assert.Equal(new Vector3(0, 3, 3), man.position);
			man.position = new Vector3(29, 0, 3);
			man.rotation = Quaternion.Euler(0, 90, 0);
			play.Do("tap BlockManWalkButton", "frames 20", "tap BlockManWalkButton", "frames 20");
			// From x 29 facing +x, the first walk reaches 30 and the second is refused at the
			// edge.
			Assert.Equal(new Vector3(30, 0, 3), man.position);
			man.position = new Vector3(-28, 0, 3);
			man.rotation = Quaternion.Euler(0, 270, 0);
			play.Do("tap BlockManWalkButton", "frames 20", "tap BlockManWalkButton", "frames 20");
			// On the -x side the edge is -29, one tile nearer the origin than on the +x side. This
			// matches the 60-column grid offset by 29.
			Assert.Equal(new Vector3(-29, 0, 3), man.position);
		}
	}

	[Fact]
	public void BlockManStacksUpToHeightSixThenPlaysJumpErrorAndWalksOn() {
		using (var play = new Play("MainScene")) {
			Transform man = GameObject.Find("BlockMan").transform;
			play.Do("frames 90");
			// Five added blocks and a position at height 5 put him on top of the stack.
			for (int level = 1; level <= 5; level++) Add(0, 3, level);
			man.position = new Vector3(0, 5, 3);
			play.Do("tap BlockManJumpButton", "frames 30");
			Assert.Equal(new Vector3(0, 6, 3), man.position);
			Assert.Equal(6, H(0, 3));
			// The refusal shows at once: JumpError is already playing before any frame has passed.
			play.Do("tap BlockManJumpButton");
			Assert.True(man.animation.IsPlaying("JumpError"));
			play.Do("frames 30");
			Assert.Equal(new Vector3(0, 6, 3), man.position);
			Assert.Equal(6, H(0, 3));
			// Walking off the six-high stack brings him down to the ground one tile ahead within
			// 60 frames.
			play.Do("tap BlockManWalkButton", "frames 60");
			Assert.Equal(new Vector3(0, 0, 4), man.position);
		}
	}

	[Fact]
	public void CraneKeepsItsBlockOverACharacterOrTheWorldsEdgeOrAStackOverFive() {
		using (var play = new Play("MainScene")) {
			CraneCharacter crane = Play.Find<CraneCharacter>("Crane");
			Transform stomper = GameObject.Find("Stomper").transform;
			play.Do("frames 90", "tap Crane", "frames 30");
			float top = crane.claw.transform.position.y;
			// At x 28.5 the drop would land past the world's edge, so the press must keep the
			// block in the claw.
			crane.transform.position = new Vector3(28.5f, 0, 3);
			play.Do("tap CraneButton", "frames 40");
			Assert.NotNull(crane.claw.GetComponentInChildren<CraneBlock>());
			crane.transform.position = new Vector3(3.6f, 0, 3);
			stomper.position = new Vector3(6, 0, 3);
			play.Do("tap CraneButton", "frames 40");
			// With the Stomper on (6, 3), the claw ends at its starting height and the column
			// stays empty.
			Assert.Equal(top, crane.claw.transform.position.y);
			Assert.Equal(0, H(6, 3));
			Assert.NotNull(crane.claw.GetComponentInChildren<CraneBlock>());
			stomper.position = new Vector3(-2, 0, 3);
			// With the Stomper moved aside, the column is filled to six, which also refuses the
			// drop.
			for (int level = 1; level <= 6; level++) Add(6, 3, level);
			play.Do("tap CraneButton", "frames 40");
			Assert.Equal(6, H(6, 3));
			Assert.NotNull(crane.claw.GetComponentInChildren<CraneBlock>());
			// Taking one block off leaves five, so this drop succeeds: the column is six again and
			// the claw is empty.
			World.Instance.removeBlockAtPosition(new Vector3(6, 0, 3));
			play.Do("tap CraneButton", "frames 40");
			Assert.Equal(6, H(6, 3));
			Assert.Null(crane.claw.GetComponentInChildren<CraneBlock>());
		}
	}
}

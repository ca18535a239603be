/*
 * Exercises the main scene's voxel world: chunk meshes, face culling, corner shading, ground
 * shadows, the column height limit, saving and reopening levels, loading from Resources, and the
 * photo path. Tests move the block man with taps. They then compare the world's block,
 * ground-colour and shadow arrays and its meshes against values worked out here.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class WorldTests {

	/// <summary>
	/// Copies out just the type byte of every cell so that whole worlds can be compared with one
	/// Assert.Equal.
	/// </summary>
	static byte[] Types(VoxelChunks c) {
		return c.blocks.Select(b => b.type).ToArray();
	}

	static string Active() {
		return Play.Find<ToolController>("ToolController").activeCharacter.name;
	}

	[Fact]
	public void TheNewWorldHas36ChunksAndBuiltBlocksHideSharedFacesShadeCornersAndCastGroundShadows() {
		using (var play = new Play("MainScene")) {
			// 36 chunks form a 6 by 6 grid of 10 by 10 cell chunks covering the 60 by 60 world.
			Assert.Equal(36, GameObject.Find("WorldHolder").transform.childCount);
			// A block at (0,3), then a step to (0,4) and two there: cells 9,2 and 9,3 of chunk 2-3.
			play.Do("frames 5", "tap BlockManJumpButton", "frames 30", "tap BlockManWalkButton", "frames 30",
				"tap BlockManJumpButton", "frames 30", "tap BlockManJumpButton", "frames 30");
			GameObject chunk = GameObject.Find("Chunk 2-3");
			Mesh mesh = chunk.GetComponent<MeshFilter>().mesh;
			// 16 faces above the ground less the 4 between blocks.
			Assert.Equal(12 * 4, mesh.vertices.Length);
			// The top of (0,3) is darker at the corners beside the taller column.
			Color block = World.Instance.colorForBlockType(0);
			Assert.Equal(new[] { 1, .8, .8, 1 }, mesh.colors.Take(4).Select(k => Math.Round(k.r / block.r, 2)));
			VoxelChunks world = World.Instance.chunks;
			// Index x + z * 60 with x 29 and z 32 is cell 9,2 of chunk 2-3, which spans x 20 to 29
			// and z 30 to 39.
			Assert.Equal(8, world.shadows[29 + 32 * 60]);
			// groundColors holds the block-type index plus one, hence the subtraction.
			Color tile = World.Instance.colorForBlockType(world.groundColors[29 + 32 * 60] - 1);
			Mesh ground = chunk.transform.GetChild(0).GetComponent<MeshFilter>().mesh;
			// Each ground tile has 4 vertices, and tile 9 * 10 + 2 = 92 is cell 9,2, so skipping
			// 368 colours reaches that cell's corners.
			Assert.Equal(new[] { .4, .25, .25, .4 }, ground.colors.Skip((9 * 10 + 2) * 4).Take(4).Select(k => Math.Round(k.r / tile.r, 2)));
		}
	}

	[Fact]
	public void EveryChunkOfTheNewWorldShowsOnlyFacesBorderingAnEmptyCell() {
		using (var play = new Play("MainScene")) {
			play.Do("frames 5");
			// Cells lie at z * 480 + x * 8 + y, as VoxelRenderer.keyForIndex lays them out.
			Block[] b = World.Instance.chunks.blocks;
			// Cells outside the world or at height 8 and above count as empty, so faces on the
			// world's edges and top are drawn. For example, (1, 2, 3) is index 3 * 480 + 8 + 2 =
			// 1450.
			Func<int, int, int, bool> full = (x, y, z) => x >= 0 && x < 60 && z >= 0 && z < 60 && y < 8 && b[z * 480 + x * 8 + y].type > 0;
			for (int cx = 0; cx < 6; cx++)
				for (int cz = 0; cz < 6; cz++) {
					int faces = 0;
					for (int x = cx * 10; x < cx * 10 + 10; x++)
						for (int z = cz * 10; z < cz * 10 + 10; z++)
							for (int y = 0; y < 8; y++)
								if (full(x, y, z))
									faces += new[] { full(x - 1, y, z), full(x + 1, y, z), full(x, y, z - 1), full(x, y, z + 1), full(x, y + 1, z), y == 0 || full(x, y - 1, z) }.Count(f => !f);
					string name = "Chunk " + cx + "-" + cz;
					// Pairing the name with the count makes a failing assertion name its chunk;
					// the mesh holds 4 vertices per face.
					Assert.Equal((name, faces), (name, GameObject.Find(name).GetComponent<MeshFilter>().mesh.vertices.Length / 4));
				}
		}
	}

	[Fact]
	public void AFullColumnTakesNoFurtherBlockAndTheChunksCanBeMadeAgainAfterDestroyChunks() {
		using (var play = new Play("MainScene")) {
			play.Do("frames 5");
			Vector3 column = new Vector3(0, 0, 3), next = new Vector3(1, 0, 3);
			// Eight calls at levels 0 to 7 fill the whole column, so the extra block finds no room
			// and the height stays 8 while the neighbouring cell stays empty.
			for (int level = 0; level < 8; level++) World.Instance.addBlockAtPosition(column, 5, level);
			World.Instance.addBlockAtPosition(column, new Block { type = 2 });
			Assert.Equal(8, World.Instance.blockHeightForPosition(column));
			Assert.Equal(0, World.Instance.blockHeightForPosition(next));
			VoxelChunks chunks = World.Instance.chunks;
			chunks.DestroyChunks();
			chunks.initChunks();
			Assert.Equal(0, chunks.blockHeightForPosition(column));
		}
	}

	[Fact]
	public void ASavedLevelReopensFromItsTileAsItWasAndTheNewLevelTileOpensANewWorld() {
		using (var play = new Play("MainScene")) {
			// The drag sets the colour that is later checked to be 3, and tapping PaintMan makes
			// it the active character; both must survive the save.
			play.Do("frames 5", "tap BlockManJumpButton", "frames 30", "drag BlockManColorWheel -55 23 40", "frames 30", "tap PaintMan");
			Camera.main.GetComponent<CameraOffsetCalculator>().SetOffset(new Vector3(2, 9, -6));
			VoxelChunks world = World.Instance.chunks;
			byte[] blocks = Types(world), ground = (byte[])world.groundColors.Clone(), shadows = (byte[])world.shadows.Clone();
			int colour = World.Instance.currentColor;
			play.Do("key Escape", "frames 3");
			Assert.Equal("MenuScene", Application.loadedLevelName);
			string level = Directory.GetFiles(play.Persistent, "VERSION3_*.xml").Single();
			byte[] png = File.ReadAllBytes(level + ".png");
			// A PNG file starts with one byte followed by the letters PNG, so bytes 1 to 3 confirm
			// the thumbnail's format.
			Assert.Equal("PNG", Encoding.ASCII.GetString(png, 1, 3));
			play.Do("tap PlayButton", "frames 60");
			Vector2 at = Host.PointOf(((GridItem)UnityEngine.Object.FindObjectOfType(typeof(GridItem))).gameObject);
			play.Do("tapat " + (int)at.x + " " + (int)at.y, "frames 30");
			Assert.Equal(level, GameState.Instance.levelToLoad);
			world = World.Instance.chunks;
			Assert.Equal(blocks, Types(world));
			Assert.Equal(ground, world.groundColors);
			Assert.Equal(shadows, world.shadows);
			Assert.Equal(3, colour);
			Assert.Equal(colour, World.Instance.currentColor);
			Assert.Equal("PaintMan", Active());
			Assert.Equal(new Vector3(2, 9, -6), Camera.main.GetComponent<CameraOffsetCalculator>().GetOffset());
			Assert.Equal(new Vector3(0, 1, 3), GameObject.Find("BlockMan").transform.position);
			// Leaving again saves into the same file; back on the grid, the new-level tile.
			play.Do("frames 60", "key Escape", "frames 63", "tap LevelFrameNewLevel", "frames 20");
			Assert.Single(Directory.GetFiles(play.Persistent, "*.xml"));
			Assert.Null(GameState.Instance.levelToLoad);
			Assert.Equal(0, World.Instance.blockHeightForPosition(new Vector3(0, 0, 3)));
			Assert.Contains(World.Instance.chunks.blocks, b => b.type > 0);
		}
	}

	[Fact]
	public void LoadNewWorldLoadsALevelFromResourcesAndAMissingOneOnlyLogsAnError() {
		string folder = Engine.resourcesFolder;
		using (var play = new Play("MainScene")) {
			try {
				// Points Resources at a folder inside the test's data folder; the finally block
				// restores the old value for later tests.
				Engine.resourcesFolder = Path.Combine(play.data, "Resources");
				string levels = Directory.CreateDirectory(Path.Combine(Engine.resourcesFolder, "Levels")).FullName;
				play.Do("frames 5", "tap BlockManJumpButton", "frames 30");
				new WorldSaveContainer().SaveWorld(World.Instance.chunks, Path.Combine(levels, "Tower.xml"));
				VoxelChunks world = World.Instance.chunks;
				byte[] blocks = Types(world), ground = (byte[])world.groundColors.Clone(), shadows = (byte[])world.shadows.Clone();
				play.Do("scene MainScene", "frames 5");
				world = World.Instance.chunks;
				byte[] before = Types(world), beforeGround = (byte[])world.groundColors.Clone();
				WorldSaveContainer.LoadNewWorld(world, "Missing");
				Assert.Contains("Error: Couldn't find level file: Missing", play.Log);
				Assert.Equal(before, Types(world));
				Assert.Equal(beforeGround, world.groundColors);
				WorldSaveContainer.LoadNewWorld(world, "Tower");
				// Only cells that are filled in the saved Tower level must match; cells empty
				// there may keep whatever the fresh world had.
				Assert.All(blocks.Zip(Types(world)), p => Assert.True(p.First == 0 || p.First == p.Second));
				Assert.Equal(ground, world.groundColors);
				Assert.Equal(shadows, world.shadows);
			} finally {
				Engine.resourcesFolder = folder;
			}
		}
	}

	[Fact]
	public void ALevelFileThatIsGoneOpensANewWorld() {
		using (var play = new Play("MainScene")) {
			// The path names a file that was never written, so the scene falls back to a new world
			// with BlockMan active.
			GameState.Instance.levelToLoad = Path.Combine(play.Persistent, "VERSION3_gone.xml");
			play.Do("scene MainScene", "frames 5");
			Assert.Contains(World.Instance.chunks.blocks, b => b.type > 0);
			Assert.Equal("BlockMan", Active());
		}
	}

	[Fact]
	public void APhotoOfTheViewIsRenderedAndHandedToTheGalleryThroughATemporaryFile() {
		using (var play = new Play("MainScene")) {
			play.Do("frames 5");
			ScreenShotCamera shooter = (ScreenShotCamera)UnityEngine.Object.FindObjectOfType(typeof(ScreenShotCamera));
			RenderTexture view = shooter.ReturnScreenshot();
			Assert.Equal(1024, view.width);
			Assert.Same(view, shooter.camera.targetTexture);
			Assert.False(shooter.camera.enabled);
			Assert.Equal(Camera.main.transform.position, shooter.transform.position);
			Texture2D photo = new Texture2D(view.width, view.height, TextureFormat.RGB24, false);
			photo.ReadPixels(new Rect(0, 0, view.width, view.height), 0, 0);
			Screenshot.SaveScreenshot(photo);
			// Substring(15) removes the 15 characters of "Storing photo: ", leaving the path.
			string stored = play.Log.Split('\n').Single(l => l.StartsWith("Storing photo: ")).Substring(15).Trim();
			Assert.StartsWith(Application.temporaryCachePath + "/photo", stored);
			Assert.Contains("Calling Plugin", play.Log);
			// The temporary file must be gone once the gallery plugin has been called.
			Assert.False(File.Exists(stored));
		}
	}
}

/*
 * Builds MainScene in an order that lets later parts be wired to earlier ones: world objects,
 * cameras, input, water, audio and pools first, then the four characters through Figure, then the
 * touch and tool controllers, and finally the HUD with one inactive tool set per character. The
 * helpers below each build one kind of object with Build.Obj, Build.Box and Build.Clips and return
 * it for further wiring. The closing Build.Activate wakes the roots together. The pool prefabs
 * come from Engine.CreatePrefab and are not among those roots.
 */
using UnityEngine;

public static partial class Scenes {

	/// <summary>
	/// The voxel world with its four characters (on the empty rows 1 to 10 of z), the HUD camera far
	/// from the world with one group of modules per tool set, music, sounds, pools and prefabs.
	/// </summary>
	static void MainScene() {
		WorldObjects();
		Build.Obj("LevelStart").AddComponent<LevelStart>();
		// The ground is 60 by 1 by 60, centred half a unit down and half a unit over in x and z.
		// Its top face is therefore at y 0, and it spans -29.5 to 30.5 in x and z.
		Build.Box(Build.Obj("Ground"), new Vector3(60, 1, 60), new Vector3(0.5f, -0.5f, 0.5f));
		// Renders every layer except the HUD's; the camera sits 12 up and 8 back and looks down at
		// 45 degrees.
		GameObject main = Camera("Main Camera", "MainCamera", ~(1 << Host.HudLayer));
		main.transform.position = new Vector3(0, 12, -8);
		main.transform.rotation = Quaternion.Euler(45, 0, 0);
		main.AddComponent<CameraOffsetCalculator>();
		// The screenshot camera uses the same mask, so the HUD stays out of screenshots too.
		Camera("ScreenShotCamera", "Untagged", ~(1 << Host.HudLayer)).AddComponent<ScreenShotCamera>();
		Build.Obj("FingerGestures").AddComponent<FingerGestures>();
		Build.Obj("SetTargetFPS").AddComponent<SetTargetFPS>();
		// The grid sits 0.01 above the ground's top face at y 0.
		GameObject grid = Build.Obj("GroundGrid", null, new Vector3(0.5f, 0.01f, 0.5f));
		grid.AddComponent<MeshRenderer>();
		grid.AddComponent<TextureGrid>();
		WaterPlaneSelection water = Build.Obj("Water").AddComponent<WaterPlaneSelection>();
		// The three water variants are children 0.5 below the water root. The reflective one is
		// switched off on its own, so it stays off after the root is activated.
		water.reflectiveBumpWater = Build.Obj("ReflectiveBumpWater", water.gameObject, new Vector3(0, -0.5f, 0));
		water.reflectiveWater = Build.Obj("ReflectiveWater", water.gameObject, new Vector3(0, -0.5f, 0));
		water.reflectiveWater.SetActive(false);
		water.simpleWater = Build.Obj("SimpleWater", water.gameObject, new Vector3(0, -0.5f, 0));

		MusicSync music = Build.Obj("MusicSync").AddComponent<MusicSync>();
		// The tracks follow the index Figure gives each character as musicTrack: BlockMan 0, Crane
		// 1, PaintMan 2, Stomper 3. Track makes each one 32 seconds long.
		music.tracks = new[] { Track("BlockManTrack"), Track("CraneTrack"), Track("PaintManTrack"), Track("StomperTrack") };
		AudioManager sounds = Build.Obj("AudioManager").AddComponent<AudioManager>();
		// The first string ends in a space, so splitting the joined text on single spaces yields
		// one clip name per word. Each name becomes a named clip, and AudioManager makes a source
		// for each clip in its Awake.
		sounds.clips = System.Array.ConvertAll(("buttonPressed switchToggle colorwheelSpin colorwheelWin footstep1 footstep2 rotate jumping blockPlacedVertical "
			+ "falling landing craneLower craneRise craneGrab minorError blockPlaced1 craneTurn craneStep0 craneStep1 craneStep2 craneStep3 paintShot0 paintShot1").Split(' '), Build.Sound);
		// The pool's prefabs are the crane block and the shattered block built below.
		Build.Obj("ObjectPool").AddComponent<ObjectPool>().objectPrefabs = new[] { CraneBlockPrefab(), ShatteredBlockPrefab() };
		// Each prefab is registered under its Resources path, and the last part of the path is
		// passed to Engine.CreatePrefab.
		Build.Prefab("Characters/StretchManIndicator").AddComponent<MeshRenderer>();
		GameObject shot = Build.Prefab("Characters/PaintManShot");
		shot.AddComponent<MeshRenderer>();
		shot.AddComponent<PaintManShot>();

		// BlockMan stands on cell (0, 3) and uses tool set and track 0.
		JumpMan blockMan = Figure<JumpMan>("BlockMan", new Vector3(0, 0, 3), 0, new Color(1, 0.6f, 0.2f));
		// Its follow object is a child one unit above it.
		blockMan.follow = Build.Obj("BlockManFollow", blockMan.gameObject, Vector3.up);
		// Each of the fifteen placeholder clips lasts 0.4 seconds.
		Build.Clips(blockMan.gameObject, 0.4f, "Idle", "Walk", "TurnLeft", "TurnRight", "JumpUp", "JumpUpFinish", "JumpError", "JumpErrorFinish",
			"Stop", "JumpOut", "Fall", "Land", "LandFinish", "JumpBlock", "JumpBlockFinish");

		// The crane's aim starts 2.5 to its right, inside cell (6, 3).
		CraneCharacter crane = Figure<CraneCharacter>("Crane", new Vector3(3.6f, 0, 3), 1, new Color(1, 0.85f, 0.1f));
		// The crane's moving parts hang under its model. The body is 0.8 up and the base 1 up. The
		// arm is 4 above the base, the claw 1.5 towards -x from the arm, and the left and right
		// claws sit under the claw.
		GameObject model = crane.characterModel;
		crane.jumpMan = blockMan.gameObject;
		crane.aim = Build.Obj("CraneAim", crane.gameObject);
		crane.body = Build.Obj("CraneBody", model, new Vector3(0, 0.8f, 0));
		crane.IKScripts = Build.Obj("CraneIK", crane.body);
		crane.wheel1 = Build.Obj("CraneWheel1", crane.body);
		crane.wheel2 = Build.Obj("CraneWheel2", crane.body);
		crane.wheel3 = Build.Obj("CraneWheel3", crane.body);
		crane.craneBase = Build.Obj("CraneBase", model, new Vector3(0, 1, 0));
		crane.extendCrane = Build.Obj("CraneArm", crane.craneBase, new Vector3(0, 4, 0));
		crane.claw = Build.Obj("CraneClaw", crane.extendCrane, new Vector3(-1.5f, 0, 0));
		crane.claws = new[] { Build.Obj("CraneClawLeft", crane.claw), Build.Obj("CraneClawRight", crane.claw) };
		SpiderLegShadows legShadows = Build.Obj("CraneLegShadows", crane.gameObject).AddComponent<SpiderLegShadows>();
		// legs is the same array as crane.legTargets, so filling legs fills the crane's targets.
		// shadows is a separate array used only for legShadows.
		GameObject[] legs = crane.legTargets = new GameObject[4], shadows = new GameObject[4];
		crane.IKNodes = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			// Corners by index: 0 at (-1.2, 0, -1.2), 1 at (1.2, 0, -1.2), 2 at (-1.2, 0, 1.2), 3
			// at (1.2, 0, 1.2). Each IK node sits under the body at 0.6 of its corner (±0.72),
			// each leg target sits under the crane root at the corner, and the names count from 1.
			var corner = new Vector3(i % 2 == 0 ? -1.2f : 1.2f, 0, i < 2 ? -1.2f : 1.2f);
			crane.IKNodes[i] = Build.Obj("CraneIKNode" + (i + 1), crane.body, corner * 0.6f);
			legs[i] = Build.Obj("CraneLeg" + (i + 1), crane.gameObject, corner);
			shadows[i] = Build.Obj("CraneLegShadow" + (i + 1), legShadows.gameObject);
			shadows[i].AddComponent<MeshRenderer>();
		}
		// Leg n and shadow n share an index, so each legN and shadowN pair belongs to the same
		// corner.
		legShadows.leg1 = legs[0]; legShadows.leg2 = legs[1]; legShadows.leg3 = legs[2]; legShadows.leg4 = legs[3];
		legShadows.shadow1 = shadows[0]; legShadows.shadow2 = shadows[1]; legShadows.shadow3 = shadows[2]; legShadows.shadow4 = shadows[3];

		// PaintMan stands on cell (-3, 6) and uses tool set and track 2.
		PaintCharacter paintMan = Figure<PaintCharacter>("PaintMan", new Vector3(-3, 0, 6), 2, new Color(0.3f, 0.6f, 1));
		// The paint man aims at the block man's cell.
		paintMan.aim = Build.Obj("PaintManAim", paintMan.gameObject, new Vector3(3, 0, -3));
		paintMan.aim.AddComponent<MeshRenderer>();
		paintMan.aim.AddComponent<UpdateColor>().shouldUpdateRenderer = true;
		paintMan.face = Build.Obj("PaintManFace", paintMan.characterModel, new Vector3(0, 1.5f, 0.3f));
		Build.Clips(paintMan.face, 0.3f, "Shoot");
		// Turret, barrel and nozzle are chained: the turret is 1 up under the model, the barrel
		// 0.5 above the turret, and the nozzle 0.6 forward of the barrel. Turning the turret
		// therefore carries the barrel and nozzle along.
		paintMan.rotationY = Build.Obj("PaintManTurret", paintMan.characterModel, Vector3.up);
		paintMan.rotationX = Build.Obj("PaintManBarrel", paintMan.rotationY, new Vector3(0, 0.5f, 0));
		paintMan.shotParticleSystem = Build.Obj("PaintManNozzle", paintMan.rotationX, new Vector3(0, 0, 0.6f));
		// The nozzle carries the particle system, and its UpdateColor is set to update the
		// particle system instead of a renderer.
		paintMan.shotParticleSystem.AddComponent<ParticleSystem>();
		paintMan.shotParticleSystem.AddComponent<UpdateColor>().shouldUpdateParticleSystem = true;

		// Stomper stands on cell (-2, 3) and uses tool set and track 3.
		StompCharacter stomper = Figure<StompCharacter>("Stomper", new Vector3(-2, 0, 3), 3, new Color(0.5f, 0.9f, 0.3f));

		TouchController touch = Build.Obj("TouchController").AddComponent<TouchController>();
		// The characters are listed in the order of their tool-set indices, 0 to 3.
		touch.characters = new[] { blockMan.gameObject, crane.gameObject, paintMan.gameObject, stomper.gameObject };
		ToolController tools = Build.Obj("ToolController").AddComponent<ToolController>();
		touch.toolControllerHolder = tools.gameObject;

		// The HUD root sits 1000 units along x, far from the world.
		GameObject hud = Build.Obj("HUD", null, new Vector3(1000, 0, -10));
		// The layer must be set before any HUD child is made, because Build.Obj copies the
		// parent's layer to each child. This gives every module, stick and model under the HUD
		// layer 8.
		hud.layer = Host.HudLayer;
		// This orthographic camera, at depth 1, renders only the HUD layer.
		Camera camera = hud.AddComponent<Camera>();
		camera.orthographic = true;
		camera.cullingMask = 1 << Host.HudLayer;
		camera.depth = 1;
		// Each tool set is made inactive under the HUD, and its modules are built into it while it
		// is inactive.
		GameObject set = ToolSet("BlockManHUD", hud);
		HudJoystick("BlockManJoystick", set, -5, camera);
		HudButton<HUDBlockWalkButton>("BlockManWalkButton", set, 3, camera);
		HudButton<HUDButton>("BlockManJumpButton", set, 5.2f, camera);
		HudWheel("BlockManColorWheel", set, camera);
		GameObject craneSet = ToolSet("CraneHUD", hud);
		HudBall("CraneBall", craneSet, camera);
		HudJoystick("CraneJoystick", craneSet, 3, camera);
		HudButton<HUDButton>("CraneButton", craneSet, 5.2f, camera);
		GameObject paintSet = ToolSet("PaintManHUD", hud);
		HudBall("PaintManBall", paintSet, camera);
		HudButton<HUDButton>("PaintManButton", paintSet, 5.2f, camera);
		HudWheel("PaintManColorWheel", paintSet, camera);
		GameObject stompSet = ToolSet("StomperHUD", hud);
		HudJoystick("StomperJoystick", stompSet, -5, camera);
		HudButton<HUDButton>("StomperJumpButton", stompSet, 5.2f, camera);
		// The sets are given in the order BlockMan, Crane, PaintMan, Stomper, which matches
		// toolSet 0 to 3.
		tools.toolSets = new[] { set, craneSet, paintSet, stompSet };
		// Wakes every root made above in creation order, from the world objects first to the HUD
		// last.
		Build.Activate();
	}

	static void WorldObjects() {
		Build.Obj("WorldHolder");
		Build.Obj("World").AddComponent<World>();
		Build.Obj("ColorSettings").AddComponent<ColorSettings>();
	}

	static AudioClip Track(string name) {
		AudioClip clip = Build.Sound(name);
		// Every music track is given a length of 32 seconds.
		clip.length = 32;
		return clip;
	}

	static GameObject CraneBlockPrefab() {
		// The crane block is made by Engine.CreatePrefab, not as a Build root, so Build.Activate
		// never wakes it. Its children are made through Build.Obj with the block as parent.
		GameObject block = Engine.CreatePrefab("CraneBlock");
		CraneBlock crane = block.AddComponent<CraneBlock>();
		// The renderer sits under blockParent, which carries the 0.3-second BlockManCreateBlock
		// clip; the shadow is a separate child of the block.
		crane.shadows = Build.Obj("CraneBlockShadow", block).AddComponent<FS_ShadowSimple>();
		crane.blockParent = Build.Obj("CraneBlockParent", block);
		Build.Clips(crane.blockParent, 0.3f, "BlockManCreateBlock");
		crane.blockRenderer = Build.Obj("CraneBlockRenderer", crane.blockParent);
		crane.blockRenderer.AddComponent<MeshFilter>();
		crane.blockRenderer.AddComponent<MeshRenderer>();
		return block;
	}

	static GameObject ShatteredBlockPrefab() {
		GameObject block = Engine.CreatePrefab("ShatteredBlock");
		block.AddComponent<BlockExplosion>();
		// Piece i takes its x, y and z from bits 0, 1 and 2 of i; after scaling, each bit maps 0
		// to -0.25 and 1 to 0.25. For example, i 5 (binary 101) gives (0.25, -0.25, 0.25), so the
		// eight pieces fill the cube's corners. These are the local positions BlockExplosion
		// records in Awake.
		for (int i = 0; i < 8; i++)
			Build.Obj("ShatteredPiece" + i, block, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f) * 0.5f).AddComponent<MeshRenderer>();
		return block;
	}

	/// <summary>
	/// A character with its model (Animator), its selection ring and arrow (the indicator shown while
	/// it is active) and a shadow that follows the model.
	/// </summary>
	static T Figure<T>(string name, Vector3 at, int toolSet, Color color) where T : Character {
		// The character root is an inactive root at the given position.
		GameObject go = Build.Obj(name, null, at);
		T character = go.AddComponent<T>();
		// One index picks both the character's tool set and its music track.
		character.toolSet = character.musicTrack = toolSet;
		character.characterModel = Build.Obj(name + "Model", go);
		character.characterModel.AddComponent<Animator>();
		character.characterIndicator = Build.Obj(name + "Indicator", go);
		// The ring and arrow are children of the indicator, each with its own renderer, and the
		// model serves as the circle's root bone.
		SelectionCircle circle = character.characterIndicator.AddComponent<SelectionCircle>();
		circle.rootbone = character.characterModel;
		circle.charactercolor = color;
		circle.verticalOffset = 0.05f;
		circle.ring = Build.Obj(name + "Ring", circle.gameObject);
		circle.ringrenderer = circle.ring.AddComponent<MeshRenderer>();
		circle.arrow = Build.Obj(name + "Arrow", circle.gameObject);
		circle.arrowrenderer = circle.arrow.AddComponent<MeshRenderer>();
		CharacterShadowFollow shadow = Build.Obj(name + "Shadow", go).AddComponent<CharacterShadowFollow>();
		// The model's transform is both followed and used for rotation by the shadow.
		shadow.followTransform = shadow.rotationTransform = character.characterModel.transform;
		return character;
	}

	static GameObject ToolSet(string name, GameObject hud) {
		GameObject set = Build.Obj(name, hud, new Vector3(0, 0, 10));
		// The set is switched off on its own, so it stays off after Build.Activate wakes the HUD
		// root.
		set.SetActive(false);
		return set;
	}

	/// <summary>
	/// Every module is a child of its tool set at a local position, and each is given the HUD
	/// camera as activeCamera.
	/// </summary>
	static T HudModule<T>(string name, GameObject set, Vector3 at, Camera camera) where T : HUDModuleBase {
		T module = Build.Obj(name, set, at).AddComponent<T>();
		module.activeCamera = camera;
		return module;
	}

	/// <summary>
	/// A button at the bottom of the screen; its model (first child) plays the press animations.
	/// </summary>
	static T HudButton<T>(string name, GameObject set, float x, Camera camera) where T : HUDModuleBase {
		// Buttons sit at y -3.3 with a 1.4 square collider; the caller chooses the x.
		T button = HudModule<T>(name, set, new Vector3(x, -3.3f, 0), camera);
		Build.Box(button.gameObject, new Vector3(1.4f, 1.4f, 0.2f));
		GameObject model = Build.Obj(name + "Model", button.gameObject);
		Build.Clips(model, 0.2f, "LeftButtonDown", "LeftButtonUp");
		// Only HUDButton and HUDBlockWalkButton receive the model as buttonModel. Any other module
		// type still gets the model child but no link to it.
		if (button is HUDButton b) b.buttonModel = model;
		if (button is HUDBlockWalkButton w) w.buttonModel = model;
		return button;
	}

	static void HudJoystick(string name, GameObject set, float x, Camera camera) {
		HUDJoystick joystick = HudModule<HUDJoystick>(name, set, new Vector3(x, -3.3f, 0), camera);
		// The stick is a child with its own 0.8 collider; the joystick object itself gets none.
		joystick.stick = Build.Obj(name + "Stick", joystick.gameObject);
		Build.Box(joystick.stick, new Vector3(0.8f, 0.8f, 0.2f));
	}

	static void HudBall(string name, GameObject set, Camera camera) {
		HUDBall ball = HudModule<HUDBall>(name, set, new Vector3(-5, -3.3f, 0), camera);
		// The ball sits at (-5, -3.3) with an AudioSource, a 2 by 2 collider and a sphere child.
		ball.gameObject.AddComponent<AudioSource>();
		Build.Box(ball.gameObject, new Vector3(2, 2, 0.2f));
		ball.ball = Build.Obj(name + "Sphere", ball.gameObject);
	}

	/// <summary>
	/// The colour wheel (its mesh from ColorSettings) with a centre that shows the current colour.
	/// </summary>
	static void HudWheel(string name, GameObject set, Camera camera) {
		// Wheels sit at (5, 3), towards the top right, with a 2.8 square collider.
		HUDColorWheel wheel = HudModule<HUDColorWheel>(name, set, new Vector3(5, 3, 0), camera);
		wheel.gameObject.AddComponent<ColorWheelMesh>();
		Build.Box(wheel.gameObject, new Vector3(2.8f, 2.8f, 0.2f));
		GameObject centre = Build.Obj(name + "Centre", wheel.gameObject);
		centre.AddComponent<MeshRenderer>();
		// The centre gets a renderer, and its UpdateColor is set to update that renderer.
		centre.AddComponent<UpdateColor>().shouldUpdateRenderer = true;
	}
}

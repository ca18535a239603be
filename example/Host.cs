using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part of what Unity does: registers the scene builders, runs frames and turns the
/// commands of a user (one a line) into fingers, keys and frames on the engine stand-in.
/// </summary>
public class Host {

	/// <summary>
	/// The HUD layer in MainScene. The main camera's mask leaves this layer out and the HUD camera
	/// renders only it, so PointOf picks the HUD camera for any HUD object.
	/// </summary>
	public const int HudLayer = 8;

	/// <summary>
	/// Resets the engine before anything else, then creates the two folders and registers the
	/// scenes, so a scene command can load a scene by name afterwards.
	/// </summary>
	public Host(string dataPath) {
		Engine.Reset();
		Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(dataPath, "persistent")).FullName;
		Application.temporaryCachePath = Directory.CreateDirectory(Path.Combine(dataPath, "cache")).FullName;
		Scenes.Register();
	}

	/// <summary>
	/// Runs one command and returns what it prints (empty for most).
	/// </summary>
	public string Run(string line) {
		// A null separator splits on any whitespace and empty entries are dropped, so "  tap   Foo
		// " gives ["tap", "Foo"].
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # print nothing. A missing argument throws
		// IndexOutOfRangeException and a bad number throws FormatException; Program.Main prints
		// these and reads on.
		if (w.Length == 0 || w[0].StartsWith("#")) return "";
		switch (w[0]) {
		// Loading a scene is followed by one frame.
		case "scene": Engine.LoadScene(w[1]); Engine.Step(); break;
		case "frames": Engine.Run(int.Parse(w[1])); break;
		case "tap": Hold(PointOf(w[1]), 1); break;
		case "hold": Hold(PointOf(w[1]), int.Parse(w[2])); break;
		case "tapat": Hold(new Vector2(float.Parse(w[1]), float.Parse(w[2])), 1); break;
		// The finger moves by the given screen offsets, in 10 steps unless a fifth word gives the
		// count.
		case "drag": Drag(PointOf(w[1]), new Vector2(float.Parse(w[2]), float.Parse(w[3])), w.Length > 4 ? int.Parse(w[4]) : 10); break;
		// The key name is matched to KeyCode ignoring case, so "key escape" works. An unknown name
		// throws ArgumentException.
		case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Step(); break;
		case "pause": Engine.SetPaused(true); break;
		// Pausing runs no frame; resuming runs one.
		case "resume": Engine.SetPaused(false); Engine.Step(); break;
		case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); break;
		case "board": TelvelixGrowTool.Facade.androidBoard = w[1]; break;
		case "lock": ParentalLock.visible = w[1] == "on"; break;
		case "show": return Show();
		default: return "unknown command: " + w[0] + "\n";
		}
		return "";
	}

	/// <summary>
	/// Finger 0 stays down for the given number of frames, then two more frames run after it is
	/// lifted, so a tap is one frame held.
	/// </summary>
	void Hold(Vector2 point, int frames) {
		Engine.FingerDown(0, point);
		Engine.Run(frames);
		Engine.FingerUp(0, point);
		Engine.Run(2);
	}

	/// <summary>
	/// With steps 10 and delta (100, 0), one frame passes with the finger down. The finger then
	/// moves to from+(10,0), from+(20,0) and so on up to from+(100,0), one frame each, and is
	/// lifted where the last move ended. With steps 0 the loop does nothing and the finger goes
	/// straight from down to up.
	/// </summary>
	void Drag(Vector2 from, Vector2 delta, int steps) {
		Engine.FingerDown(0, from);
		Engine.Step();
		for (int i = 1; i <= steps; i++) {
			Engine.FingerMove(0, from + delta * ((float)i / steps));
			Engine.Step();
		}
		Engine.FingerUp(0, from + delta);
		Engine.Run(2);
	}

	/// <summary>
	/// The screen point of a named object, through the camera that shows its layer.
	/// </summary>
	public static Vector2 PointOf(string name) {
		// GameObject.Find sees only active objects, so an object inside an inactive tool set or
		// grid cannot be tapped by name.
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object named " + name);
		return PointOf(go);
	}

	public static Vector2 PointOf(GameObject go) {
		// Among the cameras that render the object's layer, the one with the highest depth is
		// used. For layer 8 in MainScene that is the HUD camera.
		Camera camera = Camera.allCameras.Where(c => (c.cullingMask & (1 << go.layer)) != 0).OrderByDescending(c => c.depth).First();
		Collider collider = go.GetComponent<Collider>();
		// The collider's bounds centre is used when there is a collider, so a tap lands in the
		// middle of the box that receives it rather than at the pivot.
		Vector3 p = camera.WorldToScreenPoint(collider != null ? collider.bounds.center : go.transform.position);
		return new Vector2(p.x, p.y);
	}

	public string Show() {
		var s = new StringBuilder();
		s.AppendLine("scene: " + Application.loadedLevelName);
		// The world part is written only while a World exists. With no active character, the grid
		// is centred on cell 0,0.
		if (World._instance != null) {
			var tools = UnityEngine.Object.FindObjectOfType(typeof(ToolController)) as ToolController;
			Character c = tools != null ? tools.activeCharacter : null;
			Vector3 at = c != null ? c.transform.position : Vector3.zero;
			// Positions are rounded to whole cells; for example, x 3.6 becomes cell 4.
			int x = Mathf.RoundToInt(at.x), z = Mathf.RoundToInt(at.z);
			if (c != null) s.AppendLine("active: " + c.name + " at cell " + x + "," + z + " height " + Mathf.RoundToInt(at.y));
			s.AppendLine("colour: " + World.Instance.currentColor);
			s.AppendLine("heights around (x to the right, z upwards, the active character in the centre):");
			// Seven rows run from dz 3 down to -3 and seven columns from dx -3 to 3. The top row
			// is the highest z, and the centre value is the active character's cell.
			for (int dz = 3; dz >= -3; dz--) {
				for (int dx = -3; dx <= 3; dx++) {
					s.Append(World.Instance.blockHeightForPosition(new Vector3(x + dx, 0, z + dz)));
					s.Append(dx == 3 ? "\n" : " ");
				}
			}
		}
		if (UnityEngine.Object.FindObjectOfType(typeof(GridManager)) != null) {
			// The page is stored counting from zero and shown counting from one.
			s.AppendLine("menu page: " + (GameState.Instance.currentMenuPage + 1));
			foreach (GridItem item in UnityEngine.Object.FindObjectsOfType(typeof(GridItem))) {
				Vector2 p = PointOf(item.gameObject);
				s.AppendLine("  tile " + Path.GetFileName(item.imageName) + (item.didLoadImage ? " (thumbnail)" : "") + " at " + p.x + " " + p.y);
			}
		}
		// Only .xml files whose names contain VERSION3 count as saved levels; they are listed
		// sorted by name.
		string[] levels = Directory.GetFiles(Application.persistentDataPath, "*VERSION3*.xml");
		s.AppendLine("saved levels: " + levels.Length);
		foreach (string level in levels.OrderBy(f => f)) s.AppendLine("  " + Path.GetFileName(level));
		return s.ToString();
	}
}

using UnityEngine;

/// <summary>
/// On the object named "ColorSettings": the colour wheel's block colours and the ground tones.
/// </summary>
public class ColorSettings : MonoBehaviour {
	public Color[] blockColors = {
		new Color(0.9f, 0.2f, 0.2f), new Color(1f, 0.55f, 0.1f), new Color(1f, 0.9f, 0.2f), new Color(0.3f, 0.8f, 0.25f),
		new Color(0.2f, 0.75f, 0.9f), new Color(0.2f, 0.35f, 0.9f), new Color(0.6f, 0.3f, 0.85f), new Color(1f, 0.5f, 0.75f)
	};

	// Ground types 33..42 are looked up as 32..41, so index = type - 33.
	public Color[] groundColors = {
		new Color(0.45f, 0.7f, 0.3f), new Color(0.5f, 0.75f, 0.3f), new Color(0.4f, 0.65f, 0.28f), new Color(0.55f, 0.72f, 0.35f),
		new Color(0.48f, 0.68f, 0.25f), new Color(0.42f, 0.72f, 0.32f), new Color(0.52f, 0.7f, 0.28f), new Color(0.46f, 0.74f, 0.34f),
		new Color(0.5f, 0.66f, 0.3f), new Color(0.44f, 0.7f, 0.26f)
	};
}

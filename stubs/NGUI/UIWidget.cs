// Stand-in for NGUI's widgets and NGUITools (NGUI is not available here): colour, alpha and texture are kept, nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
	/// <summary>
	/// Does nothing in this stub; NGUI's widgets snap their size and position to whole pixels here.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
	[SerializeField] Material mMat;
	public Material material { get { return mMat ?? (mMat = new Material(Shader.Find("Unlit/Texture"))); } set { mMat = value; } }

	public override void MakePixelPerfect()
	{
		Texture2D tex = material.mainTexture as Texture2D;
		if (tex != null) transform.localScale = new Vector3(tex.width, tex.height, 1f);
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static T AddWidget<T>(GameObject parent) where T : UIWidget
	{
		GameObject go = new GameObject(typeof(T).Name.Substring(2));
		go.layer = parent.layer;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go.AddComponent<T>();
	}
}

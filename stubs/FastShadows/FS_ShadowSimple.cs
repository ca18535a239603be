// Stand-in for Fast Shadows' FS_ShadowSimple (a blob-shadow renderer, not available here): draws nothing.
using UnityEngine;

public class FS_ShadowSimple : MonoBehaviour
{
	public void UpdateGeometry() { }
}

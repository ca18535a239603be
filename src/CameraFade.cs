using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a full-screen widget to opaque in half a second (at once when instant), then loads the scene.
/// </summary>
public class CameraFade : MonoBehaviour
{
    public UIWidget widget;

    public void FadeOut(string scene, bool instant)
    {
        StartCoroutine(FadeOutRoutine(scene, instant ? 1 : 0));
    }

    IEnumerator FadeOutRoutine(string scene, float alpha)
    {
        while(alpha < 1) {
            alpha = Mathf.Clamp01(alpha + Time.deltaTime * 2);
            widget.alpha = alpha;
            yield return new WaitForEndOfFrame();
        }
        Application.LoadLevel(scene);
    }
}

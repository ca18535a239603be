/*
 * Called every frame, fades the material alpha in at 2 per second or out at 4, deactivating the
 * object only after alpha reaches zero.
 */
using UnityEngine;

public class StretchManIndicator : MonoBehaviour
{
	private float alpha;
	private bool isShowing = false;

	public void show( bool shouldShow ) {
		if(shouldShow) {
			gameObject.SetActive(true);
		}
		else if(alpha <= 0f) {
			gameObject.SetActive(false);
		}

		if(shouldShow) {
			alpha += 2f * Time.deltaTime;
		}
		else {
			alpha -= 4f * Time.deltaTime;
		}
		alpha = Mathf.Clamp01(alpha);
		renderer.material.color = new Color(1f,1f,1f,alpha);
	}
}

/*
 * Fades every UIWidget in this object's hierarchy in when the object is enabled and out on
 * request. The widget list comes from a recursive depth-first walk; FadeIn reuses it, while
 * FadeOut clears and rebuilds it first. Fading in enables every BoxCollider below the object and
 * raises alpha at 4 per second (about 0.25 s); FadeOut disables them, stops any running fade,
 * lowers alpha at 2 per second (about 0.5 s) and then deactivates the object, so enabling it again
 * starts a new fade-in.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

public class FadeWidget : MonoBehaviour
{

    ArrayList widgets = new ArrayList();

    // Use this for initialization
    void Start()
    {
        // Unity calls OnEnable before Start, so the first FadeIn runs on an empty list; its
        // running coroutine picks up these widgets on later frames, after this loop zeroes them.
        addWidgets(transform);
        foreach (UIWidget widget in widgets)
        {
            widget.alpha = 0;
        }
    }

    private void addWidgets(Transform t)
    {
        UIWidget w = t.GetComponent<UIWidget>();
        if (w != null)
        {
            widgets.Add(w);
        }

        for (int i=0; i<t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            addWidgets(child);
        }
    }

    private void SetCollidersEnabled(Transform t, bool _enabled)
    {
        BoxCollider col = t.GetComponent<BoxCollider>();
        if (col != null)
        {
            col.enabled = _enabled;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            SetCollidersEnabled(child, _enabled);
        }
    }

    void OnEnable()
    {
        FadeIn();
    }

    void FadeIn()
    {
        foreach (UIWidget widget in widgets)
        {
            widget.alpha = 0;
        }
        SetCollidersEnabled(transform, true);
        StartCoroutine(FadeInRoutine());
    }

    public void FadeOut()
    {
        SetCollidersEnabled(transform, false);
        // A fade-in still running would raise the alpha again.
        StopAllCoroutines();
        widgets.Clear();
        addWidgets(transform);
        StartCoroutine(FadeOutRoutine());
    }

    IEnumerator FadeOutRoutine()
    {
        float alpha = 1;
        while (alpha > 0) 
        {
            // Example: at 60 frames per second each step is about 0.033, so the fade-out takes
            // roughly 30 frames before alpha reaches 0.
            alpha = Mathf.Clamp01(alpha-=Time.deltaTime*2);
            foreach (UIWidget widget in widgets)
            {
                widget.alpha = alpha;
            }
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }

    IEnumerator FadeInRoutine()
    {
        float alpha = 0;
        while (alpha < 1) 
        {
            alpha = Mathf.Clamp01(alpha+=Time.deltaTime*4);
            foreach (UIWidget widget in widgets)
            {
                widget.alpha = alpha;
            }
            yield return new WaitForEndOfFrame();
        }
    }
}

/*
 * Plays the lid's FingerDown, FingerOut or FingerUp animation when LevelBoxes calls the matching
 * method.
 */
using UnityEngine;

public class LevelBox : MonoBehaviour
{
    public GameObject lid;
    
    [System.NonSerialized]
    public LevelBoxes levelBoxes;
    
    public void FingerDown()
    {
        lid.animation.Play("FingerDown");
    }

    public void FingerOut()
    {
        lid.animation.Play("FingerOut");
    }
    
    public void FingerUp()
    {
        lid.animation.Play("FingerUp");
    }
}

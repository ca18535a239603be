/*
 * Keeps this object's sprite, renderer material or particle start color in step with the world's
 * active color. While enabled it listens to World's changedActiveColor event and applies the
 * current color at once, so the object is correct before the first change; each flag chooses which
 * target is updated.
 */
using UnityEngine;

public class UpdateColor : MonoBehaviour
{
    public bool shouldUpdateUISprite;
    public bool shouldUpdateRenderer;
    public bool shouldUpdateParticleSystem;

    public Color lerpTowardsColor = Color.white;
    public float lerpFactor;

    private void OnEnable()
    {
        World.Instance.changedActiveColor += HandleWorldInstancechangedActiveColor;
        HandleWorldInstancechangedActiveColor(World.Instance.currentColor);
    }

    private void OnDisable()
    {
        if (World._instance != null)
            World.Instance.changedActiveColor -= HandleWorldInstancechangedActiveColor;
    }

    private void HandleWorldInstancechangedActiveColor(int color)
    {
        Color newColor = World.Instance.colorForBlockType(color);
        // lerpFactor 0 keeps the block color and 1 uses lerpTowardsColor; with the default white
        // and 0.5 the result is the block color halfway to white.
        newColor = Color.Lerp(newColor,lerpTowardsColor,lerpFactor);
        if(shouldUpdateUISprite) {
            updateSprite(newColor);
        }

        if(shouldUpdateRenderer) {
            updateRenderer(newColor);
        }

        if (shouldUpdateParticleSystem) {
            updateParticle(newColor);
        }        
    }

    private void updateSprite(Color newColor)
    {
        UISprite sprite = gameObject.GetComponent<UISprite>();
        if(sprite != null) {
            sprite.color = newColor;
        }

    }

    private void updateRenderer(Color newColor)
    {
        if(gameObject.renderer != null) {
            renderer.material.color = newColor;
        }
    }

    private void updateParticle(Color newColor)
    {
        ParticleSystem particle = gameObject.GetComponent<ParticleSystem>();
        particle.startColor = newColor;
    }


}

/*
 * Provides the shared base for controllable characters, which subclasses extend by overriding its
 * virtual hooks. Initialize caches the CharacterController and the model's Animator, sets a
 * default bounding box and hides the indicator. Activation goes through willBecomeActive, which
 * marks the character active, switches the music track and shows the indicator. Deactivation goes
 * through willDeactivateCharacter, which clears wheel and ball input and hides the indicator
 * again. directionVector turns a direction relative to the model into a horizontal world vector,
 * and SetBooleanWhenReachedState sets an animator flag once a given state is reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public enum CharacterDirection
{
    left,
    right,
    forward,
    back,
};

public class CharacterPosition
{
    public Vector3 position;
    public Quaternion rotation;
}

[RequireComponent(typeof(CharacterController))]
public class Character : MonoBehaviour
{

    [NonSerialized]
    public CharacterController characterController;
    [NonSerialized]
    public ArrayList allCharacters = new ArrayList();

    [NonSerialized]
    public Animator animator;

    [NonSerialized]
    public Vector2 ballRotationSpeed;

    public GameObject characterIndicator;

    public float headHeight = 3f;

    public int toolSet;

    public GameObject characterModel;

    public int wheelDirection;
    public float wheelAngle;

    public float height = 0;

    public int maxHeight;

    public bool draggingScrollWheel;

    public bool isIdling = false;

    public int blockColor;

    /// <summary>
    /// Readers use the size and may replace the center with the character's position.
    /// </summary>
    public Bounds bounds;

    public bool isActive;

    public int musicTrack;

    public virtual Boolean SwitchValue()
    {
        return false;
    }

    /// <summary>
    /// Must run before currentAnimationIndex or the activation hooks, since they use the cached
    /// Animator and the indicator.
    /// </summary>
    public void Initialize()
    {
        characterController = gameObject.GetComponent<CharacterController>();
        animator = characterModel.GetComponent<Animator>();

        // Default box is 1.95 units per side, centred 1.5 above the origin; subclasses can
        // overwrite it afterwards.
        bounds.size = Vector3.one * 1.95f;
        bounds.center = Vector3.up * 1.5f;

        characterIndicator.SetActive(false);
    }

    public virtual void willDeactivateCharacter()
    {
        // Cleared so a character that becomes active again does not resume the last turn or roll
        // input.
        wheelAngle = 0;
        ballRotationSpeed = Vector2.zero;
        wheelDirection = 0;

        isActive = false;

        characterIndicator.SetActive(false);
    }

    public virtual void didDeactivateCharacter()
    {

    }

    public virtual void willBecomeActive()
    {
        isActive = true;

        MusicSync.ChangeTrack(musicTrack);

        characterIndicator.SetActive(true);
    }

    public virtual GameObject followObject()
    {
        return gameObject;
    }

    ////// Movement / Actions

    public void TryTurn(bool right)
    {
        // Subclasses veto turning by overriding canTurn; a refused turn is silently dropped.
        if (canTurn() == false)
        {
            return;
        }

        if (right)
        {
            Turn(true);
        }
        else
        {
            Turn(false);
        }
    }

    public Vector3 gridPositionRelativeToCharacter(CharacterDirection d)
    {
        Vector3 dV = directionVector(d);

        // The result lies one unit from the model in the given direction, because directionVector
        // returns a unit vector.
        return characterModel.transform.position + dV;
    }

    public Vector3 directionVector(CharacterDirection d)
    {
        float dirAngle = angleForDirection(d);
        float charAngle = characterModel.transform.rotation.eulerAngles.y;
        // Degrees to radians. Example: model yaw 90 plus "left" (-90) gives 0, so the result is
        // (0, 0, 1).
        float totalAngle = (dirAngle + charAngle) * Mathf.PI / 180;

        // Sine goes to x and cosine to z, so yaw 0 points along +Z and yaw 90 along +X.
        return new Vector3(Mathf.Sin(totalAngle), 0, Mathf.Cos(totalAngle));
    }

    float angleForDirection(CharacterDirection d)
    {
        switch (d)
        {
            case CharacterDirection.left:
                return -90;
            case CharacterDirection.right:
                return 90;
            case CharacterDirection.forward:
                return 0;
            case CharacterDirection.back:
                return 180;
            default:
                // Values outside the enum count as forward.
                return 0;
        }
    }

    public int currentAnimationIndex()
    {
        // Only layer 0 of the animator is checked.
        return animator.GetCurrentAnimatorStateInfo(0).nameHash;
    }

    public IEnumerator SetBooleanWhenReachedState(int animationStateIndex, string name, bool _value)
    {
        // Polls once per frame; if the state is never reached the flag is never set and the
        // coroutine keeps waiting.
        while (currentAnimationIndex() != animationStateIndex)
        {
            yield return new WaitForEndOfFrame();
        }
        animator.SetBool(name, _value);
    }
    public virtual void Turn(bool right)
    {
    }

    public virtual bool canTurn()
    {
        return true;
    }

    public virtual void ButtonPressed(bool pressed)
    {
    }

    public virtual void SecondButtonPressed(bool pressed, bool buttonIsDisabled = false)
    {
    }

    public virtual void Action()
    {
    }

    public virtual void ToggleSwitch(bool active)
    {
    }

    public virtual float HeadHeight()
    {
        return headHeight;
    }
}

using UnityEngine;

public class CharacterShadowFollow : MonoBehaviour
{

    public Transform followTransform;

    public Transform rotationTransform;

    // Use this for initialization
    void Start()
    {
        // dont inherit the parent's scale
        transform.parent = null;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.rotation = rotationTransform.rotation;
        // Kept two units above the followed transform. This runs in LateUpdate so it sees that
        // frame's final position.
        transform.position = followTransform.position + Vector3.up * 2;
    }
}

using UnityEngine;

/// <summary>
/// Keeps its object at the target's position plus offset (the camera on the ragdoll, the
/// electrocution particles on the player).
/// </summary>
public class FollowTarget : MonoBehaviour
{
    public GameObject targetFollowObj;
    public Vector3 offset = Vector3.zero;

    // LateUpdate, so the target has already moved this frame.
    void LateUpdate()
    {
        // Nothing to follow before a target is given or after it is destroyed.
        if (targetFollowObj == null)
            return;

        transform.position = targetFollowObj.transform.position + offset;
    }
}

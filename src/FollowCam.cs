using UnityEngine;

/// <summary>
/// Keeps this object at target's position plus offset, after everything has moved.
/// </summary>
public class FollowCam : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        transform.position = target.position + offset;
    }
}

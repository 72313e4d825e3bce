using UnityEngine;

/// <summary>
/// The scene's waypoints are the children of this object. Instance is null in a scene without
/// one.
/// </summary>
public class WaypointsManager : MonoBehaviour
{
    public static WaypointsManager Instance = null;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Returns null when there are no waypoints.
    /// </summary>
    public Transform GetRandomWaypoint()
    {
        if (transform.childCount == 0)
        {
            return null;
        }
        return transform.GetChild(Random.Range(0, transform.childCount));
    }
}

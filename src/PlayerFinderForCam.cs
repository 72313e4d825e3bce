/*
 * Each LateUpdate reads Game.player, which Game sets on a player spawn event and clears on death,
 * so between a death and the next spawn the camera stays where it last was.
 */
using UnityEngine;

/// <summary>
/// Keeps mainCamera over the living player, holding the camera's own z.
/// </summary>
public class PlayerFinderForCam : MonoBehaviour
{
    public static PlayerFinderForCam Instance = null;

    public Camera mainCamera;

    void Awake()
    {
        Instance = this;
        // Without an assigned camera, a Camera on this same object is used.
        if (mainCamera == null)
        {
            mainCamera = GetComponent<Camera>();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    void LateUpdate()
    {
        if (Game.Instance == null || Game.Instance.player == null)
        {
            return;
        }

        Vector3 position = Game.Instance.player.transform.position;
        position.z = mainCamera.transform.position.z;
        mainCamera.transform.position = position;
    }
}

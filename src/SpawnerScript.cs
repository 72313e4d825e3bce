using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Spawns a copy of prefab at this object's position, or at a random point of the areaSize box
/// around it, and reports the copy through onSpawn.
/// </summary>
public class SpawnerScript : MonoBehaviour
{
    public GameObject prefab;
    public Vector2 areaSize = Vector2.zero;

    [SerializeField]
    public UnityEvent<GameObject> onSpawn = new UnityEvent<GameObject>();

    /// <summary>
    /// Without a prefab nothing spawns and onSpawn is not raised.
    /// </summary>
    public void Spawn()
    {
        if (prefab == null)
        {
            return;
        }

        Vector3 position = transform.position;
        position.x += Random.Range(-areaSize.x, areaSize.x) * 0.5f;
        position.y += Random.Range(-areaSize.y, areaSize.y) * 0.5f;
        GameObject spawned = Instantiate(prefab, position, Quaternion.identity);
        onSpawn.Invoke(spawned);
    }
}

using UnityEngine;

/// <summary>
/// Removes its object when activated, e.g. a floating bar when its owner dies.
/// </summary>
public class DestroyObject : MonoBehaviour
{
    public void ActivateDestroy()
    {
        Destroy(gameObject);
    }
}

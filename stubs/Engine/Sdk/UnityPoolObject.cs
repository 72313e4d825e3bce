// Stand-in of the UnityPoolManager asset: the base of pooled scripts; Push hands the object back to the pool.
using UnityEngine;

public class UnityPoolObject : MonoBehaviour
{
    /// <summary>The prefab this object was made from, null for an object that was not made by the pool.</summary>
    internal UnityPoolObject poolPrefab;

    public void Push()
    {
        UnityPoolManager.Instance.Push(this);
    }
}

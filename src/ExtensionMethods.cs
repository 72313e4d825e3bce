using UnityEngine;

public static class ExtensionMethods
{
    /// <summary>
    /// Destroys every child object. As with Destroy, they go at the end of the frame.
    /// </summary>
    public static void DestroyChildren(this Transform transform)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Returns the object's component of type T, adding one when it has none.
    /// </summary>
    public static T MyGetComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }
}

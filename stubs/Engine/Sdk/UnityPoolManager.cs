// Stand-in of the UnityPoolManager asset: reuses pushed (inactive) objects of a prefab before it instantiates new ones.
using System.Collections.Generic;
using UnityEngine;

public class UnityPoolManager : MonoBehaviour
{
    private static UnityPoolManager instance;
    private readonly Dictionary<UnityPoolObject, Stack<UnityPoolObject>> pushed = new Dictionary<UnityPoolObject, Stack<UnityPoolObject>>();

    /// <summary>Made on first use on an object of its own that survives scene loads.</summary>
    public static UnityPoolManager Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("UnityPoolManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<UnityPoolManager>();
            }
            return instance;
        }
    }

    public T PopOrCreate<T>(T prefab, Vector3 position, Quaternion rotation) where T : UnityPoolObject
    {
        Stack<UnityPoolObject> stack;
        if (pushed.TryGetValue(prefab, out stack))
        {
            while (stack.Count > 0)
            {
                var item = stack.Pop();
                // One destroyed with its scene is gone from the pool too.
                if (item == null)
                {
                    continue;
                }
                item.transform.position = position;
                item.transform.rotation = rotation;
                item.gameObject.SetActive(true);
                return (T)item;
            }
        }
        T created = Instantiate(prefab, position, rotation);
        created.poolPrefab = prefab;
        return created;
    }

    public void Push(UnityPoolObject item)
    {
        item.gameObject.SetActive(false);
        UnityPoolObject key = item.poolPrefab != null ? item.poolPrefab : item;
        Stack<UnityPoolObject> stack;
        if (!pushed.TryGetValue(key, out stack))
        {
            stack = new Stack<UnityPoolObject>();
            pushed[key] = stack;
        }
        if (!stack.Contains(item))
        {
            stack.Push(item);
        }
    }
}

using UnityEngine;

/// <summary>
/// Одиночка, который переживает загрузку сцен. Первая копия становится s_Instance,
/// любая следующая уничтожает себя.
/// </summary>
public class PersistentSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T s_Instance;

	public static T Instance
	{
		get
		{
			// A scene copy whose Awake has not run yet is found as well.
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType<T>();
			}
			return s_Instance;
		}
	}

	protected virtual void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this as T;
		}
		if (s_Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
}

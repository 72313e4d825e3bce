using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Хранит до трех профилей в PlayerPrefs (JSON под ключами слотов) и выбранный профиль.
/// Профиль сохраняется при изменении очков и бутылок, при смене сцены, потере фокуса и выходе.
/// </summary>
public class DataManager : PersistentSingleton<DataManager>
{
	private static readonly string[] profileKeys = { "profile_1", "profile_2", "profile_3" };
	private const string selectedProfileKey = "selected_profile";

	private ProfileData profile;

	public ProfileData Profile
	{
		get
		{
			if (profile == null)
			{
				CreateProfile();
			}
			return profile;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (s_Instance != this)
		{
			return;
		}
		if (profile == null)
		{
			CreateProfile();
		}
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void OnDestroy()
	{
		if (s_Instance != this)
		{
			return;
		}
		SceneManager.sceneLoaded -= OnSceneLoaded;
		Save();
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		Save();
	}

	void OnApplicationFocus(bool hasFocus)
	{
		if (!hasFocus)
		{
			Save();
		}
	}

	void OnApplicationQuit()
	{
		Save();
	}

	/// <summary>
	/// Writes the current profile under the selected key.
	/// </summary>
	public void Save()
	{
		if (profile == null)
		{
			return;
		}
		PlayerPrefs.SetString(GetSelectedProfile(), JsonUtility.ToJson(profile));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// How many of the three slots hold a profile.
	/// </summary>
	public int CountsProfiles()
	{
		int count = 0;
		foreach (string key in profileKeys)
		{
			if (PlayerPrefs.HasKey(key))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The PlayerPrefs key of the selected profile; the first slot when none was chosen yet.
	/// </summary>
	public string GetSelectedProfile()
	{
		return PlayerPrefs.GetString(selectedProfileKey, profileKeys[0]);
	}

	/// <summary>
	/// Saves the current profile and switches to the one under this key; an empty slot gets a fresh
	/// profile. Keys other than the three slots are refused.
	/// </summary>
	public void SetSelectedProfile(string key)
	{
		if (System.Array.IndexOf(profileKeys, key) < 0 || key == GetSelectedProfile())
		{
			return;
		}
		Save();
		PlayerPrefs.SetString(selectedProfileKey, key);
		LoadProfile(key);
	}

	/// <summary>
	/// Loads the selected profile; a first run saves a fresh one.
	/// </summary>
	private void CreateProfile()
	{
		profile = gameObject.AddComponent<ProfileData>();
		profile.onSkillChange.AddListener(Save);
		profile.onBottleChange.AddListener(Save);
		LoadProfile(GetSelectedProfile());
	}

	private void LoadProfile(string key)
	{
		if (PlayerPrefs.HasKey(key))
		{
			profile.Load(PlayerPrefs.GetString(key));
		}
		else
		{
			profile.id = key;
			profile.nameUser = "Player";
			profile.isMine = true;
			profile.iconID = System.Array.IndexOf(profileKeys, key) + 1;
			profile.ResetProfile();
			Save();
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// Общие настройки игры, сохраняются в PlayerPrefs.
/// </summary>
public class GlobalOptions : Singleton<GlobalOptions>
{
	private const string hideNameKey = "option_hide_name";
	private const string firstRunKey = "option_first_run";
	private const string soundVolumeKey = "option_sound_volume";
	private const string musicVolumeKey = "option_music_volume";

	/// <summary>
	/// Raised after the settings are saved.
	/// </summary>
	public static Action onSettingChange;

	// Names over the bacteria are shown while this is true.
	public bool showName = true;
	public bool isFirstRun = true;
	public float soundVolume = 1f;
	public float musicVolume = 1f;

	protected GlobalOptions() { }

	void Awake()
	{
		showName = PlayerPrefs.GetInt(hideNameKey, showName ? 1 : 0) == 1;
		isFirstRun = PlayerPrefs.GetInt(firstRunKey, isFirstRun ? 1 : 0) == 1;
		soundVolume = PlayerPrefs.GetFloat(soundVolumeKey, soundVolume);
		musicVolume = PlayerPrefs.GetFloat(musicVolumeKey, musicVolume);
	}

	public void SaveSettings()
	{
		PlayerPrefs.SetInt(hideNameKey, showName ? 1 : 0);
		PlayerPrefs.SetInt(firstRunKey, isFirstRun ? 1 : 0);
		PlayerPrefs.SetFloat(soundVolumeKey, soundVolume);
		PlayerPrefs.SetFloat(musicVolumeKey, musicVolume);
		PlayerPrefs.Save();
		if (onSettingChange != null)
		{
			onSettingChange();
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// Статистика запусков для окна оценки: число сессий, время запуска, показ и ответ на диалог.
/// Хранится в PlayerPrefs; ответ на диалог сбрасывается с новой версией приложения.
/// </summary>
public class ApplicationStatistic : Singleton<ApplicationStatistic>
{
	private const string sessionsCountKey = "stat_sessions_count";
	private const string appLaunchAtKey = "stat_app_launch_at";
	private const string dialogShownAtKey = "stat_dialog_shown_at";
	private const string dialogIsRatedKey = "stat_dialog_is_rated";
	private const string dialogIsRejectedKey = "stat_dialog_is_rejected";
	private const string appVersionKey = "stat_app_version";

	protected ApplicationStatistic() { }

	public int SessionsCount
	{
		get { return PlayerPrefs.GetInt(sessionsCountKey, 0); }
	}

	public int AppLaunchAt
	{
		get { return PlayerPrefs.GetInt(appLaunchAtKey, 0); }
	}

	public int DialogShownAt
	{
		get { return PlayerPrefs.GetInt(dialogShownAtKey, 0); }
		set { PlayerPrefs.SetInt(dialogShownAtKey, value); }
	}

	public bool DialogIsRated
	{
		get { return PlayerPrefs.GetInt(dialogIsRatedKey, 0) == 1; }
		set { PlayerPrefs.SetInt(dialogIsRatedKey, value ? 1 : 0); }
	}

	public bool DialogIsRejected
	{
		get { return PlayerPrefs.GetInt(dialogIsRejectedKey, 0) == 1; }
		set { PlayerPrefs.SetInt(dialogIsRejectedKey, value ? 1 : 0); }
	}

	/// <summary>
	/// Counts this session and stamps its launch time.
	/// </summary>
	void Awake()
	{
		if (PlayerPrefs.GetString(appVersionKey, string.Empty) != Application.version)
		{
			PlayerPrefs.SetString(appVersionKey, Application.version);
			DialogIsRated = false;
			DialogIsRejected = false;
		}
		PlayerPrefs.SetInt(sessionsCountKey, SessionsCount + 1);
		PlayerPrefs.SetInt(appLaunchAtKey, GetTime());
	}

	/// <summary>
	/// Whole seconds since 1970-01-01 UTC.
	/// </summary>
	public static int GetTime()
	{
		return (int)Math.Floor((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
	}
}

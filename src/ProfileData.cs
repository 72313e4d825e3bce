using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Профиль игрока (или бота): уровень, опыт, ДНК, очки стат и навыков, бутылки.
/// Хранится в PlayerPrefs как JSON через DataManager.
/// </summary>
public class ProfileData : MonoBehaviour
{
	public string id = string.Empty;
	public string nameUser = "Player";
	// 1-based index of the profile icon.
	public int iconID = 1;
	// The local player's own profile.
	public bool isMine;
	public string LastLevelName = "stage1";

	public int level = 1;
	public float experience;
	public float experienceMax;
	public float health;
	public float healthMax;
	public int freeDNA;

	public int wincount;
	public int losecount;
	public int score;

	// Kills and deaths of the current battle.
	public int KillCount;
	public int DeathCount;

	[SerializeField] private int m_freePoints;
	[SerializeField] private int m_healthPoints;
	[SerializeField] private int m_forcePoints;
	[SerializeField] private int m_speedPoints;
	[SerializeField] private int m_acidSkillPoints;
	[SerializeField] private int m_powerSkillPoints;
	[SerializeField] private int m_freezSkillPoints;

	[SerializeField] private int m_healthGain;
	[SerializeField] private int m_forceGain;
	[SerializeField] private int m_speedGain;

	// Raised when stat or skill points change.
	[NonSerialized]
	public UnityEvent onSkillChange = new UnityEvent();

	// Raised when a bottle count changes.
	[NonSerialized]
	public UnityEvent onBottleChange = new UnityEvent();

	public int freePoints { get { return m_freePoints; } set { SetSkill(ref m_freePoints, value); } }
	public int healthPoints { get { return m_healthPoints; } set { SetSkill(ref m_healthPoints, value); } }
	public int forcePoints { get { return m_forcePoints; } set { SetSkill(ref m_forcePoints, value); } }
	public int speedPoints { get { return m_speedPoints; } set { SetSkill(ref m_speedPoints, value); } }
	public int acidSkillPoints { get { return m_acidSkillPoints; } set { SetSkill(ref m_acidSkillPoints, value); } }
	public int powerSkillPoints { get { return m_powerSkillPoints; } set { SetSkill(ref m_powerSkillPoints, value); } }
	public int freezSkillPoints { get { return m_freezSkillPoints; } set { SetSkill(ref m_freezSkillPoints, value); } }

	public int healthGain { get { return m_healthGain; } set { SetBottle(ref m_healthGain, value); } }
	public int forceGain { get { return m_forceGain; } set { SetBottle(ref m_forceGain, value); } }
	public int speedGain { get { return m_speedGain; } set { SetBottle(ref m_speedGain, value); } }

	private void SetSkill(ref int field, int value)
	{
		if (field == value)
		{
			return;
		}
		field = value;
		onSkillChange.Invoke();
	}

	private void SetBottle(ref int field, int value)
	{
		if (field == value)
		{
			return;
		}
		field = value;
		onBottleChange.Invoke();
	}

	/// <summary>
	/// Overwrites this profile with a saved one and tells the listeners that points and bottles may
	/// have changed.
	/// </summary>
	public void Load(string json)
	{
		JsonUtility.FromJsonOverwrite(json, this);
		onSkillChange.Invoke();
		onBottleChange.Invoke();
	}

	/// <summary>
	/// A fresh level-1 profile that starts on "stage1"; the id, name, icon and owner stay.
	/// </summary>
	public void ResetProfile()
	{
		LastLevelName = "stage1";
		level = 1;
		experience = 0;
		experienceMax = 0;
		health = 0;
		healthMax = 0;
		freeDNA = 0;
		wincount = 0;
		losecount = 0;
		score = 0;
		m_freePoints = m_healthPoints = m_forcePoints = m_speedPoints = 0;
		m_acidSkillPoints = m_powerSkillPoints = m_freezSkillPoints = 0;
		m_healthGain = m_forceGain = m_speedGain = 0;
		ResetGameStat();
		onSkillChange.Invoke();
		onBottleChange.Invoke();
	}

	/// <summary>
	/// Clears the kills and deaths before a new battle.
	/// </summary>
	public void ResetGameStat()
	{
		KillCount = 0;
		DeathCount = 0;
	}
}

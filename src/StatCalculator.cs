using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Баланс игры: читает конфиг из Resources (balance) и считает по нему статы, заклинания,
/// бутылки, цены, награды, опыт и потери при смерти.
/// </summary>
public class StatCalculator : Singleton<StatCalculator>
{
	public enum ResurectParam
	{
		FirstSpawn,
		LoseHP,
		FullHP
	}

	/// <summary>
	/// How the next spawn of the player sets its health.
	/// </summary>
	public static ResurectParam resurectType = ResurectParam.FirstSpawn;

	[Serializable]
	public class Stat
	{
		public int id;
		public string name;
		public float baseValue;
		public float perLevel;
		public float perPoint;
	}

	[Serializable]
	public class Spell
	{
		public int id;
		public string name;
		public float percent;
		public float percentperpoint;
		public float duration;
		public float cooldown;
	}

	[Serializable]
	public class Bottle
	{
		public string id;
		public int price;
		public int add;
	}

	[Serializable]
	public class DNAPacks
	{
		public int pack1;
		public int pack2;
		public int pack3;
		public int pack4;
		public int pack5;
	}

	[Serializable]
	public class Balance
	{
		public int maxLevel;
		public float[] experience;
		public List<Stat> stats;
		public float regenPercent;
		public List<Spell> spells;
		public List<Bottle> bottles;
		public DNAPacks packs;
		public int[] skillPrices;
		public float[] planktonExperience;
		public float killExperiencePerLevel;
		public float killDNAPerLevel;
		public float killLevelDifference;
		public float killFactorMin;
		public float killFactorMax;
		public int dropDNAMin;
		public int dropDNAMax;
		public int bossDNA;
		public float deathLostExperiencePercent;
		public float deathLostDNAPercent;
		public int botLevelRangeBase;
		public float botLevelRangePerLevel;
		public float shotcooldown;
		public float playerDamageRatio;
		public int beggar;
		public int timerBeggar;
		public bool cheatsShake;
	}

	private const string configName = "balance";

	public UnityEvent onInitEnd = new UnityEvent();
	public UnityEvent onParseEnd = new UnityEvent();

	// Deaths of the player in this run.
	public int playerDeaths;

	private string configText;
	private Balance balance;

	protected StatCalculator() { }

	void Start()
	{
		Init();
		onInitEnd.Invoke();
		Parse();
		onParseEnd.Invoke();
	}

	private void Init()
	{
		if (configText != null)
		{
			return;
		}
		TextAsset asset = Resources.Load<TextAsset>(configName);
		if (asset == null)
		{
			Debug.LogError("StatCalculator: no config " + configName);
			configText = "{}";
			return;
		}
		configText = asset.text;
	}

	private void Parse()
	{
		if (balance != null)
		{
			return;
		}
		balance = JsonUtility.FromJson<Balance>(configText);
	}

	// The config is read at the first use when that comes before Start.
	private Balance Config
	{
		get
		{
			Init();
			Parse();
			return balance;
		}
	}

	public float shotcooldown { get { return Config.shotcooldown; } }
	public float playerDamageRatio { get { return Config.playerDamageRatio; } }
	public int Beggar { get { return Config.beggar; } }
	public int TimerBeggar { get { return Config.timerBeggar; } }

	public bool CheatsShake()
	{
		return Config.cheatsShake;
	}

	public void AddPlayerDeath(int count)
	{
		playerDeaths += count;
	}

	/// <summary>
	/// Stat 0 speed, 1 health, 2 damage per second: base + perLevel × level + perPoint × points.
	/// </summary>
	public float CalcStatByIdByLevel(int id, float level, float points = 0)
	{
		foreach (Stat stat in Config.stats)
		{
			if (stat.id == id)
			{
				return stat.baseValue + stat.perLevel * level + stat.perPoint * points;
			}
		}
		Debug.LogWarning("StatCalculator: no stat " + id);
		return 0f;
	}

	/// <summary>
	/// Health restored per regen tick, a percent of the maximum.
	/// </summary>
	public float CalcHpRegen(float maxHealth)
	{
		return maxHealth * Config.regenPercent / 100f;
	}

	/// <summary>
	/// 0 poison, 1 power attack, 2 freeze, 3 health, 4 force bottle, 5 speed bottle.
	/// </summary>
	public Spell GetSpellById(int id)
	{
		foreach (Spell spell in Config.spells)
		{
			if (spell.id == id)
			{
				return spell;
			}
		}
		Debug.LogWarning("StatCalculator: no spell " + id);
		return new Spell();
	}

	/// <summary>
	/// "hp", "power" or "speed".
	/// </summary>
	public Bottle GetBottleById(string id)
	{
		foreach (Bottle bottle in Config.bottles)
		{
			if (bottle.id == id)
			{
				return bottle;
			}
		}
		Debug.LogWarning("StatCalculator: no bottle " + id);
		return new Bottle();
	}

	public DNAPacks GetDNAInAppPacks()
	{
		return Config.packs;
	}

	/// <summary>
	/// DNA for the next skill level after this many points.
	/// </summary>
	public int GetDNAPriceForSkill(int points)
	{
		int[] prices = Config.skillPrices;
		return prices[Mathf.Clamp(points, 0, prices.Length - 1)];
	}

	public int GetMaxLevel()
	{
		return Config.maxLevel;
	}

	/// <summary>
	/// Experience that fills the bar at this level.
	/// </summary>
	public float GetExperienceByLevel(int level)
	{
		float[] experience = Config.experience;
		return experience[Mathf.Clamp(level - 1, 0, experience.Length - 1)];
	}

	public float ExperienceToPlanktonByLevel(int stage)
	{
		float[] plankton = Config.planktonExperience;
		return plankton[Mathf.Clamp(stage - 1, 0, plankton.Length - 1)];
	}

	// A victim above the killer's level pays more, one below pays less.
	private float KillFactor(int level, int victimLevel)
	{
		return Mathf.Clamp(1f + Config.killLevelDifference * (victimLevel - level), Config.killFactorMin, Config.killFactorMax);
	}

	public float ExpirienceToKillByLevel(int level, int victimLevel)
	{
		return Config.killExperiencePerLevel * victimLevel * KillFactor(level, victimLevel);
	}

	public int GetRewardDNAByKill(int level, int victimLevel)
	{
		return Mathf.RoundToInt(Config.killDNAPerLevel * victimLevel * KillFactor(level, victimLevel));
	}

	public int GetRewardDNAByDrop()
	{
		return UnityEngine.Random.Range(Config.dropDNAMin, Config.dropDNAMax + 1);
	}

	public int GetRewardDNAByKillBoss()
	{
		return Config.bossDNA;
	}

	/// <summary>
	/// The experience kept after a death.
	/// </summary>
	public float GetExperienceAfterDeath(float experience)
	{
		return experience * (1f - Config.deathLostExperiencePercent / 100f);
	}

	/// <summary>
	/// The DNA lost by a death.
	/// </summary>
	public int GetLostByDeathDNA(int dna)
	{
		return Mathf.FloorToInt(dna * Config.deathLostDNAPercent / 100f);
	}

	/// <summary>
	/// How far bot levels may lie from the player's level.
	/// </summary>
	public int RangeLevelBotByLevel(int level)
	{
		return Config.botLevelRangeBase + Mathf.FloorToInt(level * Config.botLevelRangePerLevel);
	}
}

using UnityEngine;

/// <summary>
/// Значения навыков кислоты, защиты и заморозки на заданном уровне навыка, по данным заклинаний
/// StatCalculator - так же, как их считает PlayerBacteria.
/// </summary>
public static class SkillAdjuster
{
	public class AcidSkillInfo
	{
		public float InitDamagePercent;
		// Percent of the target's maximum health taken each second.
		public float PeriodicDamage;
		public float Cooldown;
		public float Duration;
	}

	public class ShieldSkillInfo
	{
		// Health the power attack takes from a target as healthy as the player.
		public float BaseHP;
		public float PercentFromMaxHp;
		public float Cooldown;
		public float Duration;
	}

	public class FreezeSkillInfo
	{
		public float Percent;
		public float Cooldown;
		public float Duration;
	}

	/// <summary>
	/// Spell 0: the percent of maximum health the acid takes over its duration.
	/// </summary>
	public static AcidSkillInfo GetAcidSkillInfo(int level)
	{
		StatCalculator.Spell spell = StatCalculator.Instance.GetSpellById(0);
		AcidSkillInfo info = new AcidSkillInfo();
		info.InitDamagePercent = spell.percent + level * spell.percentperpoint;
		info.PeriodicDamage = info.InitDamagePercent / spell.duration;
		info.Cooldown = spell.cooldown;
		info.Duration = spell.duration;
		return info;
	}

	/// <summary>
	/// Spell 1: the percent of a target's maximum health the power attack takes.
	/// </summary>
	public static ShieldSkillInfo GetShieldSkillInfo(int level)
	{
		StatCalculator.Spell spell = StatCalculator.Instance.GetSpellById(1);
		ProfileData profile = DataManager.Instance.Profile;
		ShieldSkillInfo info = new ShieldSkillInfo();
		info.PercentFromMaxHp = spell.percent + level * spell.percentperpoint;
		info.BaseHP = info.PercentFromMaxHp / 100f * StatCalculator.Instance.CalcStatByIdByLevel(1, profile.level, profile.healthPoints);
		info.Cooldown = spell.cooldown;
		info.Duration = spell.duration;
		return info;
	}

	/// <summary>
	/// Spell 2: the percent the freeze takes from a target's speed.
	/// </summary>
	public static FreezeSkillInfo GetFreezeSkillInfo(int level)
	{
		StatCalculator.Spell spell = StatCalculator.Instance.GetSpellById(2);
		FreezeSkillInfo info = new FreezeSkillInfo();
		info.Percent = spell.percent + level * spell.percentperpoint;
		info.Cooldown = spell.cooldown;
		info.Duration = spell.duration;
		return info;
	}
}

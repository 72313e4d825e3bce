/*
 * Exercises the battle rules as xUnit facts on top of GameTest. Most facts load a stage through
 * Play, move the bots out of the way with Play.ParkBots, and then drive the game by advancing time
 * with EngineHost.Step or EngineHost.Frame. They then read the outcome back from components, the
 * profile, PlayerPrefs, the active scene or recorded event listeners. Two facts instead build
 * their objects by hand through Build and Prefabs.Child. Static flags such as MyIAPDemo's
 * callbacks and InternetCheck._internetOn carry over between facts, so the fact that uses them
 * resets them first and restores the internet flag at its end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules the battle rests on: stat limits, level-up, death losses, stage thresholds,
/// cooldowns, timed effects and the fallbacks to a DNA pack.
/// </summary>
public class RulesTests : GameTest
{
	[Fact]
	public void StatsClampAtTheirLimitsAndRaiseTheirEvents()
	{
		GameObject go = new GameObject("Stats");
		Health health = go.AddComponent<Health>();
		Level level = go.AddComponent<Level>();
		Experience experience = go.AddComponent<Experience>();
		Stage stage = go.AddComponent<Stage>();
		// Each stat is paired with its own full and end events so that one sequence of calls can
		// be run over all four kinds of stat.
		var stats = new (BaseStat stat, MyFloatEvent full, MyFloatEvent end)[]
		{
			(health, health.onFull, health.onEnd), (level, level.onFull, level.onEnd),
			(experience, experience.onFull, experience.onEnd), (stage, stage.onFull, stage.onEnd),
		};
		foreach (var (stat, full, end) in stats)
		{
			// A fresh list for each stat keeps one stat's events from leaking into the next stat's
			// check.
			List<string> raised = new List<string>();
			stat.onValueChange.AddListener(v => raised.Add("change " + v));
			full.AddListener(v => raised.Add("full " + v));
			end.AddListener(v => raised.Add("end " + v));
			// Trace: set 40 raises change 40. Adding 60 reaches the limit of 100 and raises change
			// and full. Adding 5 more leaves the value at 100, so only full fires again, with no
			// change event. Taking 500 clamps to 0 and raises change and end.
			stat.SetValue(40f);
			stat.IncValue(60f);
			stat.IncValue(5f);
			stat.DecValue(500f);
			Assert.Equal(new[] { "change 40", "change 100", "full 100", "full 100", "change 0", "end 0" }, raised);
		}

		VelocityMax speed = go.AddComponent<VelocityMax>();
		float shown = -1f;
		speed.onValueChange.AddListener(v => shown = v);
		// Base 50 plus bonus -60 clamps at 0 rather than -10, and the listener sees the clamped
		// value. A bonus of 80 gives 130, which is shown as 100. Setting a base of 150 stores 100.
		speed.SetValue(50f);
		speed.BonusValue = -60f;
		Assert.Equal(0f, speed.GetValue());
		Assert.Equal(0f, shown);
		speed.BonusValue = 80f;
		Assert.Equal(100f, shown);
		speed.SetValue(150f);
		Assert.Equal(100f, speed.GetBaseValue());

		DamageCost damage = go.AddComponent<DamageCost>();
		// A raw bonus of 95 still reads as 100. Setting 150 stores a raw value of 100, and
		// lastValue is expected to be 10.
		damage.rawBonus = 95f;
		Assert.Equal(100f, damage.GetValue());
		damage.SetValue(150f);
		Assert.Equal(100f, damage.rawValue);
		Assert.Equal(10f, damage.lastValue);
	}

	[Fact]
	public void AFullExperienceBarLevelsUpFromZeroAndSyncsTheProfile()
	{
		PlayerBacteria player = Play.Stage(1, 1);
		Play.ParkBots();
		StatCalculator stats = StatCalculator.Instance;
		ProfileData profile = Play.Profile;
		// Health is lowered first so that the refill on level-up can be seen at the end.
		player.myHealth.SetValue(60f);
		player.TakeReward("exp", 20f);
		Assert.Equal(20f, player.myExp.GetValue());
		Assert.Equal(1f, player.myLevel.GetValue());

		// A kill of a level-3 victim pays more than the 30 left to fill the bar; the rest is lost.
		Assert.True(20f + stats.ExpirienceToKillByLevel(1, 3) > player.myExp.maxValue);
		// The reward value 3 is the victim's level. The leftover experience past the bar is
		// dropped, so the new bar starts at 0.
		player.TakeReward("kill", 3f);
		Assert.Equal(2f, player.myLevel.GetValue());
		Assert.Equal(0f, player.myExp.GetValue());
		Assert.Equal(stats.GetExperienceByLevel(2), player.myExp.maxValue);
		// One free point is granted for the single level gained.
		Assert.Equal(1, profile.freePoints);
		Assert.Equal(stats.CalcStatByIdByLevel(1, 2), player.myHealth.maxValue);
		Assert.Equal(player.myHealth.maxValue, player.myHealth.GetValue());
		Assert.Equal(stats.GetRewardDNAByKill(1, 3), profile.freeDNA);
		Assert.Equal(2, profile.level);
		Assert.Equal(0f, profile.experience);
		Assert.Equal(stats.GetExperienceByLevel(2), profile.experienceMax);
	}

	[Fact]
	public void DeathCostsAShareOfExperienceAndDnaAndTheRespawnKeepsTheRest()
	{
		// The profile's DNA is set to a round 500 so the 10 percent loss on death comes out as a
		// whole 50.
		PlayerBacteria player = Play.Stage(2, 11);
		Play.ParkBots();
		ProfileData profile = Play.Profile;
		profile.freeDNA = 500;
		List<MurderEvent> murders = new List<MurderEvent>();
		// Murder events are recorded so the fact can count them after each death.
		GameEventManager.Instance.AddListener<MurderEvent>(murders.Add);
		for (int i = 0; i < 2; i++)
		{
			// Two plankton spawned on the player are eaten within half a second, bringing
			// experience to 100.
			Object.Instantiate(Prefabs.Plankton(), player.transform.position, Quaternion.identity);
		}
		EngineHost.Step(0.5f);
		Assert.Equal(100f, player.myExp.GetValue());

		BotBcteriaStage2 bot = Object.FindObjectOfType<BotBcteriaStage2>();
		string killer = bot.myName.GetName();
		// The damage far exceeds any health, so a single hit kills.
		bot.myWeapon.Apply(100000f, bot.gameObject, player.gameObject);
		EngineHost.Frame();
		// The losses are 30 percent of experience (100 to 70) and 10 percent of DNA (500 to 450).
		// Both amounts are written to PlayerPrefs along with the death count and the killer's
		// name.
		Assert.Equal(70f, profile.experience);
		Assert.Equal(450, profile.freeDNA);
		Assert.Equal(1, PlayerPrefs.GetInt(SettingStruct.IDPlayerDeath));
		Assert.Equal(30, PlayerPrefs.GetInt(SettingStruct.IDPlayerLastLostEXP));
		Assert.Equal(50, PlayerPrefs.GetInt(SettingStruct.IDPlayerLastLostDNA));
		Assert.Equal(killer, PlayerPrefs.GetString(SettingStruct.IDLastPlayerKiller));
		Assert.Equal(1, KillManager.Instance.GetKillCount(killer, "Player"));
		MurderEvent murder = Assert.Single(murders);
		Assert.Equal(killer, murder.killer);
		Assert.Equal("Player", murder.prey);

		// After 3.2 seconds the start button is tapped to respawn. The new player keeps the 70
		// experience and level 11.
		EngineHost.Step(3.2f);
		Tap(GameObject.Find("buttonStart").GetComponent<Button>());
		EngineHost.Step(0.5f);
		Assert.Equal(70f, Game.Instance.player.myExp.GetValue());
		Assert.Equal(11f, Game.Instance.player.myLevel.GetValue());

		// Killed by something without a name: the death counts and the last named killer stays.
		player = Game.Instance.player;
		Play.Kill(player, new GameObject("Hazard"));
		Assert.False(player.isActive);
		Assert.Equal(2, PlayerPrefs.GetInt(SettingStruct.IDPlayerDeath));
		Assert.Equal(killer, PlayerPrefs.GetString(SettingStruct.IDLastPlayerKiller));
		Assert.Single(murders);
	}

	[Fact]
	public void StagesMoveOnAtLevels11To41AndStageFiveStopsAt61()
	{
		// Level 10 sits one level short of the stage 1 threshold of 11.
		PlayerBacteria player = Play.Stage(1, 10);
		GameObject stageUp = Object.FindObjectOfType<StageOneManager>().StageUP;
		EngineHost.Step(3.5f);
		Assert.Equal("stage1", SceneManager.GetActiveScene().name);
		Assert.False(stageUp.activeSelf);
		// Filling the bar raises the level to 11. The StageUP panel appears within 0.6 seconds and
		// the player is hidden. Three seconds later stage2 is the active scene.
		player.TakeReward("exp", player.myExp.maxValue);
		EngineHost.Step(0.6f);
		Assert.True(stageUp.activeSelf);
		Assert.False(player.gameObject.activeSelf);
		EngineHost.Step(3f);
		Assert.Equal("stage2", SceneManager.GetActiveScene().name);
		Assert.Equal(2, StageController.currentStage);

		// Above the threshold takes the same way as on it.
		foreach ((int stage, int level) in new[] { (2, 25), (3, 31), (4, 41) })
		{
			Play.Stage(stage, level);
			EngineHost.Step(3f);
			Assert.Equal("stage" + (stage + 1), SceneManager.GetActiveScene().name);
		}

		// Reaching level 61 on stage 5 hides the player but loads no further scene.
		player = Play.Stage(5, 60);
		Play.ParkBots();
		player.TakeReward("exp", player.myExp.maxValue);
		Assert.Equal(61f, player.myLevel.GetValue());
		EngineHost.Step(4f);
		Assert.False(player.gameObject.activeSelf);
		Assert.Equal("stage5", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void CooldownsRunOutPauseResumeAndBlockCasts()
	{
		// The cooldown with id "7" lasts 2 seconds, and the spell is tied to that id.
		SpellCast spell = Build(() =>
		{
			GameObject manager = new GameObject("CooldownManagerInGame");
			manager.AddComponent<CooldownManagerInGame>();
			Cooldown c = Prefabs.Child(manager, "cooldown").AddComponent<Cooldown>();
			c.id = "7";
			c.coolDownPeriodInSeconds = 2f;
			SpellCast s = new GameObject("Spell").AddComponent<SpellCast>();
			s.idCastCooldown = "7";
			return s;
		});
		Cooldown cooldown = CooldownManagerInGame.Instance.GetCooldownById("7");
		// An unknown id yields null.
		Assert.Null(CooldownManagerInGame.Instance.GetCooldownById("8"));
		int casts = 0, ends = 0;
		float left = -1f;
		spell.onCast.AddListener(() => casts++);
		cooldown.onEnd.AddListener(() => ends++);
		cooldown.onTick.AddListener(v => left = v);

		// The second cast is refused while the first cast's cooldown runs. onTick reports the
		// share of the period left, which is 1 at the start.
		spell.ActivateSpell();
		spell.ActivateSpell();
		Assert.Equal(1, casts);
		Assert.Equal(1f, left);
		EngineHost.Step(1f);
		// One second of a two-second period leaves 0.5.
		Assert.Equal(0.5f, left, 2);
		// While paused the remaining share stays frozen and casts are still refused.
		cooldown.Pause();
		EngineHost.Step(1.5f);
		Assert.Equal(0.5f, left, 2);
		spell.ActivateSpell();
		Assert.Equal(1, casts);
		// Passing false resumes from the 0.5 left, about 1 second. So after 0.9 seconds it is
		// still running, and after 1.1 seconds it has ended once with a tick of 0.
		cooldown.StartCooldown(false);
		EngineHost.Step(0.9f);
		Assert.True(cooldown.CheckCooldown());
		Assert.Equal(0, ends);
		EngineHost.Step(0.2f);
		Assert.False(cooldown.CheckCooldown());
		Assert.Equal(1, ends);
		Assert.Equal(0f, left);
		spell.ActivateSpell();
		Assert.Equal(2, casts);
		// Resetting clears the cooldown without raising onEnd. The next cast goes through and
		// starts a new 2-second run.
		cooldown.ResetCooldown();
		EngineHost.Step(2.5f);
		Assert.Equal(1, ends);
		spell.ActivateSpell();
		Assert.Equal(3, casts);
	}

	[Fact]
	public void ANewerBottleEffectReplacesTheOlderOne()
	{
		PlayerBacteria player = Play.Stage(1, 1);
		Play.ParkBots();
		ProfileData profile = Play.Profile;
		// Two bottles of each kind allow two drinks of each.
		profile.speedGain = 2;
		profile.forceGain = 2;
		float speed = player.mySpeed.GetValue();
		float damage = player.myDamage.GetValue();
		float speedBonus = StatCalculator.Instance.GetSpellById(5).percent;
		float forceBonus = StatCalculator.Instance.GetSpellById(4).percent;
		// Bottle "5" adds the speed spell's percent and bottle "4" adds the force spell's percent,
		// each as a flat amount on top of the stat.
		Drink("5");
		Drink("4");
		EngineHost.Step(3f);
		Assert.Equal(speed + speedBonus, player.mySpeed.GetValue(), 3);
		Assert.Equal(damage + forceBonus, player.myDamage.GetValue(), 3);

		// Past the bottles' cooldown, before the first effects end.
		EngineHost.Step(2.5f);
		// The second drinks use up both bottles. The bonuses stay at one dose each, and only one
		// effect component of each kind remains.
		Drink("5");
		Drink("4");
		EngineHost.Step(3f);
		Assert.Single(player.GetComponentsInChildren<SmallSpeedEffect>());
		Assert.Single(player.GetComponentsInChildren<ForceTimed>());
		Assert.Equal(speed + speedBonus, player.mySpeed.GetValue(), 3);
		Assert.Equal(damage + forceBonus, player.myDamage.GetValue(), 3);
		Assert.Equal(0, profile.speedGain);
		Assert.Equal(0, profile.forceGain);

		// About 13.5 seconds after the second drink the effects are gone, and both stats are back
		// to their values before drinking.
		EngineHost.Step(8f);
		Assert.Empty(player.GetComponentsInChildren<SmallSpeedEffect>());
		Assert.Equal(speed, player.mySpeed.GetValue(), 3);
		Assert.Equal(damage, player.myDamage.GetValue(), 3);
	}

	[Fact]
	public void ShortOfDnaBuysTheNearestPackOrOpensTheShop()
	{
		// Listeners left by objects of earlier tests go.
		MyIAPDemo.onPurchaseComplite = null;
		MyIAPDemo.onPurchaseFail = null;
		PlayerBacteria player = Play.Stage(1, 5);
		Play.ParkBots();
		ProfileData profile = Play.Profile;
		Assert.True(MyIAPDemo.Instance.IsInitialized());
		// The internet flag is saved here and restored at the end of the fact.
		bool online = InternetCheck._internetOn;
		InternetCheck._internetOn = true;
		SkillUpgradeView view = SkillView(out GameObject shop);

		// 30 DNA is short of the 50 the first acid level costs: pack 1 is bought, then the level.
		profile.freeDNA = 30;
		// Only this purchase is paid. Trace: 30 plus pack 1, minus the level's cost of 50.
		StoreStandIn.PayNextPurchase();
		view.RaiseAbility();
		Assert.Equal(1, profile.acidSkillPoints);
		Assert.Equal(30 + StatCalculator.Instance.GetDNAInAppPacks().pack1 - 50, profile.freeDNA);
		Assert.False(shop.activeSelf);
		// The store answers unpaid: nothing is raised and nothing opens.
		profile.freeDNA = 10;
		view.RaiseAbility();
		Assert.Equal(1, profile.acidSkillPoints);
		Assert.Equal(10, profile.freeDNA);
		Assert.False(shop.activeSelf);
		// Offline the shop opens instead.
		InternetCheck._internetOn = false;
		// With the store unreachable, the view taps its shop button, which activates the panel.
		view.RaiseAbility();
		Assert.True(shop.activeSelf);
		// The skill view is hidden before the restore window is used.
		view.gameObject.SetActive(false);

		InternetCheck._internetOn = true;
		RestoreHpWindowController window = Play.RestoreWindow(out GameObject restoreShop);
		player.myHealth.SetValue(10f);
		// With no DNA, pack 1 only reaches the cost of 100, so pack 2 is the nearest; unpaid, it fails.
		profile.freeDNA = 0;
		window.BuyResurect();
		Assert.Equal(SettingStruct.InAppIDPack2, MyIAPDemo.Instance.lastFailedProduct);
		Assert.True(window.gameObject.activeSelf);
		// Once paid, health is refilled and the cost of 100 is taken from pack 2's DNA. The window
		// and its shop both close.
		StoreStandIn.PayNextPurchase();
		window.BuyResurect();
		Assert.Equal(player.myHealth.maxValue, player.myHealth.GetValue());
		Assert.Equal(StatCalculator.Instance.GetDNAInAppPacks().pack2 - 100, profile.freeDNA);
		Assert.False(window.gameObject.activeSelf);
		Assert.False(restoreShop.activeSelf);

		ButtonForceGain bottle = Play.BottleButton<ButtonForceGain>("4");
		GameObject store = bottle.storePanel;
		// Exactly one bottle's price is given, so buying it leaves 0 DNA and one force bottle
		// shown on the counter.
		profile.freeDNA = StatCalculator.Instance.GetBottleById("power").price;
		Tap(bottle.GetComponent<Button>());
		Assert.Equal(0, profile.freeDNA);
		Assert.Equal(1, profile.forceGain);
		Assert.Equal("1", bottle.counterLabel.text);
		// With no bottle and no DNA left, tapping opens the store panel instead.
		profile.forceGain = 0;
		Tap(bottle.GetComponent<Button>());
		Assert.Equal(0, profile.forceGain);
		Assert.True(store.activeSelf);
		InternetCheck._internetOn = online;
	}

	static void Drink(string bottle)
	{
		// The request is queued, and one frame lets the event manager deliver it.
		GameEventManager.Instance.QueueEvent(new BottleCastRequest(bottle));
		EngineHost.Frame();
	}

	/// <summary>The skill page of the menu on its first page (acid), with the shop button it taps.</summary>
	static SkillUpgradeView SkillView(out GameObject shop)
	{
		// The panel starts inactive so that a tap on shopButton can be seen from its active state.
		GameObject panel = new GameObject("shop");
		panel.SetActive(false);
		shop = panel;
		// The view is built from named children: a three-page snapping scroll, value, button and
		// raise holders with canvas groups, text labels, buttons, an animator and an image.
		return Build(() =>
		{
			GameObject go = new GameObject("SkillUpgrade");
			GameObject scroll = Prefabs.Child(go, "scrollSnap");
			scroll.AddComponent<RectTransform>();
			RectTransform content = Prefabs.Child(scroll, "content").AddComponent<RectTransform>();
			for (int i = 0; i < 3; i++)
			{
				Prefabs.Child(content.gameObject, "page" + i).AddComponent<RectTransform>();
			}
			scroll.AddComponent<ScrollRect>().content = content;
			scroll.AddComponent<ScrollSnapRect>();
			foreach (string holder in new[] { "ValueHolder", "ButtonHolder", "RaiseHolder" })
			{
				GameObject h = Prefabs.Child(go, holder);
				h.AddComponent<RectTransform>();
				h.AddComponent<CanvasGroup>();
			}
			foreach (string text in new[] { "abilityName", "abilityValue", "cost" })
			{
				Prefabs.Child(go, text).AddComponent<Text>();
			}
			// This is the only button with a listener; it activates the panel handed back through
			// shop.
			Prefabs.Child(go, "shopButton").AddComponent<Button>().onClick.AddListener(() => panel.SetActive(true));
			Prefabs.Child(go, "dnaButton").AddComponent<Button>();
			Prefabs.Child(go, "buyButton").AddComponent<Button>();
			Prefabs.Child(go, "ValueLabel");
			Prefabs.Child(go, "MaxLabel");
			Prefabs.Child(go, "raiseAnimator").AddComponent<Animator>();
			Prefabs.Child(go, "raiseSprite").AddComponent<Image>();
			return Prefabs.Wire(go.AddComponent<SkillUpgradeView>());
		});
	}
}

/*
 * End-to-end tests of the battle drive the game through the engine host. Each test loads a stage
 * or builds objects by hand, advances simulated time with EngineHost.Step and EngineHost.Frame,
 * then asserts on components, the profile and PlayerPrefs. The Play class holds the shared steps,
 * and their order matters: NewProfile sets the level before a scene loads, and Stage then steps
 * one second so the player has spawned. ParkBots or Park then freeze enemies so they stay out of
 * movement and health checks. Hand-built components go through EngineHost.Build, via Build or
 * GameTestBuild, which return the built object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The battle: loading, the stage run, the player, bots and boss, pickups, spells and bottles,
/// revive and pooled effects (J14-J21).
/// </summary>
public class BattleTests : GameTest
{
	[Fact]
	public void BattleLoadingMatchesThePlayerWithBotsAndLoadsTheLevel()
	{
		SceneManager.LoadScene("mainmenu");
		EngineHost.Frame();
		// The level is set after the menu's first frame and before Play is tapped, so the
		// matchmaking reads level 20.
		DataManager.Instance.Profile.level = 20;
		Tap(GameObject.Find("ButtonPlay").GetComponent<Button>());
		CanvasGroup loader = Object.FindObjectOfType<LoadBattleViewController>().loader.GetComponent<CanvasGroup>();

		ProfilesHolder holder = ProfilesHolder.Instance;
		List<ProfileData> all = holder.AlliesProfiles.Concat(holder.EnemiesProfiles).ToList();
		Assert.Equal(5, holder.AlliesProfiles.Count);
		Assert.Equal(5, holder.EnemiesProfiles.Count);
		// The player's own profile object must appear exactly once across both teams, among ten
		// profiles with ten distinct names.
		Assert.Single(all, p => p == DataManager.Instance.Profile);
		Assert.Equal(10, all.Select(p => p.nameUser).Distinct().Count());
		int range = StatCalculator.Instance.RangeLevelBotByLevel(20);
		// Every bot spends all its points, one per level above 1: a level 22 bot, for example,
		// holds 21 points across health, force and speed.
		foreach (ProfileData bot in all.Where(p => !p.isMine))
		{
			Assert.InRange(bot.level, 20 - range, 20 + range);
			Assert.Equal(0, bot.freePoints);
			Assert.Equal(bot.level - 1, bot.healthPoints + bot.forcePoints + bot.speedPoints);
		}
		// Each team lists its profiles from the highest level down.
		Assert.Equal(holder.AlliesProfiles.Select(p => p.level).OrderByDescending(l => l), holder.AlliesProfiles.Select(p => p.level));
		Assert.Equal(holder.EnemiesProfiles.Select(p => p.level).OrderByDescending(l => l), holder.EnemiesProfiles.Select(p => p.level));

		Transform left = GameObject.Find("leftContent").transform;
		UserLoadBattleView[] views = left.Cast<Transform>().Concat(GameObject.Find("rightContent").transform.Cast<Transform>())
			.Select(t => t.GetComponent<UserLoadBattleView>()).ToArray();
		Assert.Equal(5, left.childCount);
		Assert.Equal(10, views.Length);
		// The player's row sits at its index in AlliesProfiles, so the left column follows that
		// list's order.
		UserLoadBattleView mine = left.GetChild(holder.AlliesProfiles.IndexOf(DataManager.Instance.Profile)).GetComponent<UserLoadBattleView>();
		Assert.Equal(Status.Ready, mine.status);
		Assert.Equal("20", mine.levelLabel.text);

		// Random waits of 0.2-1 s until 5 s have passed, all ready, then 2 s to the level.
		EngineHost.Step(6.5f);
		Assert.All(views, v => Assert.Equal(Status.Ready, v.status));
		Assert.Equal("mainmenu", SceneManager.GetActiveScene().name);
		// The loader stays up after the panel closes and fades in fully before the level loads.
		float shown = 0f;
		for (float t = 0f; t < 2.5f; t += EngineHost.FrameTime)
		{
			// Alpha is recorded only while the menu is still active and the loader is shown, so
			// shown ends as the last alpha seen before the switch; 1 proves it was fully faded in.
			shown = SceneManager.GetActiveScene().name == "mainmenu" && loader.gameObject.activeInHierarchy ? loader.alpha : shown;
			EngineHost.Frame();
		}
		Assert.Equal(1f, shown);
		Assert.Equal("stage1", SceneManager.GetActiveScene().name);
		Assert.NotNull(Object.FindObjectOfType<PlayerBacteria>());
	}

	[Fact]
	public void StageSpawnsThePlayerKeepsCountsAndOpensTheRevivePanelAfterDeath()
	{
		PlayerBacteria player = Play.Stage(1, 1);
		StageOneManager manager = Object.FindObjectOfType<StageOneManager>();
		Assert.Same(player, Game.Instance.player);
		Assert.Equal(StateGame.Play, Game.GameStatus);
		Assert.True(manager.joystick.activeSelf);
		// The scene holds its six bots; the manager spawns none.
		Assert.Equal(6, manager.botCount);
		EngineHost.Step(3f);
		Assert.Equal(6, Object.FindObjectsOfType<BotBacteria>().Length);
		// After 3 s the scene holds 7 to 9 plankton, and the manager's count must match the
		// objects that actually exist.
		Assert.InRange(manager.planktonCount, 7, 9);
		Assert.Equal(Object.FindObjectsOfType<Plankton>().Length, manager.planktonCount);

		Play.Kill(player, Object.FindObjectOfType<BotBacteria>().gameObject);
		// At 2.9 s after the death the player is gone and the joystick hidden, but the panel is
		// not up yet; it appears by 3.1 s.
		EngineHost.Step(2.9f);
		Assert.Null(Game.Instance.player);
		Assert.False(manager.joystick.activeSelf);
		Assert.False(manager.resurectPanel.activeSelf);
		EngineHost.Step(0.2f);
		Assert.True(manager.resurectPanel.activeSelf);
	}

	[Fact]
	public void PlayerTakesItsProfileMovesRegeneratesAndCheats()
	{
		Play.NewProfile(5);
		ProfileData profile = Play.Profile;
		profile.nameUser = "Tester";
		// The points are set before the stage loads, so the spawned player builds its stats from
		// them.
		profile.healthPoints = 3;
		profile.speedPoints = 2;
		profile.forcePoints = 4;
		profile.experience = 40;
		PlayerBacteria player = Play.Stage(1, 5);
		Play.ParkBots();
		StatCalculator stats = StatCalculator.Instance;
		// The asserts tie the stat ids to the points: 1 is health with healthPoints, 0 is speed
		// with speedPoints, and 2 is damage with forcePoints.
		Assert.Equal(stats.CalcStatByIdByLevel(1, 5, 3), player.myHealth.maxValue);
		Assert.Equal(player.myHealth.maxValue, player.myHealth.GetValue());
		Assert.Equal(stats.CalcStatByIdByLevel(0, 5, 2), player.mySpeed.GetValue());
		Assert.Equal(stats.CalcStatByIdByLevel(2, 5, 4), player.myDamage.GetValue());
		Assert.Equal(40f, player.myExp.GetValue());
		Assert.Equal(stats.GetExperienceByLevel(5), player.myExp.maxValue);
		UIInBacter bar = player.myUI;
		Assert.Same(player.transform, bar.GetComponent<FollowCam>().target);
		Assert.Equal("Tester", bar.transform.Find("nameText").GetComponent<Text>().text);
		Assert.Equal("5", bar.transform.Find("level/levelText").GetComponent<Text>().text);

		Vector3 from = player.transform.position;
		player.GetComponent<PlatformerCharacter2D>().Move(1f, 0f);
		EngineHost.Step(1f);
		// One Move call followed by one second of steps must carry the player about one second's
		// worth of speed to the right, within 5%, with y unchanged to three decimals.
		Assert.InRange(player.transform.position.x - from.x, player.mySpeed.GetValue() * 0.95f, player.mySpeed.GetValue() * 1.05f);
		Assert.Equal(from.y, player.transform.position.y, 3);

		player.myHealth.SetValue(100f);
		EngineHost.Step(1f);
		// Starting from 100, one second adds exactly one CalcHpRegen step for the player's maximum
		// health.
		Assert.Equal(100f + stats.CalcHpRegen(player.myHealth.maxValue), player.myHealth.GetValue(), 3);
		float health = player.myHealth.GetValue();
		player.myShield.Apply(30f, Object.FindObjectOfType<BotBacteria>().gameObject);
		// A 30-point blow through the shield takes exactly 30 from health.
		Assert.Equal(health - 30f, player.myHealth.GetValue(), 3);

		// The shake cheat is off in the balance config; the cheat menu still levels up.
		EngineServices.Acceleration = new Vector3(3f, 3f, 0f);
		EngineHost.Step(1.5f);
		EngineServices.Acceleration = Vector3.zero;
		Assert.Equal(5f, player.myLevel.GetValue());
		new GameObject("Cheats").AddComponent<CheatsController>().LevelUp();
		Assert.Equal(6f, player.myLevel.GetValue());
		// LevelUp raises the level from 5 to 6 and grants exactly one free point.
		Assert.Equal(1, profile.freePoints);
	}

	[Fact]
	public void BotsAndTheBossFightAndPayTheirKiller()
	{
		PlayerBacteria player = Play.Stage(2, 11);
		Play.ParkBots();
		BotBcteriaStage2[] bots = Object.FindObjectsOfType<BotBcteriaStage2>();
		Assert.Equal(new float[] { 11, 12, 13, 14, 15, 16 }, bots.Select(b => b.myLevel.GetValue()).OrderBy(l => l));
		foreach (BotBcteriaStage2 b in bots)
		{
			float points = b.myAgilityStat.GetValue() + b.myConstitutionStat.GetValue() + b.myStrengthStat.GetValue();
			// Spent points lie between 90% and 100% of level minus one, with 0.01 of slack for
			// float error: a level 16 bot holds 13.5 to 15.
			Assert.InRange(points, 0.9f * (b.myLevel.GetValue() - 1) - 0.01f, b.myLevel.GetValue() - 1 + 0.01f);
			Assert.Equal(StatCalculator.Instance.CalcStatByIdByLevel(1, b.myLevel.GetValue(), b.myConstitutionStat.GetValue()), b.myHealth.maxValue);
		}

		// Contact: each shield deals a fifth of its damage stat to the other five times a second.
		BotBcteriaStage2 bot = bots[0];
		Play.Park(bot.gameObject, player.transform.position + new Vector3(0.8f, 0f, 0f));
		EngineHost.Step(0.5f);
		Assert.True(player.myHealth.GetValue() < player.myHealth.maxValue);
		Assert.True(bot.myHealth.GetValue() < bot.myHealth.maxValue);

		// The name, level and counters are read before the kill, since the bot object is gone
		// afterwards.
		string botName = bot.myName.GetName();
		int level = (int)bot.myLevel.GetValue();
		float experience = player.myExp.GetValue();
		int dna = Play.Profile.freeDNA;
		player.myWeapon.Apply(10000f, player.gameObject, bot.gameObject);
		EngineHost.Frame();
		// The frame lets the destroy complete, after which the destroyed bot compares equal to
		// null.
		Assert.True(bot == null);
		// The rewards use the player's level 11 and the victim's level, and the kill shows up in
		// PlayerPrefs and in KillManager under Player and the bot's name.
		Assert.Equal(experience + StatCalculator.Instance.ExpirienceToKillByLevel(11, level), player.myExp.GetValue(), 3);
		Assert.Equal(dna + StatCalculator.Instance.GetRewardDNAByKill(11, level), Play.Profile.freeDNA);
		Assert.Equal(1, PlayerPrefs.GetInt(SettingStruct.IDEnemiesKilled));
		Assert.Equal(1, KillManager.Instance.GetKillCount("Player", botName));

		BossOne boss = Object.FindObjectOfType<BossOne>();
		float health = boss.myHealth.GetValue();
		player.myWeapon.Apply(1000f, player.gameObject, boss.gameObject);
		// A 1000-point blow takes only 150 from the boss.
		Assert.Equal(health - 150f, boss.myHealth.GetValue(), 3);
		dna = Play.Profile.freeDNA;
		player.myWeapon.Apply(100000f, player.gameObject, boss.gameObject);
		EngineHost.Frame();
		Assert.True(boss == null);
		Assert.Equal(dna + StatCalculator.Instance.GetRewardDNAByKillBoss(), Play.Profile.freeDNA);
		Assert.Equal(1, PlayerPrefs.GetInt(SettingStruct.IDBossesKilled));

		// A stage-one bot below stage 2's size window keeps its smallest size.
		Random.InitState(1);
		BotBacteria small = Object.Instantiate(Prefabs.Bot(1, Prefabs.UIBar())).GetComponent<BotBacteria>();
		EngineHost.Frame();
		Assert.InRange(small.myLevel.GetValue(), 2f, 10f);
		Assert.Equal(Vector3.one, small.transform.localScale);
	}

	[Fact]
	public void PickupsPayThePlayerAndThePlanktonCountFollowsThem()
	{
		PlayerBacteria player = Play.Stage(3, 21);
		StageTreeManager manager = Object.FindObjectOfType<StageTreeManager>();
		ProfileData profile = Play.Profile;

		Object.Instantiate(Prefabs.Plankton(), player.transform.position, Quaternion.identity);
		// A pickup spawned on the player is collected within 0.2 s.
		EngineHost.Step(0.2f);
		// The player's experience then equals exactly the plankton reward, and the manager's count
		// follows the remaining plankton.
		Assert.Equal(StatCalculator.Instance.ExperienceToPlanktonByLevel(3), player.myExp.GetValue());
		Assert.Equal(1, PlayerPrefs.GetInt(SettingStruct.IDPlanktonsKilled));
		Assert.Equal(Object.FindObjectsOfType<Plankton>().Length, manager.planktonCount);

		Object.Instantiate(Prefabs.Dna(), player.transform.position, Quaternion.identity);
		EngineHost.Step(0.2f);
		Assert.InRange(profile.freeDNA, 5, 15);

		Object.Instantiate(Prefabs.Bottle(), player.transform.position, Quaternion.identity);
		EngineHost.Step(0.2f);
		// A bottle pickup adds one to exactly one of the three gain counters.
		Assert.Equal(1, profile.healthGain + profile.forceGain + profile.speedGain);
	}

	[Fact]
	public void SpellButtonsPoisonAndPowerHitBotsAndTheBottleButtonHeals()
	{
		// The acid skill points are set before the stage loads.
		Play.NewProfile(15).acidSkillPoints = 5;
		PlayerBacteria player = Play.Stage(2, 15);
		Play.ParkBots();
		BotBcteriaStage2 bot = Object.FindObjectOfType<BotBcteriaStage2>();
		Play.Park(bot.gameObject, new Vector3(2.5f, 0f, 0f));
		// The spell button is built by hand: choosedSpell 0 selects the poison, and the Button
		// calls UseSpell on tap.
		ButtonSpell spell = Build(() => new GameObject("ButtonPoison").AddComponent<ButtonSpell>());
		spell.choosedSpell = 0;
		Button button = spell.gameObject.AddComponent<Button>();
		button.onClick.AddListener(spell.UseSpell);

		Tap(button);
		EngineHost.Step(0.2f);
		Assert.True(CooldownManagerInGame.Instance.GetCooldownById("0").CheckCooldown());
		AcidTimed acid = bot.GetComponentInChildren<AcidTimed>();
		Assert.NotNull(acid);
		Assert.Same(player.gameObject, acid.caster);
		// 15% of the bot's health over 5 s, against its 1% a second regen.
		EngineHost.Step(5f);
		// Net of regen, 15% lost minus 5 × 1% regained is about 10%, so the 93% bound leaves
		// slack; the acid child is gone once its 5 s end.
		Assert.True(bot.myHealth.GetValue() < bot.myHealth.maxValue * 0.93f);
		Assert.Null(bot.GetComponentInChildren<AcidTimed>());

		// The power attack: the next blow takes a share of the victim's maximum health.
		spell.choosedSpell = 1;
		Tap(button);
		EngineHost.Frame();
		Assert.True(player.aoeDamage.activeSelf);
		Assert.True(CooldownManagerInGame.Instance.GetCooldownById("1").CheckCooldown());
		float health = bot.myHealth.GetValue();
		// Moving the bot into contact range lets the primed blow land.
		Play.Park(bot.gameObject, player.transform.position + new Vector3(0.8f, 0f, 0f));
		EngineHost.Step(0.25f);
		// The blow must remove more than the spell's percent of maximum health, and aoeDamage
		// switches off once it is spent.
		Assert.True(bot.myHealth.GetValue() < health - StatCalculator.Instance.GetSpellById(1).percent / 100f * bot.myHealth.maxValue);
		Assert.False(player.aoeDamage.activeSelf);

		ButtonHealthGain heal = Play.BottleButton<ButtonHealthGain>("3");
		Play.Profile.healthGain = 1;
		player.myHealth.SetValue(50f);
		Tap(heal.GetComponent<Button>());
		EngineHost.Frame();
		Assert.Equal(player.myHealth.maxValue, player.myHealth.GetValue());
		Assert.Equal(0, Play.Profile.healthGain);
		// The last bottle fills health from 50 to maximum and drops the count to 0, after which
		// the counter label reads +1.
		Assert.Equal("+1", heal.counterLabel.text);
	}

	[Fact]
	public void RevivePanelRespawnsThePlayerAndTheRestoreWindowPaysDna()
	{
		PlayerBacteria player = Play.Stage(1, 3);
		StageOneManager manager = Object.FindObjectOfType<StageOneManager>();
		GameObject bot = Object.FindObjectOfType<BotBacteria>().gameObject;
		Play.Kill(player, bot);
		// At 3.2 s the panel is up, since it appears between 2.9 and 3.1 s after a death.
		EngineHost.Step(3.2f);
		Button start = manager.resurectPanel.transform.Find("buttonStart").GetComponent<Button>();
		Assert.True(start.gameObject.activeInHierarchy);
		Tap(start);
		EngineHost.Step(0.5f);
		Assert.False(manager.resurectPanel.activeSelf);
		Assert.True(manager.joystick.activeSelf);
		PlayerBacteria revived = Game.Instance.player;
		Assert.NotNull(revived);
		// A new player object spawns, and it keeps the profile's level 3.
		Assert.NotSame(player, revived);
		Assert.Equal(3f, revived.myLevel.GetValue());

		RestoreHpWindowController window = Play.RestoreWindow(out GameObject shop);
		Play.Profile.freeDNA = 150;
		revived.myHealth.SetValue(10f);
		window.BuyResurect();
		Assert.Equal(revived.myHealth.maxValue, revived.myHealth.GetValue());
		// Buying the restore costs 100 DNA here (150 to 50), fills health and hides both the
		// window and the shop.
		Assert.Equal(50, Play.Profile.freeDNA);
		Assert.False(window.gameObject.activeSelf);
		Assert.False(shop.activeSelf);

		window.gameObject.SetActive(true);
		revived.myShield.Apply(1f, bot);
		window.RejectResurect();
		// Refusing after a hit leaves the player inactive and hides the window.
		Assert.False(revived.isActive);
		Assert.False(window.gameObject.activeSelf);
	}

	[Fact]
	public void PooledEffectsPlayExpireAndComeBackFromThePool()
	{
		GameObject boom = EngineHost.CreatePrefab("Explosion");
		Explosions explosion = boom.AddComponent<Explosions>();
		explosion.explosionEffect = boom.AddComponent<ParticleSystem>();
		explosion.sound = boom.AddComponent<AudioSource>();
		// At 44100 samples a second, 88200 samples make a 2 s clip, longer than the 1 s lifetime.
		explosion.sound.clip = AudioClip.Create("boom", 44100 * 2, 1, 44100, false);
		explosion.lifeTime = 1f;
		Explosions first = UnityPoolManager.Instance.PopOrCreate(explosion, new Vector3(3f, 4f, 0f), Quaternion.identity);
		EngineHost.Frame();
		Assert.True(first.explosionEffect.isPlaying);
		Assert.True(first.sound.isPlaying);
		EngineHost.Step(1.1f);
		// After 1.1 s, which is past the 1 s lifetime, the effect has deactivated itself.
		Assert.False(first.gameObject.activeSelf);
		// Stopping the particles by hand makes the later isPlaying check prove that the reuse
		// restarts them.
		first.explosionEffect.Stop();
		Explosions again = UnityPoolManager.Instance.PopOrCreate(explosion, Vector3.zero, Quaternion.identity);
		Assert.Same(first, again);
		EngineHost.Frame();
		Assert.True(again.gameObject.activeSelf);
		Assert.True(again.explosionEffect.isPlaying);
		// The pool hands back the same instance, and each pop plays the sound once, so two plays
		// are recorded.
		Assert.Equal(2, AudioHostState.ClipsPlayed(again.sound).Count);

		PickPopupUI popup = Build(() =>
		{
			PickPopupUI p = EngineHost.CreatePrefab("Popup").AddComponent<PickPopupUI>();
			p.canvasRect = p.gameObject.AddComponent<RectTransform>();
			p.Icon = Prefabs.Child(p.gameObject, "Icon").AddComponent<Image>();
			p.LabelValue = Prefabs.Child(p.gameObject, "LabelValue").AddComponent<Text>();
			p.SpriteDNA = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), Vector2.zero);
			p.LifeTime = 2f;
			return UnityPoolManager.Instance.PopOrCreate(p, Vector3.zero, Quaternion.identity);
		});
		popup.Setup(PickType.DNA, -3.7f);
		// A value of -3.7 shows as -3, and the DNA type selects the DNA sprite.
		Assert.Equal("-3", popup.LabelValue.text);
		Assert.Same(popup.SpriteDNA, popup.Icon.sprite);
		Assert.Equal(4f, popup.transform.position.y);
		EngineHost.Step(1.9f);
		Assert.True(popup.IsActive);
		// The lifetime is 2 s, so the popup is still up at 1.9 s and deactivated by 2.1 s.
		EngineHost.Step(0.2f);
		Assert.False(popup.IsActive);
		Assert.False(popup.gameObject.activeSelf);
	}
}

/// <summary>Shared steps of the battle tests.</summary>
public static class Play
{
	public static ProfileData Profile
	{
		get { return DataManager.Instance.Profile; }
	}

	/// <summary>The profile's DataManager before any scene loads, at that level.</summary>
	public static ProfileData NewProfile(int level)
	{
		// The existing DataManager is used when Instance is set; otherwise one is added on a new
		// object and its Profile is read.
		ProfileData profile = (DataManager.Instance ?? new GameObject("DataManager").AddComponent<DataManager>()).Profile;
		profile.level = level;
		return profile;
	}

	/// <summary>Loads stage n for a player of that level; the player has spawned when it returns.</summary>
	public static PlayerBacteria Stage(int n, int level)
	{
		NewProfile(level);
		SceneManager.LoadScene("stage" + n);
		// One second of steps gives the scene time to spawn the player; FindObjectOfType returns
		// null if none spawned.
		EngineHost.Step(1f);
		return Object.FindObjectOfType<PlayerBacteria>();
	}

	/// <summary>Stops the bots and the boss far from the player, apart from each other.</summary>
	public static void ParkBots()
	{
		int i = 0;
		foreach (Bacterio bacterio in Object.FindObjectsOfType<Bacterio>())
		{
			if (!(bacterio is PlayerBacteria))
			{
				// The i++ spreads the parked bots 50 apart along x at y 500: they stand at 500,
				// 550, 600 and so on.
				Park(bacterio.gameObject, new Vector3(500f + 50f * i++, 500f, 0f));
			}
		}
	}

	public static void Park(GameObject go, Vector3 at)
	{
		foreach (MonoBehaviour mover in new MonoBehaviour[] { go.GetComponent<BotStageOneMover>(), go.GetComponent<BossMover>() })
		{
			if (mover != null)
			{
				// Coroutines are stopped before the mover is disabled, so queued moves cannot
				// restart motion; either mover type may be absent.
				mover.StopAllCoroutines();
				mover.enabled = false;
			}
		}
		// The velocity is cleared before the move so physics does not carry the object off its new
		// spot; the object must have a Rigidbody2D.
		go.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		go.transform.position = at;
	}

	/// <summary>A blow from the killer through the player's shield, more than any health holds.</summary>
	public static void Kill(PlayerBacteria player, GameObject killer)
	{
		player.myShield.Apply(1000000f, killer);
	}

	/// <summary>A bottle button of the battle HUD (id "3" heal, "4" force, "5" speed) with its store panel.</summary>
	public static T BottleButton<T>(string bottleId) where T : MonoBehaviour
	{
		return GameTestBuild(() =>
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.AddComponent<Button>();
			Prefabs.Child(go, "sliderShadow").AddComponent<Slider>();
			Prefabs.Child(go, "counterObj");
			Prefabs.Child(go, "counterLabel").AddComponent<Text>();
			Prefabs.Child(go, "priceLabel").AddComponent<Text>();
			Prefabs.Child(go, "plusIcon");
			// The store panel starts inactive.
			Prefabs.Child(go, "storePanel").SetActive(false);
			T button = Prefabs.Wire(go.AddComponent<T>());
			// The generic T is set through reflection, so T needs a public field named bottleId,
			// or GetField gives null and SetValue throws.
			typeof(T).GetField("bottleId").SetValue(button, bottleId);
			// The UseGain handler is bound by name; CreateDelegate throws if T has no matching
			// parameterless method.
			go.GetComponent<Button>().onClick.AddListener((UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), button, "UseGain"));
			return button;
		});
	}

	/// <summary>The restore-health offer with its cost label and the shop button that opens the shop.</summary>
	public static RestoreHpWindowController RestoreWindow(out GameObject shop)
	{
		GameObject panel = new GameObject("shop");
		// The shop panel is created inactive outside the build, so the shop button's listener can
		// switch it on and the test can read it through shop.
		panel.SetActive(false);
		shop = panel;
		return GameTestBuild(() =>
		{
			GameObject go = new GameObject("RestoreHpWindow");
			Prefabs.Child(go, "m_CostLabel").AddComponent<Text>();
			Prefabs.Child(go, "shopButton").AddComponent<Button>().onClick.AddListener(() => panel.SetActive(true));
			return Prefabs.Wire(go.AddComponent<RestoreHpWindowController>());
		});
	}

	static T GameTestBuild<T>(System.Func<T> build)
	{
		T result = default(T);
		// EngineHost.Build takes an action, so the closure stores the built object in result;
		// result stays default if build never runs.
		EngineHost.Build(() => result = build());
		return result;
	}
}

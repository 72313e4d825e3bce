using System;
using System.Reflection;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The prefabs a stage uses, built as assets the way the editor holds them: the player and bot
/// bacteria, the boss, the pickups, the floating bar and the spell effects. Scenes and tests
/// Instantiate them.
/// </summary>
public static class Prefabs
{
	public const int BacterioLayer = 8, ShieldLayer = 9, PlanktonLayer = 10, WaypointLayer = 11;

	/// <summary>The floating bar over a bacterium: HP slider, name and level.</summary>
	public static GameObject UIBar()
	{
		GameObject go = EngineHost.CreatePrefab("UIBacter");
		go.AddComponent<RectTransform>();
		Slider hp = Child(go, "hpSlider").AddComponent<Slider>();
		hp.minValue = 0;
		Child(go, "nameText").AddComponent<Text>();
		Child(Child(go, "level"), "levelText").AddComponent<Text>();
		// The marks live on a holder of their own: Create replaces every child of its object.
		GameObject holder = Child(hp.gameObject, "separators");
		holder.AddComponent<RectTransform>();
		SeparatorController separators = holder.AddComponent<SeparatorController>();
		separators.separatorPrefab = EngineHost.CreatePrefab("Separator").AddComponent<RectTransform>();
		go.AddComponent<FollowCam>();
		go.AddComponent<DestroyObject>();
		Wire(go.AddComponent<UIInBacter>());
		return go;
	}

	/// <summary>The player's bacterium, with its spells and their particle systems.</summary>
	public static GameObject Player(GameObject uiBar)
	{
		GameObject go = Stats(Body("PlayerBacteria", uiBar, 0.5f));
		go.tag = "Player";
		GameObject aoe = Child(go, "aoeDamage");
		AOEDamage aoeDamage = Spell<AOEDamage>(aoe, 3f);
		aoeDamage.master = go;
		aoeDamage.autoCast = true;
		aoeDamage.delayAutoCast = 0f;
		aoeDamage.repeatTimaAutoCast = 1f;
		aoeDamage.damage = 20f;
		aoe.SetActive(false);
		AcidCast acid = Spell<AcidCast>(Child(go, "acid"), 4f);
		acid.master = go;
		acid.idCastCooldown = "0";
		acid.acidPrefab = Effect<AcidTimed>("AcidEffect");
		MegaSpeedCast freeze = Spell<MegaSpeedCast>(Child(go, "freeze"), 4f);
		freeze.master = go;
		freeze.idCastCooldown = "2";
		freeze.freezePrefab = Effect<SmallSpeedEffect>("FreezeEffect");
		ForceCast force = Spell<ForceCast>(Child(go, "force"), 0f);
		force.master = go;
		force.idCastCooldown = "4";
		force.forcePrefab = Effect<ForceTimed>("ForceEffect");
		SmallSpeedCast speed = Spell<SmallSpeedCast>(Child(go, "speed"), 0f);
		speed.master = go;
		speed.idCastCooldown = "5";
		speed.smallspeedPrefab = Effect<SmallSpeedEffect>("SpeedEffect");

		PlayerBacteria player = go.AddComponent<PlayerBacteria>();
		player.bacteriaID = "player";
		player.layersForCollisionBump = 1 << BacterioLayer;
		Wire(player);
		// A full bar: level +1, experience from 0, then the player's level-up and profile sync.
		Experience experience = go.GetComponent<Experience>();
		UnityEventTools.AddFloatPersistentListener(experience.onFull, go.GetComponent<Level>().IncValue, 1f);
		UnityEventTools.AddFloatPersistentListener(experience.onFull, experience.SetValue, 0f);
		UnityEventTools.AddVoidPersistentListener(experience.onFull, player.LevelUp);
		UnityEventTools.AddVoidPersistentListener(experience.onFull, player.Syncronic);
		// The profile is synced when the player's health changes and after its death's losses.
		UnityEventTools.AddVoidPersistentListener(go.GetComponent<Health>().onValueChange, player.Syncronic);
		go.AddComponent<RewardTaker>().onTakeReward.AddListener(player.TakeReward);
		Reward(go, "kill");
		OnStart(player.onStart, player.uiSpawner, player.SetUpUI);
		OnDeath(go, player.Die, player.Syncronic);
		return go;
	}

	/// <summary>A bot of the stage: stage 1 bots only wander; stage 2-4 bots fight at the level
	/// the scene gives them; stage 5 bots roll their own.</summary>
	public static GameObject Bot(int stage, GameObject uiBar)
	{
		GameObject go = Stats(Body(stage == 1 ? "BotBacteria" : stage < 5 ? "BotBacteriaStage2" : "BotRealGood", uiBar, 0.5f));
		go.tag = "bacterio";
		go.AddComponent<BotStageOneMover>();
		foreach (string visual in new[] { "dnaSlot", "weaponVisual", "healthVisual", "speedVisual" })
		{
			BacterioVisual v = Child(go, visual).AddComponent<BacterioVisual>();
			v.states = new[] { Child(v.gameObject, "0"), Child(v.gameObject, "1"), Child(v.gameObject, "2"), Child(v.gameObject, "3") };
		}
		if (stage == 1)
		{
			BotBacteria bot = Wire(go.AddComponent<BotBacteria>());
			OnStart(bot.onStart, bot.uiSpawner, bot.SetUpUI);
			OnDeath(go, bot.Die);
		}
		else if (stage < 5)
		{
			BotBcteriaStage2 bot = Wire(go.AddComponent<BotBcteriaStage2>());
			bot.tagForCollisionAtack = "Player";
			Reward(go, "kill");
			OnStart(bot.onStart, bot.uiSpawner, bot.SetUpUI);
			OnDeath(go, bot.Die);
		}
		else
		{
			BotRealGood bot = Wire(go.AddComponent<BotRealGood>());
			bot.tagForCollisionAtack = "Player";
			Reward(go, "kill");
			OnStart(bot.onStart, bot.uiSpawner, bot.SetUpUI);
			OnDeath(go, bot.Die);
		}
		return go;
	}

	/// <summary>The boss: big, slow to hurt, hunting by priority along the waypoints.</summary>
	public static GameObject Boss(GameObject uiBar)
	{
		GameObject go = Body("BossOne", uiBar, 0.5f);
		go.tag = "bacterio";
		Health health = go.GetComponent<Health>();
		health.maxValue = health.rawValue = 3000f;
		go.GetComponent<VelocityMax>().rawValue = 2f;
		go.transform.localScale = new Vector3(3f, 3f, 3f);
		go.AddComponent<NameObject>().SetName("Boss");
		BossMover mover = Wire(go.AddComponent<BossMover>());
		mover.layersForTargets = (1 << BacterioLayer) | (1 << PlanktonLayer) | (1 << WaypointLayer);
		BossOne boss = Wire(go.AddComponent<BossOne>());
		boss.bacteriaID = "boss";
		boss.tagForCollisionAtack = "Player";
		Reward(go, "dna");
		OnStart(boss.onStart, go.GetComponentInChildren<SpawnerScript>(), boss.SetUpUI);
		OnDeath(go, boss.Die);
		return go;
	}

	public static GameObject Plankton()
	{
		GameObject go = Pickup("Plankton", "exp");
		Wire(go.AddComponent<Plankton>()).tagForCollision = "Player";
		return go;
	}

	public static GameObject Dna()
	{
		GameObject go = Pickup("DNA", "dna");
		Wire(go.AddComponent<DNA>()).tagForCollision = "Player";
		return go;
	}

	public static GameObject Bottle()
	{
		GameObject go = Pickup("Bottle", "bottle");
		Wire(go.AddComponent<Bottle>()).tagForCollision = "Player";
		return go;
	}

	/// <summary>The level, experience, stats and name of the player and the bots.</summary>
	static GameObject Stats(GameObject go)
	{
		Add(go, typeof(Level), typeof(Experience), typeof(Stage), typeof(AgilityStat), typeof(ConstitutionStat),
			typeof(StrengthStat), typeof(NameObject), typeof(DamageCost));
		return go;
	}

	static void Add(GameObject go, params Type[] components)
	{
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
	}

	/// <summary>What every bacterium holds on its root (the scripts read these there), its shield
	/// with the trigger that deals its contact damage, its bar spawner and sounds.</summary>
	static GameObject Body(string name, GameObject uiBar, float radius)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		go.layer = BacterioLayer;
		// Seen from above: nothing falls.
		go.AddComponent<Rigidbody2D>().gravityScale = 0f;
		go.AddComponent<CircleCollider2D>().radius = radius;
		Add(go, typeof(Health), typeof(VelocityMax), typeof(DealDamage), typeof(Reward), typeof(Death), typeof(DestroyObject),
			typeof(PlatformerCharacter2D), typeof(AudioSource));
		// Full health as saved in the prefab: a touch before its own Start must not kill it.
		Health health = go.GetComponent<Health>();
		health.rawValue = health.maxValue;
		RegenStat regen = go.AddComponent<RegenStat>();
		regen.stat = health;
		regen.timeStart = regen.timeRepeat = 1f;
		UnityEventTools.AddVoidPersistentListener(go.GetComponent<Health>().onEnd, go.GetComponent<Death>().Kill);
		GameObject shield = Child(go, "myShield");
		shield.layer = ShieldLayer;
		CircleCollider2D zone = shield.AddComponent<CircleCollider2D>();
		zone.radius = radius * 1.2f;
		zone.isTrigger = true;
		shield.AddComponent<TakeDamage>();
		OnTriggerDamageDeal deal = shield.AddComponent<OnTriggerDamageDeal>();
		deal.dealerHadler = go;
		deal.triggerMask = 1 << ShieldLayer;
		Child(go, "uiSpawner").AddComponent<SpawnerScript>().prefab = uiBar;
		SoundController sound = Wire(go.AddComponent<SoundController>());
		sound.audioClip_Dir = new[] { Clip("bump"), Clip("levelup") };
		ParticleSystem hit = Child(go, "takedamage").AddComponent<ParticleSystem>();
		go.AddComponent<SpecialEffectsControl>().particles = new[] { hit };
		return go;
	}

	static GameObject Pickup(string name, string reward)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		go.tag = "plankton";
		go.layer = PlanktonLayer;
		CircleCollider2D collider = go.AddComponent<CircleCollider2D>();
		collider.radius = 0.3f;
		collider.isTrigger = true;
		go.AddComponent<Reward>();
		Reward(go, reward);
		go.AddComponent<Death>().onDeath.AddListener(go.AddComponent<DestroyObject>().ActivateDestroy);
		return go;
	}

	/// <summary>A spell on its own child: the cast plays its particle system, whose particles
	/// reach what lies within radius.</summary>
	static T Spell<T>(GameObject go, float radius) where T : SpellCast
	{
		ParticleSystem particles = go.AddComponent<ParticleSystem>();
		particles.radius = radius;
		T spell = Wire(go.AddComponent<T>());
		spell.onCast.AddListener(particles.Play);
		return spell;
	}

	static GameObject Effect<T>(string name) where T : TimedEffect
	{
		GameObject go = EngineHost.CreatePrefab(name);
		// The acid deals its damage every second; a bonus is added once and taken back at the end.
		go.AddComponent<T>().repeatTime = typeof(T) == typeof(AcidTimed) ? 1f : 0f;
		return go;
	}

	static void Reward(GameObject go, string id)
	{
		go.GetComponent<Reward>().reward.Add(new Reward.Reward_Dir_Class { idName = id });
	}

	/// <summary>onStart spawns the floating bar, which the bacterium then takes over.</summary>
	static void OnStart(UnityEvent onStart, SpawnerScript uiSpawner, UnityAction<GameObject> setUpUI)
	{
		onStart.AddListener(uiSpawner.Spawn);
		uiSpawner.onSpawn.AddListener(setUpUI);
	}

	/// <summary>Death runs the bacterium's own Die first, then removes the body.</summary>
	static void OnDeath(GameObject go, params UnityAction[] die)
	{
		Death death = go.GetComponent<Death>();
		foreach (UnityAction call in die)
		{
			death.onDeath.AddListener(call);
		}
		death.onDeath.AddListener(go.GetComponent<DestroyObject>().ActivateDestroy);
	}

	public static SoundManager.AudioClip_Dir_Class Clip(string name)
	{
		return new SoundManager.AudioClip_Dir_Class { audioClipName = name, audioClipvalue = AudioClip.Create(name, 22050, 1, 44100, false) };
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// Fills the unset serialized reference fields of c as the editor's drag and drop would: from an
	/// object below it named like the field, else (not for transforms) the first such component on
	/// its object or below.
	/// </summary>
	public static T Wire<T>(T c) where T : Component
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
				if (!serialized || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || (UnityEngine.Object)f.GetValue(c) != null)
				{
					continue;
				}
				Transform named = Named(c.transform, f.Name);
				UnityEngine.Object value = null;
				if (f.FieldType == typeof(GameObject))
				{
					value = named != null ? named.gameObject : null;
				}
				else if (named != null)
				{
					value = named.GetComponent(f.FieldType);
				}
				else if (!typeof(Transform).IsAssignableFrom(f.FieldType))
				{
					value = c.GetComponentInChildren(f.FieldType, true);
				}
				if (value != null)
				{
					f.SetValue(c, value);
				}
			}
		}
		return c;
	}

	static Transform Named(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			Transform found = child.name == name ? child : Named(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}

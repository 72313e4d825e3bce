using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scenes a run goes through, built in code as the editor's scene files would hold them.
/// RegisterAll hands them to the stand-in SceneManager; each builder is public for the tests.
/// </summary>
public static class Scenes
{
	/// <summary>Side of the square the pickups and bots are spread over, around the origin.</summary>
	public const float Arena = 40f;

	public static void RegisterAll()
	{
		EngineHost.RegisterScene("StartScene", StartScene);
		EngineHost.RegisterScene("mainmenu", MainMenu);
		for (int i = 1; i <= 5; i++)
		{
			int number = i;
			EngineHost.RegisterScene("stage" + number, () => Stage(number));
		}
	}

	/// <summary>The loading bar while the balance config loads; it then loads "mainmenu".</summary>
	public static void StartScene()
	{
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<RectTransform>();
		canvas.AddComponent<CanvasGroup>();
		canvas.AddComponent<Animator>();
		canvas.AddComponent<AudioListener>();
		Slider slider = Prefabs.Child(canvas, "loadSlider").AddComponent<Slider>();
		slider.minValue = 0f;
		slider.maxValue = 1f;
		Prefabs.Wire(slider.gameObject.AddComponent<LoadBarView>());
		Prefabs.Child(canvas, "timerLabel").AddComponent<Text>();
		Prefabs.Child(canvas, "evenSystem").AddComponent<EventSystem>();
		Prefabs.Wire(canvas.AddComponent<StartSceneManager>());
		// Added after the manager, so the manager's Start sets the bar's first value before the
		// config's events raise it.
		new GameObject("StatCalculator").AddComponent<StatCalculator>();
	}

	/// <summary>The menu with the profile and the battle-loading panel that "ButtonPlay" opens.</summary>
	public static void MainMenu()
	{
		new GameObject("DataManager").AddComponent<DataManager>();
		Sound();
		new GameObject("ProfilesHolder").AddComponent<ProfilesHolder>();
		LevelNamesSaver saver = new GameObject("LevelNamesSaver").AddComponent<LevelNamesSaver>();

		GameObject battle = new GameObject("BattleLoading");
		battle.AddComponent<RectTransform>();
		Prefabs.Child(battle, "leftContent").AddComponent<RectTransform>();
		Prefabs.Child(battle, "rightContent").AddComponent<RectTransform>();
		// A root object, so the loader stays up after the panel turns itself off.
		GameObject loader = new GameObject("loader");
		loader.AddComponent<CanvasGroup>();
		Prefabs.Wire(loader.AddComponent<WaveLoaderController>());
		loader.SetActive(false);
		LoadBattleViewController view = battle.AddComponent<LoadBattleViewController>();
		view.loader = loader;
		// Each curve maps a random 0..1 to the stat a point goes to: 0 health, 1 force, 2 speed.
		view.RandomCurves = new List<AnimationCurve>
		{
			new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 2.99f)),
			new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.6f, 0.99f), new Keyframe(1f, 2.99f)),
			new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.4f, 1.99f), new Keyframe(1f, 2.99f)),
		};
		view.levelStarter = saver;
		view.playerItem = UserItem("PlayerItem");
		view.userLeftItem = UserItem("AllyItem");
		view.userRightItem = UserItem("EnemyItem");
		Prefabs.Wire(view);
		battle.SetActive(false);

		Button play = new GameObject("ButtonPlay").AddComponent<Button>();
		play.onClick.AddListener(() => battle.SetActive(true));
	}

	/// <summary>A stage: its manager and spawners, the bots (and from stage 2 the boss) it holds,
	/// the cooldowns, the revive panel and the joystick the manager turns on and off.</summary>
	public static void Stage(int number)
	{
		GameObject uiBar = Prefabs.UIBar();
		new GameObject("DataManager").AddComponent<DataManager>();
		Sound();
		new GameObject("GameEventManager").AddComponent<GameEventManager>();
		new GameObject("Game").AddComponent<Game>();
		new GameObject("KillManager").AddComponent<KillManager>();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().orthographicSize = 10f;
		cam.AddComponent<PlayerFinderForCam>();

		GameObject cooldowns = new GameObject("CooldownManagerInGame");
		cooldowns.AddComponent<CooldownManagerInGame>();
		for (int i = 0; i <= 6; i++)
		{
			Cooldown cooldown = Prefabs.Child(cooldowns, "cooldown" + i).AddComponent<Cooldown>();
			cooldown.id = i.ToString();
			// "6" is the resurrect countdown of the revive panel.
			cooldown.coolDownPeriodInSeconds = i < 6 ? StatCalculator.Instance.GetSpellById(i).cooldown : 10f;
		}

		GameObject stage = new GameObject("Stage");
		StageController controller = stage.AddComponent<StageController>();
		typeof(StageController).GetField("stage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, number);
		stage.AddComponent<LevelNamesSaver>().needSaveName = true;
		GameObject bot = Prefabs.Bot(number, uiBar);
		Spawner(stage, "playerSpawn", Prefabs.Player(uiBar), 0f);
		Spawner(stage, "planktonSpawn", Prefabs.Plankton(), Arena);
		Spawner(stage, "botSpawn", bot, Arena);
		GameObject dna = Prefabs.Dna();
		Spawner(stage, "dnaSpawn", dna, Arena);
		Prefabs.Child(stage, "StageUP").SetActive(false);
		GameObject joystick = Prefabs.Child(stage, "joystick");
		RevivePanel(stage, joystick);
		Type[] managers = { typeof(StageOneManager), typeof(StageTwoManager), typeof(StageTreeManager), typeof(StageFourManager),
			typeof(StageFiveManager) };
		Prefabs.Wire(stage.AddComponent(managers[number - 1]));

		for (int i = 0; i < 6; i++)
		{
			GameObject copy = UnityEngine.Object.Instantiate(bot, RandomPoint(), Quaternion.identity);
			// Stage 2-4 bots keep the level the scene gives them; the others roll their own.
			copy.GetComponent<Level>().rawValue = number * 10 - 9 + i;
		}
		UnityEngine.Object.Instantiate(dna, RandomPoint(), Quaternion.identity);
		UnityEngine.Object.Instantiate(Prefabs.Bottle(), RandomPoint(), Quaternion.identity);
		if (number > 1)
		{
			GameObject waypoints = new GameObject("WaypointsManager");
			waypoints.AddComponent<WaypointsManager>();
			foreach (Vector2 corner in new[] { new Vector2(-1, -1), new Vector2(-1, 1), new Vector2(1, 1), new Vector2(1, -1) })
			{
				GameObject point = Prefabs.Child(waypoints, "waypoint");
				point.tag = "waypoint";
				point.layer = Prefabs.WaypointLayer;
				point.transform.position = corner * (Arena * 0.4f);
				point.AddComponent<CircleCollider2D>().isTrigger = true;
			}
			UnityEngine.Object.Instantiate(Prefabs.Boss(uiBar), RandomPoint(), Quaternion.identity);
		}
	}

	/// <summary>The SoundManager with the named clips, the mixer and its music snapshots.</summary>
	public static SoundManager Sound()
	{
		GameObject go = new GameObject("SoundManager");
		AudioMixer mixer = AudioHostState.CreateMixer("Master", "Snapshot - default", "Menu", "Level1", "Level2", "Level3", "Level4");
		SoundManager sound = go.AddComponent<SoundManager>();
		sound.masterAudioMixer = mixer;
		sound.sourceSFX = go.AddComponent<AudioSource>();
		sound.sourceMusic = go.AddComponent<AudioSource>();
		sound.audioClip_Dir = Array.ConvertAll(new[] { "tap", "startgame", "playerload", "raise", "health", "acid", "super_strike",
			"extra_strong", "speed_up", "speed_up_long" }, Prefabs.Clip);
		sound.MusicMenu = Music(mixer, "Menu");
		sound.MusicLevel1 = Music(mixer, "Level1");
		sound.MusicLevel2 = Music(mixer, "Level2");
		sound.MusicLevel3 = Music(mixer, "Level3");
		sound.MusicLevel4 = Music(mixer, "Level4");
		return sound;
	}

	static MusicSnapshoter Music(AudioMixer mixer, string name)
	{
		return new MusicSnapshoter { snapshot = mixer.FindSnapshot(name), clip = AudioClip.Create(name, 44100 * 60, 2, 44100, true), transTime = 1f };
	}

	/// <summary>The panel the manager opens 3 s after the player's death; "buttonStart" revives.</summary>
	static void RevivePanel(GameObject stage, GameObject joystick)
	{
		GameObject panel = Prefabs.Child(stage, "resurectPanel");
		panel.AddComponent<Canvas>();
		foreach (string name in new[] { "logoLabel", "inappPanel", "noInternetPopUp" })
		{
			Prefabs.Child(panel, name);
		}
		Prefabs.Child(panel, "labelTimer").AddComponent<Text>();
		Button start = Prefabs.Child(panel, "buttonStart").AddComponent<Button>();
		Button banner = Prefabs.Child(panel, "buttonBanner").AddComponent<Button>();
		Button inapp = Prefabs.Child(panel, "buttonInapp").AddComponent<Button>();
		EnterGameController enter = panel.AddComponent<EnterGameController>();
		enter.panelParent = panel;
		enter.joystik = joystick;
		Prefabs.Wire(enter);
		start.onClick.AddListener(enter.UseStandartResurectSpell);
		banner.onClick.AddListener(enter.ShowBanner);
		inapp.onClick.AddListener(enter.ShowInappPanel);
		panel.SetActive(false);
	}

	static UserLoadBattleView UserItem(string name)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		go.AddComponent<RectTransform>();
		go.AddComponent<CanvasGroup>();
		Prefabs.Child(go, "userNameLabel").AddComponent<Text>();
		Prefabs.Child(go, "levelLabel").AddComponent<Text>();
		Prefabs.Child(go, "loadingSprite").AddComponent<Image>();
		Prefabs.Child(go, "statusImage").AddComponent<Image>();
		UserLoadBattleView view = Prefabs.Wire(go.AddComponent<UserLoadBattleView>());
		view.status = Status.NotReady;
		view.activeSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
		view.inactiveSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
		return view;
	}

	static void Spawner(GameObject parent, string name, GameObject prefab, float area)
	{
		SpawnerScript spawner = Prefabs.Child(parent, name).AddComponent<SpawnerScript>();
		spawner.prefab = prefab;
		spawner.areaSize = new Vector2(area, area);
	}

	static Vector3 RandomPoint()
	{
		return new Vector3(UnityEngine.Random.Range(-Arena, Arena) * 0.5f, UnityEngine.Random.Range(-Arena, Arena) * 0.5f, 0f);
	}
}

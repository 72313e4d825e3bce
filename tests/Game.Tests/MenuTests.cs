/*
 * Covers the menu side of the game: profile slots and random names, DataManager's saved profiles,
 * menu buttons and their windows, and skill upgrades paid with DNA or the store. It also covers
 * hints, the tutorial, map and stage-up, the start-scene views, and localized labels and version
 * texts. Each test builds its objects inside EngineHost.Build, naming children so Prefabs.Wire can
 * fill the component's fields, then drives them with taps, scroll positions, frames and timed
 * steps. Helpers make named children with components, build 100 px snap scrolls, move them to a
 * page and count played clips by name. Static state changed by a test is restored in finally
 * blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>J5–J10: profiles, menu buttons, skill upgrades, hints, tutorial and map, labels and versions.</summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Makes a named child of parent and adds T to it; the name must match the field that
	/// Prefabs.Wire fills.
	/// </summary>
	static T Ui<T>(GameObject parent, string name) where T : Component
	{
		return Prefabs.Child(parent, name).AddComponent<T>();
	}

	static void Uis<T>(GameObject parent, params string[] names) where T : Component
	{
		foreach (string name in names)
		{
			Ui<T>(parent, name);
		}
	}

	static void Children(GameObject parent, params string[] names)
	{
		foreach (string name in names)
		{
			Prefabs.Child(parent, name);
		}
	}

	static bool[] Active(params GameObject[] objects)
	{
		return Array.ConvertAll(objects, o => o.activeSelf);
	}

	/// <summary>
	/// Each sprite has its own texture, so Assert.Same can tell them apart by index.
	/// </summary>
	static Sprite[] Sprites(int count)
	{
		return Array.ConvertAll(new Sprite[count], s => Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), Vector2.zero));
	}

	/// <summary>A horizontal snap scroll of 100 px pages, named so that Wire finds it.</summary>
	static ScrollSnapRect Scroll(GameObject parent, string name, int pages)
	{
		GameObject go = Prefabs.Child(parent, name);
		go.AddComponent<RectTransform>();
		ScrollRect rect = go.AddComponent<ScrollRect>();
		rect.content = Ui<RectTransform>(go, "content");
		for (int i = 0; i < pages; i++)
		{
			Prefabs.Child(rect.content.gameObject, "page" + i);
		}
		return go.AddComponent<ScrollSnapRect>();
	}

	static void ScrollTo(ScrollSnapRect scroll, float page)
	{
		// Page p sits at x = −100·p, so page 1.25 is x = −125. The code reads the page from this
		// position on its next frame.
		scroll.GetComponent<ScrollRect>().content.anchoredPosition = new Vector2(-100f * page, 0f);
	}

	static int Taps(SoundManager sound, string clip)
	{
		int count = 0;
		// Counts plays of one clip on the SFX source, so a test can check that one tap played
		// exactly one "tap".
		foreach (AudioClip played in AudioHostState.ClipsPlayed(sound.sourceSFX))
		{
			count += played.name == clip ? 1 : 0;
		}
		return count;
	}

	static DataManager Data()
	{
		return Build(() => new GameObject("DataManager").AddComponent<DataManager>());
	}

	[Fact]
	public void J5_Profiles_ItemShowsAndSelects_AcceptAndRandomNameSetTheName()
	{
		DataManager data = Data();
		data.Profile.level = 7;
		data.Profile.nameUser = "Zed";
		// Profile 1 is saved with level 7 and the name Zed before the UI is built, so the first
		// slot must show them.
		data.Save();
		Sprite[] icons = Sprites(3);
		ItemProfile[] items = new ItemProfile[2];
		InputField field = null;
		Button accept = null, random = null;
		EngineHost.Build(() =>
		{
			Scenes.Sound();
			for (int i = 0; i < 2; i++)
			{
				// The window names each item after its slot's key.
				GameObject go = new GameObject("profile_" + (i + 1));
				Ui<Image>(go, "iconProfile");
				Uis<Text>(go, "levelLabel", "nameLabel");
				Prefabs.Child(go, "selectedIcon");
				// Wire fills the item's fields from the children made just above.
				items[i] = Prefabs.Wire(go.AddComponent<ItemProfile>());
				items[i].iconsArray = icons;
				go.AddComponent<Button>().onClick.AddListener(items[i].SelectProfile);
			}
			field = new GameObject("NameField").AddComponent<InputField>();
			accept = new GameObject("ButtonAcceptName").AddComponent<Button>();
			accept.gameObject.AddComponent<ButtonAcceptName>().nameEditor = field;
			random = new GameObject("ButtonRandomName").AddComponent<Button>();
			random.onClick.AddListener(random.gameObject.AddComponent<ButtonRandomName>().SetName);
			random.GetComponent<ButtonRandomName>().inputField = field;
		});
		// Slot 0 reads profile_1, and slot 1 reads profile_2, which does not exist yet.
		items[0].SetupItem("profile_1", 0);
		items[1].SetupItem("profile_2", 1);
		EngineHost.Frame();
		Assert.Equal("7", items[0].levelLabel.text);
		Assert.Equal("Zed", items[0].nameLabel.text);
		Assert.Same(icons[0], items[0].iconProfile.sprite);
		Assert.True(items[0].selectedIcon.activeSelf);

		// Tapping the empty second slot selects it with a fresh, saved profile.
		Tap(items[1].GetComponent<Button>());
		EngineHost.Frame();
		// The tap creates profile_2 at level 1, saves it, selects it and moves the selected mark
		// from slot 0 to slot 1.
		Assert.Equal("profile_2", data.GetSelectedProfile());
		Assert.Equal(2, data.CountsProfiles());
		Assert.Equal(1, data.Profile.level);
		Assert.False(items[0].selectedIcon.activeSelf);
		Assert.True(items[1].selectedIcon.activeSelf);

		Tap(random);
		// A random name is a capitalized word followed by a number from 500 to 1999.
		Assert.Matches(new Regex("^[A-Z][a-z]+([5-9][0-9][0-9]|1[0-9]{3})$"), field.text);
		Tap(accept);
		Assert.Equal(field.text, data.Profile.nameUser);
		// Turned off and on again, the button still answers a tap once.
		int taps = Taps(SoundManager.Instance, "tap");
		// Two disable/enable rounds; one tap must still play one tap sound, not one per OnEnable.
		for (int i = 0; i < 2; i++)
		{
			accept.gameObject.SetActive(false);
			accept.gameObject.SetActive(true);
		}
		Tap(accept);
		Assert.Equal(taps + 1, Taps(SoundManager.Instance, "tap"));
		// An empty field changes nothing.
		string name = field.text;
		field.text = string.Empty;
		Tap(accept);
		Assert.Equal(name, data.Profile.nameUser);
	}

	[Fact]
	public void DataManager_KeepsUpToThreeProfilesAndTheSelectedOne_AsJsonAcrossRuns()
	{
		DataManager data = Data();
		// A first run has one profile, starting at stage1.
		Assert.Equal(1, data.CountsProfiles());
		Assert.Equal("stage1", data.Profile.LastLevelName);
		data.Profile.freeDNA = 9;
		// Selecting a missing slot creates it with defaults: name Player, no DNA and iconID 2 for
		// profile_2. The 9 DNA stay with profile_1.
		data.SetSelectedProfile("profile_2");
		Assert.Equal(new object[] { "Player", 0, 2 }, new object[] { data.Profile.nameUser, data.Profile.freeDNA, data.Profile.iconID });
		// A fourth slot is refused: the selection stays on profile_2, and the count stops at
		// three.
		data.SetSelectedProfile("profile_4");
		Assert.Equal("profile_2", data.GetSelectedProfile());
		data.SetSelectedProfile("profile_3");
		data.SetSelectedProfile("profile_2");
		Assert.Equal(3, data.CountsProfiles());
		ProfileData p = data.Profile;
		p.acidSkillPoints = 4;
		p.healthGain = 2;
		p.nameUser = "Ann";
		p.level = 12;
		p.experience = 42.5f;
		p.LastLevelName = "stage3";
		// Points and bottles save at once; losing focus saves the rest.
		EngineHost.SetApplicationFocus(false);

		// A fresh engine reads the same PlayerPrefs back.
		EngineHost.Reset();
		// After Reset the selected slot and all its fields come back from PlayerPrefs, iconID 2
		// included.
		data = Data();
		p = data.Profile;
		Assert.Equal("profile_2", data.GetSelectedProfile());
		Assert.Equal(new object[] { "Ann", 12, 42.5f, "stage3", 4, 2, 2 },
			new object[] { p.nameUser, p.level, p.experience, p.LastLevelName, p.acidSkillPoints, p.healthGain, p.iconID });
		// Switching back shows profile_1 as it was: 9 DNA and the name Player.
		data.SetSelectedProfile("profile_1");
		Assert.Equal(9, data.Profile.freeDNA);
		Assert.Equal("Player", data.Profile.nameUser);
	}

	[Fact]
	public void DeleteProfileButton_InteractableByPageAndCount_ScalesWithTheScroll()
	{
		DataManager data = Data();
		DeleteProfileButton delete = null;
		ScrollSnapRect scroll = null;
		EngineHost.Build(() =>
		{
			Scenes.Sound();
			GameObject go = new GameObject("DeleteProfileButton");
			go.AddComponent<Button>();
			scroll = Scroll(go, "scrollSnap", 3);
			Ui<RectTransform>(go, "ValueHolder");
			Ui<CanvasGroup>(go, "ValueHolderCanvas");
			delete = Prefabs.Wire(go.AddComponent<DeleteProfileButton>());
		});
		Button button = delete.GetComponent<Button>();
		// Moves the scroll to a page, runs a frame and returns whether the delete button is
		// interactable then.
		Func<float, bool> at = page =>
		{
			ScrollTo(scroll, page);
			EngineHost.Frame();
			return button.interactable;
		};
		// One profile: never; two: off page 0 only; three: always.
		Assert.False(at(0f));
		Assert.False(at(1f));
		data.SetSelectedProfile("profile_2");
		Assert.False(at(0f));
		Assert.True(at(1f));
		data.SetSelectedProfile("profile_3");
		Assert.True(at(0f));

		// 1.25 pages is a quarter page past page 1. There both the holder's x scale and the canvas
		// alpha read cos(0.5), about 0.878.
		at(1.25f);
		Assert.Equal(Mathf.Cos(0.5f), delete.ValueHolder.localScale.x, 4);
		Assert.Equal(Mathf.Cos(0.5f), delete.ValueHolderCanvas.alpha, 4);
		// A disabled scroll turns the button off even on page 1 with three profiles.
		scroll.enabled = false;
		Assert.False(at(1f));
	}

	[Fact]
	public void J6_MenuButtons_OpenOrCloseTheirWindow_PlayTapAndLogTheTap()
	{
		SoundManager sound = null;
		// The two arrays pair by index. Each opening button gets a child named for its window,
		// started hidden, and its tap must activate it.
		Type[] opening = { typeof(ButtonDNA), typeof(ButtonDailyBonus), typeof(ButtonPause), typeof(ButtonProfile), typeof(ButtonPyramide),
			typeof(ButtonSettings), typeof(ButtonTrophy) };
		string[] windows = { "InventoryWindow", "dailyBonusWindow", "pauseWindow", "profileWindow", "pyramideWindow", "settingsWindow", "trophyWindow" };
		// Plain buttons only play the tap sound and log the tap.
		Type[] plain = { typeof(ButtonTutorial), typeof(ButtonMenu), typeof(ButtonStats), typeof(AddProfileButton) };
		EngineHost.Build(() =>
		{
			sound = Scenes.Sound();
			for (int i = 0; i < opening.Length; i++)
			{
				GameObject go = new GameObject(opening[i].Name);
				go.AddComponent<Button>();
				Prefabs.Child(go, windows[i]).SetActive(false);
				Prefabs.Wire((MonoBehaviour)go.AddComponent(opening[i]));
			}
			GameObject window = new GameObject("Window");
			GameObject back = Prefabs.Child(window, "ButtonBack");
			back.AddComponent<Button>();
			// ButtonBack hides the object set as its parent.
			back.AddComponent<ButtonBack>().parent = window;
			foreach (Type t in plain)
			{
				new GameObject(t.Name).AddComponent<Button>().gameObject.AddComponent(t);
			}
			GameObject analytic = new GameObject("Analytic");
			analytic.AddComponent<Button>();
			analytic.AddComponent<AnaliticOnTap>().m_EventName = "open_shop";
			GameObject play = new GameObject("SoundPlay");
			play.AddComponent<Button>();
			SoundPlay soundPlay = play.AddComponent<SoundPlay>();
			soundPlay.m_Tag = "startgame";
			soundPlay.m_AutoSubscribeUIButton = true;
		});
		EngineHost.Frame();
		for (int i = 0; i < opening.Length; i++)
		{
			GameObject go = GameObject.Find(opening[i].Name);
			Tap(go.GetComponent<Button>());
			Assert.True(go.transform.Find(windows[i]).gameObject.activeSelf, opening[i].Name);
		}
		foreach (Type t in plain)
		{
			Tap(GameObject.Find(t.Name).GetComponent<Button>());
		}
		GameObject backButton = GameObject.Find("ButtonBack");
		Tap(backButton.GetComponent<Button>());
		Assert.False(backButton.transform.parent.gameObject.activeSelf);
		// Every button tapped so far plays one "tap": 7 opening, 4 plain and the back button make
		// 12. The two buttons below are tapped after this count.
		Assert.Equal(opening.Length + plain.Length + 1, Taps(sound, "tap"));
		foreach (Type t in opening.Concat(plain).Append(typeof(ButtonBack)))
		{
			// Each tap is logged as "AnalytiAll: Tap: " followed by the component's type name.
			Assert.Contains("AnalytiAll: Tap: " + t.Name, EngineHost.Log);
		}

		Tap(GameObject.Find("Analytic").GetComponent<Button>());
		Assert.Contains("AnalytiAll: CustomEvent: open_shop", EngineHost.Log);
		Tap(GameObject.Find("SoundPlay").GetComponent<Button>());
		// With m_AutoSubscribeUIButton set, SoundPlay answers its button's tap by playing the clip
		// of its tag.
		Assert.Equal(1, Taps(sound, "startgame"));
	}

	static SkillUpgradeView SkillView(out GameObject shop)
	{
		// The shop window lives outside the view and is handed back through out, so a test can see
		// it open.
		GameObject shopWindow = null;
		SkillUpgradeView view = Build(() =>
		{
			Scenes.Sound();
			GameObject go = new GameObject("SkillUpgradeView");
			// Three pages, which the J7 test reads as acid, protection and freeze, in that order.
			Scroll(go, "scrollSnap", 3);
			foreach (string holder in new[] { "ValueHolder", "ButtonHolder", "RaiseHolder" })
			{
				Ui<RectTransform>(go, holder);
				Ui<CanvasGroup>(go, holder + "Canvas");
			}
			Uis<Text>(go, "abilityName", "abilityValue", "cost");
			Uis<Button>(go, "shopButton", "dnaButton", "buyButton");
			Children(go, "ValueLabel", "MaxLabel");
			Ui<Animator>(go, "raiseAnimator");
			Ui<Image>(go, "raiseSprite");
			SkillUpgradeView v = Prefabs.Wire(go.AddComponent<SkillUpgradeView>());
			v.buyButton.onClick.AddListener(v.RaiseAbility);
			v.dnaButton.onClick.AddListener(v.RaiseAbility);
			shopWindow = new GameObject("ShopWindow");
			shopWindow.SetActive(false);
			v.shopButton.onClick.AddListener(() => shopWindow.SetActive(true));
			return v;
		});
		shop = shopWindow;
		EngineHost.Frame();
		return view;
	}

	[Fact]
	public void J7_SkillUpgrades_PayDnaPerPage_OrOpenTheShop_PowerAndFreezePointsAndGold()
	{
		DataManager data = Data();
		ProfileData profile = data.Profile;
		// With 130 DNA, acid at 50 leaves 80, then protection at 50 leaves 30, which is short of
		// freeze's 50.
		profile.freeDNA = 130;
		// With no internet, running short of DNA opens the shop rather than a purchase.
		InternetCheck._internetOn = false;
		GameObject shop;
		SkillUpgradeView view = SkillView(out shop);
		Assert.Equal("Acid", view.abilityName.text);
		Assert.Equal("50", view.cost.text);
		Tap(view.dnaButton);
		EngineHost.Frame();
		Assert.Equal(1, profile.acidSkillPoints);
		Assert.Equal(80, profile.freeDNA);
		Assert.Equal("1 lvl", view.abilityValue.text);
		// Acid's cost rises from 50 to 75 after its first level.
		Assert.Equal("75", view.cost.text);
		Assert.Contains("AnalytiAll: SkillRaise: AcidPoints", EngineHost.Log);
		Assert.Equal(1, Taps(SoundManager.Instance, "raise"));

		ScrollTo(view.scrollSnap, 1f);
		EngineHost.Frame();
		Assert.Equal("Protection", view.abilityName.text);
		Tap(view.buyButton);
		Assert.Equal(1, profile.powerSkillPoints);
		Assert.Equal(30, profile.freeDNA);

		// Short of DNA with no internet: the shop opens instead.
		ScrollTo(view.scrollSnap, 2f);
		EngineHost.Frame();
		Assert.Equal("Freeze", view.abilityName.text);
		Assert.False(view.dnaButton.interactable);
		Tap(view.buyButton);
		Assert.Equal(0, profile.freezSkillPoints);
		Assert.True(shop.activeSelf);
		// Destroyed so this view no longer reacts in later frames.
		UnityEngine.Object.DestroyImmediate(view.gameObject);

		// The stats window's points: pay the price for the level, else open the market.
		profile.freeDNA = 90;
		PowerPoint power = null;
		FreezePoint freeze = null;
		EngineHost.Build(() =>
		{
			power = Point<PowerPoint>();
			freeze = Point<FreezePoint>();
		});
		Tap(power.GetComponent<Button>());
		Assert.Equal(2, profile.powerSkillPoints);
		Assert.Equal(15, profile.freeDNA);
		Assert.Equal(2f, power.sliderProgress.value);
		Assert.Equal("100", power.price.text);
		Tap(freeze.GetComponent<Button>());
		Assert.Equal(0, profile.freezSkillPoints);
		// Freeze costs more than the 15 DNA left, so the market object opens and no point is
		// added.
		Assert.True(freeze.market.activeSelf);
		EngineHost.Frame();
		// With 15 DNA the power arrow turns off after a frame, since the next price of 100 is out
		// of reach.
		Assert.False(power.arrow.interactable);

		int points = profile.freePoints;
		// UpdateGold adds 100 free points.
		new GameObject("gold").AddComponent<gold>().UpdateGold();
		Assert.Equal(points + 100, profile.freePoints);
	}

	static T Point<T>() where T : MonoBehaviour
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.AddComponent<Button>();
		// A slider maximum of 30 matches the skill cap, and the value shows the current level.
		Ui<Slider>(go, "sliderProgress").maxValue = 30f;
		Ui<Text>(go, "price");
		Ui<Button>(go, "arrow");
		Children(go, "market", "cost");
		go.transform.Find("market").gameObject.SetActive(false);
		return Prefabs.Wire(go.AddComponent<T>());
	}

	[Fact]
	public void SkillUpgrade_CapsAt30_AndShortOfDnaBuysTheNearestPackThenRaises()
	{
		DataManager data = Data();
		ProfileData profile = data.Profile;
		profile.acidSkillPoints = 30;
		profile.freeDNA = 100000;
		GameObject shop;
		SkillUpgradeView view = SkillView(out shop);
		// At the cap of 30 the max label replaces the value and both buttons are off; a tap
		// changes neither points nor DNA.
		Assert.Equal(new[] { true, false }, Active(view.MaxLabel, view.ValueLabel));
		Assert.False(view.buyButton.interactable);
		Assert.False(view.dnaButton.interactable);
		Tap(view.buyButton);
		Assert.Equal(30, profile.acidSkillPoints);
		Assert.Equal(100000, profile.freeDNA);

		// With no DNA, the store up and the internet on, the tap buys pack 1 (100 DNA > 50).
		profile.acidSkillPoints = 0;
		profile.freeDNA = 0;
		InternetCheck._internetOn = true;
		try
		{
			EngineHost.Frame();
			Tap(view.buyButton);
			// Pack 1 is requested and this first purchase fails, so it is reported as
			// lastFailedProduct; nothing is raised, and the shop stays shut.
			Assert.Equal(SettingStruct.InAppIDPack1, Singleton<MyIAPDemo>.Instance.lastFailedProduct);
			Assert.Equal(0, profile.acidSkillPoints);
			Assert.False(shop.activeSelf);
			// The next purchase pays: 0 + 100 DNA, minus 50 for level 1, leaves 50.
			StoreStandIn.PayNextPurchase();
			Tap(view.buyButton);
			Assert.Equal(1, profile.acidSkillPoints);
			Assert.Equal(50, profile.freeDNA);
		}
		finally
		{
			InternetCheck._internetOn = false;
			UnityEngine.Object.DestroyImmediate(view.gameObject);
		}
	}

	[Fact]
	public void J8_Hints_OpenByScrollPage_ShowCurrentAndNextValues_AndFade()
	{
		DataManager data = Data();
		data.Profile.speedPoints = 3;
		data.Profile.acidSkillPoints = 3;
		Sprite[] icons = Sprites(3);
		HintViewController hints = Build(() =>
		{
			GameObject go = new GameObject("Hints");
			Uis<CanvasGroup>(go, "canvasSpectate", "freePointView", "dnaCountView", "greenBouttonView");
			Scroll(go, "scrollSnapAby", 3);
			Scroll(go, "scrollSnapSkill", 3);
			Uis<Image>(go, "abiIcon", "skillIcon");
			GameObject aby = Prefabs.Child(go, "abyPanel");
			Uis<Text>(aby, "currentValue", "nextValue", "description");
			Prefabs.Wire(aby.AddComponent<HintAbilitiesView>());
			GameObject skill = Prefabs.Child(go, "skillPanel");
			Uis<Text>(skill, "label", "currentValue", "nextValue", "labelSlave", "currentSlaveValue", "nextSlaveValue", "description", "cooldownText",
				"durationText");
			Children(skill, "mainParam", "arrow", "slaveParam", "arrowSlave");
			Prefabs.Wire(skill.AddComponent<HintSkillView>());
			aby.SetActive(false);
			skill.SetActive(false);
			HintViewController h = Prefabs.Wire(go.AddComponent<HintViewController>());
			h.matBg = new Material((Shader)null);
			h.matText = new Material((Shader)null);
			h.matBlur = new Material((Shader)null);
			h.iconsAby = icons;
			h.iconsSkill = icons;
			return h;
		});
		// Page 2 of the abilities is speed: 3 points show 115 and the next point shows 120, five
		// per point.
		ScrollTo(hints.scrollSnapAby, 2f);
		hints.OpenHint("abi");
		// After 0.5 s the spectate canvas is fully shown and blocks clicks, and the blur factor
		// reads 0.5.
		EngineHost.Step(0.5f);
		Assert.Equal(new[] { true, false }, Active(hints.abyPanel, hints.skillPanel));
		Assert.Same(icons[2], hints.abiIcon.sprite);
		Assert.Equal(new[] { "115", "120", "Movement speed of your bacterium, in percent." },
			new[] { hints.hintView.currentValue.text, hints.hintView.nextValue.text, hints.hintView.description.text });
		Assert.Equal(1f, hints.canvasSpectate.alpha);
		Assert.True(hints.canvasSpectate.blocksRaycasts);
		Assert.Equal(0.5f, hints.matBlur.GetFloat("_Factor"), 1);

		// Page 0 of the skills: acid at level 3 of 30 takes 13% over 5 s, 3 a second.
		hints.OpenHint("ski");
		EngineHost.Frame();
		HintSkillView skill = hints.hintSkillView;
		Assert.Equal(new[] { false, true }, Active(hints.abyPanel, hints.skillPanel));
		Assert.Equal(new[] { "Acid damage", "13%", "14%", "3", "20", "5" },
			new[] { skill.label.text, skill.currentValue.text, skill.nextValue.text, skill.currentSlaveValue.text, skill.cooldownText.text, skill.durationText.text });
		Assert.StartsWith("Covers enemies in acid that eats <color=#68F32D>13%</color>", skill.description.text);

		// Freeze hides the second row; at 30 the next values hide too.
		data.Profile.freezSkillPoints = 30;
		ScrollTo(hints.scrollSnapSkill, 2f);
		hints.OpenHint("ski");
		EngineHost.Frame();
		Assert.Equal(new[] { false, false }, Active(skill.slaveParam, skill.nextValue.gameObject));
		// Freeze at the cap of 30 reads 55%.
		Assert.Equal("55%", skill.currentValue.text);

		// Closing fades out within a second: the panel hides, the canvas is transparent and no
		// longer blocks clicks.
		hints.CloseHint();
		EngineHost.Step(1f);
		Assert.False(hints.skillPanel.activeSelf);
		Assert.Equal(0f, hints.canvasSpectate.alpha);
		Assert.False(hints.canvasSpectate.blocksRaycasts);
	}

	[Fact]
	public void J9_Tutorial_PagesAndClose_MapStage_LevelUpAndPyramide()
	{
		DataManager data = Data();
		// stage3 and level 3 set both the map and the pyramid to stage 3 on start.
		data.Profile.LastLevelName = "stage3";
		data.Profile.level = 3;
		Sprite[] stages = Sprites(5);
		TutorialManager tutorial = null;
		MapStageAnimatorController map = null;
		LevelUpWIndow levelUp = null;
		PyramideManager pyramide = null;
		EngineHost.Build(() =>
		{
			new GameObject("LevelNamesSaver").AddComponent<LevelNamesSaver>();
			GameObject go = new GameObject("Tutorial");
			tutorial = go.AddComponent<TutorialManager>();
			tutorial.pages = new GameObject[3];
			tutorial.dotsSelectors = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				tutorial.pages[i] = Prefabs.Child(go, "page" + i);
				tutorial.dotsSelectors[i] = Prefabs.Child(go, "dot" + i);
				tutorial.pages[i].SetActive(i == 0);
				tutorial.dotsSelectors[i].SetActive(i == 0);
			}
			Children(go, "buttonNext", "buttonAccept", "loading");
			Prefabs.Wire(tutorial);
			tutorial.buttonAccept.SetActive(false);
			tutorial.loading.SetActive(false);

			GameObject mapObject = new GameObject("Map");
			mapObject.AddComponent<CanvasGroup>().alpha = 0f;
			map = mapObject.AddComponent<MapStageAnimatorController>();
			GameObject window = new GameObject("LevelUpWindow");
			levelUp = Prefabs.Wire(window.AddComponent<LevelUpWIndow>());
			levelUp.prevStage = Ui<Image>(window, "prev");
			levelUp.nextStage = Ui<Image>(window, "next");
			levelUp.stagesSprites = stages;
			GameObject pyramid = new GameObject("Pyramide");
			pyramide = pyramid.AddComponent<PyramideManager>();
			pyramide.bacteria = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				pyramide.bacteria[i] = Prefabs.Child(pyramid, "bacterium" + i);
				Prefabs.Child(pyramide.bacteria[i], "arrow").SetActive(false);
			}
		});
		Assert.Equal(3, map.animator.GetInteger("currentStage"));
		// The arrow of the third bacterium (index 2, stage 3) is on, and disabling the pyramid
		// turns it off.
		Assert.True(pyramide.bacteria[2].transform.GetChild(0).gameObject.activeSelf);
		pyramide.gameObject.SetActive(false);
		Assert.False(pyramide.bacteria[2].transform.GetChild(0).gameObject.activeSelf);

		// The stage-up window shows stage 3 to 4, then the map plays stage 4.
		EngineHost.Step(1f);
		Assert.Same(stages[2], levelUp.prevStage.sprite);
		Assert.Same(stages[3], levelUp.nextStage.sprite);
		Assert.Equal(3, map.animator.GetInteger("currentStage"));
		EngineHost.Step(1f);
		Assert.Equal(4, map.animator.GetInteger("currentStage"));
		Assert.Equal(1f, map.GetComponent<CanvasGroup>().alpha);

		// Two NextPage calls reach the last page, where next hides and accept shows.
		tutorial.NextPage();
		tutorial.NextPage();
		GameObject[] pages = tutorial.pages, dots = tutorial.dotsSelectors;
		Assert.Equal(new[] { false, false, true, true, true, false, true },
			Active(pages[0], pages[1], pages[2], dots[1], dots[2], tutorial.buttonNext, tutorial.buttonAccept));
		// Not the first run: closing goes back to page 1 and hides the window.
		Singleton<GlobalOptions>.Instance.isFirstRun = false;
		tutorial.CloseTutorial();
		Assert.False(tutorial.gameObject.activeSelf);
		Assert.Equal(new[] { true, false, false, true, false }, Active(pages[0], pages[2], dots[2], tutorial.buttonNext, tutorial.buttonAccept));

		// On the first run it shows the loading and loads the last level after 3 s.
		tutorial.gameObject.SetActive(true);
		Singleton<GlobalOptions>.Instance.isFirstRun = true;
		// On the first run loading shows, and the last level loads between 2.9 s and 3.1 s after
		// closing.
		tutorial.CloseTutorial();
		Assert.True(tutorial.loading.activeSelf);
		EngineHost.Step(2.9f);
		Assert.Equal(string.Empty, SceneManager.GetActiveScene().name);
		EngineHost.Step(0.2f);
		Assert.Equal("stage3", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J9_StartTimer_RotationPanel_MiniMap_AndPlayAnimationOnUnload()
	{
		StartTimerView timer = null;
		RotationPanel rotation = null;
		MiniMapViewController miniMap = null;
		PlayAnimationOnUnload unload = null;
		// The menu, loaded by the start scene, holds these views.
		EngineHost.RegisterScene("mainmenu", () =>
		{
			Scenes.MainMenu();
			GameObject go = new GameObject("StartTimer");
			timer = go.AddComponent<StartTimerView>();
			timer.rectForScale = Ui<RectTransform>(go, "rectForScale");
			timer.seconds = Ui<Text>(go, "seconds");
			rotation = new GameObject("Rotation").AddComponent<RotationPanel>();
			rotation.items = new[] { Ui<RectTransform>(rotation.gameObject, "item0"), Ui<RectTransform>(rotation.gameObject, "item1") };
			rotation.angleRange = 90f;
			GameObject mini = new GameObject("MiniMap");
			MiniMapCameraController cam = mini.AddComponent<MiniMapCameraController>();
			cam.cam = Ui<Camera>(mini, "cam");
			cam.cam.orthographicSize = 30f;
			miniMap = mini.AddComponent<MiniMapViewController>();
			miniMap.camController = cam;
			miniMap.anim = mini.AddComponent<Animator>();
			GameObject menu = new GameObject("MenuCanvas");
			unload = menu.AddComponent<PlayAnimationOnUnload>();
			unload.animator = menu.AddComponent<Animator>();
			unload.canvas = menu.AddComponent<CanvasGroup>();
		});
		// Sets the no-ads flag before the start scene loads.
		PlayerPrefsX.SetBool(SettingStruct.noAdsIsDisabledblabla, true);
		SceneManager.LoadScene("StartScene");
		EngineHost.Step(1f);
		Assert.True(SceneManager.GetSceneByName("StartScene").isLoaded);
		timer.SetTime(5);
		Assert.Equal("5", timer.seconds.text);
		// Setting a time scales the label to 2, and within a second it eases back to 1.
		Assert.Equal(2f, timer.rectForScale.localScale.x);
		// A 100 px vertical drag turns the panel, which reads 390° after a second.
		rotation.OnDrag(new PointerEventData(EventSystem.current) { delta = new Vector2(0f, 100f) });
		miniMap.ZoomInOut();
		// While StartScene is loaded the menu stays hidden.
		Assert.Equal(0f, unload.canvas.alpha);

		EngineHost.Step(1f);
		Assert.Equal(1f, timer.rectForScale.localScale.x, 2);
		Assert.Equal(390f, rotation.CurrentAngle);
		// At 30° on the 1130 px circle.
		Assert.Equal(978.6f, rotation.items[0].anchoredPosition.x, 1);
		Assert.Equal(565f, rotation.items[0].anchoredPosition.y, 1);
		Assert.True(miniMap.anim.GetBool("zoom"));
		// Zooming raises the orthographic size from 30 to 32, and a second toggle brings it back
		// to 30.
		Assert.Equal(32f, miniMap.camController.cam.orthographicSize, 1);
		miniMap.ZoomInOut();
		EngineHost.Step(1f);
		Assert.Equal(30f, miniMap.camController.cam.orthographicSize, 1);

		EngineHost.Step(1f);
		// After another second StartScene is unloaded, and the menu canvas shows.
		Assert.False(SceneManager.GetSceneByName("StartScene").isLoaded);
		Assert.Equal(1f, unload.canvas.alpha);
	}

	static Text Label(string key, bool caps = false, bool firstBig = false, bool firstSmall = false)
	{
		return Build(() =>
		{
			GameObject go = new GameObject(key);
			Text text = go.AddComponent<Text>();
			// This text stays when the key has no word.
			text.text = "before";
			LabelWordSelector label = go.AddComponent<LabelWordSelector>();
			label.key = key;
			label.capsOn = caps;
			label.firstBig = firstBig;
			label.firstSmall = firstSmall;
			return text;
		});
	}

	[Fact]
	public void J10_LabelsFollowTheLanguage_VersionsShowAppAndConfigVersions()
	{
		Text acid = Label("bacterio_14");
		Text version = null, gcc = null;
		string folder = EngineHost.ResourcesFolder, appVersion = EngineServices.Version;
		string words = Path.Combine(prefsFolder, "res");
		Directory.CreateDirectory(words);
		// A Russian word file with one key, written to a folder of the test's own.
		File.WriteAllText(Path.Combine(words, "words_ru.txt"), "bacterio_14=Kislota\n");
		try
		{
			EngineHost.Frame();
			// Labels start in English. Switching Words.Language updates the label at once, without
			// a frame.
			Assert.Equal("Acid", acid.text);
			EngineHost.ResourcesFolder = words;
			Words.Language = "ru";
			Assert.Equal("Kislota", acid.text);

			// VersionView shows the app version and then InnerGCC's config version; GCCVersionText
			// shows the saved config version.
			InnerGCC.version_config = "7";
			GCCconfigsHandler.version_congig_save = "3.2";
			EngineServices.Version = "2.5";
			EngineHost.Build(() =>
			{
				version = new GameObject("Version").AddComponent<Text>();
				VersionView view = version.gameObject.AddComponent<VersionView>();
				view.labelVer = version;
				view.ShowAppVer = true;
				view.ShowGCCVer = true;
				gcc = new GameObject("Gcc").AddComponent<Text>();
				gcc.gameObject.AddComponent<GCCVersionText>().labelVer = gcc;
			});
			Assert.Equal("ver. 2.5 gcc. 7", version.text);
			Assert.Equal("ver. 3.2", gcc.text);
			// "error" marks a config the SDK could not get: no config version is shown.
			InnerGCC.version_config = "error";
			GCCconfigsHandler.version_congig_save = "error";
			// Re-enabling makes both views read the versions again.
			version.gameObject.SetActive(false);
			version.gameObject.SetActive(true);
			gcc.gameObject.SetActive(false);
			gcc.gameObject.SetActive(true);
			Assert.Equal("ver. 2.5", version.text);
			Assert.Equal(string.Empty, gcc.text);
		}
		finally
		{
			EngineHost.ResourcesFolder = folder;
			Words.Language = "en";
			InnerGCC.version_config = "error";
			GCCconfigsHandler.version_congig_save = "error";
			EngineServices.Version = appVersion;
			UnityEngine.Object.DestroyImmediate(acid.gameObject);
		}

		QualitySettingsChange quality = new GameObject("Quality").AddComponent<QualitySettingsChange>();
		int level = QualitySettings.GetQualityLevel();
		// One step down and one step up return to the same quality level.
		quality.DecreaseQ();
		Assert.Equal(level - 1, QualitySettings.GetQualityLevel());
		quality.IncreaseQ();
		Assert.Equal(level, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void LabelWordSelector_CapsRules_AndUnknownKeysKeepTheText()
	{
		Text caps = Label("bacterio_53", caps: true);
		Text capsFirstSmall = Label("bacterio_53", caps: true, firstBig: true, firstSmall: true);
		Text small = Label("bacterio_15", firstSmall: true);
		Text unknown = Label("no_such_key", caps: true);
		EngineHost.Frame();
		// caps gives all capitals; firstSmall lowers the first letter even with firstBig set, and
		// lowers it when used alone; an unknown key leaves "before".
		Assert.Equal(new[] { "PROTECTION", "pROTECTION", "freeze", "before" }, new[] { caps.text, capsFirstSmall.text, small.text, unknown.text });
		foreach (Text text in new[] { caps, capsFirstSmall, small, unknown })
		{
			UnityEngine.Object.DestroyImmediate(text.gameObject);
		}
	}
}

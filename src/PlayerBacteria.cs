using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.Events;

using UnityEngine.UI;



public class PlayerBacteria : Bacterio, IDamageDeal

{

	public bool showMyName = true;

	public bool showMyLevel = true;



	public string bacteriaID;

	private bool isSetup = true;

	private bool isFirstSpawn = true;



	public UnityEvent onStart = new UnityEvent();



	public bool isBot;



	public UIInBacter myUI;



	//Эти компоненты обязательно должны быть на корневом объекте :

	[Header("Components")]

	[Space(10f)]

	public Reward myReward;

	public DealDamage myWeapon;

	public DamageCost myDamage;

	public Health myHealth;

	public RegenStat myHpRegen;

	public NameObject myName;

	public Level myLevel;

	public Experience myExp;

	public Stage myStage;

	public VelocityMax mySpeed;

	public SpawnerScript uiSpawner;

	public Death myDeath;

	public SoundController soundController;

	public SpecialEffectsControl specialEffectsControl;



	//компоненты для работы со статами :

	[Header("Stats components")]

	[Space(10f)]

	public AgilityStat myAgilityStat;

	public ConstitutionStat myConstitutionStat;

	public StrengthStat myStrengthStat;



	private bool needSave = true;



	public bool isActive;

	public PartyGroup party;

	// While true, InnerDamage takes nothing.

	public bool IsInvulnerable;



	//Непосредственно игровая механика :

	public string tagForCollisionAtack;

	public LayerMask layersForCollisionBump;



	//myLastToucher :

	GameObject lastToucher;



	//Визуальные компоненты :

	[Header("Visual components")]

	[Space(10f)]

	public BacterioVisual weaponVisual;

	public BacterioVisual healthVisual;

	public BacterioVisual speedVisual;



	//Префабы скиллов и механика :

	[Header("Spells")]

	[Space(10f)]

	public GameObject aoeDamage;

	public AcidCast acidDamage;

	public MegaSpeedCast megaspeedCast;

	public SmallSpeedCast smallspeedCast;

	public ForceCast forceCast;



	public ProfileData profile;



	void Start()

	{

		SetUp();



		//UpdateUiVision() подписываем на нажатие на кнопку показа ника (авторашка идет на доработку скрипта) :

		GlobalOptions.onSettingChange += UpdateUiVision;



		profile.onSkillChange.AddListener(SetupCharacteristics);



		GameEventManager.Instance.AddListener<SpellCastRequest>(SpellCastRequestHandler);

		GameEventManager.Instance.AddListener<BottleCastRequest>(BottleUseHandler);



		Analytics.SpawnPlayer("Player spawn");



		//запускаем проверку на близость любого босса для включения спец. как раз босса :

		StartCoroutine("MusicChecker");

	}



	/// <summary>
	/// Runs until coroutines are stopped. Every second it checks a radius of 5 units for a BossOne
	/// and switches the music snapshot.
	/// </summary>
	IEnumerator MusicChecker()

	{

		while (true)

		{

			//проверка через секунду

			yield return new WaitForSeconds(1f);



			Collider2D[] colls = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), 5f);

			bool found = false;



			//проходим в цикле по всем элементам :

			foreach (Collider2D item in colls)

			{

				if (item.gameObject.GetComponent<BossOne>() != null)

				{

					found = true;

				}

			}



			if (found)

			{

				SoundManager.Instance.MusicLevel4.ApplySnapshot();

			}

			else

			{

				SoundManager.Instance.MusicLevel1.ApplySnapshot();

			}

		}

	}



	void SetUp()

	{

		//профайл будет присваиваться через свойство в зависимости от того бот такой профайл или нет :

		if (isBot)

		{

			//пусть будет для бота... Ну или аналога профайла игрока...:

			profile = gameObject.AddComponent<ProfileData>();

		}

		else

		{

			profile = DataManager.Instance.Profile;

		}



		//для отладочных целей. Если нет профиля - выбросить сюда :

		if (profile == null)

		{

			Debug.LogWarning("что-то не так!!! Проверь профиль игрока");

		}



		SetupCharacteristics();



		isActive = true;

		onStart.Invoke();



		if (isBot)

		{

		}

		else

		{

			SoundManager.Instance.MusicLevel1.ApplySnapshot();

			GameEventManager.Instance.QueueEvent(new PlayerRespEvent(bacteriaID, this.gameObject));

		}



		//запускаем синхронизатор (будет сохранять параметры игрока и обновлять бакс на своих местах):

		StartCoroutine("BackSave");

	}



	void SetupCharacteristics()

	{

		isSetup = true;



		myLevel.maxValue = StatCalculator.Instance.GetMaxLevel();

		// Level and experience come from the profile only on the first call. Later calls, from
		// skill changes or syncs, keep the live in-game values.
		if (isFirstSpawn)

		{

			myLevel.rawValue = profile.level;

		}



		myExp.maxValue = StatCalculator.Instance.GetExperienceByLevel((int)myLevel.GetValue());

		if (isFirstSpawn)

		{

			myExp.rawValue = profile.experience;

		}



		//имя и характеристики :

		myName.SetName(profile.nameUser);



		myAgilityStat.rawValue = profile.speedPoints;

		myConstitutionStat.rawValue = profile.healthPoints;

		myStrengthStat.rawValue = profile.forcePoints;



		//если это персонаж игрока - отдать ему награду :

		myReward.SetReward("kill", myLevel.GetValue());



		//расчет текущих и максимальных параметров здоровья/скорости/силы :

		//обязательно сначала вычисляем максимум, потом только текущее здоровье! Поскольку в текущем здоровье учитывается максимум.

		mySpeed.rawValue = StatCalculator.Instance.CalcStatByIdByLevel(0, myLevel.GetValue(), myAgilityStat.GetValue());

		myHealth.maxValue = StatCalculator.Instance.CalcStatByIdByLevel(1, myLevel.GetValue(), myConstitutionStat.GetValue());

		// Current health is filled only on the first spawn, so it must come after maxValue is
		// computed above; later calls keep the current health and only change the maximum.
		if (isFirstSpawn) myHealth.rawValue = myHealth.maxValue;



		myDamage.rawValue = StatCalculator.Instance.CalcStatByIdByLevel(2, myLevel.GetValue(), myStrengthStat.GetValue());



		if (StageController.instance.isTutorial)

		{

			myHpRegen.rawValue = 0f;

		}

		else

		{

			myHpRegen.rawValue = StatCalculator.Instance.CalcHpRegen(myHealth.maxValue);

		}





		//Статы для воскрешения :

		if (isFirstSpawn)

			switch (StatCalculator.resurectType)

			{

				case StatCalculator.ResurectParam.LoseHP:

					myHealth.rawValue = myHealth.maxValue;

					break;

				case StatCalculator.ResurectParam.FullHP:

					myHealth.rawValue = myHealth.maxValue;

					break;

				default:

					break;

			}



		//coстояние визуала в соответствии с текущими прокачанными параметрами :

		SetupVisual();



		isSetup = false;

		isFirstSpawn = false;

	}



	void SetupVisual()

	{

		//проверка на случай отсутствия в бакте одного из визуальных компонентов :

		if (healthVisual == null || speedVisual == null || weaponVisual == null)

			return;



		//а если все норм:

		float targetValue = 10f * StageController.currentStage;

		float minValue = 0f;

		float currntValue = 0f;

		currntValue = myStrengthStat.GetBaseValue();

		float progress = (currntValue - minValue) / (targetValue - minValue);

		weaponVisual.SetVisualStateByProgress(progress, 0);



		//здоровье :

		currntValue = myConstitutionStat.GetBaseValue();

		progress = (currntValue - minValue) / (targetValue - minValue);

		healthVisual.SetVisualStateByProgress(progress, 0);



		currntValue = myAgilityStat.GetBaseValue();

		progress = (currntValue - minValue) / (targetValue - minValue);

		speedVisual.SetVisualStateByProgress(progress, 0);

	}



	//Есть вопросы по порядку вызова функций, SetUp() обязательно должна быть первее, к ней придет осознание

	public void SetUpUI(GameObject uiGO)

	{

		myUI = uiGO.GetComponent<UIInBacter>();



		// This must run after SetUp so that myHealth, myLevel and myName are already set up before
		// they are handed to the UI.
		if (FindObjectOfType<StageController>().isTutorial)

		{

			myUI.needShowSlider = false;

		}



		uiGO.GetComponent<FollowCam>().target = this.gameObject.transform;

		uiGO.GetComponent<FollowCam>().offset.y = this.transform.localScale.y;



		//Или через параметры :

		myUI.hpComponent = this.myHealth;

		myUI.levelComponent = this.myLevel;

		myUI.nameComponent = this.myName;

		// The name is shown only when both showMyName and the global showName option are true.
		myUI.ShowName(showMyName & Singleton<GlobalOptions>.Instance.showName);

		myUI.ShowLevel(showMyLevel);



		//подключение к событиям :

		myUI.AddComponentListener();



		//при смерти будет выключаться UI :

		myDeath.onDeath.AddListener(myUI.myDestroy.ActivateDestroy);

	}



	void OnEnable() { }



	private void OnDisable()

	{

		StopAllCoroutines();



		GlobalOptions.onSettingChange -= UpdateUiVision;



		if (GameEventManager.Instance != null)

		{

			GameEventManager.Instance.RemoveListener<SpellCastRequest>(SpellCastRequestHandler);

			GameEventManager.Instance.RemoveListener<BottleCastRequest>(BottleUseHandler);

		}



		//остановка корутин, чтобы не скакивали при смерти :

		StopCoroutine("BackSave");



		// The skill-change listener is removed only when a profile exists. Coroutines have already
		// been stopped above.
		if (profile == null)

		{

			return;

		}

		profile.onSkillChange.RemoveListener(SetupCharacteristics);



		if (profile == null)

		{

			return;

		}

	}



	void OnCollisionEnter2D(Collision2D coll)

	{

		// This is true only when the bit for the other object's layer is already set in the mask,
		// so OR-ing it in leaves the mask unchanged.
		if (layersForCollisionBump == (layersForCollisionBump | (1 << coll.gameObject.layer)))

		{

			soundController.PlaySoloWithPlayControl("bump");

		}

	}



	public void OnTriggerDamageHandler(Collider2D coll)

	{

		if (!isActive) return;



		//наносим базовый дамаг в любом случае :

		myWeapon.Apply(myDamage.GetValue() * 0.2f, gameObject, coll.gameObject.transform.parent.gameObject);



		//проверим нашу atack-kostylek :

		if (powerAttack)

		{

			CancelInvoke("DeativatePowerAtack");

			DeativatePowerAtack();



			//отправляем сообщение :

			coll.gameObject.transform.parent.gameObject.SendMessage("PowerCastHandler", powerAtackValue, SendMessageOptions.DontRequireReceiver);

		}

	}



	public void InnerDamage(float dmg, GameObject from)

	{

		if (IsInvulnerable) return;

		lastToucher = from;



		if (myLevel.GetValue() >= 4f && myLevel.GetValue() <= 9)

		{

			myHealth.DecValue(dmg);

		}

		else

		{

			if (StageController.instance != null)

			{

				if (StageController.instance.isTutorial)

				{

					//для вкладки обучения режим бессмертия критический (если дамага влетает сильным выпилит сразу 50 хп):

					if (myHealth.GetValue() < 50f)

					{

						myHealth.DecValue(dmg * 0.0001f);

					}

					else

					{

						myHealth.DecValue(dmg);

					}

				}

				else

				{

					myHealth.DecValue(dmg);

				}

			}

			else

			{

				myHealth.DecValue(dmg);

			}

		}

	}



	public void OutDamage(float dmg, GameObject from, GameObject to)

	{

		TakeDamage dmgComponent = to.transform.GetComponentInChildren<TakeDamage>();

		if (dmgComponent == null) return;



		dmgComponent.Apply(dmg, from);

	}



	void UpdateUiVision()

	{

		if (myUI == null)

		{

			return;

		}



		myUI.ShowName(showMyName & Singleton<GlobalOptions>.Instance.showName);

	}



	//кирпич...:

	public void Die()

	{

		//блокировка от повторного выполнения :

		if (!isActive) return;



		//деактивируем bacterio

		isActive = false;



		//отключим проверку музыки :

		StopCoroutine("MusicChecker");



		StatCalculator.Instance.AddPlayerDeath(1);



		SoundManager.Instance.MusicLevel2.ApplySnapshot();



		//Прежде чем удалить победителю отдать его награду :

		myReward.DealReward(lastToucher);



		GameEventManager.Instance.QueueEvent(new PlayerDieEvent(lastToucher));



		int lastLostDNA = 0;

		int lastLostEXP = 0;



		// Lost experience is the value before the penalty minus the value after it. For example,
		// 1200 before and 900 after stores 300.
		lastLostEXP = (int)myExp.GetValue();

		myExp.SetValue(StatCalculator.Instance.GetExperienceAfterDeath(profile.experience));

		lastLostEXP -= (int)myExp.GetValue();



		// Lost DNA is computed the same way. If freeDNA is 500 and GetLostByDeathDNA returns 100,
		// freeDNA becomes 400 and 100 is stored.
		lastLostDNA = profile.freeDNA;

		profile.freeDNA -= StatCalculator.Instance.GetLostByDeathDNA(profile.freeDNA);

		lastLostDNA -= profile.freeDNA;



		UpdatePlayerStats(lastLostDNA, lastLostEXP);



		Analytics.Die(lastToucher.name);



		NameObject nameComponent = lastToucher.GetComponentInChildren<NameObject>();

		if (nameComponent != null)

		{

			GameEventManager.Instance.QueueEvent(new MurderEvent(nameComponent.GetName(), myName.GetName()));



			if (KillManager.Instance) KillManager.Instance.IncreaseKill(nameComponent.GetName(), myName.GetName());

		}

	}



	void UpdatePlayerStats(int lastLostDNA = 0, int lastLostEXP = 0)

	{

		PlayerPrefs.SetInt(SettingStruct.IDPlayerDeath, PlayerPrefs.GetInt(SettingStruct.IDPlayerDeath, 0) + 1);

		PlayerPrefs.SetInt(SettingStruct.IDPlayerLastLostDNA, lastLostDNA);

		PlayerPrefs.SetInt(SettingStruct.IDPlayerLastLostEXP, lastLostEXP);

		// The killer's name is stored only when lastToucher has a NameObject, as in Die.
		NameObject killerName = lastToucher.GetComponentInChildren<NameObject>();

		if (killerName != null) PlayerPrefs.SetString(SettingStruct.IDLastPlayerKiller, killerName.GetName());

	}



	public void TakeReward(string reward, float value)

	{

		//цифры, отвечающие за количество начисляемой награды указаны в префабах. Потом возможно их вытащят в readable данные

		switch (reward)

		{

			case "exp":

				myExp.IncValue(value);

				break;

			case "kill":

				// Kill experience and DNA depend on both this player's level and the victim's
				// level, which is passed in value.
				myExp.IncValue(StatCalculator.Instance.ExpirienceToKillByLevel((int)myLevel.GetValue(), (int)value));

				// добавляем валюту игроку

				profile.freeDNA += StatCalculator.Instance.GetRewardDNAByKill((int)myLevel.GetValue(), (int)value);



				Analytics.KillBot("Player kill");

				break;

			case "dna":

				profile.freeDNA += (int)value;

				Analytics.AddItem("DNA");

				break;

			case "bottle":

				// Random.Range with int bounds excludes the upper one, so only 0, 1 and 2 occur
				// and the default branch is never reached.
				int rand = Random.Range(0, 3);

				switch (rand)

				{

					case 0:

						profile.forceGain++;

						Analytics.AddItem("Get forceGain");

						break;

					case 1:

						profile.healthGain++;

						Analytics.AddItem("Get healthGain");

						break;

					case 2:

						profile.speedGain++;

						Analytics.AddItem("Get speedGain");

						break;

					default:

						break;

				}



				break;



			default:

				break;

		}

	}



	//кирпич:

	public void LevelUp()

	{

		//здесь мы не делаем обращение к базе данных, поскольку итак получаем \

			//ивент BonusRewardEv. Поэтому нам нужно только выполнить инкремент статов игрока:

		if (isBot)

			return;



		// Bots get no free points, health refill or sound on level-up.
		profile.freePoints++;



		//увеличение максимального значения здоровья + дополнительный бонус (уже не нужен, поскольку формула исправлна для расчета):

		myHealth.SetValue(StatCalculator.Instance.CalcStatByIdByLevel(1, myLevel.GetValue(), myConstitutionStat.GetValue()));



		soundController.PlayShot("levelup");



		Analytics.LevelUp("Player lvlup");

	}



	public void FastRestoreHP()

	{

		myHealth.SetValue(myHealth.maxValue);

	}



	//решение пока - синхронизация параметров здоровья/опыта, которая будет вызываться ТОЛЬКО при нанесении ДАМАГА и УВЕЛИЧЕНИИ уровня :

	public void Syncronic()

	{

		if (isSetup)

			return;



		// Bots never write their state back to the profile.
		if (isBot)

		{

			//для бота ничего не делаем. у него нужно синхронизировать статы и уровень с начальными параметрами

			return;

		}



		// SaveToProfile calls SetupCharacteristics, which sets isSetup to true and back to false. The
		// isSetup check above therefore stops re-entry while a setup is running.
		SaveToProfile();

		needSave = true;

	}



	void SaveToProfile()

	{

		profile.level = (int)myLevel.GetValue();

		profile.experience = myExp.GetValue();

		profile.experienceMax = myExp.maxValue;



		profile.healthMax = myHealth.maxValue;

		profile.health = myHealth.GetValue();



		//для синхронизации визуальной части :

		SetupCharacteristics();

	}



	//косттыль, синхронизатор здоровья/энергии :

	IEnumerator BackSave()

	{

		while (true)

		{

			// Runs every 0.2 seconds. Many Syncronic calls between two ticks lead to a single
			// profile write and a single SetupCharacteristics call.
			if (needSave)

			{

				profile.level = (int)myLevel.GetValue();

				profile.experience = myExp.GetValue();

				profile.experienceMax = myExp.maxValue;



				profile.healthMax = myHealth.maxValue;

				profile.health = myHealth.GetValue();



				//для синхронизации визуальной части :

				SetupCharacteristics();



				needSave = false;

			}

			yield return new WaitForSeconds(0.2f);

		}

	}



	#region Godmod

	//Обеспечение доступа к спеллам :

	private bool powerAttack = false;

	private float powerAtackValue = 0;



	//обработчик спеллов :

	private void SpellCastRequestHandler(SpellCastRequest ev)

	{

		//нет смерти - нет использования скилов :

		if (myHealth.GetValue() <= 0f || !isActive) return;



		switch (ev.castName)

		{

			case "force":

				//для атаки с множителем :

				if (!powerAttack)

				{

					// The cast happens only when cooldown "1" is not running; the cooldown starts
					// below after activation.
					if (!CooldownManagerInGame.Instance.GetCooldownById("1").CheckCooldown())

					{

						//повышение скилла как результат прокачивания улучшений :

						if (!StageController.instance.isTutorial)

						{

							// Power value = the spell's base percent + forcePoints × its per-point
							// percent.
							powerAtackValue = StatCalculator.Instance.GetSpellById(1).percent + profile.forcePoints * StatCalculator.Instance.GetSpellById(1).percentperpoint;

						}

						else

						{

							// In the tutorial the multiplier is fixed and no timer is set. The
							// attack stays active until the next hit uses it up.
							powerAtackValue = 500f;

						}



						ActivatePowerAttack();

						//если учебка - этот скилл будет только 1 раз :

						if (!StageController.instance.isTutorial)

						{

							Invoke("DeativatePowerAtack", StatCalculator.Instance.GetSpellById(1).duration);

						}



						//запуск кулдауна :

						CooldownManagerInGame.Instance.GetCooldownById("1").StartCooldown(false);



						SoundManager.Instance.PlayShotSingleSFX("super_strike");

					}

				}

				break;

			case "poison":

				if (acidDamage != null)

				{

					acidDamage.damage = StatCalculator.Instance.GetSpellById(0).percent + profile.acidSkillPoints * StatCalculator.Instance.GetSpellById(0).percentperpoint;

					acidDamage.duration = StatCalculator.Instance.GetSpellById(0).duration;

					acidDamage.ActivateSpell();



					SoundManager.Instance.PlayShotSingleSFX("acid");

				}

				break;

			case "speed":

				if (megaspeedCast != null)

				{

					megaspeedCast.damage = StatCalculator.Instance.GetSpellById(2).percent + profile.freezSkillPoints * StatCalculator.Instance.GetSpellById(2).percentperpoint;

					megaspeedCast.duration = StatCalculator.Instance.GetSpellById(2).duration;

					megaspeedCast.ActivateSpell();



					SoundManager.Instance.PlayShotSingleSFX("speed_up_long");

				}

				break;

			default:

				break;

		}

	}



	//обертки :

	void ActivatePowerAttack()

	{

		powerAttack = true;

		aoeDamage.SetActive(true);

	}

	void DeativatePowerAtack()

	{

		aoeDamage.SetActive(false);

		powerAttack = false;

	}





	//Обеспечение доступа к бутылкам :

	void BottleUseHandler(BottleCastRequest ev)

	{

		//нет смерти - нет использования скилов :

		if (myHealth.GetValue() <= 0f || !isActive) return;



		switch (ev.bottleName)

		{

			case "3":

				// The potion is consumed only when health is below the maximum, so drinking at
				// full health costs nothing.
				if (myHealth.GetValue() != myHealth.maxValue)

				{

					//пополнение здоровья  :

					myHealth.SetValue(myHealth.maxValue);



					//списываем бутылку :

					profile.healthGain--;



					SoundManager.Instance.PlayShotSingleSFX("health");

				}

				break;

			case "4":

				if (forceCast != null)

				{

					forceCast.damage = StatCalculator.Instance.GetSpellById(4).percent;

					forceCast.duration = StatCalculator.Instance.GetSpellById(4).duration;

					forceCast.ActivateSpell();



					SoundManager.Instance.PlayShotSingleSFX("extra_strong");

				}

				break;

			case "5":

				if (smallspeedCast != null)

				{

					smallspeedCast.bonus = StatCalculator.Instance.GetSpellById(5).percent;

					smallspeedCast.duration = StatCalculator.Instance.GetSpellById(5).duration;

					smallspeedCast.ActivateSpell();



					SoundManager.Instance.PlayShotSingleSFX("speed_up");

				}

				break;

			default:

				break;

		}

	}



	#endregion



	#region Cheater



	private void Update()

	{

		//при встряске будет даваться +1 уровень.

		if (Input.acceleration.sqrMagnitude > 5)

		{

			// Only the pending Cheat is cancelled, so a pending DeativatePowerAtack still runs. While
			// shaking continues, the level grant keeps being pushed back until one second after the
			// last strong shake.
			CancelInvoke("Cheat");

			Invoke("Cheat", 1);

		}

	}



	void Cheat()

	{

		// The shake grant happens only when StatCalculator allows it.
		if (!StatCalculator.Instance.CheatsShake()) return;



		//Повышаем уровень :

		myLevel.IncValue(1);

		profile.freePoints++;

	}



	#endregion



	private void OnDestroy()

	{

		StopAllCoroutines();

		CancelInvoke();

	}



	public void GainExperience(ItemType type)

	{

		Debug.Log("GainExperience from " + type.ToString());

	}

}

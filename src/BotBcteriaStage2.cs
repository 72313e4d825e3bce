/*
 * Sets up a fighting bot whose stats come from the level already on its component. On the first
 * setup, the level minus one is split over agility, constitution and strength by a random pattern,
 * or set to fixed values in the tutorial. Damage, speed, full health and regen are then derived
 * through StatCalculator. Incoming damage lowers health in full and records its source. Die runs
 * once, credits that source with stats and reward, and queues a death event. It also queues a
 * MurderEvent when the killer has a name. Outgoing damage goes to the target's TakeDamage
 * component.
 */
using UnityEngine;
using UnityEngine.Events;

public class BotBcteriaStage2 : Bacterio, IDamageDeal {

    /////////////////////////// NEW CODE

    public string bacteriaID;
    public UIInBacter myUI;
    [Header("Components")]
    [Space(10)]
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
    public Reward myReward;
    public Death myDeath;
    public SoundController soundController;
    public SpecialEffectsControl specialEffectsControl;

    [Space(10)]
    [Header("Stats components")]
    public AgilityStat myAgilityStat;
    public ConstitutionStat myConstitutionStat;
    public StrengthStat myStrengthStat;


    public bool isActive;

    public string tagForCollisionAtack;
    public LayerMask layersForCollisionBump;

    private GameObject lastToucher;


    [Header("Visual components")]
    [Space(10)]
    public BacterioVisual weaponVisual;
    public BacterioVisual healthVisual;
    public BacterioVisual speedVisual;

    bool isDie;
    /// <summary>
    /// Each row gives the shares of points for agility, constitution and strength, in that order.
    /// Every row sums to 1 except the even split, which sums to 0.9.
    /// </summary>
    float[][] patterns = new float[7][] { new float[] { 1f, 0f, 0f },
                                    new float[] { 0f, 1f, 0f },
                                    new float[] { 0f, 0f, 1f },
                                    new float[] { 0.3f, 0.3f, 0.3f },
                                    new float[] { 0.5f, 0.5f, 0f },
                                    new float[] { 0f, 0.5f, 0.5f },
                                    new float[] { 0.5f, 0f, 0.5f }};

    public bool showMyName = true;
    public bool showMyLevel = true;

    public UnityEvent onStart = new UnityEvent ();

    public bool isBot = true;
    bool firstSpawn = true;

    // Use this for initialization
    void Start () {

        if (StageController.instance.isTutorial)
            GetComponent<Rigidbody2D>().isKinematic = false;
        else
            GetComponent<Rigidbody2D>().isKinematic = false;


        SetUp();
    }

    void SetUp()
    {
        SetupCharacteristics();
        isActive = true;

        onStart.Invoke();

        GameEventManager.Instance.QueueEvent(new BotRespEvent(bacteriaID, gameObject, null));
    }

    void SetupCharacteristics()
    {
        myExp.maxValue = 0f;
        myExp.rawValue = 0f;

        myName.SetName(Singleton<Names>.Instance.GetNameRandom());
        // Redraws until the name differs from the profile's user name.
        while (myName.GetName() == DataManager.Instance.Profile.nameUser)
            myName.SetName(Singleton<Names>.Instance.GetNameRandom());

        if (firstSpawn)
        {
            // The points come from the preset level, truncated to a whole number. Level 11 gives
            // 10 points, and the pattern {0.5, 0, 0.5} then makes 5 agility, 0 constitution and 5
            // strength.
            int all = ((int)myLevel.rawValue) - 1;
            if (StageController.instance.isTutorial)
            {
                myAgilityStat.rawValue = 10f;
                myConstitutionStat.rawValue = 3f;
                myStrengthStat.rawValue = 1f;
            }
            else
            {
                // The int Random.Range excludes the upper bound, so any of the 7 rows can be
                // picked.
                int indexPattern = Random.Range(0, patterns.Length);
                myAgilityStat.rawValue = all * patterns[indexPattern][0];
                myConstitutionStat.rawValue = all * patterns[indexPattern][1];
                myStrengthStat.rawValue = all * patterns[indexPattern][2];
            }
        }

        // The kill reward equals the level.
        myReward.SetReward("kill", myLevel.GetValue());

        // Damage, speed and health each pass a different id with the level and the matching stat.
        // The stats must therefore be set before this point.
        myDamage.rawValue = StatCalculator.Instance.CalcStatByIdByLevel(2, myLevel.GetValue(), myStrengthStat.GetValue());

        mySpeed.rawValue = StatCalculator.Instance.CalcStatByIdByLevel(0, myLevel.GetValue(), myAgilityStat.GetValue());

        myHealth.maxValue = StatCalculator.Instance.CalcStatByIdByLevel(1, myLevel.GetValue(), myConstitutionStat.GetValue());
        myHealth.rawValue = myHealth.maxValue;

        // Tutorial bots get no regen.
        if (StageController.instance.isTutorial)
            myHpRegen.rawValue = 0f;
        else
            myHpRegen.rawValue = StatCalculator.Instance.CalcHpRegen(myHealth.maxValue);

        SetupVisual();
        firstSpawn = false;
    }

    void SetupVisual()
    {
        // Only the three stat visuals are set here. This class does not change its scale.
        if (healthVisual == null || speedVisual == null || weaponVisual == null)
        {
            return;
        }

        // The window runs from 0 to 10×stage. At stage 2, a strength of 5 gives 0.25.
        float GlobalMaxForState = 10f * StageController.currentStage;
        float GlobalMInForState = 0;

        // for attack visual
        float newMaxValue = GlobalMaxForState;
        float newMinValue = GlobalMInForState;

        float rawValue = 0f;

        // from str stat
        rawValue = myStrengthStat.GetBaseValue();

        float percent = (rawValue - newMinValue) / (newMaxValue - newMinValue);
        weaponVisual.SetVisualStateByProgress(percent, 0f);

        // for def visual
        rawValue = myConstitutionStat.GetBaseValue();

        percent = (rawValue - newMinValue) / (newMaxValue - newMinValue);
        healthVisual.SetVisualStateByProgress(percent, 0f);

        // for speed visual
        rawValue = myAgilityStat.GetBaseValue();

        percent = (rawValue - newMinValue) / (newMaxValue - newMinValue);
        speedVisual.SetVisualStateByProgress(percent, 0f);
    }




    public void SetUpUI (GameObject uiGO)
	{
		myUI = uiGO.GetComponent<UIInBacter>();

        uiGO.GetComponent<FollowCam>().target = gameObject.transform;
        // The UI is offset upward by the unit's vertical scale.
        uiGO.GetComponent<FollowCam>().offset.y = transform.localScale.y;


        myUI.hpComponent = myHealth;
        myUI.levelComponent = myLevel;
        myUI.nameComponent = myName;

        myUI.ShowName(showMyName && Singleton<GlobalOptions>.Instance.showName);
		myUI.ShowLevel(showMyLevel);

        myUI.AddComponentListener();

        // The UI's destroy step runs when this unit's death event fires.
        myDeath.onDeath.AddListener(myUI.myDestroy.ActivateDestroy);
    }

    void OnEnable()
    {
        GlobalOptions.onSettingChange += UpdateUiVision;
    }

    void OnDisable()
    {
        // Cancels any LeanTween tweens on this object when it is disabled.
        LeanTween.cancel(gameObject);

        GlobalOptions.onSettingChange -= UpdateUiVision;
    }

    /////////////////////

    ///////ONLY DELEGATE!///////

    public void InnerDamage(float dmg, GameObject from)
	{
        // Records the hitter for Die before lowering health by the full amount.
        lastToucher = from;
        myHealth.DecValue (dmg);
    }

	public void OutDamage(float dmg, GameObject from, GameObject to)
	{
        TakeDamage toReceive = to.transform.GetComponentInChildren<TakeDamage>();
        if (toReceive == null)
            return;
        toReceive.Apply (dmg, from);
    }

    public void PowerCastHandler(float skillPower)
    {
        // skillPower is a percent of max health: 25 against a max of 400 removes 100.
        float inner = skillPower / 100f * myHealth.maxValue;
        myHealth.DecValue(inner);
    }

    //For direct damage bounty/proton
    public void OnTriggerDamageHandler(Collider2D coll)
    {
        if (isDie)
            return;

        // Deals 20 percent of the damage value. The target is the parent of the object that owns
        // the entering collider.
        myWeapon.Apply(myDamage.GetValue() * 0.2f, gameObject, coll.gameObject.transform.parent.gameObject);
    }
    //////////////////////////

    void UpdateUiVision()
    {
        if (myUI == null)
            return;

        myUI.ShowName(showMyName && Singleton<GlobalOptions>.Instance.showName);
    }

    public void Die()
	{
        // Guards against repeated calls, so stats, reward and events happen once.
        if (isDie)
            return;

        isDie = true;

        UpdatePlayerStats(lastToucher);

        myReward.DealReward(lastToucher);

        GameEventManager.Instance.QueueEvent(new BotDieEvent(null));


        // A MurderEvent needs a lastToucher carrying a NameObject on itself or a child. Without
        // one, only the death event is queued.
        NameObject killer = lastToucher != null ? lastToucher.GetComponentInChildren<NameObject>() : null;
        if (killer != null)
        {
            // The player check here uses a PlayerBacteria component, while UpdatePlayerStats
            // checks for "Player" in the object name. Only this branch feeds KillManager.
            if (lastToucher.GetComponent<PlayerBacteria>() != null)
            {
                GameEventManager.Instance.QueueEvent(new MurderEvent(killer.GetName(), myName.GetName(), true, false));

                // Unity's bool conversion skips a missing or destroyed manager.
                if (KillManager.Instance)
                    KillManager.Instance.IncreaseKill(killer.GetName(), myName.GetName());
            }
            else
            {
                GameEventManager.Instance.QueueEvent(new MurderEvent(killer.GetName(), myName.GetName(), false, false));
            }
        }
    }

    void UpdatePlayerStats (GameObject obj)
    {
        if (obj == null)
            return;

        // Only objects whose name contains "Player" raise the enemies-killed counter, which starts
        // from 0.
        if (obj.name.Contains("Player"))
        {
            PlayerPrefs.SetInt(SettingStruct.IDEnemiesKilled, PlayerPrefs.GetInt(SettingStruct.IDEnemiesKilled, 0) + 1);
        }
    }





    public void TakeReward (string reward, float value) { }
    public void LevelUp() { }
    public void Syncronic() { }

    ////////////////////////////////////////////////////////
}

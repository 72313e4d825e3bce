/*
 * Drives an enemy bacterium from spawn to death. On Start it rolls a level, splits the level's
 * points randomly among agility, constitution and strength, and derives damage, speed, health and
 * regen from them through StatCalculator. It then sizes and tints its visuals, marks itself
 * active, fires onStart and queues a respawn event. While active, any contact with an object
 * carrying the attack tag deals damage each physics step and places a hit particle at the contact
 * point. Incoming damage records its source, so that Die can credit the kill, pay the reward and
 * queue a death event, at most once.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BotRealGood : Bacterio, IDamageDeal
{

    public string bacteriaID;

    public UIInBacter myUI;

    [Space(10), Header("Components")]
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

    [Space(10), Header("Stats components")]
    public AgilityStat myAgilityStat;

    public ConstitutionStat myConstitutionStat;

    public StrengthStat myStrengthStat;

    public bool isActive = false;

    public string tagForCollisionAtack;
    public LayerMask layersForCollisionBump;
    /// <summary>
    /// Set by InnerDamage to the source of the latest hit. Die passes it to the kill counter and
    /// the reward, and it is null if the bot was never hit.
    /// </summary>
    private GameObject lastToucher;

    [Space(10), Header("Visual components")]
    public BacterioVisual dnaSlot;
    public BacterioVisual weaponVisual;
    public BacterioVisual healthVisual;
    public BacterioVisual speedVisual;

    public bool showMyName = true;
    public bool showMyLevel = true;
    public bool isBot = true;
    public int freePoint;

    /// <summary>
    /// Stats are rolled only while this is true. SetupCharacteristics clears it at the end, so any
    /// later call keeps the existing stat values.
    /// </summary>
    private bool firstSpawn = true;

    public UnityEvent onStart = new UnityEvent();



    void Start()
    {
        // In the tutorial the body is kinematic, so forces and collisions do not push it around.
        if (FindObjectOfType<StageController>().isTutorial)
        {
            GetComponent<Rigidbody2D>().isKinematic = true;
        }
        else
        {
            GetComponent<Rigidbody2D>().isKinematic = false;
        }

        SetUp();
    }

    /// <summary>
    /// Guards Die so that the reward and the death event are produced at most once.
    /// </summary>
    bool isDie = false;

    private void SetUp()
    {
       SetupCharacteristics();

        isActive = true;

        onStart.Invoke();

        // Queued last, so listeners see a bot whose stats, visuals and isActive flag are already
        // set.
        GameEventManager.Instance.QueueEvent(new BotRespEvent(bacteriaID, this.gameObject, null));
    }

    void SetupCharacteristics()
    {
        myLevel.maxValue = 0;

        if (FindObjectOfType<StageController>().isTutorial)
        {
            myLevel.rawValue = DataManager.Instance.Profile.level;
        }
        else
        {
            // The integer overload excludes the upper bound, so bots get a level from 41 to 49.
            myLevel.rawValue = UnityEngine.Random.Range(41, 50);
        }



        myExp.maxValue = 0;
        myExp.rawValue = 0;

        myName.SetName(Singleton<Names>.Instance.GetNameRandom());

        // One free point per level after the first. For example, level 45 gives 44 points to
        // spread.
        freePoint = (int)myLevel.rawValue - 1;

        if (firstSpawn)
        {
            // Each roll is a float within the remaining points, and only its truncated part is
            // spent. With 44 points, agility 17.6 leaves 27. Constitution 9.3 then leaves 18, and
            // strength rolls within 0..18, so the three stats need not add up to the total.
            myAgilityStat.rawValue = UnityEngine.Random.Range(0f, freePoint);
            freePoint -= (int)myAgilityStat.rawValue;

            if (freePoint < 0)
            {
                freePoint = 0;
            }

            myConstitutionStat.rawValue = UnityEngine.Random.Range(0f, freePoint);
            freePoint -= (int)myConstitutionStat.rawValue;

            if (freePoint < 0)
            {
                freePoint = 0;
            }

            myStrengthStat.rawValue = UnityEngine.Random.Range(0f, freePoint);
        }

        myReward.SetReward("kill", myLevel.GetValue());

        myDamage.rawValue = StatCalculator.Instance.CalcStatByIdByLevel(2, myLevel.GetValue(), myStrengthStat.GetValue());
        mySpeed.rawValue = StatCalculator.Instance.CalcStatByIdByLevel(0, myLevel.GetValue(), myAgilityStat.GetValue());

        myHealth.maxValue = StatCalculator.Instance.CalcStatByIdByLevel(1, myLevel.GetValue(), myConstitutionStat.GetValue());
        // Health starts full.
        myHealth.rawValue = myHealth.maxValue;
        // Regen is derived from max health, so it has to follow the health assignment.
        myHpRegen.rawValue = StatCalculator.Instance.CalcHpRegen(myHealth.maxValue);

        // Runs after the rolls because the visuals read the stats' base values.
        SetupVisual();

        firstSpawn = false;


    }

    void SetupVisual()
    {
        if (dnaSlot == null || healthVisual == null || speedVisual == null || weaponVisual == null)
        {
            Debug.LogWarning("Пустые визуальные компоненты, проверь ссылки");
            return;
        }

        // Each stat is shown as a fraction of 10 × current stage. At stage 5 a strength of 20
        // gives 0.4. The fraction is not clamped here.
        float maxForStage = 10 * StageController.currentStage;

        float minValue = 0;
        float maxValue = maxForStage;
        float rawValue = 0f;

        rawValue = myStrengthStat.GetBaseValue();
        float percent = (rawValue - minValue) / (maxValue - minValue);
        weaponVisual.SetVisualStateByProgress(percent, 0);

        rawValue = myConstitutionStat.GetBaseValue();
        percent = (rawValue - minValue) / (maxValue - minValue);
        healthVisual.SetVisualStateByProgress(percent, 0);

        rawValue = myAgilityStat.GetBaseValue();
        percent = (rawValue - minValue) / (maxValue - minValue);
        speedVisual.SetVisualStateByProgress(percent, 0);

        // Picks one of four DNA looks, 0 to 3, because the integer maximum is exclusive.
        dnaSlot.SetVisualState(UnityEngine.Random.Range(0, 4), 0);

        // scale
        float maxLevel = 10 * StageController.currentStage + 1;
        float minLevel = maxLevel - 10;
        float level = myLevel.GetValue();
        // The level is mapped onto the last 10 levels of the stage and clamped to 0..1. At stage
        // 5, maxLevel is 51 and minLevel is 41, so level 46 gives 0.5. Anything at or below 41 gives 0.
        float levelPercent = Mathf.Clamp((level - minLevel) / (maxLevel - minLevel), 0, 1);

        Vector3 newScale = Vector3.one;
        // Scale runs from 1 to 5. A levelPercent of 0.5 gives 3.
        newScale.x = 1 + 4 * levelPercent;
        newScale.y = 1 + 4 * levelPercent;
        newScale.z = 1 + 4 * levelPercent;

        transform.localScale = newScale;

        // A one-second dummy tween whose completion applies newScale again, restoring the size if
        // anything changed it meanwhile.
        LeanTween.value(this.gameObject, 0, 1, 1).setOnComplete
        (
            () =>
            {
                this.transform.localScale = newScale;
            }
        );

        if (myUI != null)
        {
            // The UI's vertical offset follows the body's height, so a larger bot keeps its label
            // above it.
            myUI.gameObject.GetComponent<FollowCam>().offset.y = transform.localScale.y;
        }
    }

    /// <summary>
    /// Expects uiGO to carry UIInBacter and FollowCam. It binds the bot's health, level and name to
    /// the UI and makes the UI destroy itself when this bot dies.
    /// </summary>
    public void SetUpUI(GameObject uiGO)
    {
        myUI = uiGO.GetComponent<UIInBacter>();

        // make the UI follow this bacterium
        uiGO.GetComponent<FollowCam>().target = this.gameObject.transform;
        uiGO.GetComponent<FollowCam>().offset.y = transform.localScale.y;

        myUI.hpComponent = myHealth;
        myUI.levelComponent = myLevel;
        myUI.nameComponent = myName;

        // The name is shown only when both the per-bot flag and the global showName option are
        // true.
        myUI.ShowName(showMyName & Singleton<GlobalOptions>.Instance.showName);
        myUI.ShowLevel(showMyLevel);

        myUI.AddComponentListener();

        myDeath.onDeath.AddListener(myUI.myDestroy.ActivateDestroy);
    }

    private void OnEnable()
    {
        // Subscribes to a static event, so OnDisable must remove the handler or a disabled bot
        // would keep receiving calls.
        GlobalOptions.onSettingChange += UpdateUiVision;
    }

    private void OnDisable()
    {
        GlobalOptions.onSettingChange -= UpdateUiVision;
    }

    // collision
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Contacts before SetUp, or after isActive is cleared, deal nothing.
        if (!isActive)
        {
            return;
        }

        if (coll.gameObject.tag == tagForCollisionAtack)
        {

            // Damage is treated as a per-second rate and scaled to one physics step. Damage 10
            // with a 0.02 s step deals 0.2 on entry.
            myWeapon.Apply(myDamage.GetValue() * Time.fixedDeltaTime, this.gameObject, coll.gameObject);

            ContactPoint2D[] cont = coll.contacts;

            Vector3 posPar = transform.position;
            // The particle takes the first contact's x and y but keeps the bot's own z.
            posPar.x = cont[0].point.x;
            posPar.y = cont[0].point.y;
            specialEffectsControl.SetPositionParticle(posPar, "takedamage");
        }
    }

    // collision
    private void OnCollisionStay2D(Collision2D coll)
    {
        if (!isActive)
        {
            return;
        }

        if (coll.gameObject.tag == tagForCollisionAtack)
        {
            // Repeats every physics step while contact lasts, so the scaled damage adds up to the
            // per-second rate.
            myWeapon.Apply(myDamage.GetValue() * Time.fixedDeltaTime, this.gameObject, coll.gameObject);

            ContactPoint2D[] cont = coll.contacts;

            Vector3 posPar = transform.position;
            posPar.x = cont[0].point.x;
            posPar.y = cont[0].point.y;
            specialEffectsControl.SetPositionParticle(posPar, "takedamage");
        }
    }

    public void InnerDamage(float dmg, GameObject from)
    {
        // The source is stored before health drops, so a death reached from this hit credits this
        // source.
        lastToucher = from;
        myHealth.DecValue(dmg);
    }

    public void OutDamage(float dmg, GameObject from, GameObject to)
    {
        // The target or any of its children must have TakeDamage. Without one the hit is dropped
        // silently.
        TakeDamage toReceive = to.transform.GetComponentInChildren<TakeDamage>();
        if (toReceive == null)
        {
            return;
        }

        toReceive.Apply(dmg, from);
    }

    /// <summary>
    /// Re-evaluates name visibility when global options change. It does nothing before SetUpUI has
    /// assigned myUI.
    /// </summary>
    void UpdateUiVision()
    {
        if (myUI == null)
        {
            return;
        }

        myUI.ShowName(showMyName & Singleton<GlobalOptions>.Instance.showName);
    }

    public void Die()
    {
        if (isDie)
        {
            return;
        }

        isDie = true;

        UpdatePlayerStats(lastToucher);

        myReward.DealReward(lastToucher);

        GameEventManager.Instance.QueueEvent(new BotDieEvent(null));
    }

    /// <summary>
    /// Counts a kill in PlayerPrefs only when the killer's name contains "Player". A null killer,
    /// such as a bot that was never hit, adds nothing.
    /// </summary>
    void UpdatePlayerStats(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }

        if (obj.name.Contains("Player"))
        {
            PlayerPrefs.SetInt(SettingStruct.IDEnemiesKilled, PlayerPrefs.GetInt(SettingStruct.IDEnemiesKilled, 0) + 1);
        }
    }

#region rewardListener

    /// <summary>
    /// Reward callbacks do nothing for this class.
    /// </summary>
    public void TakeReward(string reward, float value)
    {
    }

    public void LevelUp()
    {
    }

    public void Syncronic()
    {
    }
#endregion
}

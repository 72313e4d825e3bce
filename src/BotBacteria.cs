/*
 * Sets up a bot unit. On Start it draws a level from the current stage and a random name. Only on
 * the first setup does it also draw random agility, constitution and strength. From these it
 * derives speed, full health and regen through StatCalculator. SetupVisual turns the stats into
 * three visual progress values, scales the body by level and refits the UI offset to the new
 * scale. SetUpUI links the UI to health, level and name, and a settings-change event rechecks
 * whether the name shows. Die only queues a BotDieEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class BotBacteria : Bacterio, IDamageDeal {



    /////////////////////////// NEW CODE

    public string bacteriaID;
    public UIInBacter myUI;

    [Header("Components")]
    [Space(10)]
    public Health myHealth;
    public RegenStat myHpRegen;
    public NameObject myName;
    public Level myLevel;
    public Experience myExp;
    public Stage myStage;
    public VelocityMax mySpeed;
    public SpawnerScript uiSpawner;
    public SoundController soundController;
    public SpecialEffectsControl specialEffectsControl;

    [Header("Stats components")]
    [Space(10)]
    public AgilityStat myAgilityStat;
    public ConstitutionStat myConstitutionStat;
    public StrengthStat myStrengthStat;

    public bool isActive;

    public string tagForCollisionAtack;
    public LayerMask layersForCollisionBump;

    private GameObject lastToucher;

    [Header("Visual components")]
    [Space(10)]
    public BacterioVisual dnaSlot;
    public BacterioVisual weaponVisual;
    public BacterioVisual healthVisual;
    public BacterioVisual speedVisual;

    public bool showMyName = true;
    public bool showMyLevel = true;



    public UnityEvent onStart = new UnityEvent ();

    public bool isBot = true;
    bool firstSpawn = true;


    // Use this for initialization
    void Start () {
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
        myLevel.maxValue = 10f;
        // The int Random.Range excludes 11, so rawValue is the stage times a whole number from 1
        // to 10. At stage 2 that gives 2 to 20, set beside a maxValue of 10.
        myLevel.rawValue = StageController.currentStage * Random.Range(1, 11);

        myExp.maxValue = 0f;
        // Experience is zeroed on every setup.
        myExp.rawValue = 0f;

        myName.SetName(Singleton<Names>.Instance.GetNameRandom());

        // The draw runs only while firstSpawn is true. The flag is cleared at the end of this
        // method, so a repeated call keeps the drawn stats and recomputes only the derived values.
        if (firstSpawn)
        {
            // Each stat is a whole number from 1 to 8, because the int Random.Range excludes 9.
            myAgilityStat.rawValue = Random.Range(1, 9);
            myConstitutionStat.rawValue = Random.Range(1, 9);
            myStrengthStat.rawValue = Random.Range(1, 9);
        }

        // The derived values need the level and stats set above. Regen in turn uses the max health
        // computed just before it.
        mySpeed.rawValue = StatCalculator.Instance.CalcStatByIdByLevel(0, myLevel.GetValue(), myAgilityStat.GetValue());

        myHealth.maxValue = StatCalculator.Instance.CalcStatByIdByLevel(1, myLevel.GetValue(), myConstitutionStat.GetValue());
        // Health starts full.
        myHealth.rawValue = myHealth.maxValue;

        myHpRegen.rawValue = StatCalculator.Instance.CalcHpRegen(myHealth.maxValue);

        SetupVisual();
        firstSpawn = false;
    }

    void SetupVisual()
    {
        // All four visuals must be assigned. Otherwise both the visual states and the body scale
        // are left unchanged.
        if(dnaSlot == null || healthVisual == null || speedVisual == null || weaponVisual == null)
        {
            return;
        }

        // The stat bars use the window 0 to 10×stage. At stage 1 a strength of 5 gives 0.5, and
        // nothing clamps a value above the window.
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



        // for general visual
        newMaxValue = GlobalMaxForState + 1f;
        // The size window spans 10 levels ending at 10×stage+1. At stage 1 it is 1..11, so level 1
        // gives 0 and level 10 gives 0.9; a level below the window gives 0.
        newMinValue = newMaxValue - 10f;

        rawValue = 0f;

        rawValue = myLevel.GetValue();

        percent = Mathf.Max(0f, (rawValue - newMinValue) / (newMaxValue - newMinValue));

        Vector3 scaleNewVal = Vector3.one;
        // Scale grows from 1 at percent 0 to 5 at percent 1. Level 10 at stage 1 gives 0.9 and a
        // scale of 4.6.
        scaleNewVal.x = 1f + 4f * percent;
        scaleNewVal.y = 1f + 4f * percent;
        scaleNewVal.z = 1f + 4f * percent;

        transform.localScale = scaleNewVal;


        if (myUI != null)
		{
			// This runs after the scale change, so the UI offset matches the new height.
			myUI.gameObject.GetComponent<FollowCam>().offset.y = transform.localScale.y;
		}
    }


    public void SetUpUI (GameObject uiGO)
	{
		myUI = uiGO.GetComponent<UIInBacter>();

        uiGO.GetComponent<FollowCam>().target = gameObject.transform;
        // The offset here uses the current scale. SetupVisual sets it again whenever the scale
        // changes, as long as myUI is assigned by then.
        uiGO.GetComponent<FollowCam>().offset.y = transform.localScale.y;


        myUI.hpComponent = myHealth;
        myUI.levelComponent = myLevel;
        myUI.nameComponent = myName;
        
        // The name shows only when both showMyName and the showName option are true.
        myUI.ShowName(showMyName && Singleton<GlobalOptions>.Instance.showName);
		myUI.ShowLevel(showMyLevel);

        // Subscribing after the components are assigned lets later changes to health, level and
        // name reach the UI.
        myUI.AddComponentListener();
	}

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled bot stops reacting to setting
        // changes.
        GlobalOptions.onSettingChange += UpdateUiVision;
    }

    void OnDisable()
    {
        GlobalOptions.onSettingChange -= UpdateUiVision;
    }

    void OnCollisionEnter2D (Collision2D coll)
	{
    }

    void OnCollisionStay2D (Collision2D coll)
    {
    }

    


    ///////ONLY DELEGATE!///////

    public void InnerDamage(float dmg, GameObject from)
	{
        
    }

	public void OutDamage(float dmg, GameObject from, GameObject to)
	{
        
    }
    //////////////////////////


    void UpdateUiVision()
    {
        if (myUI == null)
            return;

        // Applies the same name rule as SetUpUI, so a toggled option takes effect at once.
        myUI.ShowName(showMyName && Singleton<GlobalOptions>.Instance.showName);
    }

    public void Die()
	{
        // Each call queues a new death event. Nothing here limits it to one call.
        GameEventManager.Instance.QueueEvent(new BotDieEvent(null));
    }

    public void TakeReward (string reward, float value) { }
    public void LevelUp() { }
    public void Syncronic() { }

    ////////////////////////////////////////////////////////
}

/*
 * Runs a boss unit. On Start it sets the DNA reward, marks itself active, invokes onStart and
 * queues a BotRespEvent. While it is active, touching an object with the attack tag damages that
 * object through myWeapon on each physics step and plays a hit effect at the contact point.
 * Incoming damage is cut to 15 percent and its source is remembered, so Die can credit that source
 * with the reward and with the bosses-killed counter. SetUpUI ties a UI bar to this unit's health
 * and to its death.
 */
using UnityEngine;
using UnityEngine.Events;

public class BossOne : Bacterio, IDamageDeal {

    /////////////////////////// NEW CODE

    public string bacteriaID;
    public UIInBacter myUI;
    public DealDamage myWeapon;
    public Health myHealth;
    public VelocityMax mySpeed;
    public Reward myReward;
    public Death myDeath;
    public SpecialEffectsControl specialEffectsControl;

    [Header ("Components")]
    [Space(10)]
    public float dealDamage = 300f;


    public UnityEvent onStart = new UnityEvent ();
    /// <summary>
    /// SetUp sets this to true. While it is false, both collision handlers ignore every contact.
    /// </summary>
    public bool isActive;

    public string tagForCollisionAtack;
    public LayerMask layersForCollisionBump;

    /// <summary>
    /// Holds the source of the latest InnerDamage call. Die credits it, and it stays null if the
    /// boss was never hit.
    /// </summary>
    private GameObject lastToucher;

    /// <summary>
    /// Guards Die, so the stats, the reward and the death event happen only once.
    /// </summary>
    bool isDie;

    public bool isBot = true;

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
        myReward.SetReward("dna", StatCalculator.Instance.GetRewardDNAByKillBoss());

        SetupVisual();
    }

    void SetupVisual()
    {

        if (myUI != null)
        {
            // Lifts the UI by the unit's vertical scale. This is skipped when SetUpUI has not yet
            // assigned myUI.
            myUI.gameObject.GetComponent<FollowCam>().offset.y = transform.localScale.y;
        }
    }

    public void SetUpUI (GameObject uiGO)
	{
		myUI = uiGO.GetComponent<UIInBacter>();

        uiGO.GetComponent<FollowCam>().target = gameObject.transform;
        uiGO.GetComponent<FollowCam>().offset.y = transform.localScale.y;


        myUI.hpComponent = myHealth;
        myUI.needSeparators = false;

        myUI.ShowName(false);
        myUI.ShowLevel(false);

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
        GlobalOptions.onSettingChange -= UpdateUiVision;
    }


    void OnCollisionEnter2D (Collision2D coll)
	{
        if (!isActive)
            return;
		//Если столкнулись с врагом
		if (coll.gameObject.tag == tagForCollisionAtack)
        {//наносим урон
            myWeapon.Apply(dealDamage * Time.fixedDeltaTime, gameObject, coll.gameObject);
            ContactPoint2D[] contacts = coll.contacts;
            // The effect sits at the first contact point and keeps the boss's own z.
            Vector3 pos = transform.position;
            pos.x = contacts[0].point.x;
            pos.y = contacts[0].point.y;
            specialEffectsControl.SetPositionParticle(pos, "takedamage");
        }
	}

    void OnCollisionStay2D (Collision2D coll)
    {
        if (!isActive)
            return;

        // This repeats the Enter logic, so damage keeps accruing on every physics step while
        // contact lasts.
        if (coll.gameObject.tag == tagForCollisionAtack)
        {
            myWeapon.Apply(dealDamage * Time.fixedDeltaTime, gameObject, coll.gameObject);
            ContactPoint2D[] contacts = coll.contacts;
            Vector3 pos = transform.position;
            pos.x = contacts[0].point.x;
            pos.y = contacts[0].point.y;
            specialEffectsControl.SetPositionParticle(pos, "takedamage");
        }
    }



    public void InnerDamage(float dmg, GameObject from)
	{
        lastToucher = from;
        // Only 15 percent reaches health: a hit of 100 removes 15.
        myHealth.DecValue (0.15f * dmg);
    }

	public void OutDamage(float dmg, GameObject from, GameObject to)
	{
        // Looks for a TakeDamage on the target or its children. A target without one takes
        // nothing.
        TakeDamage toReceive = to.transform.GetComponentInChildren<TakeDamage>();
		if(toReceive == null)
                return;
        toReceive.Apply (dmg, from);
	}

    void UpdateUiVision()
    {
        if (myUI == null)
            return;
    }

    public void Die()
	{
        if (isDie)
            return;

        isDie = true;

        UpdatePlayerStats(lastToucher);

        myReward.DealReward(lastToucher);

        GameEventManager.Instance.QueueEvent(new BotDieEvent(null));
    }

    void UpdatePlayerStats (GameObject obj)
    {
        // With no recorded hitter, no counter is changed.
        if (obj == null)
            return;

        if (obj.name.Contains("Player"))
        {
            // The counter is read with a default of 0, so the first kill by a Player-named object
            // stores 1.
            PlayerPrefs.SetInt(SettingStruct.IDBossesKilled, PlayerPrefs.GetInt(SettingStruct.IDBossesKilled, 0) + 1);
        }
    }

    public void TakeReward (string reward, float value) { }
    public void LevelUp() { }
    public void Syncronic() { }





    ////////////////////////////////////////////////////////
}

/*
 * Runs the tutorial: it spawns the player, plankton, bots and DNA itself through UnityPoolManager
 * and steps through tutorial prompts as the profile level rises. CheckLevel resets the profile
 * unless it is at level 1, casts the resurrect spell, then every 0.5 s fires the ActivateTrigger
 * matching the current level and player state. Killing plankton or a bot levels the profile up, so
 * kills push the tutorial forward until level 4, where EndTutorial loads "stage1". SkipTutorial
 * jumps there with a level 4 profile. Update advances the player and its controller by a fixed
 * game tick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using UnityStandardAssets.CrossPlatformInput;

public class TutorialStageManager : MonoBehaviour
{
    public GameObject helpArrows;
    public GameObject StageUP;
    public GameObject loading;
    public GameObject resurectPanel;

    public ActivateTrigger level2Trigger;
    public ActivateTrigger Afterlevel2StatChangeTrigger;
    public ActivateTrigger HalfHpTrigger;
    public ActivateTrigger level3Trigger;
    public ActivateTrigger grabDNATrigger;
    public ActivateTrigger selectDNATrigger;

    /// <summary>
    /// Seconds since the last game tick; Update resets it to 0 each time it passes GAMETICKTIME.
    /// </summary>
    private float timer = 0f;

    [Header("Player params")]
    public Transform spawnPlayerPosition;
    public Player player;
    public Player playerPrefab;
    /// <summary>
    /// Cached by CreatePlayer so Update can tick the controller along with the player.
    /// </summary>
    private Platformer2DUserControl userController;

    [Header("Plantkon params")]
    public Transform spawnPlanktonPosition;
    public ExpirienceBall planktonObject;

    [Header("Bot params")]
    public Transform spawnBot1Position;
    public Transform spawnBot2Position;
    public Player botObjectMeat;

    [Header("DNA Param", order = 1)]
    public Transform spawnDnaPosition;
    public DNABonus dnaObject;
    /// <summary>
    /// Snapshot of freeDNA taken when the level 3 prompt fires; the grab-DNA prompt waits until
    /// freeDNA rises above it.
    /// </summary>
    private int startDNA = 0;

    [Header("ID Resp spell")]
    public int choosedSpell = 6;

    public float GAMETICKTIME = 0.5f;

    void Start () 
    { 
        helpArrows.SetActive(false);

        // The help arrows are shown only when the joystick rig is not in use.
        if (MobileControlRig.UseJoystick) {
            helpArrows.SetActive(false);
        } else {
            helpArrows.SetActive(true);
        }

        Singleton<GlobalOptions>.Instance.isFirstRun = false;
        Singleton<GlobalOptions>.Instance.SaveSettings();

        GameEventManager.Instance.AddListener<SpellCastRequest>(RequestSpawnPlayerHandler);
        GameEventManager.Instance.AddListener<PlayerDieEvent>(DiePlayerHandler);
        GameEventManager.Instance.AddListener<PlanktonDie>(DiePlankHandler);
        GameEventManager.Instance.AddListener<BotDieEvent>(BotDieHandler);
        GameEventManager.Instance.AddListener<DnaDie>(DnaDieHandler);

        StartCoroutine("CheckLevel");

        Analytics.StartTutorial("start_tutorial");
    }

    void OnDisable() 
    {
        if (GameEventManager.Instance == null) {
            return;
        }

        GameEventManager.Instance.RemoveListener<SpellCastRequest>(RequestSpawnPlayerHandler);
        GameEventManager.Instance.RemoveListener<PlayerDieEvent>(DiePlayerHandler);
        GameEventManager.Instance.RemoveListener<PlanktonDie>(DiePlankHandler);
        GameEventManager.Instance.RemoveListener<BotDieEvent>(BotDieHandler);
        GameEventManager.Instance.RemoveListener<DnaDie>(DnaDieHandler);
    }

    private void DnaDieHandler(DnaDie ev) {
        // Sets free DNA to exactly the price of the next skill at the current powerSkillPoints,
        // replacing whatever amount was there.
        DataManager.Profile.freeDNA = StatCalculator.Instance.GetDNAPriceForSkill(DataManager.Profile.powerSkillPoints);
    }

    private void BotDieHandler(BotDieEvent ev) {
        // Each bot kill adds one profile level, which is what moves CheckLevel to the next
        // tutorial case.
        player.profile.LevelUp();
    }

    private void DiePlankHandler(PlanktonDie ev) {
        player.profile.LevelUp();
    }

    private void DiePlayerHandler(PlayerDieEvent ev) {
        // Clearing player lets TrySpawnPlayer create a new one on the next spell "6" request; the
        // resurrect panel opens after 3 s.
        player = null;
        Invoke("ResurectActive", 3f);
    }

    private void ResurectActive() {
        resurectPanel.SetActive(true);
    }

    private void RequestSpawnPlayerHandler(SpellCastRequest sp) {
        if (sp.castName == "6") {
            StartCoroutine("TrySpawnPlayer");
        }
    }

    /// <summary>
    /// Waits 1 s first, then calls SpawnPlayer once per second while player is null. CreatePlayer
    /// sets player in the same call, so normally one attempt is made.
    /// </summary>
    private IEnumerator TrySpawnPlayer() {
        yield return new WaitForSeconds(1f);

        while (player == null) {
            SpawnPlayer();
            yield return new WaitForSeconds(1f);
        }
    }

    private void SpawnPlayer() {
        if (player != null) {
            return;
        }

        CreatePlayer(spawnPlayerPosition.position.x, spawnPlayerPosition.position.y);
    }

    public void SpawnPlankton() {
        CreatePlankton(spawnPlanktonPosition.position.x, spawnPlanktonPosition.position.y);
    }

    public void SpawnBotOne() {
        CreateBot(spawnBot1Position.position.x, spawnBot1Position.position.y);
    }

    public void SpawnBotTwo() {
        CreateBot(spawnBot2Position.position.x, spawnBot2Position.position.y);
    }

    public void SpawnDna() {
        CreateDna(spawnDnaPosition.position.x, spawnDnaPosition.position.y);
    }

    public void CreateDna (float x, float y) {
		DNABonus cell = UnityPoolManager.Instance.PopOrCreate<DNABonus>(dnaObject, new Vector3(x,y,0), Quaternion.identity);
        cell.id = 0;
    }

    public void CreateBot (float x, float y) {
		Player bot = UnityPoolManager.Instance.PopOrCreate<Player>(botObjectMeat, new Vector3(x,y,0), Quaternion.identity);
        // A kinematic Rigidbody2D is not moved by forces or collisions, so the tutorial bot stays
        // where it was placed.
        bot.GetComponent<Rigidbody2D>().isKinematic = true;
    }

    public void CreatePlayer (float x, float y) {
		// CreatePlayer does no null check of its own; SpawnPlayer's guard is what prevents a
		// second player.
		player = UnityPoolManager.Instance.PopOrCreate<Player>(playerPrefab, new Vector3(x,y,0), Quaternion.identity);
        userController = player.GetComponent<Platformer2DUserControl>();
    }

    public void CreatePlankton (float x, float y) {
		ExpirienceBall cell = UnityPoolManager.Instance.PopOrCreate<ExpirienceBall>(planktonObject, new Vector3(x,y,0), Quaternion.identity);
        cell.id = 0;
        cell.exp = 0;
    }

    private IEnumerator CheckLevel()
    {
        // Any profile not at level 1 is reset, so the tutorial always begins from a fresh profile.
        if (DataManager.Profile.level != 1) {
            DataManager.Profile.ResetProfile();
        }

        yield return new WaitForSeconds(1.5f);

        UseStandartResurectSpell();

        while (true) {

            switch (DataManager.Profile.level) {
                case 2:
                    // Each prompt is sent only while its trigger's triggerCount equals 1.
                    if (level2Trigger.triggerCount == 1) {
                        level2Trigger.gameObject.SendMessage("DoActivateTrigger");
                    }                       
                    break;
                case 3:
                    if (level3Trigger.triggerCount == 1) {
                        startDNA = DataManager.Profile.freeDNA;

                        level3Trigger.gameObject.SendMessage("DoActivateTrigger");
                    }
                    // Example: if startDNA was 2 and picking up DNA raises freeDNA to 3, this
                    // prompt fires.
                    if (grabDNATrigger.triggerCount == 1 && DataManager.Profile.freeDNA > startDNA) {
                        grabDNATrigger.gameObject.SendMessage("DoActivateTrigger");
                    }
                    if (selectDNATrigger.triggerCount == 1 && DataManager.Profile.powerSkillPoints > 1) {
                        selectDNATrigger.gameObject.SendMessage("DoActivateTrigger");
                    }                   
                    break;
                case 4:
                    // Any level of 4 or more ends the tutorial; EndTutorial stops this loop so it
                    // is not called again.
                    EndTutorial();
                    break;
                default:
                    if (DataManager.Profile.level > 4) {
                        EndTutorial();
                    }
                    break;
            }

            // Fires at level 2 when health drops below 60% of max, e.g. 59 of 100 passes and 60
            // does not.
            if (HalfHpTrigger.triggerCount == 1 && DataManager.Profile.level == 2 && player != null && player.CurrentHealth < player.MaxHealth * 0.6f) {
                HalfHpTrigger.gameObject.SendMessage("DoActivateTrigger");
            }

            // Any point spent on health, force or speed while at level 2 fires the stat-change
            // prompt and refills the player's health.
            if (DataManager.Profile.healthPoints != 0 || DataManager.Profile.forcePoints != 0 || DataManager.Profile.speedPoints != 0) {
                if (Afterlevel2StatChangeTrigger.triggerCount == 1 && DataManager.Profile.level == 2) {
                    Afterlevel2StatChangeTrigger.gameObject.SendMessage("DoActivateTrigger");
                    if (player != null) {
                        player.CurrentHealth = player.MaxHealth;
                    }
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    void EndTutorial () {
        if (player != null) {
            player.gameObject.SetActive(false);
            Destroy(player.gameObject);
        }

        StageUP.SetActive(true);
        Invoke("LoadNextStage", 4f);
        StopCoroutine("CheckLevel");

        // healthGain is set to 1 just before the tutorial ends.
        DataManager.Profile.healthGain = 1;
        Analytics.EndTutorial("end_tutorial");
    }

    void LoadNextStage () {
        // The loading object is shown before the scene load starts.
        loading.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("stage1");
    }

    void OnDestroy () {
        StopAllCoroutines();
    }

    public void UseStandartResurectSpell () {
        // Marks the next resurrection as the first spawn before the spawn request is queued.
        StatCalculator.resurectType = StatCalculator.ResurectParam.FirstSpawn;
        GameEventManager.Instance.QueueEvent(new SpellCastRequest(choosedSpell.ToString()));
    }

    public void SkipTutorial () {
        StopCoroutine("CheckLevel");

        StageUP.SetActive(true);
        Invoke("LoadNextStage", 3f);

        Analytics.Tap("SkipTutorialButton");

        if (player != null) {
            Destroy(player.gameObject);        
        }

        // Writes the profile the tutorial would have ended with: reset, level 4 and 3 free points.
        SetStartProfileValues();
    }

    private void SetStartProfileValues()
    {
        DataManager.Profile.ResetProfile();
        DataManager.Profile.level = 4;
        DataManager.Profile.freePoints = 3;

        // The save runs only when a DataManager instance exists.
        if (DataManager.Instance != null) DataManager.Instance.Save();
    }

    void Update () {

        // timer starts at 0 and is only ever set to 0, so this check always passes and time keeps
        // adding up.
        if (timer >= 0f) {
            timer += Time.deltaTime;
        }

        // With GAMETICKTIME 0.5 and 0.016 s frames, a tick fires about every 32 frames. Resetting
        // to 0 drops the overshoot, so ticks run slightly slower than 0.5 s.
        if (timer > GAMETICKTIME) {
            timer = 0f;

            if (userController != null) {
                userController.GameTick(GAMETICKTIME);
            }

            if (player != null) {
                player.GameTick(GAMETICKTIME);
            }
        }     
    }
}

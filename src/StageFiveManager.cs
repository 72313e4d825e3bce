/*
 * Drives the stage's spawning and its level-up exit. Start marks the first run as done, hooks
 * spawn and death events into counters and the player reference, then starts CheckLevel by name.
 * CheckLevel queues a SpellCastRequest("6"), and its handler keeps spawning until onSpawn reports
 * a player. CheckLevel then tops up plankton and bots every half second and stops once the profile
 * level reaches 61.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class StageFiveManager : MonoBehaviour{
    public SpawnerScript playerSpawn;
    public SpawnerScript planktonSpawn;
    public SpawnerScript botSpawn;
    public SpawnerScript dnaSpawn;
    public int maxBotCount = 30;
    public GameObject joystick;

    /// <summary>
    /// Only the four counting handlers change these values, and nothing clamps them, so more death
    /// events than spawn events push a count below zero.
    /// </summary>
    public int planktonCount;
    public int botCount;

    public GameObject StageUP;
    public GameObject resurectPanel;

    public GameObject player;


    void Start(){
        Singleton<GlobalOptions>.Instance.isFirstRun = false;
        Singleton<GlobalOptions>.Instance.SaveSettings();
        // SpawnPlayer's loop ends once this callback stores the spawned object.
        playerSpawn.onSpawn.AddListener(val => player = val);
        GameEventManager.Instance.AddListener<SpellCastRequest>(RequestSpawnPlayerHandler);
        GameEventManager.Instance.AddListener<PlayerDieEvent>(DiePlayerHandler);
        GameEventManager.Instance.AddListener<BotRespEvent>(RespBotHandler);
        GameEventManager.Instance.AddListener<BotDieEvent>(DieBotHandler);
        GameEventManager.Instance.AddListener<PlanktonResp>(RespPlankHandler);
        GameEventManager.Instance.AddListener<PlanktonDie>(DiePlankHandler);

        StartCoroutine("CheckLevel");
    }

    void OnDisable(){
        if (GameEventManager.Instance == null) return;

        GameEventManager.Instance.RemoveListener<SpellCastRequest>(RequestSpawnPlayerHandler);
        GameEventManager.Instance.RemoveListener<PlayerDieEvent>(DiePlayerHandler);
        GameEventManager.Instance.RemoveListener<BotRespEvent>(RespBotHandler);
        GameEventManager.Instance.RemoveListener<BotDieEvent>(DieBotHandler);
        GameEventManager.Instance.RemoveListener<PlanktonResp>(RespPlankHandler);
        GameEventManager.Instance.RemoveListener<PlanktonDie>(DiePlankHandler);
    }

    void RespBotHandler(BotRespEvent ev){
        botCount++;
    }

    void DieBotHandler(BotDieEvent ev){
        botCount--;
    }

    void RespPlankHandler(PlanktonResp ev) {
        planktonCount++;
    }

    void DiePlankHandler(PlanktonDie ev) {
        planktonCount--;
    }

    void DiePlayerHandler(PlayerDieEvent ev){
        player = null;
        joystick.SetActive(false);
        // Invoke takes the method name as a string, so renaming ResurectActive without changing
        // this text means the panel never appears, 3 seconds after death.
        Invoke("ResurectActive", 3);
    }

    void ResurectActive() {
        resurectPanel.SetActive(true);
    }

    private void RequestSpawnPlayerHandler(SpellCastRequest sp) {
        if(sp.castName == "6") {
            joystick.SetActive(true);
            StartCoroutine("SpawnPlayer");
        }
    }

    IEnumerator SpawnPlayer() {
        // Spawn is retried once per second, and Unity's overloaded null check also treats a
        // destroyed player as null.
        while(player == null) {
            playerSpawn.Spawn();
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator CheckLevel(){
        StatCalculator.resurectType = StatCalculator.ResurectParam.FirstSpawn;
        // This replaces the Inspector value of maxBotCount, so while botCount is at its default of
        // 0 the bot check below never spawns.
        maxBotCount = 0;

        GameEventManager.Instance.QueueEvent(new SpellCastRequest("6"));
        while (true) {
            // At most one plankton is requested per half-second tick, so refilling from 0 to 100
            // takes at least 50 seconds.
            if (planktonCount < 100) {
                planktonSpawn.Spawn();
            }

            if (botCount < maxBotCount) {
                botSpawn.Spawn();

            }
            // Case 61 plus the default branch's greater-than test together act as level >= 61.
            // Stopping by name works because Start launched this coroutine by name, and the loop
            // does not resume after the yield.
            switch (DataManager.Instance.Profile.level) {
                case 61:
                    if(player != null) player.SetActive(false);
                    StopCoroutine("CheckLevel");
                    break;
                default:
                    if (DataManager.Instance.Profile.level > 61) {
                        if (player != null) player.SetActive(false);
                        StopCoroutine("CheckLevel");
                    }
                    break;
            } 

            yield return new WaitForSeconds(0.5f);
        }
    }

    void LoadNextStage() {
        SceneManager.LoadScene("stage5");
    }

    void OnDestroy(){
        StopAllCoroutines();
    }
}

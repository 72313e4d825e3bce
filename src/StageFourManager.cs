/*
 * Runs one stage's spawning and sends the player on to "stage5" once the profile level reaches 41.
 * Start saves the first-run flag, subscribes six event handlers and starts CheckLevel. CheckLevel
 * queues a "6" spell request, so RequestSpawnPlayerHandler enables the joystick and retries the
 * player spawn each second. It then loops every 0.5 s, topping up plankton and bots against
 * counters that the event handlers keep.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class StageFourManager : MonoBehaviour{
    public SpawnerScript playerSpawn;
    public SpawnerScript planktonSpawn;
    public SpawnerScript botSpawn;
    public SpawnerScript dnaSpawn;
    public int maxBotCount = 30;
    public GameObject joystick;

    public int planktonCount;
    public int botCount;

    public GameObject StageUP;
    public GameObject resurectPanel;

    /// <summary>
    /// Set by playerSpawn's onSpawn callback and cleared on PlayerDieEvent, and CheckLevel hides it
    /// when the stage ends.
    /// </summary>
    public GameObject player;


    void Start(){
        Singleton<GlobalOptions>.Instance.isFirstRun = false;
        Singleton<GlobalOptions>.Instance.SaveSettings();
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
        // Unsubscribing is skipped when no GameEventManager instance exists, and the onSpawn
        // lambda added in Start is never removed here.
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
        // Clearing player first means a later "6" request starts spawning again.
        Invoke("ResurectActive", 3);
    }

    void ResurectActive() {
        resurectPanel.SetActive(true);
    }

    private void RequestSpawnPlayerHandler(SpellCastRequest sp) {
        // Only the cast name "6" starts player spawning, and CheckLevel queues exactly that
        // request.
        if(sp.castName == "6") {
            joystick.SetActive(true);
            StartCoroutine("SpawnPlayer");
        }
    }

    IEnumerator SpawnPlayer() {
        while(player == null) {
            playerSpawn.Spawn();
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator CheckLevel(){
        StatCalculator.resurectType = StatCalculator.ResurectParam.FirstSpawn;
        // This overrides the serialized value of 30, so bots spawn from the loop only if botCount
        // drops below zero.
        maxBotCount = 0;

        GameEventManager.Instance.QueueEvent(new SpellCastRequest("6"));
        while (true) {
            // One plankton per tick means a field emptied from 100 takes at least 50 seconds (100
            // ticks of 0.5 s) to refill.
            if (planktonCount < 100) {
                planktonSpawn.Spawn();
            }

            if (botCount < maxBotCount) {
                botSpawn.Spawn();

            }
            // Level 41 or higher shows StageUP, schedules LoadNextStage 3 seconds out and stops
            // this loop. A jump from 40 to 43, for example, falls into default and takes the same
            // path.
            switch (DataManager.Instance.Profile.level) {
                case 41:
                    if(player != null) player.SetActive(false);
                    StageUP.SetActive(true);
                    Invoke("LoadNextStage", 3);
                    StopCoroutine("CheckLevel");
                    break;
                default:
                    if (DataManager.Instance.Profile.level > 41) {
                        if (player != null) player.SetActive(false);
                        StageUP.SetActive(true);
                        Invoke("LoadNextStage", 3);
                        StopCoroutine("CheckLevel");
                    }
                    break;
            } 

            yield return new WaitForSeconds(0.5f);
        }
    }

    void LoadNextStage() {
        // Reached only through Invoke from CheckLevel, 3 seconds after StageUP is shown.
        SceneManager.LoadScene("stage5");
    }

    void OnDestroy(){
        StopAllCoroutines();
    }
}

/*
 * Drives the stage that leads to scene "stage3": it counts live bots and plankton from their spawn
 * and death events, spawns the player on spell request "6" and tracks the player's death.
 * CheckLevel sends that first request, then on each 0.5 s tick refills plankton below 100 and bots
 * below maxBotCount. When the profile level is 21 or higher, the player is hidden, StageUP is
 * shown and the scene changes after 3 s. Handlers are added in Start and removed in OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StageTwoManager : MonoBehaviour
{
    public SpawnerScript playerSpawn;
    public SpawnerScript planktonSpawn;
    public SpawnerScript botSpawn;
    public SpawnerScript dnaSpawn;
    public GameObject joystick;

    public int planktonCount = 0;
    /// <summary>
    /// Raised by BotRespEvent and lowered by BotDieEvent; compared with maxBotCount each tick.
    /// </summary>
    public int botCount = 0;
    public int maxBotCount = 30;

    public GameObject StageUP;
    public GameObject resurectPanel;

    /// <summary>
    /// Filled in by playerSpawn's onSpawn listener; null means no live player, which is what keeps
    /// SpawnPlayer looping.
    /// </summary>
    public GameObject player = null;

    void Start () 
    {
        Singleton<GlobalOptions>.Instance.isFirstRun = false;
        Singleton<GlobalOptions>.Instance.SaveSettings();

        playerSpawn.onSpawn.AddListener((val)=>{
            player = val;
        });

        GameEventManager.Instance.AddListener<SpellCastRequest>(RequestSpawnPlayerHandler);
        GameEventManager.Instance.AddListener<PlayerDieEvent>(DiePlayerHandler);

        GameEventManager.Instance.AddListener<BotRespEvent>(RespBotHandler);
        GameEventManager.Instance.AddListener<BotDieEvent>(DieBotHandler);

        GameEventManager.Instance.AddListener<PlanktonResp>(RespPlankHandler);
        GameEventManager.Instance.AddListener<PlanktonDie>(DiePlankHandler);

        StartCoroutine("CheckLevel");
    }

    void OnDisable() 
    {
        // Skip unregistering when no GameEventManager instance exists.
        if (GameEventManager.Instance == null) {
            return;
        }

        GameEventManager.Instance.RemoveListener<SpellCastRequest>(RequestSpawnPlayerHandler);
        GameEventManager.Instance.RemoveListener<PlayerDieEvent>(DiePlayerHandler);
        GameEventManager.Instance.RemoveListener<BotRespEvent>(RespBotHandler);
        GameEventManager.Instance.RemoveListener<BotDieEvent>(DieBotHandler);
        GameEventManager.Instance.RemoveListener<PlanktonResp>(RespPlankHandler);
        GameEventManager.Instance.RemoveListener<PlanktonDie>(DiePlankHandler);
    }

    private void RespBotHandler(BotRespEvent ev) {
        botCount ++;
    }

    private void DieBotHandler(BotDieEvent ev) {
        botCount --;
    }

    private void RespPlankHandler(PlanktonResp ev) {
        planktonCount ++;
    }

    private void DiePlankHandler(PlanktonDie ev) {
        planktonCount --;
    }

    /// <summary>
    /// Clearing player lets a later spell "6" request spawn again, since SpawnPlayer loops only
    /// while player is null.
    /// </summary>
    private void DiePlayerHandler(PlayerDieEvent ev) {
        player = null;
        joystick.SetActive(false);

        Invoke("ResurectActive", 3f);
    }

    private void ResurectActive() {
        resurectPanel.SetActive(true);
    }

    private void RequestSpawnPlayerHandler(SpellCastRequest sp) {
        // Only cast name "6" counts as a spawn request; any other spell is ignored here.
        if (sp.castName == "6") {
            joystick.SetActive(true);
            StartCoroutine("SpawnPlayer");
        }
    }

    /// <summary>
    /// One Spawn call per second until the onSpawn listener assigns player.
    /// </summary>
    private IEnumerator SpawnPlayer() {
        while (player == null) {
            playerSpawn.Spawn();
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator CheckLevel()
    {
        StatCalculator.resurectType = StatCalculator.ResurectParam.FirstSpawn;
        // At 0, the bot check never passes for a non-negative botCount, so bots spawn only if this
        // public field is raised afterwards.
        maxBotCount = 0;

        GameEventManager.Instance.QueueEvent(new SpellCastRequest("6"));

        while (true) {
            if (planktonCount < 100) {
                planktonSpawn.Spawn();
            }

            if (botCount < maxBotCount) {
                botSpawn.Spawn();
            }

            // The case 21 and the level > 21 check in default do the same work, so any level from
            // 21 up ends the stage; e.g. level 24 goes through default.
            switch (DataManager.Instance.Profile.level) {
                case 21:
                    if (player != null) {
                        player.SetActive(false);
                    }

                    StageUP.SetActive(true);
                    Invoke("LoadNextStage", 3f);
                    // Stopping the loop keeps later ticks from scheduling LoadNextStage a second
                    // time.
                    StopCoroutine("CheckLevel");
                    break;
                default:
                    if (DataManager.Instance.Profile.level > 21) {
                        if (player != null) {
                            player.SetActive(false);
                        }

                        StageUP.SetActive(true);
                        Invoke("LoadNextStage", 3f);
                        StopCoroutine("CheckLevel");
                    }
                    break;
            }

            yield return new WaitForSeconds(0.5f);
        }       
    }

    void LoadNextStage () {
        UnityEngine.SceneManagement.SceneManager.LoadScene("stage3");
    }

    void OnDestroy () {
        StopAllCoroutines();
    }
}

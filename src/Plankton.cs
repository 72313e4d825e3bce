/*
 * An experience pickup. On Start it sets an exp reward scaled by the current stage, becomes
 * active, queues a respawn event and fires onStart. The first object with the matching tag to
 * collide with it or enter its trigger deactivates it. That contact counts a player kill, hides
 * the optional arrows object, receives the reward, queues a die event and destroys the plankton
 * through Death, in that order.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Plankton : MonoBehaviour
{
    public Reward rewardScript;

    public Death deathScript;

    public SoundController soundController;
    public string tagForCollision;

    public GameObject arrows;

    bool isActive;
    public bool IsActive
    {
        get { return isActive; }
    }

    public UnityEvent onStart = new UnityEvent();

    void Start()
    {
        rewardScript.SetReward("exp", StatCalculator.Instance.ExperienceToPlanktonByLevel(StageController.currentStage));
        isActive = true;

        GameEventManager.Instance.QueueEvent(new PlanktonResp(null));

        onStart.Invoke();
    }

    // collision
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (!isActive)
        {
            return;
        }

        if (coll.gameObject.tag == tagForCollision)
        {
            // Cleared first, so a second contact in the same frame cannot pay or count twice.
            isActive = false;

            UpdatePlayerStats(coll.gameObject);

            if (arrows != null)
            {
                arrows.SetActive(false);
            }

            rewardScript.DealReward(coll.gameObject);

            // Queued before Kill, so the event is queued even if Kill ends this object.
            GameEventManager.Instance.QueueEvent(new PlanktonDie(null));
            deathScript.Kill();
        }
    }

    // collision
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!isActive)
        {
            return;
        }

        if (coll.gameObject.tag == tagForCollision)
        {
            isActive = false;

            UpdatePlayerStats(coll.gameObject);
            if (arrows != null)
            {
                arrows.SetActive(false);
            }

            rewardScript.DealReward(coll.gameObject);

            GameEventManager.Instance.QueueEvent(new PlanktonDie(null));
            deathScript.Kill();
        }
    }

    /// <summary>
    /// The argument always comes from a contact, so it is not null here. Only objects whose name
    /// contains "Player" raise the plankton counter.
    /// </summary>
    void UpdatePlayerStats(GameObject obj)
    {
        if (obj.name.Contains("Player"))
        {
            PlayerPrefs.SetInt(SettingStruct.IDPlanktonsKilled, PlayerPrefs.GetInt(SettingStruct.IDPlanktonsKilled, 0) + 1);
        }
    }
}

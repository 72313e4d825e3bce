/*
 * Runs one bot each game tick. It keeps or picks a bot or player target near itself, follows it,
 * and fires on a short randomized timer. It wanders in a random direction only while it holds no
 * target. Target search runs first, so the follow and wander steps see this tick's target.
 */
using UnityEngine;

public class AIMeat : AIBaseController {
    public Transform targetTransform;
    public LayerMask layersForTargets;
    public Player myPlayer;

    private Vector2 myPos;
    public float radiusSearch = 30;
    public Collider2D[] foundTargets = new Collider2D[10];

    float timeRandomDir = 4f;
    /// <summary>
    /// First shot after one second; later shots follow the spell 1 cooldown.
    /// </summary>
    float timeShot = 1f;

    public override void GameTick(float deltaTime) {
        FoundTarget();
        FollowAimOf(targetTransform, 10f);

        timeShot -= deltaTime;
        if(timeShot < 0) {
            // Adds up to half a second of jitter to the spell 1 cooldown; with a cooldown of 2 the
            // gap falls between 2 and 2.5 seconds.
            timeShot = StatCalculator.Instance.GetSpellById(1).cooldown + Random.Range(0f, 0.5f);
            Shot();
        }

        timeRandomDir -= deltaTime;
        if(timeRandomDir < 0) {
            timeRandomDir = Random.Range(2f, 10f);
            // While a target is held the direction keeps its last value; the countdown still
            // resets, so rerolls resume only after the target is gone.
            if(targetTransform == null) SetRandomDirection();
        }

        base.GameTick(deltaTime);
    }

    void Shot() {
        myPlayer.Shot();
    }

    void SetRandomDirection() {
        h = Mathf.Clamp(Random.Range(-1f, 1f), -1f, 1f);
        v = Mathf.Clamp(Random.Range(-1f, 1f), -1f, 1f);
    }

    private void FoundTarget() {
        myPos.x = myTransform.position.x;
        myPos.y = myTransform.position.y;

        int howManyFound = Physics2D.OverlapCircleNonAlloc(myPos, radiusSearch, foundTargets, layersForTargets);
        for(int i = 0; i < howManyFound; i++) {
            // Bots and players are taken on first sight with no health check; a held target is
            // kept until it goes inactive.
            if(targetTransform == null) {
                GameItem item = null;
                if(foundTargets[i].transform != myTransform) item = foundTargets[i].transform.GetComponent<GameItem>();
                if (item != null) { 
                    switch (item.itemType) {
                        case ItemType.BacterioBot:
                            targetTransform = foundTargets[i].transform;
                            break;

                        case ItemType.BacterioPlayer:
                            targetTransform = foundTargets[i].transform;
                            break;
                    }
                }
            } else {
                if(!targetTransform.gameObject.activeSelf) {
                    targetTransform = null;
                }
            }
        }
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, radiusSearch);

        if(targetTransform != null) {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, targetTransform.position);

            Gizmos.DrawWireSphere(targetTransform.position, 10);
        }
    }
}

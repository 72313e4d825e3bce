/*
 * Runs one bot each game tick. It first keeps or picks a target from the colliders in a circle
 * around itself, then fires on a randomized timer and follows the target. It also rerolls a wander
 * direction every 2 to 10 seconds before handing over to the base tick. DNA pickups are taken at
 * once, while bots and players are chosen only when CanAttack allows it. Both timers are
 * countdowns reduced by deltaTime, so the first shot comes after 3 seconds and the first new
 * direction after 4.
 */
using UnityEngine;

public class AICrazy : AIBaseController {
    public Transform targetTransform;
    public LayerMask layersForTargets;
    public Player myPlayer;

    private Vector2 myPos;
    public float radiusSearch = 30;
    /// <summary>
    /// Shared result buffer for the overlap query; colliders beyond its ten slots are not reported
    /// for that tick.
    /// </summary>
    public Collider2D[] foundTargets = new Collider2D[10];

    float timeRandomDir = 4f;
    float timeShot = 3f;

    public override void GameTick(float deltaTime) {
        FoundTarget();
        
        timeShot -= deltaTime;
        if(timeShot < 0) {
            // The next shot waits for the cooldown of spell 1 plus up to 2 seconds; with a
            // cooldown of 3 the gap falls between 3 and 5 seconds.
            timeShot = StatCalculator.Instance.GetSpellById(1).cooldown + Random.Range(0f, 2f);
            Shot();
        }
        
        // A fresh value between 5 and 13 is drawn on every tick, not once per target.
        FollowAimOf(targetTransform, Random.Range(5f, 13f));

        timeRandomDir -= deltaTime;
        if(timeRandomDir < 0) {
            timeRandomDir = Random.Range(2f, 10f);
            SetRandomDirection();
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
        // Once a target is set, later hits only check that it is still active; an inactive target
        // is dropped and the remaining hits may pick another. A target is never dropped for
        // leaving the circle, and with zero hits the loop does not run, so nothing is checked.
        for(int i = 0; i < howManyFound; i++) {
            if (targetTransform == null) {
                GameItem item = null;
                if (foundTargets[i].transform != myTransform) item = foundTargets[i].transform.GetComponent<GameItem>();
                if (item != null) {
                    switch (item.itemType) {
                        case ItemType.DNA:
                            targetTransform = foundTargets[i].transform;
                            break;

                        case ItemType.BacterioBot:
                            if (CanAttack(foundTargets[i].transform))
                                targetTransform = foundTargets[i].transform;
                            break;

                        case ItemType.BacterioPlayer:
                            if (CanAttack(foundTargets[i].transform))
                                targetTransform = foundTargets[i].transform;
                            break;
                    }
                }
            } else {
                if (!targetTransform.gameObject.activeSelf) {
                    targetTransform = null;
                }
            }
        }
    }

    bool CanAttack(Transform target) {
        Player player = target.gameObject.GetComponent<Player>();
        if(player) {
            // Returns true only when the target has a Player component and this ratio is at most
            // 0.3; targets without a Player are never chosen.
            float health = player.CurrentHealth / player.MaxHealth;
            if(health <= 0.3f) {
                return true;
            }
        }

        return false;
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, radiusSearch);

        if (targetTransform != null) {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, targetTransform.position);

            Gizmos.DrawWireSphere(targetTransform.position, 10);
        }
    }
}

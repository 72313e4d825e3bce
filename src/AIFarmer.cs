/*
 * Runs one bot each game tick. It keeps or picks a target among bottles, DNA and bots near itself
 * and follows it, rerolling a wander direction every 2 to 10 seconds. Separately, it casts a
 * freeze aura when the game manager's player comes close, then waits timeUseSpell seconds before
 * it may cast again. Target search runs before following, so a target found this tick is followed
 * at once.
 */
using UnityEngine;

public class AIFarmer : AIBaseController {
    public Transform targetTransform;
    public LayerMask layersForTargets;
    public Player player;

    /// <summary>
    /// Counts up only while casting is locked; it is reset to zero when casting is allowed again.
    /// </summary>
    private float timer;
    private Vector2 myPos;
    public float radiusSearch = 30;
    public Collider2D[] foundTargets = new Collider2D[10];

    bool canUseSpell = true;

    public float timeUseSpell = 60;

    float timeRandomDir = 4f;

    public override void GameTick(float deltaTime) {
        FoundTarget();
        FollowAimOf(targetTransform, 0.5f);

        timeRandomDir -= deltaTime;
        if(timeRandomDir < 0) {
            timeRandomDir = Random.Range(2f, 10f);
            SetRandomDirection();
        }

        // After a cast the counter climbs by deltaTime until it reaches timeUseSpell, 60 seconds
        // by default, then resets and allows the next cast.
        if (!canUseSpell) {
            timer += deltaTime;
            if(timer >= timeUseSpell) {
                canUseSpell = true;
                timer = 0;
            }
        } else {
            // The cast check needs gameManager.player; with none assigned the bot never casts.
            if (gameManager.player) NeedUseSpell(gameManager.player.transform);
        }

        base.GameTick(deltaTime);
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
            // Bottles, DNA and bots are all taken on first sight with no health check; a held
            // target is kept until it goes inactive, even outside the circle.
            if(targetTransform == null) {
                GameItem item = null;
                if(foundTargets[i].transform != myTransform) item = foundTargets[i].transform.GetComponent<GameItem>();
                if (item != null) {
                    switch (item.itemType) {
                        case ItemType.Bottle:
                            targetTransform = foundTargets[i].transform;
                            break;

                        case ItemType.DNA:
                            targetTransform = foundTargets[i].transform;
                            break;

                        case ItemType.BacterioBot:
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

    void NeedUseSpell(Transform target) {
        if (canUseSpell == false) return;

        // Casts only when the given transform is closer than 20 units; canUseSpell turns false
        // first, so GameTick starts counting toward the next cast on the following tick.
        if(Vector3.Distance(myTransform.position, target.position) < 20) {
            canUseSpell = false;
            player.UseFreezeAuraSpell();
        }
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

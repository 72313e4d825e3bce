/*
 * Runs one bot that either steers with a boid or walks between random waypoints, while separately
 * aiming at the nearest enemy player in range. Each tick it may switch waypoint, refreshes the
 * view target, moves, and then tries a regular shot, an aura spell and a mass punch in that order.
 * The shot and spell timers are compared against time since level load rather than deltaTime.
 * Rapid fire is handled in Update every frame, which is why Shot skips while rapidShotRate exceeds
 * 1. OnEnable must run before GameTick so the waypoint list is filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class AISmart : AIBaseController {
    public Transform targetWayTransform;
    public Transform targetViewTransform;
    public LayerMask layersForTargets;
    public Player myPlayer;
    public Boid boid;

    float timer = 0;
    float lastShootTime = 0;
    float lastSpellTime = 0;
    bool canUseShield = false;
    float lastShieldTime = 0;

    private Vector2 myPos;
    public float radiusSearch = 50;
    public Collider2D[] foundTargets = new Collider2D[10];
    List<Transform> waypoints = new List<Transform>();

    float timeRandomDirMin = 0.5f;
    float timeRandomDirMax = 4f;
    bool canShoot = true;

    private void OnEnable() {
        // About 30% of enables allow the mass punch for this life.
        if (UnityEngine.Random.value > 0.7f) canUseShield = true;
        else canUseShield = false;

        // Fifteen random waypoints are appended on each enable; the list is not cleared, so
        // repeated enables keep the older entries too.
        for(int i = 0; i < 15; i++) waypoints.Add(WaypointsManager.Instance.GetRandomWaypoint());
        if(waypoints.Count > 0) targetWayTransform = waypoints[0];

        // The boid is kept on about 40% of enables; otherwise movement falls back to waypoints.
        if (Random.value > 0.4f) boid = null;
    }

    void SetRandomWay() {
        // The integer overload of Random.Range excludes its upper bound, so the index stays within
        // the list.
        targetWayTransform = waypoints[Random.Range(0, waypoints.Count)];
    }

    public override void GameTick(float deltaTime) {
        //---Set Direction---
        timer -= deltaTime;
        if (timer < 0) {
            // A new waypoint is picked every 0.5 to 4 seconds even if the current one was not
            // reached.
            timer = Random.Range(timeRandomDirMin, timeRandomDirMax);
            SetRandomWay();
        }

        FoundTarget();

        //---Moving---
        if (boid) {
            boid.CalculateVelocity();
            mover.Move(boid.velocity.x, boid.velocity.y);
            mover.Rotate(boid.velocity.x, boid.velocity.y);
        } else {
            FollowAimOf(targetWayTransform, 0.5f);
            CheckPointControl();
        }

        //---Shoot---
        RotateAimOf(targetViewTransform);
        Shot();
        ShotSpell();
        UseShield();

        base.GameTick(deltaTime);
    }

    void Shot() {
        if(Time.timeSinceLevelLoad > lastShootTime + StatCalculator.Instance.shotcooldown) {
            lastShootTime = Time.timeSinceLevelLoad;

            // Regular shots stop while rapidShotRate exceeds 1, since Update then fires every
            // frame; the window still counts as used.
            if (myPlayer.rapidShotRate > 1f) return;

            if (canShoot) {
                if(targetViewTransform) myPlayer.Shot();
            }

            // This 60% roll decides whether the next window fires and also gates ShotSpell until
            // it is rolled again.
            if (UnityEngine.Random.value > 0.4f) canShoot = true;
            else canShoot = false;
        }
    }

    private void Update() {
        if(myPlayer.rapidShotRate > 1) myPlayer.Shot();
    }

    void UseShield() {
        // Uses the cooldown of spell 1 as the gap between mass punch casts.
        if (Time.timeSinceLevelLoad < lastShieldTime + StatCalculator.Instance.GetSpellById(1).cooldown) return;

        if (myPlayer.CurrentHealth < myPlayer.MaxHealth / 3 && canUseShield) {
            lastShieldTime = Time.timeSinceLevelLoad;
            myPlayer.UseMassPunchSpell();
        }
    }

    void ShotSpell() {
        // Re-rolled on each call: with cooldowns of 4 and 6 for spells 0 and 2, the threshold lies
        // between 5 and 6 seconds after the last spell.
        float randomTime = Random.value + (StatCalculator.Instance.GetSpellById(0).cooldown + StatCalculator.Instance.GetSpellById(2).cooldown) / 2;
        if (Time.timeSinceLevelLoad > lastSpellTime + randomTime && canShoot) {
            if (targetViewTransform) {
                if(Random.value > 0.5f) {
                    lastSpellTime = Time.timeSinceLevelLoad;
                    myPlayer.UseFreezeAuraSpell();
                } else {
                    lastSpellTime = Time.timeSinceLevelLoad;
                    myPlayer.UseAcidAuraSpell();
                }
            }
        }
    }

    void CheckPointControl() {
        // Counts as arrived within 1 unit and picks another waypoint early.
        if (Vector3.Distance(targetWayTransform.position, myTransform.position) < 1f) {
            SetRandomWay();
        }
    }

    private void FoundTarget() {
        myPos.x = myTransform.position.x;
        myPos.y = myTransform.position.y;

        int howManyFound = Physics2D.OverlapCircleNonAlloc(myPos, radiusSearch, foundTargets, layersForTargets);
        // Fewer than two hits clears the view target.
        if (howManyFound < 2) { targetViewTransform = null; }

        if (targetViewTransform != null && !targetViewTransform.gameObject.activeInHierarchy) { 
                targetViewTransform = null;
        }

        Player player;
        float minDis = 60f;
        // Picks the nearest active Player tagged bacterio from another party and closer than 60
        // units, measured from myPlayer's transform. If none qualifies, a still-active earlier
        // target is kept.
        for (int i = 0; i < howManyFound; i++) {
            if (foundTargets[i].CompareTag("bacterio")) {
                player = foundTargets[i].GetComponent<Player>();
                if (player != null && player != myPlayer && player.party != myPlayer.party) {
                    if (Vector3.Distance(myPlayer.transform.position, foundTargets[i].transform.position) < minDis && player.IsActive) {
                        targetViewTransform = foundTargets[i].transform;
                        minDis = Vector3.Distance(myPlayer.transform.position, foundTargets[i].transform.position);
                    }
                }
            }
        }
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, radiusSearch);

        if (targetWayTransform != null) {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, targetWayTransform.position);

            Gizmos.DrawWireSphere(targetWayTransform.position, 10);
        }
    }
}

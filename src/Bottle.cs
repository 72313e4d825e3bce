/*
 * A pickup that pays its Reward to the first object with the matching tag that touches it, by
 * either collision or trigger, and then kills itself through Death. It becomes active only in
 * Start, which also fires onStart.
 */
using UnityEngine;
using UnityEngine.Events;

public class Bottle : MonoBehaviour
{
    public Reward rewardScript;

    public Death deathScript;

    public SoundController soundController;
    public string tagForCollision;

    bool isActive;
    public bool IsActive
    {
        get { return isActive; }
    }

    public UnityEvent onStart = new UnityEvent();

    void Start()
    {
        isActive = true;

        if (onStart != null)
        {
            onStart.Invoke();
        }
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
            // Cleared before paying, so a second contact in the same frame cannot pay again.
            isActive = false;

            rewardScript.DealReward(coll.gameObject);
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

            rewardScript.DealReward(coll.gameObject);
            deathScript.Kill();
        }
    }
}

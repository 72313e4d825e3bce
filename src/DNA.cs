/*
 * A trigger-only pickup that pays DNA to the first object with the matching tag and then kills
 * itself. The amount is fixed in Start: rewardValue (25 unless set) when customRewardDNA is on,
 * otherwise a drop value from StatCalculator.
 */
using UnityEngine;
using UnityEngine.Events;

public class DNA : MonoBehaviour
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

    public bool customRewardDNA;
    public int rewardValue = 25;

    public UnityEvent onStart = new UnityEvent();

    void Start()
    {
        isActive = true;

        if (customRewardDNA)
        {
            rewardScript.SetReward("dna", rewardValue);
        }
        else
        {
            rewardScript.SetReward("dna", StatCalculator.Instance.GetRewardDNAByDrop());
        }

        if(onStart != null)
        {
            onStart.Invoke();
        }
    }

    // collision
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (!isActive)
        {
            return;
        }

        if(coll.gameObject.tag == tagForCollision)
        {
            // Cleared before paying, so overlapping triggers cannot pay twice.
            isActive = false;

            rewardScript.DealReward(coll.gameObject);
            deathScript.Kill();
        }
    }
}

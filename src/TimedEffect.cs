/*
 * Base for timed effects: Activate schedules ApplyEffect after startTime, repeating every
 * repeatTime when positive, and schedules EndEffect after duration, which cancels pending invokes
 * and destroys the effect's object.
 */
using UnityEngine;

public class TimedEffect : MonoBehaviour
{
    public float duration;
    public float startTime;
    public GameObject target;
    public float repeatTime=1;

    public virtual void Activate()
    {
        if (repeatTime > 0)
        {
            InvokeRepeating("ApplyEffect", startTime, repeatTime);
        }
        else
        {
            Invoke("ApplyEffect", startTime);
        }
        Invoke("EndEffect", duration);
    }

    protected virtual void ApplyEffect()
    { }

    public virtual void EndEffect()
    {
        CancelInvoke();
        Destroy(gameObject);
    }
}

/*
 * Timed effect that keeps only one instance of itself on a target. On activation, it ends every
 * other MegaSpeedEffect on the target and its children before the base timing starts.
 */
using UnityEngine;
using UnityEngine.Events;

public class MegaSpeedEffect : TimedEffect
{
    public UnityEvent onApply = new UnityEvent();

    public float bonus;

    void Start()
    {

    }

    public override void Activate()
    {
        Debug.Log("ActivateFreeze");
        if (target == null)
        {
            // With no target set, the effect acts on its parent object.
            target = transform.parent.gameObject;
        }
        var effects = target.transform.GetComponentsInChildren<MegaSpeedEffect>();
        foreach (var effect in effects)
        {
            if (effect != this)
            {
                effect.EndEffect();
            }

        }

        base.Activate();
    }

    protected override void ApplyEffect()
    {
        base.ApplyEffect();
    }

    public override void EndEffect()
    {
        base.EndEffect();
    }
}

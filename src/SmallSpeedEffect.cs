/*
 * Timed speed boost that adds bonus to a VelocityMax when applied and subtracts it when ended. A
 * target without VelocityMax ends the effect at once.
 */
using UnityEngine;
using UnityEngine.Events;

public class SmallSpeedEffect : TimedEffect
{
    public UnityEvent onApply = new UnityEvent();

    public float bonus;

    VelocityMax taker;

    void Start()
    {

    }

    public override void Activate()
    {
        Debug.Log("ActivateSmallSpeed");
        if (target == null)
        {
            target = transform.parent.gameObject;
        }
        taker = target.transform.GetComponent<VelocityMax>();
        if (taker == null)
        {
            // Because taker is null here, this end path changes no speed.
            base.EndEffect();
            return;
        } 
        var effects = target.transform.GetComponentsInChildren<SmallSpeedEffect>();
        foreach (var effect in effects)
        {
            if (effect != this)
            {
                // Older boosts are ended first, so their bonus is removed before this one adds its
                // own, and bonuses do not stack.
                effect.EndEffect();
            }

        }

        base.Activate();
    }

    protected override void ApplyEffect()
    {
        Debug.Log("SetBonusSpeed up");
        if (taker != null)
        {
            taker.BonusValue += bonus;
        }

        base.ApplyEffect();
    }

    public override void EndEffect()
    {
        Debug.Log("SetBonusSpeed down");
        if (taker != null)
        {
            // Subtracts exactly what ApplyEffect added, which brings BonusValue back.
            taker.BonusValue -= bonus;
        }
        base.EndEffect();
    }
}

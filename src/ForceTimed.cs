/*
 * Holds a timed bonus on a DamageCost found in the target or its children: each tick adds damage
 * to its rawBonus, and ending subtracts damage once and destroys the effect's object.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Силовое поле с таймером
/// </summary>
public class ForceTimed : TimedEffect {
    public float damage;
    DamageCost taker;

    public UnityEvent onApply = new UnityEvent();

    /// <summary>
    /// Старт, простить нет инициализации
    /// </summary>
    void Start () {
	
	}

    /// <summary>
    /// Активация
    /// </summary>
    public override void Activate()
    {
        // Without an assigned target, the parent object is used, so the effect's object must
        // already be parented to it.
        if (target == null)
        {
            target = gameObject.transform.parent.gameObject;
        }
        taker = target.transform.GetComponentInChildren<DamageCost>();
        if (taker == null)
        {
        
            EndEffect();
            return;
        }

        var forceEffects = target.transform.GetComponentsInChildren<ForceTimed>();
        foreach (var forceEffect in forceEffects)
        {
            if (forceEffect != this)
            {
                // Ending each other ForceTimed on this target removes its bonus and destroys it,
                // so only this effect stays active.
                forceEffect.EndEffect();
            }
        }
        base.Activate();
    }

    /// <summary>
    /// Применение урона
    /// </summary>
    protected override void ApplyEffect(){
        if (taker != null){
            taker.rawBonus += damage;
        }
        base.ApplyEffect();

    }

    public override void EndEffect()
    {
        if (taker != null)
        {
            taker.rawBonus -= damage;
        } 
        base.EndEffect();
    }
}

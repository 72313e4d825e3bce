using UnityEngine;

/// <summary>
/// Кислота
/// </summary>
public class AcidTimed : TimedEffect { 
    /// <summary>
    /// Кислотный урон за единицу времени
    /// </summary>
    public float damage;

    /// <summary>
    /// То куда наносим урон
    /// </summary>
    TakeDamage taker;

    /// <summary>
    /// Кто кинул
    /// </summary>
    public GameObject caster;

    void Start () {
	
	}

    /// <summary>
    /// Активация, проверка если уже похожий эффект, то отключаем
    /// </summary>
    public override void Activate()
    {
        if (target == null)
        {
            // Without an explicit target, the parent object is used, so one must exist.
            target = gameObject.transform.parent.gameObject;
        }
        taker = target.transform.GetComponentInChildren<TakeDamage>();
        if (taker == null)
        {
            // With no damage receiver, the effect destroys itself at once.
            EndEffect();
            return;
        }
        
        // Only the newest acid stays on a target, and it runs with its own fresh duration.
        var acidEffects = target.transform.GetComponentsInChildren<AcidTimed>();
        foreach (var acidEffect in acidEffects)
        {
            if (acidEffect != this)
            {
                acidEffect.EndEffect();
            }
        }
        base.Activate();
    }

    /// <summary>
    /// Событие, вызываемое при каждом применении кислоты
    /// </summary>
    public UnityEngine.Events.UnityEvent OnApply = new UnityEngine.Events.UnityEvent();

    /// <summary>
    /// При применении проверяем таргет и накладываем урон
    /// </summary>
    protected override void ApplyEffect()
    {
        if (taker != null)
        {
            // The damage is per tick, for example 12 every second with repeatTime 1.
            taker.Apply(damage,caster);
            if (OnApply != null)
            {
                OnApply.Invoke();
            }
        }
        base.ApplyEffect();
        
    }
}

/*
 * Timed effect whose empty ApplyEffect makes every tick do nothing.
 */
using UnityEngine;

/// <summary>
/// Зарезервированно
/// </summary>
public class DamageOverTime : TimedEffect {
    public int damage;

    protected override void ApplyEffect()
    {
    }

}

using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// Активация заклинания, которое заливает врагов кислотой
/// Компонент на заклинание - активация работы мины
/// </summary>
public class AcidCast : SpellCast {
    /// <summary>
    /// Префаб кислоты
    /// </summary>
    public GameObject acidPrefab;

    /// <summary>
    /// Тот кто кидает заклинание
    /// </summary>
    public GameObject master;

    /// <summary>
    /// Урон в процентах
    /// </summary>
    public float damage;

    /// <summary>
    /// Длительность кислоты
    /// </summary>
    public float duration;

    /// <summary>
    /// Партиклы кислоты
    /// </summary>
    public ParticleSystem part;

    /// <summary>
    /// Список событый кислотного коллизи
    /// </summary>
    public List<ParticleCollisionEvent> collisionEvents;

    void Start() {
        collisionEvents = new List<ParticleCollisionEvent>(16);
    }

    void OnParticleCollision(GameObject other) {
        int safeLength = part.GetSafeCollisionEventSize();
        if (collisionEvents.Count < safeLength) {
            collisionEvents = new List<ParticleCollisionEvent>(safeLength);
        }

        var numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);

        var targetEffect = other.transform.GetComponentInChildren<TakeDamage>();
        var health = other.transform.GetComponentInChildren<Health>();
        // Needs at least one event, both Health and TakeDamage under the target, and a target
        // other than the caster.
        if (numCollisionEvents > 0 && health != null && targetEffect != null && other != master) {
            var go = Instantiate(acidPrefab, other.transform.position, Quaternion.identity);
            // Parented so the acid follows the target and is destroyed with it.
            go.transform.parent = other.transform;
            // Resetting after parenting makes the acid match the target's scale.
            go.transform.localScale = Vector3.one;
            
          
            // The acid prefab must carry an AcidTimed component.
            var acidEffect = go.GetComponent<AcidTimed>();

            acidEffect.caster = master;
            // урон в процентах от максимального здоровья распределяется на всю длительность
            acidEffect.duration = duration;
            // For example, 30% of maxValue 200 over 5 s gives 12 per tick, totalling 60 with
            // repeatTime 1. Duration must be non-zero.
            acidEffect.damage = damage/100*health.maxValue / duration;
            acidEffect.target = other;
            // Activate ends any other acid on the target, so repeated hits refresh the effect
            // instead of stacking.
            acidEffect.Activate();
        }
    }

    /// <summary>
    /// Выкинуть кислоту
    /// </summary>
    protected override void Cast() {
        Debug.Log("Cast ACID");
        base.Cast();
    }
}

using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// /Компонент обработки взрыва мины "заморозка"
/// </summary>
public class MegaSpeedCast : SpellCast {
    /// <summary>
    /// Префаб мины
    /// </summary>
    public GameObject freezePrefab;

    /// <summary>
    /// Тот, кто заложил
    /// </summary>
    public GameObject master;
    /// <summary>
    /// Замедление в процентах
    /// </summary>
    public float damage;

    /// <summary>
    /// Длительность замедления
    /// </summary>
    public float duration;


    /// <summary>
    /// Система партиклов (это залитая область)
    /// </summary>
    public ParticleSystem part;

    /// <summary>
    /// Список событий коллизии партиклов
    /// </summary>
    public List<ParticleCollisionEvent> collisionEvents;

    /// <summary>
    /// Старт
    /// </summary>
    void Start() {
        collisionEvents = new List<ParticleCollisionEvent>(16);
    }

    /// <summary>
    /// Прикосновение партикла
    /// </summary>
    void OnParticleCollision(GameObject other) {
        int safeLength = part.GetSafeCollisionEventSize();
        if (collisionEvents.Count < safeLength) {
            collisionEvents = new List<ParticleCollisionEvent>(safeLength);
        }

        var numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);

        // VelocityMax must be on the hit object itself. Children are not searched.
        var targetEffect = other.transform.GetComponent<VelocityMax>();
      
        // Needs at least one collision event and a target other than the one who placed the mine.
        if (numCollisionEvents > 0 && targetEffect != null && other != master) {
            var go = Instantiate(freezePrefab, other.transform.position, Quaternion.identity);
            go.transform.parent = other.transform;
            // Resetting after parenting makes the effect match the target's scale.
            go.transform.localScale = Vector3.one;


            // The prefab must carry a SmallSpeedEffect component.
            var freezeEffect = go.GetComponent<SmallSpeedEffect>();

            freezeEffect.duration = duration;
            // The slowdown is a negative bonus: damage 25 on a base of 8 gives -2.
            freezeEffect.bonus = -1 * (damage / 100) * targetEffect.GetBaseValue();
            freezeEffect.target = other;
            freezeEffect.Activate();
        }
    }
    
    protected override void Cast() {
        
        Debug.Log("Cast freeze");
        base.Cast();
    }
}

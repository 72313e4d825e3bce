using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// Компонент для нанесения урона по площади через коллизии партиклов
/// </summary>
public class AOEDamage : SpellCast {

    /// <summary>
    /// Тот, кто кастует
    /// </summary>
    public GameObject master;

    /// <summary>
    /// Авто запуск при старте уровня
    /// </summary>
    public bool autoCast;

    /// <summary>
    /// Задержка авто запуска
    /// </summary>
    public float delayAutoCast = 10;

    /// <summary>
    /// Сколько урона наносится за одну коллизию
    /// </summary>
    public float damage;

    /// <summary>
    /// Система партиклов
    /// </summary>
    public ParticleSystem part; 

    /// <summary>
    /// Событие коллизии
    /// </summary>
    public List<ParticleCollisionEvent> collisionEvents;

    /// <summary>
    /// Как часто повторяются авто касты
    /// </summary>
    public float repeatTimaAutoCast = 40;

    /// <summary>
    /// Событие начала страта, если авто касты то подключаем автокаст
    /// </summary>
    void Start() {
        // Initial capacity is 16. The list may be replaced with a larger one on collision.
        collisionEvents = new List<ParticleCollisionEvent>(16);
        if (autoCast)
        {
            // Cast is invoked by name, bypassing ActivateSpell and its cooldown. The first cast
            // comes after delayAutoCast (10 s), then one every repeatTimaAutoCast (40 s).
            InvokeRepeating("Cast", delayAutoCast, repeatTimaAutoCast);
        }
    }

    /// <summary>
    /// Событие при соприкосновении с партиклом
    /// если нашли компоненты то накладываем на него эффект урона
    /// </summary>
    /// <param name="other">оппонент(таргет)</param>
    private void OnParticleCollision(GameObject other) {
        int safeLength = part.GetSafeCollisionEventSize();
        if (collisionEvents.Count < safeLength) {
            collisionEvents = new List<ParticleCollisionEvent>(safeLength);
        }

        // The number of this system's collision events with other in this frame.
        var numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);

        var targetEffect = other.transform.GetComponentInChildren<TakeDamage>();

        // Damage applies once per collision event, so 3 particles hitting in one frame deal 3 ×
        // damage.
        for (int i = 0; i < numCollisionEvents; i++) {
            // The caster is never damaged. Only the hit object itself is compared to master.
            if (targetEffect != null && other != master) {
                targetEffect.Apply(damage,master);
            }
        }
    }

    /// <summary>
    /// Переопределение того, что же делает наш каст
    /// </summary>
    protected override void Cast() {
        Debug.Log("Cast AOEDamage");
        base.Cast();
    }
}

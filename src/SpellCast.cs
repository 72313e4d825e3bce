using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Компонент, обрабатывающий начало действия спела
/// </summary>
public class SpellCast : MonoBehaviour {
    /// <summary>
    /// Событие каста
    /// </summary>
    [SerializeField]
    public UnityEvent onCast = new UnityEvent();

    /// <summary>
    /// Кулдаун, на который мы можем указать другой айдишник(привязанный к менеджеру)
    /// </summary>
    public string idCastCooldown = string.Empty;

    /// <summary>
    /// Активация спела, которая заменяет Invoke/Ienum и тд
    /// VVIP Все спелы должны начинаться именно тем методом, так проще хранить/зашивать в менеджеры кулдауны и блокировать касты в принципе
    /// </summary>
    public virtual void ActivateSpell() {
        // Without a cooldown id, the spell casts every time.
        if (string.IsNullOrEmpty(idCastCooldown))
        {
            Cast();
            return;
        }
        
        // The manager is checked first, then a Cooldown on this object or its children.
        var cooldown = CooldownManagerInGame.Instance.GetCooldownById(idCastCooldown);
        if (cooldown == null)
        {
            cooldown = GetComponentInChildren<Cooldown>();
        }

        if (cooldown == null)
        {
            Cast();
            return;
        }

        // While CheckCooldown returns true, the cast is skipped without raising onCast.
        if (cooldown.CheckCooldown())
        {
            return;
        }
        // The cooldown starts before Cast, so onCast listeners already see it running.
        cooldown.StartCooldown(false);
        Cast();
    }

    /// <summary>
    /// Запуск события кастинга
    /// </summary>
    protected virtual void Cast() {
        onCast.Invoke();
    }
}

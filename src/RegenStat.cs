using UnityEngine;

/// <summary>
/// компонент регенерации статы с таймером
/// </summary>
public class RegenStat : MonoBehaviour
{
    /// <summary>
    /// Имя этого спела реген(чтобы можно было принудительно выключить и отличить реген ото всех остальных)
    /// </summary>
    public string idRegen = string.Empty;

    /// <summary>
    /// Стата которую подчиняет реген
    /// </summary>
    public BaseStat stat;

    /// <summary>
    /// Время старта
    /// </summary>
    public float timeStart;

    /// <summary>
    /// Время повтора регенерации
    /// </summary>
    public float timeRepeat;

    /// <summary>
    /// Значение, добавляемое к стате при каждом повторе
    /// </summary>
    public float rawValue;

    /// <summary>
    /// Событие начала, проверка корректности стату
    /// </summary>
    void Awake()
    {
        if (stat == null)
        {
            Debug.LogWarning("Non stat for regen try found on GO");
            // Falls back to a BaseStat on this GameObject. The warning is logged even if one is
            // found.
            stat = GetComponent<BaseStat>();
        }
    }

    /// <summary>
    /// При включении начинается регенерация
    /// </summary>
    void OnEnable()
    {
        // Scheduling in OnEnable means every re-enable restarts the timer from timeStart.
        InvokeRepeating("ApplyRegen", timeStart, timeRepeat);
    }

    /// <summary>
    /// Каждый указнный компонент регена увеличиваем статку
    /// </summary>
    void ApplyRegen()
    {
        // For example, rawValue 2 with timeRepeat 0.5 adds 4 per second. A negative value drains
        // the stat.
        stat.IncValue(rawValue);
    }

    /// <summary>
    /// Событие конца работы, регенерация отключается
    /// </summary>
    void OnDisable()
    {
        // Cancels every Invoke on this component, not just ApplyRegen.
        CancelInvoke();
    }
}

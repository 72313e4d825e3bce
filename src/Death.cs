using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Дает событие на уничтожение, если, например здоровье кончилось
/// </summary>
public class Death : MonoBehaviour
{
    /// <summary>
    /// Событие, которое будет вызвано при смерти
    /// </summary>
    [SerializeField]
    public UnityEvent onDeath = new UnityEvent();

    /// <summary>
    /// Событие, которое вызывает смерть
    /// </summary>
    public void Kill()
    {
        // Kill only raises onDeath. Removing or disabling the object is left to its listeners.
        if (onDeath != null)
        {
            onDeath.Invoke();
        }
    }
}

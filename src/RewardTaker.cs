using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Обработчик получения наград
/// </summary>
public class RewardTaker : MonoBehaviour
{
    /// <summary>
    /// Событие, которое описывает применение награды
    /// </summary>
    [SerializeField]
    public MyStringFloatEvent onTakeReward = new MyStringFloatEvent();

    /// <summary>
    /// Получить награду с наименованием и множителем
    /// </summary>
    /// <param name="id">Тип</param>
    /// <param name="value">Значение</param>
    public void TakeReward(string id, float value)
    {
        // Only forwards the pair. What id and value mean is decided by the listeners of
        // onTakeReward.
        onTakeReward.Invoke(id, value);
    }
}

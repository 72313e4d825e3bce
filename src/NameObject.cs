using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Класс чтобы вытащить имя из скрипта для вывода его потом в интерфейс
/// </summary>
public class NameObject : MonoBehaviour {
    /// <summary>
    /// Имя объекта, которое можно запихнуть
    /// </summary>
    [SerializeField]
    private string nameObj;

    /// <summary>
    /// Событие вызываемое при установке значения
    /// </summary>
    public MyStringEvent onValueChange = new MyStringEvent();

    /// <summary>
    /// Установить имя
    /// </summary>
    /// <param name="name"></param>
    public void SetName(string name) {

        // This overwrites the serialized value, so the Inspector name is lost once SetName runs.
        nameObj = name;
        
        // Listeners are notified on every call, even when the name is unchanged.
        onValueChange.Invoke(nameObj);
    }

    /// <summary>
    /// Получить имя
    /// </summary>
    /// <returns>Имя объекта</returns>
    public string GetName() {
        return nameObj;
    }
}

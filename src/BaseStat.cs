using UnityEngine;

/// <summary>
/// Основа всех стат: хранимое значение и событие его изменения.
/// </summary>
public class BaseStat : MonoBehaviour
{
	public float rawValue;

	[SerializeField]
	public MyFloatEvent onValueChange = new MyFloatEvent();

	public virtual float GetValue()
	{
		return rawValue;
	}

	/// <summary>
	/// The stored value without any bonus.
	/// </summary>
	public float GetBaseValue()
	{
		return rawValue;
	}

	/// <summary>
	/// Stores the value; onValueChange carries GetValue() and is raised only when the stored value
	/// changes.
	/// </summary>
	public virtual void SetValue(float value)
	{
		if (rawValue == value)
		{
			return;
		}
		rawValue = value;
		onValueChange.Invoke(GetValue());
	}

	public virtual void IncValue(float amount)
	{
		SetValue(rawValue + amount);
	}

	public virtual void DecValue(float amount)
	{
		SetValue(rawValue - amount);
	}
}

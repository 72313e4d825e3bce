/*
 * Keeps a bounded maximum-velocity stat with a bonus that is private but serialized. Reads clamp
 * the base value plus the bonus, and writes at a bound raise onFull or onEnd.
 */
using UnityEngine;
public class VelocityMax : BaseStat {
	
	public float minValue = 0;
	[SerializeField] private float bonusValue;
	public float maxValue = 100f;

	public float BonusValue{
		get{
			return bonusValue;
		}
		set{
			bonusValue = value;	
			onValueChange.Invoke (GetValue ());
		}
	}

	[SerializeField]
	public MyFloatEvent onEnd = new MyFloatEvent();

	[SerializeField]
	public MyFloatEvent onFull = new MyFloatEvent();


	public override float GetValue() {
		return Mathf.Clamp(base.GetValue() + bonusValue, minValue, maxValue);
	}

	public override void SetValue(float value)
	{
		// Inc and Dec step from rawValue. At rawValue 95, IncValue(10) requests 105, stores
		// maxValue, and passes GetValue to onFull.
		if(value >= maxValue)
		{
			base.SetValue(maxValue);		
			onFull.Invoke(GetValue());
			return;
		}
		if(value <= minValue)
		{
			base.SetValue(minValue);
			onEnd.Invoke(GetValue());
			return;

		}
		base.SetValue(value);
	}

	public override void IncValue(float amount) 
	{
		SetValue(rawValue + amount);
	}

	public override void DecValue(float amount) 
	{ 
		SetValue(rawValue - amount);
	}
}

/*
 * Clamps health to minValue..maxValue. Inc and Dec step from rawValue, and hitting a bound raises
 * onFull or onEnd; for example, DecValue(30) at 20 stores 0.
 */
using UnityEngine;
public class Health : BaseStat {
	
	public float minValue = 0;
	public float maxValue = 100f;

	[SerializeField]
	public MyFloatEvent onEnd = new MyFloatEvent();

	[SerializeField]
	public MyFloatEvent onFull = new MyFloatEvent();

	public override void SetValue(float value)
	{
		if(value >= maxValue)
		{
			base.SetValue(maxValue);		
			onFull.Invoke(rawValue);
			return;
		}
		if(value <= minValue)
		{
			base.SetValue(minValue);
			onEnd.Invoke(rawValue);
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

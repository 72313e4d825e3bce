/*
 * Clamps the stage value to minValue..maxValue. A write at or past a bound pins the value there
 * and fires onFull or onEnd with rawValue.
 */
using UnityEngine;
public class Stage : BaseStat {
	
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

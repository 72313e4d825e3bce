/*
 * Keeps a bounded stat with an additive bonus. Reads clamp the base value plus bonusValue into
 * minValue..maxValue, and writes that reach either bound pin the stored value there and raise
 * onFull or onEnd.
 */
using UnityEngine;
public class AgilityStat : BaseStat {
	
	public float minValue = 0;
	[SerializeField] public float bonusValue;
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
		// Events carry the bonus-adjusted value: with bonus -10, SetValue(120) stores 100 but
		// onFull receives 90. A value exactly equal to a bound also fires.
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

/*
 * Keeps a bounded strength stat. GetValue clamps the base value plus bonusValue, and setting
 * BonusValue announces the new total through onValueChange.
 */
using UnityEngine;
public class StrengthStat : BaseStat {
	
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
		// Because the check is >=, an exact maxValue counts as full. With bonus 5 and maxValue
		// 100, the stored value is 100 and onFull receives min(105, 100) = 100.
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

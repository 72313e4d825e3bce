/*
 * Keeps a clamped stat with a bonus. GetValue adds bonusValue before clamping to
 * minValue..maxValue. SetValue pins writes at or beyond a bound and raises onFull or onEnd.
 */
using UnityEngine;
public class ConstitutionStat : BaseStat {
	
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
		// Inc and Dec build on rawValue, not GetValue, so the bonus never feeds back into the
		// stored value. Event payloads include the bonus.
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

/*
 * Holds a damage amount of 10 by default, with a bonus, outside the BaseStat events. GetValue
 * clamps rawValue plus rawBonus. Every write first saves the old rawValue in lastValue, even when
 * it is clamped.
 */
using UnityEngine;
public class DamageCost : MonoBehaviour {

	public float minValue = 0;
	public float lastValue = 0;
	public float rawBonus;	
	public float rawValue = 10f;

	public float maxValue = 100f;



	public float GetValue() {
		return Mathf.Clamp(rawValue + rawBonus, minValue, maxValue);	
	}

	public void SetValue(float value)
	{
		lastValue = rawValue;
		if(value > maxValue)
		{
			rawValue = maxValue;
			return;
		}
		if(value <= minValue)
		{
			rawValue = minValue;
			return;

		}
		rawValue = value;
	}

	public void IncValue(float amount) 
	{
		SetValue(rawValue + amount);
	}

	public void DecValue(float amount) 
	{ 
		SetValue(rawValue - amount);
	}
}

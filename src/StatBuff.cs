/*
 * Timed effect that holds a stat name and value. Applying it changes nothing, and ending it simply
 * calls the base.
 */
using UnityEngine;

public class StatBuff : TimedEffect {


	public string statNam;

	public int buffValue;

	protected override void ApplyEffect()
	{

	}

    public override void EndEffect()
    {
        base.EndEffect();
    }
}

using UnityEngine;

/// <summary>
/// Планктон съеден.
/// </summary>
public class PlanktonDie : GameEvent
{
	public GameObject eater;

	public PlanktonDie(GameObject eater)
	{
		this.eater = eater;
	}
}

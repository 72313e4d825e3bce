using UnityEngine;

/// <summary>
/// Игрок погиб; killer - последний, кто его задел.
/// </summary>
public class PlayerDieEvent : GameEvent
{
	public GameObject killer;

	public PlayerDieEvent(GameObject killer)
	{
		this.killer = killer;
	}
}

using UnityEngine;

/// <summary>
/// Бот погиб.
/// </summary>
public class BotDieEvent : GameEvent
{
	public GameObject killer;

	public BotDieEvent(GameObject killer)
	{
		this.killer = killer;
	}
}

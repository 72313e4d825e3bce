using UnityEngine;

/// <summary>
/// Бот появился на уровне.
/// </summary>
public class BotRespEvent : GameEvent
{
	public string id;
	public GameObject go;
	public GameObject spawner;

	public BotRespEvent(string id, GameObject go, GameObject spawner)
	{
		this.id = id;
		this.go = go;
		this.spawner = spawner;
	}
}

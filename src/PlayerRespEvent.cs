using UnityEngine;

/// <summary>
/// Игрок появился на уровне.
/// </summary>
public class PlayerRespEvent : GameEvent
{
	public string id;
	public GameObject go;

	public PlayerRespEvent(string id, GameObject go)
	{
		this.id = id;
		this.go = go;
	}
}

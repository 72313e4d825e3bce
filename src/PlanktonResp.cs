using UnityEngine;

/// <summary>
/// Планктон появился на уровне.
/// </summary>
public class PlanktonResp : GameEvent
{
	public GameObject go;

	public PlanktonResp(GameObject go)
	{
		this.go = go;
	}
}

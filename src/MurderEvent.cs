/// <summary>
/// Кто кого убил (по именам) и кто из них игрок.
/// </summary>
public class MurderEvent : GameEvent
{
	public string killer;
	public string prey;
	public bool killerIsPlayer;
	public bool preyIsPlayer;

	public MurderEvent(string killer, string prey, bool killerIsPlayer = false, bool preyIsPlayer = false)
	{
		this.killer = killer;
		this.prey = prey;
		this.killerIsPlayer = killerIsPlayer;
		this.preyIsPlayer = preyIsPlayer;
	}
}

/// <summary>
/// Запрос на заклинание по имени ("poison", "force", "speed", "6" - появление игрока).
/// </summary>
public class SpellCastRequest : GameEvent
{
	public string castName;

	public SpellCastRequest(string castName)
	{
		this.castName = castName;
	}
}

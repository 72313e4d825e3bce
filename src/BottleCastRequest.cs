/// <summary>
/// Запрос на использование бутылки по ее имени.
/// </summary>
public class BottleCastRequest : GameEvent
{
	public string bottleName;

	public BottleCastRequest(string bottleName)
	{
		this.bottleName = bottleName;
	}
}

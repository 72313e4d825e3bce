/// <summary>
/// Основа всех игровых событий, которые разносит GameEventManager.
/// </summary>
public abstract class GameEvent
{
}

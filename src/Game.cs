using UnityEngine;

/// <summary>
/// Knows the local player of the running stage. GameStatus is Play while that player lives,
/// End after it dies, and None again once the stage's Game is gone.
/// </summary>
public class Game : Singleton<Game>
{
    public static StateGame GameStatus = StateGame.None;

    public PlayerBacteria player;

    protected Game() { }

    GameEventManager listened;

    /// <summary>
    /// Listens to the current scene's event manager, so a Game made before the stage was loaded
    /// still hears the stage's player.
    /// </summary>
    void Update()
    {
        GameEventManager manager = GameEventManager.Instance;
        if (manager == null || manager == listened) return;
        manager.AddListener<PlayerRespEvent>(PlayerRespHandler);
        manager.AddListener<PlayerDieEvent>(PlayerDieHandler);
        listened = manager;
    }

    void OnDestroy()
    {
        GameStatus = StateGame.None;
        if (listened == null) return;
        listened.RemoveListener<PlayerRespEvent>(PlayerRespHandler);
        listened.RemoveListener<PlayerDieEvent>(PlayerDieHandler);
    }

    void PlayerRespHandler(PlayerRespEvent ev)
    {
        player = ev.go.GetComponent<PlayerBacteria>();
        GameStatus = StateGame.Play;
    }

    void PlayerDieHandler(PlayerDieEvent ev)
    {
        player = null;
        GameStatus = StateGame.End;
    }
}

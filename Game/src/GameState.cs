/// <summary>
/// Lists the phases a game session moves through, from stopped to game over.
/// </summary>
public enum GameState
{
    Stopped,
    GetReady,
    InProgress,
    Paused,
    GameOver
}

/// <summary>
/// Play state of a level: running, paused, failed or completed.
/// </summary>
public enum GameStatus
{
	Main, Pause, LevelFailed, LevelCompleted
}

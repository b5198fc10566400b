/// <summary>
/// Passed to UIController's change-team check; Cup is the only mode.
/// </summary>
public enum GameMode
{
    Cup
}

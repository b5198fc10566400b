/// <summary>
/// From the home side's view. None is 0, the value PlayerPrefs answers for a key never set.
/// </summary>
public enum MatchResult
{
    None,
    Win,
    Draw,
    Lose
}

/// <summary>
/// How a competition ended; None is the unset default.
/// </summary>
public enum TournamentResult
{
    None,
    Won,
    SecondPlace,
    Out
}

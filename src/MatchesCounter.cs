using UnityEngine;

/// <summary>
/// Counts the user's played matches in PlayerPrefs.
/// </summary>
public static class MatchesCounter
{
    private static readonly string MatchesSaveKey = "matchesCount";

    public static void IncrementMatches()
    {
        PlayerPrefs.SetInt(MatchesSaveKey, PlayerPrefs.GetInt(MatchesSaveKey) + 1);
    }
}

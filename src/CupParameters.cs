/*
 * Fixed cup constants; Cup reads the group size, a stage count used as a list capacity, and the
 * PlayerPrefs key for the user's last result.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class CupParameters
{
    public static readonly int MaxTeamLevel = 3;
    public static readonly int TeamsInMatchCount = 2;
    public static readonly int TeamsInGroup = 4;
    public static readonly int WinPoints = 3;
    public static readonly int DrawPoints = 1;
    public static readonly int PlayOffStages = 4;
    public static readonly string LastMatchResultSaveKey = "lastMatchResult";
}

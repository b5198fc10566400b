/*
 * Stores the current cup's tournament type in PlayerPrefs as an int.
 */
using UnityEngine;

public static class PlayerStatisticsHandler
{
    public static void SetCurrentCupTournament(TournamentType tournamentType)
    {
        PlayerPrefs.SetInt("currentCupTournament", (int) tournamentType);
    }
}

/*
 * Records one fixture between a home and a guest team. A result is stored from the home side's
 * view and applied to both teams, with the guest getting the mirrored result, which moves each
 * team's table figures. Each call adds to those figures again, so recording a match twice counts
 * it twice.
 */
using System;
using UnityEngine;
using Random = System.Random;

[Serializable]
public class Match<T> where T : TeamModel
{
    /// <summary>
    /// This field is static in a generic class, so each T has its own Random.
    /// </summary>
    private static readonly Random Random = new Random();

    [SerializeField] private T _homeTeam;
    [SerializeField] private T _guestTeam;
    [SerializeField] private MatchResult _result;

    public Match(T homeTeam, T guestTeam)
    {
        _homeTeam = homeTeam;
        _guestTeam = guestTeam;
    }

    public T HomeTeam { get { return _homeTeam; } }
    public T GuestTeam { get { return _guestTeam; } }
    public MatchResult Result { get { return _result; } }

    /// <summary>
    /// A play-off match is won or lost, never drawn.
    /// </summary>
    public void SimulateMatch(bool isPlayOff = false)
    {
        // A group match draws Next(1, 4), giving Win, Draw or Lose and never None.
        SimulateMatch(isPlayOff
            ? (Random.Next(2) == 0 ? MatchResult.Win : MatchResult.Lose)
            : (MatchResult) Random.Next((int) MatchResult.Win, (int) MatchResult.Lose + 1));
    }

    public void SimulateMatch(MatchResult matchResult)
    {
        _result = matchResult;
        AddResult(_homeTeam, matchResult);
        AddResult(_guestTeam, matchResult == MatchResult.Win ? MatchResult.Lose
            : matchResult == MatchResult.Lose ? MatchResult.Win : matchResult);
    }

    private static void AddResult(T team, MatchResult matchResult)
    {
        switch (matchResult)
        {
            case MatchResult.Win:
                team.Won++;
                team.Points += CupParameters.WinPoints;
                break;
            case MatchResult.Draw:
                team.Draw++;
                team.Points += CupParameters.DrawPoints;
                break;
            case MatchResult.Lose:
                team.Lose++;
                break;
            // None changes neither the figures nor the played count.
            default:
                return;
        }
        team.Matches++;
    }
}

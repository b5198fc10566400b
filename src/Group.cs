using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every two teams meet once. Letters go from a to h in turn over all the groups created, as a cup draws at most
/// eight.
/// </summary>
[Serializable]
public class Group<T> where T : TeamModel
{
    private static int _groupsCount;

    [SerializeField] private T[] _teams;
    [SerializeField] private Match<T>[] _matches;
    [SerializeField] private char _groupChar;

    public Group(T[] teams, int teamsInGroup)
    {
        _teams = teams;
        _groupChar = (char) ('a' + _groupsCount++ % 8);

        List<Match<T>> matches = new List<Match<T>>();
        for (int i = 0; i < teamsInGroup; i++)
        {
            for (int j = i + 1; j < teamsInGroup; j++)
            {
                matches.Add(new Match<T>(teams[i], teams[j]));
            }
        }
        _matches = matches.ToArray();
    }

    public T[] Teams { get { return _teams; } }
    public Match<T>[] Matches { get { return _matches; } }
    public char GroupChar { get { return _groupChar; } }

    public void Sort()
    {
        Array.Sort(_teams);
    }
}

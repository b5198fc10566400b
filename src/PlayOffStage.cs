using System;
using UnityEngine;

/// <summary>
/// The first stage gets its teams sorted best first and pairs the best with the worst; a later stage pairs
/// neighbours in the order the winners come, so the bracket follows the stage before.
/// </summary>
[Serializable]
public class PlayOffStage<T> where T : TeamModel
{
    [SerializeField] private Match<T>[] _matches;

    public PlayOffStage(T[] teams, bool isFirstStage)
    {
        _matches = new Match<T>[teams.Length / 2];
        for (int i = 0; i < _matches.Length; i++)
        {
            _matches[i] = isFirstStage
                ? new Match<T>(teams[i], teams[teams.Length - 1 - i])
                : new Match<T>(teams[2 * i], teams[2 * i + 1]);
        }
    }

    public Match<T>[] Matches { get { return _matches; } }
}

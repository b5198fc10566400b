/*
 * Serializable holder for four Text fields, assigned in the Unity inspector, that show cup
 * matches, shots, misses and goals; read-only getters expose them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

[Serializable]
public class CupStatisticsView
{
    [SerializeField] private Text _matchesValue;
    [SerializeField] private Text _shotsValue;
    [SerializeField] private Text _missesValue;
    [SerializeField] private Text _goalsValue;

    public Text MatchesValue { get { return _matchesValue; } }
    public Text ShotsValue { get { return _shotsValue; } }
    public Text MissesValue { get { return _missesValue; } }
    public Text GoalsValue { get { return _goalsValue; } }

}

/*
 * Holds the bracket's match views, one array for each knockout round, from the widest round down
 * to the final.
 */
using System;
using UnityEngine;

/// <summary>
/// One view a match of each knockout round: 8, 4, 2 and 1.
/// </summary>
[Serializable]
public class PlayOffView
{
    [SerializeField] private MatchView[] _firstPlayOffStageMatchViews;
    [SerializeField] private MatchView[] _secondPlayOffStageMatchViews;
    [SerializeField] private MatchView[] _quaterFinalMatchViews;
    /// <summary>
    /// A one-element array, so the final is filled like every other round.
    /// </summary>
    [SerializeField] private MatchView[] _finalMatchView;

    public MatchView[] FirstPlayOffStageMatchViews { get { return _firstPlayOffStageMatchViews; } }
    public MatchView[] SecondPlayOffStageMatchViews { get { return _secondPlayOffStageMatchViews; } }
    public MatchView[] QuaterFinalMatchViews { get { return _quaterFinalMatchViews; } }
    public MatchView[] FinalMatchView { get { return _finalMatchView; } }
}

using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user's group: one row a team, in table order.
/// </summary>
[Serializable]
public class GroupView
{
    [SerializeField] private TeamInGroupView[] _teamsInGroup;
    [SerializeField] private Text _groupLabel;

    public TeamInGroupView[] TeamsInGroup { get { return _teamsInGroup; } }
    public Text GroupLabel { get { return _groupLabel; } }
}

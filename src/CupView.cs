/*
 * Gives read access to the cup screen's three parts: the current match view, the group table and
 * the play-off bracket.
 */
using UnityEngine;

public class CupView : MonoBehaviour
{
    [SerializeField] private MatchView _match;
    [SerializeField] private GroupView _group;
    [SerializeField] private PlayOffView _playOff;

    public MatchView Match { get { return _match; } }
    public GroupView Group { get { return _group; } }
    public PlayOffView PlayOff { get { return _playOff; } }
}

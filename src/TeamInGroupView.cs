/*
 * One row of widgets in the group table. Each setter writes a single label or figure, with numbers
 * as plain text, and the one highlight object marks the row.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the group table.
/// </summary>
public class TeamInGroupView : MonoBehaviour, IHighlightable
{
    [SerializeField] private GameObject _highlight;
    [SerializeField] private Text _position;
    [SerializeField] private Image _icon;
    [SerializeField] private Text _name;
    [SerializeField] private Text _matches;
    [SerializeField] private Text _wins;
    [SerializeField] private Text _draws;
    [SerializeField] private Text _loses;
    [SerializeField] private Text _points;

    /// <summary>
    /// Reads the highlight's own active flag, which HighlightTarget and UnHighlightTarget set.
    /// </summary>
    public bool IsHighlighted { get { return _highlight.activeSelf; } }

    public GameObject GetHighlight(int index)
    {
        // The index is ignored; both indices give the row's single highlight.
        return _highlight;
    }

    public void SetPosition(int position)
    {
        // The position is shown as given, for example 1 prints "1", with no ordinal suffix.
        _position.text = position.ToString();
    }

    public void SetIcon(Sprite icon)
    {
        _icon.sprite = icon;
    }

    public void SetName(string teamName)
    {
        _name.text = teamName;
    }

    public void SetMatches(int matches)
    {
        _matches.text = matches.ToString();
    }

    public void SetWins(int wins)
    {
        _wins.text = wins.ToString();
    }

    public void SetDraws(int draws)
    {
        _draws.text = draws.ToString();
    }

    public void SetLoses(int loses)
    {
        _loses.text = loses.ToString();
    }

    public void SetPoints(int points)
    {
        _points.text = points.ToString();
    }
}

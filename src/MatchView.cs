/*
 * Shows one match: both teams' names and country icons, the result text, a highlight for each side
 * and a mask. Initialize fills all of this from a Match<TeamModel>; the mask and the view's own
 * visibility are set through separate calls.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Highlight 0 marks the home side, 1 the guest side.
/// </summary>
public class MatchView : MonoBehaviour, IHighlightable
{
    [SerializeField] private GameObject _homeHighlight;
    [SerializeField] private Image _homeTeamIcon;
    [SerializeField] private Text _homeTeamName;
    [SerializeField] private Text _result;
    [SerializeField] private Text _guestTeamName;
    [SerializeField] private Image _guestTeamIcon;
    [SerializeField] private GameObject _guestHighlight;
    [SerializeField] private GameObject _mask;

    /// <summary>
    /// Clears both highlights, as the view is reused for the user's next match.
    /// </summary>
    public void Initialize(Match<TeamModel> match, bool showResult)
    {
        SetHomeTeamName(match.HomeTeam.ShortName);
        SetGuestTeamName(match.GuestTeam.ShortName);
        // The icon is looked up as Icons/Icon_ plus the country name, for example
        // Icons/Icon_Spain; a missing file leaves a null sprite.
        SetHomeTeamIcon(Resources.Load<Sprite>("Icons/Icon_" + match.HomeTeam.TeamCountry));
        SetGuestTeamIcon(Resources.Load<Sprite>("Icons/Icon_" + match.GuestTeam.TeamCountry));
        // With showResult false, the result text is blanked even for a played match.
        SetMatchResult(showResult ? match.Result : MatchResult.None);
        UIUtil.UnHighlightTarget(this, 0);
        UIUtil.UnHighlightTarget(this, 1);
    }

    public GameObject GetHighlight(int index)
    {
        // Any index other than 0 gives the guest highlight.
        return index == 0 ? _homeHighlight : _guestHighlight;
    }

    public void SetHomeTeamName(string teamName)
    {
        _homeTeamName.text = teamName;
    }

    public void SetGuestTeamName(string teamName)
    {
        _guestTeamName.text = teamName;
    }

    public void SetHomeTeamIcon(Sprite icon)
    {
        _homeTeamIcon.sprite = icon;
    }

    public void SetGuestTeamIcon(Sprite icon)
    {
        _guestTeamIcon.sprite = icon;
    }

    public void SetMatchResult(MatchResult matchResult)
    {
        // None shows as empty text; other results show their enum name, for example Draw.
        _result.text = matchResult == MatchResult.None ? "" : matchResult.ToString();
    }

    /// <summary>
    /// The mask covers a match that has a result.
    /// </summary>
    public void SetMask(MatchResult matchResult)
    {
        // Only whether a result exists matters, not which result it is.
        _mask.SetActive(matchResult != MatchResult.None);
    }

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}

using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public static UIController Instance;

    [SerializeField] private Button _changeTeamButton;

    public Button ChangeTeamButton { get { return _changeTeamButton; } }

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            DestroyObject(gameObject);
    }

    /// <summary>
    /// The team can be changed only while it has played no match.
    /// </summary>
    public void UpdateChangeTeamFunctionAvailability(TeamModel team, GameMode gameMode)
    {
        _changeTeamButton.interactable = team.Matches == 0;
    }
}

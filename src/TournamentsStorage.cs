using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the cup tournaments' features, starting from the templates in Resources/Tournaments.
/// </summary>
public class TournamentsStorage : MonoBehaviour
{
    public static TournamentsStorage Instance;

    private List<CupFeatures> _cupFeatures;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            DestroyObject(gameObject);

        _cupFeatures = Resources.LoadAll<TextAsset>("Tournaments/")
            .Select(v => JsonUtility.FromJson<CupFeatures>(v.text)).ToList();
    }

    public CupFeatures GetCupFeatures(TournamentType tournamentType)
    {
        return _cupFeatures.Find(v => v.TournamentType == tournamentType);
    }

    /// <summary>
    /// The next cup of the same TournamentType starts from these features.
    /// </summary>
    public void SetCupFeature(CupFeatures cupFeatures)
    {
        _cupFeatures[_cupFeatures.FindIndex(v => v.TournamentType == cupFeatures.TournamentType)] = cupFeatures;
    }
}

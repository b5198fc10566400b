/// <summary>
/// A competition's contract: active state, features, running statistics, and calls to record a
/// match's figures, set the result, save or delete.
/// </summary>
public interface ICompetition
{
    bool IsActive { get; }
    CompetitionFeatures Features { get; }
    CompetitionStatistics Statistics { get; }
    void Activate();
    void Deactivate();
    void UpdateCompetitionStatistics(UncommonMatchStatistics uncommonMatchStatistics);
    void SetCompetitionResult(TournamentResult tournamentResult);
    void SaveCompetitionFeatures();
    void DeleteCompetition();
}

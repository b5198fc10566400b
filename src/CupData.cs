/// <summary>
/// Serializable snapshot of a running cup, which Cup fills before each save and reads back on load;
/// CurrentPlayOffStage indexes PlayOffStages.
/// </summary>
[System.Serializable]
public class CupData
{
    public TeamModel[] AllTeams;
    public TeamModel UserTeam;
    public Match<TeamModel> CurrentMatch;
    public Group<TeamModel> UserTeamGroup;
    public Group<TeamModel>[] Groups;
    public PlayOffStage<TeamModel>[] PlayOffStages;
    public int CurrentPlayOffStage;
    public bool IsActive;
    public CupFeatures CupFeatures;
    public CupStatistics CupStatistics;
}

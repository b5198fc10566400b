/// <summary>
/// Settings for one cup: CompetitionFeatures plus level cap, group sizes, qualifier and stage
/// counts, unlock data and the last result. The copy constructor copies every field, including the
/// inherited TournamentType and Reward, so Cup's changes, such as SetCompetitionResult, land on its
/// own copy and not on the instance passed in.
/// </summary>
[System.Serializable]
public class CupFeatures : CompetitionFeatures
{
    public int MaxTeamLevel;
    public int TeamsInGroupCount;
    public int GroupsCount;
    public int TeamsInGroupToPlayOffCount;
    public int PlayOffStagesCount;
    public TournamentResult LasTournamentResult;
    public bool IsUnlocked;
    public int PriceToUnlock;
    public CupFeatures() { }

    public CupFeatures(CupFeatures competitionFeatures) : base(competitionFeatures)
    {
        TournamentType = competitionFeatures.TournamentType;
        MaxTeamLevel = competitionFeatures.MaxTeamLevel;
        TeamsInGroupCount = competitionFeatures.TeamsInGroupCount;
        GroupsCount = competitionFeatures.GroupsCount;
        TeamsInGroupToPlayOffCount = competitionFeatures.TeamsInGroupToPlayOffCount;
        PlayOffStagesCount = competitionFeatures.PlayOffStagesCount;
        LasTournamentResult = competitionFeatures.LasTournamentResult;
        IsUnlocked = competitionFeatures.IsUnlocked;
        PriceToUnlock = competitionFeatures.PriceToUnlock;
        Reward = competitionFeatures.Reward;
    }
}

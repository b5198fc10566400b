/// <summary>
/// CompetitionTeams holds the Names of the teams that play.
/// </summary>
[System.Serializable]
public class CompetitionFeatures
{
    public TournamentType TournamentType;
    public int Reward;
    public string[] CompetitionTeams;
    public CompetitionFeatures() { }

    public CompetitionFeatures(CompetitionFeatures competitionFeatures)
    {
        CompetitionTeams = competitionFeatures.CompetitionTeams;
    }
}

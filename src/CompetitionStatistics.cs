/// <summary>
/// Running totals for a competition: matches, shots, goals and misses.
/// </summary>
[System.Serializable]
public class CompetitionStatistics
{
    public int Matches;
    public int Shots;
    public int Goals;
    public int Missed;
}

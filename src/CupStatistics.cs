/// <summary>
/// Adds no members; it is serializable so it saves inside CupData.
/// </summary>
[System.Serializable]
public class CupStatistics : CompetitionStatistics
{
    
}

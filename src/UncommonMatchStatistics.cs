/// <summary>
/// One match's figures, handed in by the match when it ends.
/// </summary>
public class UncommonMatchStatistics
{
    public int Shots;
    public int Goals;
    public int Missed;
}

using System;

/// <summary>
/// Level 0 is the strongest. The table's figures are changed by Match as results are recorded.
/// </summary>
[Serializable]
public class TeamModel : IComparable<TeamModel>
{
    public string Name;
    public string ShortName;
    public int Level;
    public Country TeamCountry;
    public int Matches;
    public int Won;
    public int Draw;
    public int Lose;
    public int Points;

    /// <summary>
    /// More points come first, then more wins.
    /// </summary>
    public int CompareTo(TeamModel other)
    {
        int byPoints = other.Points.CompareTo(Points);
        return byPoints != 0 ? byPoints : other.Won.CompareTo(Won);
    }
}

/*
 * Unit checks of Group, Match and PlayOffStage on plain TeamModel values named T0, T1 and so on:
 * each pair meets once in a group, results give points and set the table order, play-off matches
 * are never drawn, and stages pair their teams in two different orders.
 */
using System.Linq;
using Xunit;

public class RulesTests
{
    private static TeamModel[] Teams(int count)
    {
        return Enumerable.Range(0, count).Select(v => new TeamModel { Name = "T" + v, ShortName = "T" + v }).ToArray();
    }

    [Fact]
    public void GroupTeamsMeetEachOtherOnce()
    {
        TeamModel[] teams = Teams(4);

        Match<TeamModel>[] matches = new Group<TeamModel>(teams, 4).Matches;

        // Sorting the two names makes each pair the same whatever its home and guest order, so six
        // distinct pairs of four teams means each pair meets exactly once.
        Assert.Equal(6, matches.Select(v => string.Join("-", new[] { v.HomeTeam.Name, v.GuestTeam.Name }.OrderBy(name => name)))
            .Distinct().Count());
        Assert.All(matches, v => Assert.NotSame(v.HomeTeam, v.GuestTeam));
    }

    [Fact]
    public void ResultsGivePointsAndTablesOrderByPointsThenWins()
    {
        TeamModel[] teams = Teams(4);
        // Trace: T1 wins away (3 points, 1 match); T2 draws three times (3 points); T3 draws twice
        // (2 points); T0 loses and draws once (1 point). T1 ranks above T2 on wins.
        new Match<TeamModel>(teams[0], teams[1]).SimulateMatch(MatchResult.Lose);
        new Match<TeamModel>(teams[2], teams[0]).SimulateMatch(MatchResult.Draw);
        new Match<TeamModel>(teams[2], teams[3]).SimulateMatch(MatchResult.Draw);
        new Match<TeamModel>(teams[3], teams[2]).SimulateMatch(MatchResult.Draw);
        // The teams are passed in reverse, so the order checked below comes from Sort and not from
        // the input.
        Group<TeamModel> group = new Group<TeamModel>(teams.Reverse().ToArray(), 4);

        group.Sort();

        Assert.Equal(new[] { "T1", "T2", "T3", "T0" }, group.Teams.Select(v => v.Name));
        Assert.Equal(new[] { 3, 3, 2, 1 }, group.Teams.Select(v => v.Points));
        Assert.Equal(new[] { 1, 3, 2, 2 }, group.Teams.Select(v => v.Matches));
    }

    [Fact]
    public void PlayOffMatchIsNeverDrawn()
    {
        TeamModel[] teams = Teams(2);

        for (int i = 0; i < 200; i++)
        {
            Match<TeamModel> match = new Match<TeamModel>(teams[0], teams[1]);
            match.SimulateMatch(true);
            Assert.NotEqual(MatchResult.Draw, match.Result);
        }
        // 200 matches with 3 points each give 600, so no play-off match hands out draw points.
        Assert.Equal(600, teams.Sum(v => v.Points));
    }

    [Fact]
    public void FirstStagePairsBestWithWorstAndLaterStagesPairNeighbours()
    {
        TeamModel[] teams = Teams(8);

        PlayOffStage<TeamModel> first = new PlayOffStage<TeamModel>(teams, true);
        PlayOffStage<TeamModel> later = new PlayOffStage<TeamModel>(teams, false);

        // With true, team i meets team n - 1 - i; with false, team 2i meets team 2i + 1.
        Assert.Equal(new[] { "T0-T7", "T1-T6", "T2-T5", "T3-T4" },
            first.Matches.Select(v => v.HomeTeam.Name + "-" + v.GuestTeam.Name));
        Assert.Equal(new[] { "T0-T1", "T2-T3", "T4-T5", "T6-T7" },
            later.Matches.Select(v => v.HomeTeam.Name + "-" + v.GuestTeam.Name));
    }
}

/*
 * Drives a cup scene end to end through text commands passed to Program.Press, then checks the
 * binary save file, the cup's state, the events the scene records and the rendered views. The
 * constructor points PERSISTENT_DATA_PATH at a new folder before the first scene loads, and
 * LoadScene clears the singletons and builds a new scene, which lets a test imitate a restart
 * followed by "continue". Playing a match always means storing a result for the user's current
 * match and then pressing a button, and a group stage is three such rounds. Tests run one at a
 * time because the environment variable and the static Instance fields are shared by the whole
 * process.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads a fresh cup scene over its own save folder and presses the cup screens' buttons as the example
/// does. The other players' matches are random, so only what holds whatever they draw is asserted.
/// </summary>
public class CupTests
{
    /// <summary>
    /// Taken relative to the persistent data path: Saved reads it from there, and the delete test
    /// checks that file is gone.
    /// </summary>
    private const string SaveFile = "/Cup_save.binary";
    private CupScene _scene;

    public CupTests()
    {
        // xUnit builds a new instance for each test, so each test gets its own GUID folder and
        // never reads another test's save.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH",
            Path.Combine(Path.GetTempPath(), "cup-tests", Guid.NewGuid().ToString()));
        LoadScene();
    }

    /// <summary>
    /// Read through _scene on every use, so after LoadScene it returns the new scene's cup.
    /// </summary>
    private Cup Cup { get { return _scene.Cup; } }

    [Fact]
    public void NewCupDrawsGroupsPlaysTheOtherGroupsAndSaves()
    {
        Press("cup Regular KBC");

        CupData saved = Saved();
        // Eight groups of four give the 32 distinct teams, with exactly two teams of level 1 or
        // lower in each group.
        Assert.Equal(8, saved.Groups.Length);
        Assert.Equal(32, saved.Groups.SelectMany(v => v.Teams).Distinct().Count());
        Assert.All(saved.Groups, v => Assert.Equal(2, v.Teams.Count(team => team.Level <= 1)));
        Assert.Contains(saved.UserTeam, saved.UserTeamGroup.Teams);
        // Every group but the user's is already played when the cup starts, while the user's group
        // has no results yet.
        Assert.All(saved.Groups.Where(v => v != saved.UserTeamGroup).SelectMany(v => v.Matches),
            v => Assert.NotEqual(MatchResult.None, v.Result));
        Assert.All(saved.UserTeamGroup.Matches, v => Assert.Equal(MatchResult.None, v.Result));
        // Four teams meeting each other once give 4 × 3 / 2 = 6 matches.
        Assert.Equal(6, saved.UserTeamGroup.Matches.Length);
        Assert.Contains("KBC", Program.Render(_scene.View.Match));
        Assert.Equal(1, Cup.CupMarker);
    }

    [Fact]
    public void TeamFromOutsideThePoolTakesAPlaceInTheDraw()
    {
        Press("cup Regular DMA");
        // One match is played before the same cup is started again, so the restart must reset the
        // team's Matches count to 0.
        PlayUserMatch(true, "play");
        Press("cup Regular DMA");

        TeamModel[] drawn = Saved().Groups.SelectMany(v => v.Teams).ToArray();
        // Null slots are filtered out, so only the 32 distinct real teams are counted.
        Assert.Equal(32, drawn.Where(v => v != null).Distinct().Count());
        Assert.Contains(drawn, v => v.ShortName == "DMA");
        Assert.Equal(0, Cup.UserTeamModel.Matches);
    }

    /// <summary>
    /// A pool of weak teams with a top team chosen from outside it, and a pool of strong teams only.
    /// </summary>
    [Theory]
    [InlineData(2, 3)]
    [InlineData(0, 1)]
    public void PoolOfOtherLevelsIsDrawnWholeIntoTheGroups(int lowestLevel, int highestLevel)
    {
        // The Retro features are copied, their CompetitionTeams narrowed to the levels from
        // lowestLevel to highestLevel, and stored back before the cup is pressed.
        CupFeatures features = new CupFeatures(_scene.TournamentsStorage.GetCupFeatures(TournamentType.Retro));
        features.CompetitionTeams = UnityEngine.Resources.LoadAll<Team>("ActiveTeams/").Select(v => v.Model)
            .Where(v => v.Level >= lowestLevel && v.Level <= highestLevel).Select(v => v.Name).ToArray();
        _scene.TournamentsStorage.SetCupFeature(features);

        Press("cup Retro KBC");

        TeamModel[] drawn = Saved().Groups.SelectMany(v => v.Teams).ToArray();
        // 16 distinct teams are drawn for Retro, with KBC among them even when its level lies
        // outside the pool.
        Assert.Equal(16, drawn.Where(v => v != null).Distinct().Count());
        Assert.Contains(drawn, v => v.ShortName == "KBC");
    }

    [Fact]
    public void GroupMatchRecordsTheResultAndPlaysTheSameDayMatch()
    {
        Press("cup Regular KBC");
        // Kept so that its Result can be checked after the match is played.
        Match<TeamModel> first = Cup.CurrentUserMatch;

        PlayUserMatch(true, "play");

        // Results are stored from the home side's view, so a user win reads Win only when the user
        // is at home and Lose when the user is away.
        Assert.Equal(first.HomeTeam == Cup.UserTeamModel ? MatchResult.Win : MatchResult.Lose, first.Result);
        Group<TeamModel> group = Saved().UserTeamGroup;
        // Two results after one round: the user's match and the group's other match of the same
        // day.
        Assert.Equal(2, group.Matches.Count(v => v.Result != MatchResult.None));
        // The table is re-sorted by points after the round.
        Assert.Equal(group.Teams.OrderByDescending(v => v.Points), group.Teams);
        PlayUserMatch(true, "play");
        // After two of the three rounds the group stage is not yet complete.
        Assert.DoesNotContain("OnGroupStageCompleted", _scene.Events);
        PlayUserMatch(true, "play");
        Assert.Equal("OnGroupStageCompleted", _scene.Events.Last());
    }

    [Fact]
    public void UserLastInTheGroupIsOutOfThePlayOff()
    {
        Press("cup Regular KBC");
        // The user loses all three group matches.
        PlayGroupStage(false);

        Press("playoff");

        Assert.Equal("OnUserLose", _scene.Events.Last());
        Assert.False(Cup.IsActive);
    }

    [Fact]
    public void UserFirstInTheGroupStartsThePlayOff()
    {
        Press("cup Regular KBC");
        PlayGroupStage(true);

        Press("playoff");

        // Eight matches make 16 teams in the first play-off stage.
        Assert.Equal(8, Saved().PlayOffStages[0].Matches.Length);
        Assert.Contains(Cup.UserTeamModel, new[] { Cup.CurrentUserMatch.HomeTeam, Cup.CurrentUserMatch.GuestTeam });
        string[] shown = _scene.View.PlayOff.FirstPlayOffStageMatchViews.Select(Program.Render).ToArray();
        Assert.All(shown, v => Assert.NotEmpty(v));
        // Exactly one rendered match shows KBC with the highlight.
        Assert.Single(shown, v => v.Contains("KBC") && v.Contains("Highlight>"));
    }

    [Theory]
    [InlineData(true, "OnUserWon")]
    [InlineData(false, "OnUserTookSecondPlace")]
    public void PlayOffRunsToTheFinal(bool userWinsFinal, string lastEvent)
    {
        Press("cup Regular KBC");
        PlayGroupStage(true);
        Press("playoff");

        // Three "next" presses clear the stages of 8, 4 and 2 matches, which leaves the final.
        for (int i = 0; i < 3; i++)
            PlayUserMatch(true, "next");

        Assert.Equal("OnFinalMatchLeft", _scene.Events.Last());
        Assert.Contains("Highlight>", Program.Render(_scene.View.PlayOff.FinalMatchView[0]));
        // The final's result alone decides whether the last event is a win or second place.
        PlayUserMatch(userWinsFinal, "next");
        Assert.Equal(lastEvent, _scene.Events.Last());
        Assert.False(Cup.IsActive);
    }

    [Fact]
    public void RetroCupPlaysThreeStagesFromTheSecondStageViews()
    {
        Press("cup Retro KBC");
        PlayGroupStage(true);
        Press("playoff");

        // Retro starts its play-off in the second stage views and leaves the first stage views
        // empty, so two matches reach the final.
        Assert.All(_scene.View.PlayOff.SecondPlayOffStageMatchViews, v => Assert.NotEmpty(Program.Render(v)));
        Assert.All(_scene.View.PlayOff.FirstPlayOffStageMatchViews, v => Assert.Empty(Program.Render(v)));
        PlayUserMatch(true, "next");
        PlayUserMatch(true, "next");
        Assert.Equal("OnFinalMatchLeft", _scene.Events.Last());
        PlayUserMatch(true, "next");
        Assert.Equal("OnUserWon", _scene.Events.Last());
    }

    [Fact]
    public void ContinueInAFreshSceneAppliesTheStoredGroupResult()
    {
        Press("cup Regular KBC");
        // The result is stored but not played, so only "continue" in the new scene can apply it.
        StoreUserResult(true);

        LoadScene();
        Press("continue");

        Assert.Equal(1, Cup.UserTeamModel.Won);
        Assert.Equal(2, Saved().UserTeamGroup.Matches.Count(v => v.Result != MatchResult.None));
        // The user's row is drawn with the highlight prefix.
        Assert.Contains(_scene.View.Group.TeamsInGroup, v => Program.Render(v).StartsWith("<highlight>"));
    }

    [Fact]
    public void ContinueInAFreshSceneAppliesTheStoredPlayOffResult()
    {
        Press("cup Regular KBC");
        PlayGroupStage(true);
        Press("playoff");
        StoreUserResult(true);

        LoadScene();
        Press("continue");

        // The stored first-stage win moves the play-off to stage index 1, and the save records the
        // same stage.
        Assert.Equal(1, Cup.CurrentPlayOffStage);
        Assert.Equal("OnPlayOffStageStarted", _scene.Events.First());
        Assert.All(_scene.View.PlayOff.SecondPlayOffStageMatchViews, v => Assert.NotEmpty(Program.Render(v)));
        Assert.Equal(1, Saved().CurrentPlayOffStage);
    }

    [Fact]
    public void DeleteRemovesTheSaveTheMarkerAndTheStatistics()
    {
        Press("cup Regular KBC", "stats 5 2 1", "delete");

        Assert.False(File.Exists(UnityEngine.Application.persistentDataPath + SaveFile));
        Assert.Equal(0, Cup.CupMarker);
        // Delete also resets the shot statistics to 0.
        Assert.Equal(0, Cup.Statistics.Shots);
    }

    [Fact]
    public void StatisticsAreSummedAndKeptThroughAContinue()
    {
        Press("cup Regular KBC");
        // Baselines are read after the start, because starting a cup may already have added to
        // them.
        int shots = Cup.Statistics.Shots;
        int matches = Cup.Statistics.Matches;
        Press("stats 5 2 3", "stats 4 1 0");
        // The first numbers of the two stats lines add 5 + 4 = 9 shots, and each line counts as
        // one match, giving 2.
        Assert.Equal(shots + 9, Cup.Statistics.Shots);
        Assert.Equal(matches + 2, Cup.Statistics.Matches);
        // Playing a match saves the cup, so the stats so far go into the save.
        PlayUserMatch(true, "play");

        // What is added after the last save is gone after a continue, as it would be in a new run.
        Press("stats 1 1 1");
        LoadScene();
        Press("continue");

        // The "stats 1 1 1" pressed after that save is lost on reload, leaving the saved totals.
        Assert.Equal(shots + 9, Cup.Statistics.Shots);
        Assert.Equal(matches + 2, Cup.Statistics.Matches);
    }

    [Fact]
    public void TournamentResultReachesTheStorageOnlyWhenSaved()
    {
        Press("cup Regular KBC");

        Cup.SetCompetitionResult(TournamentResult.Won);
        // SetCompetitionResult alone leaves the stored features unchanged; only
        // SaveCompetitionFeatures writes them.
        Assert.Equal(TournamentResult.None, StoredRegularFeatures().LasTournamentResult);
        Cup.SaveCompetitionFeatures();
        Assert.Equal(TournamentResult.Won, StoredRegularFeatures().LasTournamentResult);
    }

    private CupFeatures StoredRegularFeatures()
    {
        return _scene.TournamentsStorage.GetCupFeatures(TournamentType.Regular);
    }

    /// <summary>
    /// The engine drops the last scene's singletons when it unloads that scene.
    /// </summary>
    private void LoadScene()
    {
        // The static Instance fields are cleared before the new scene is built, so it sets up its
        // own singletons.
        Cup.Instance = null;
        TournamentsStorage.Instance = null;
        UIController.Instance = null;
        _scene = new CupScene();
    }

    private void Press(params string[] lines)
    {
        foreach (string line in lines)
            Program.Press(_scene, line);
    }

    /// <summary>
    /// The result is stored from the home side's view.
    /// </summary>
    private void StoreUserResult(bool userWins)
    {
        // A user win is stored as "Win" at home and as "Lose" away.
        bool userAtHome = Cup.CurrentUserMatch.HomeTeam == Cup.UserTeamModel;
        Press("result " + (userWins == userAtHome ? "Win" : "Lose"));
    }

    private void PlayUserMatch(bool userWins, string button)
    {
        StoreUserResult(userWins);
        Press(button);
    }

    private void PlayGroupStage(bool userWins)
    {
        for (int i = 0; i < 3; i++)
            PlayUserMatch(userWins, "play");
    }

    private static CupData Saved()
    {
        // Reads the file from disk on each call, so asserts see what was last written.
        return DataManagingUtility<CupData>.LoadDataWithBinaryFormatter(SaveFile);
    }
}

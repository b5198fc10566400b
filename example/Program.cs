/*
 * Drives one CupScene for the whole run, so cup state carries from line to line. Main echoes each
 * non-blank line and hands it to Press, which maps the first word to calls on the scene's Cup,
 * then calls Show to print the views. A press that throws is reported by its message, and the
 * screens are shown anyway. Show prints the match view, the user's group rows, each play-off round
 * with a shown, non-empty match, and the Cup events fired since the last show. It also copies
 * Cup.Statistics into the statistics view's texts before printing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the engine running the cup scene: each line on standard input is one press on the cup screens,
/// and after it the program prints what the screens show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CupScene scene = new CupScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped without an echo and without showing the screens.
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Press(scene, line);
            }
            catch (Exception exception)
            {
                // Any exception, including a missing word or a bad number, only ends this press;
                // the loop goes on to the next line.
                Console.WriteLine("Cannot take \"" + line + "\": " + exception.Message);
            }
            Show(scene);
        }
    }

    public static void Press(CupScene scene, string line)
    {
        // Repeated spaces give no empty words; a press that lacks a word it needs throws
        // IndexOutOfRangeException.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        Cup cup = scene.Cup;
        ICompetition competition = cup;
        switch (words[0])
        {
            case "cup":
                // The team name is checked against the short names in ActiveTeams before anything
                // changes, so an unknown team leaves the cup as it was.
                if (!Resources.LoadAll<Team>("ActiveTeams/").Any(v => v.Model.ShortName == words[2]))
                    throw new ArgumentException("there is no team " + words[2]);
                cup.InitializeCompetition(scene.TournamentsStorage.GetCupFeatures(Parse<TournamentType>(words[1])));
                cup.SelectUserTeam(words[2]);
                competition.Activate();
                cup.StartNewCup();
                break;
            case "result":
                cup.SaveCurrentMatchResult(Parse<MatchResult>(words[1]));
                break;
            case "play":
                cup.PlayUserTeamGroupMatch();
                break;
            case "playoff":
                cup.StartPlayOff();
                break;
            case "next":
                cup.GoToNextPlayOffStage();
                // CheckForFinalMatch runs only while the competition is still active after moving
                // to the next stage.
                if (competition.IsActive)
                    cup.CheckForFinalMatch();
                break;
            case "continue":
                cup.ContinueCup();
                break;
            case "stats":
                // For example "stats 10 3 7" passes Shots 10, Goals 3 and Missed 7.
                competition.UpdateCompetitionStatistics(new UncommonMatchStatistics
                {
                    Shots = int.Parse(words[1]), Goals = int.Parse(words[2]), Missed = int.Parse(words[3])
                });
                break;
            case "finish":
                competition.SetCompetitionResult(Parse<TournamentResult>(words[1]));
                competition.SaveCompetitionFeatures();
                break;
            case "delete":
                competition.DeleteCompetition();
                break;
            default:
                throw new ArgumentException("there is no button " + words[0]);
        }
    }

    /// <summary>
    /// A view as one line: its texts, its icons' names and its shown marks in field order; empty for a view that
    /// holds nothing.
    /// </summary>
    public static string Render(object view)
    {
        List<string> parts = new List<string>();
        foreach (FieldInfo field in CupScene.SerializedFields(view.GetType()))
        {
            object value = field.GetValue(view);
            // Empty texts and missing sprites add nothing, so a view with nothing filled renders
            // as an empty string.
            if (value is Text && !string.IsNullOrEmpty(((Text) value).text))
                parts.Add(((Text) value).text);
            if (value is Image && ((Image) value).sprite != null)
                parts.Add("(" + ((Image) value).sprite.name + ")");
            // A shown mark prints as its field name without the leading underscore, for example
            // <homeHighlight>.
            if (value is GameObject && ((GameObject) value).activeSelf)
                parts.Add("<" + field.Name.TrimStart('_') + ">");
        }
        return string.Join(" ", parts);
    }

    private static T Parse<T>(string word)
    {
        // Enum.Parse also accepts numbers, so "9" parses to an undefined value; IsDefined turns
        // that into an ArgumentException.
        T value = (T) Enum.Parse(typeof(T), word);
        if (!Enum.IsDefined(typeof(T), value))
            throw new ArgumentException(word + " is not a " + typeof(T).Name);
        return value;
    }

    private static void Show(CupScene scene)
    {
        Console.WriteLine("Match: " + Render(scene.View.Match));
        Console.WriteLine("Group " + scene.View.Group.GroupLabel.text);
        foreach (TeamInGroupView row in scene.View.Group.TeamsInGroup)
            Console.WriteLine("  " + Render(row));
        // Rounds print in field order under the field's name, and only when at least one of their
        // matches is active and renders something.
        foreach (FieldInfo stage in CupScene.SerializedFields(typeof(PlayOffView)))
        {
            string[] matches = ((MatchView[]) stage.GetValue(scene.View.PlayOff))
                .Where(v => v.gameObject.activeSelf).Select(Render).Where(v => v.Length > 0).ToArray();
            if (matches.Length > 0)
                Console.WriteLine(stage.Name.TrimStart('_') + ": " + string.Join(" | ", matches));
        }
        Console.WriteLine("Events: " + string.Join(", ", scene.Events));
        // Clearing here makes each press show only the events it fired.
        scene.Events.Clear();

        CompetitionStatistics statistics = scene.Cup.Statistics;
        CupStatisticsView statisticsView = scene.StatisticsView;
        statisticsView.MatchesValue.text = statistics.Matches.ToString();
        statisticsView.ShotsValue.text = statistics.Shots.ToString();
        statisticsView.MissesValue.text = statistics.Missed.ToString();
        statisticsView.GoalsValue.text = statistics.Goals.ToString();
        Console.WriteLine("CupMarker: " + scene.Cup.CupMarker + "; change team: " +
                          (scene.UIController.ChangeTeamButton.interactable ? "on" : "off"));
        Console.WriteLine("Statistics: matches " + statisticsView.MatchesValue.text + ", shots " +
                          statisticsView.ShotsValue.text + ", misses " + statisticsView.MissesValue.text +
                          ", goals " + statisticsView.GoalsValue.text);
        Console.WriteLine();
    }
}

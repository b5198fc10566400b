/*
 * Runs one user's cup as a group stage followed by knockout rounds, with a single scene-wide
 * instance. InitializeCompetition loads the team pool and SelectUserTeam fixes the user's side.
 * StartNewCup then draws the groups, plays out every group except the user's and sets the user's
 * first match. Each user result is read from PlayerPrefs and applied by PlayUserTeamGroupMatch or
 * GoToNextPlayOffStage, and the rest of that round is simulated around it. State is packed into
 * CupData and written to a binary file after each step so that ContinueCup can rebuild it, and
 * static events report the start, stage changes and the user's outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = System.Random;

public class Cup : MonoBehaviour, ICompetition
{
    /// <summary>
    /// Set by the first instance in Awake; any later instance destroys its own game object.
    /// </summary>
    public static Cup Instance;

    [SerializeField] private CupView _view;

    /// <summary>
    /// Static, so the snapshot and the running statistics outlive one instance; _cupStatistics is
    /// stored inside _cupData on save and replaced from it on load.
    /// </summary>
    private static CupData _cupData = new CupData();
    private static CupStatistics _cupStatistics = new CupStatistics();
    private CupFeatures _cupFeatures;

    private Team[] _allTeams;
    private Team[] _requiredTeams;
    private Team _userTeam;
    private TeamModel[] _requiredTeamModels;
    private TeamModel _userTeamModel;

    private Match<TeamModel> _currentMatch;
    private Group<TeamModel> _userTeamGroup;
    private Group<TeamModel>[] _groups;
    private PlayOffStage<TeamModel>[] _playOffStages;
    /// <summary>
    /// Match views per knockout stage; UpdatePlayOffView pairs entry i with _playOffStages[i].
    /// </summary>
    private List<MatchView[]> _playOffStageMatchViews = new List<MatchView[]>(CupParameters.PlayOffStages);
    /// <summary>
    /// Index into _playOffStages of the stage being played, starting at 0.
    /// </summary>
    private int _currentPlayOffStage;
    /// <summary>
    /// Cleared when the user goes out, the final is decided or the stages run out;
    /// GoToNextPlayOffStage and StartPlayOff stop early once it is false.
    /// </summary>
    private bool _isActive;

    public static event Action OnCupStarted;
    public static event Action OnGroupStageCompleted;
    public static event Action OnPlayOffStageStarted;
    public static event Action OnFinalMatchLeft;
    public static event Action OnMatchCompleted, OnUserLose, OnUserWon, OnUserTookSecondPlace;

    public bool IsActive { get { return _isActive; } }

    public TeamModel UserTeamModel
    {
        get { return _userTeamModel; }
    }

    public Match<TeamModel> CurrentUserMatch
    {
        get { return _currentMatch; }
    }

    /// <summary>
    /// Returns the loaded Team assets, not _requiredTeamModels, so a team added by SelectUserTeam
    /// is not in this array.
    /// </summary>
    public Team[] AllTeams
    {
        get { return _requiredTeams; }
    }

    /// <summary>
    /// True once StartFirstPlayOffStage has built stage 0; InitializePlayOffStages recreates the
    /// array, so a new cup reads as group stage.
    /// </summary>
    public bool InPlayOff { get { return _playOffStages[0] != null; }}

    /// <summary>
    /// Reads 1 after any save, and 0 after ClearCup or before the first save.
    /// </summary>
    public int CupMarker { get { return GetCupMarker(); } }

    public int CurrentPlayOffStage { get { return _currentPlayOffStage; } }

    public CompetitionFeatures Features { get { return _cupFeatures; } }

    public CupFeatures CupFeatures { get { return _cupFeatures; } }
    
    public CompetitionStatistics Statistics { get { return _cupStatistics; } }
    
    public void Activate()
    {
        if (OnCupStarted != null) OnCupStarted();
    }

    public void Deactivate()
    {
    }

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            DestroyObject(gameObject);
    }

    /// <summary>
    /// Must run before SelectUserTeam and StartNewCup, which read the feature copy and the team
    /// models built here.
    /// </summary>
    public void InitializeCompetition(CupFeatures cupFeatures)
    {
        InitializeCupParameters(cupFeatures);
        // InitializeListFields recreates the view list, so it has to precede
        // InitializePlayOffStageMatchViews, which appends to that list.
        InitializeListFields();
        InitializePlayOffStageMatchViews();
        InitializeTeams(cupFeatures);
    }

    public void StartNewCup()
    {
        _isActive = true;
        
        InitializeListFields();
        InitializePlayOffStageMatchViews();
        SaveCurrentCupTournamentInfo();
        
        // GenerateGroups needs the user model from SelectUserTeam, and InitializeUserTeamGroup
        // must follow it to find the user's group.
        GenerateGroups();
        InitializeUserTeamGroup();
        InitializePlayOffStages();
        // Every group but the user's is played to the end now, so only the user's group advances
        // match by match.
        SimulateGroupsMatches(false);
        
        UpdateData();
    }

    public void ContinueCup()
    {
        LoadCup();
        // A stored result of None means the pending match has not been played, so only the
        // restored view is shown.
        if (LoadLastMatchResult() == MatchResult.None) return;
        if (!InPlayOff) PlayUserTeamGroupMatch();
        else GoToNextPlayOffStage();
    }

    public void DeleteCompetition()
    {
        ClearCup();
    }

    private void LoadCup()
    {
        // In the group stage, UpdateData picks the next user match again and saves; in the
        // knockouts, the views are rebuilt for every stage up to the current one.
        LoadCupData();
        if (!InPlayOff)
        {
            UpdateData();
            return;
        }
        if (OnPlayOffStageStarted != null) OnPlayOffStageStarted();
        InitializePlayOffStageMatchViews();
        SetUserTeamCurrentMatchInPlayOff();
        UpdatePlayOffView();
        UpdateCurrentUserMatchView();
    }

    private void UpdateData()
    {
        PrepareUserTeamMatch();
    }

    public void GoToNextPlayOffStage()
    {
        // The user's stored result goes into _currentMatch first, then the rest of the stage is
        // simulated. The index advances only when both checks leave the cup active, so stage index
        // + 1 has already been filled by GenerateNextPlayOffStage.
        SimulateUserMatch(LoadLastMatchResult());
        SimulateCurrentPlayOffStageMatches(false);
        CheckForFinalMatchResult();

        if (!_isActive)
            return;

        StartNextPlayOffStage();
        
        if (!_isActive) 
            return;

        _currentPlayOffStage++;
        SetUserTeamCurrentMatchInPlayOff();
        UpdateCurrentUserMatchView();
        UpdatePlayOffView();
        SaveCupData();
    }

    public void StartPlayOff()
    {
        InitializePlayOffStageMatchViews();
        // GetTeamsForPlayOff reads ranks by position, so this relies on the groups having been
        // sorted when the user's group stage ended.
        StartFirstPlayOffStage();
        if (!_isActive)
            return;

        SetUserTeamCurrentMatchInPlayOff();
        SaveCupData();
        UpdateCurrentUserMatchView();
        UpdatePlayOffView();
    }

    private void UpdateGroupStageView()
    {
        UpdateCurrentUserMatchView();
        UpdateGroupView();
    }

    private void UpdatePlayOffView()
    {
        // Stages 0 to the current index are all built; later entries are still null.
        for (int i = 0; i <= _currentPlayOffStage; i++)
            UpdatePlayOffStageView(_playOffStageMatchViews[i], _playOffStages[i].Matches);
    }

    public void SelectUserTeam(string shortName)
    {
        ProceedSelectedTeam(shortName);
        // After ProceedSelectedTeam, a team with this short name is in the pool, so First can find
        // it.
        SetUserTeam(_requiredTeamModels.First(v => v.ShortName == shortName));
    }

    private void InitializeCupParameters(CupFeatures cupFeatures)
    {
        _cupFeatures = new CupFeatures(cupFeatures);
    }
    
    private void InitializeListFields()
    {
        _groups = new Group<TeamModel>[_cupFeatures.GroupsCount];
        _playOffStages = new PlayOffStage<TeamModel>[_cupFeatures.PlayOffStagesCount];
        _playOffStageMatchViews = new List<MatchView[]>(_cupFeatures.PlayOffStagesCount);
    }

    private void InitializeTeams(CupFeatures cupFeatures)
    {
        LoadAllTeams(cupFeatures);
        InitializeAllTeamModels();
    }

    private void LoadAllTeams(CupFeatures cupFeatures)
    {
        // Loads every Team asset under Resources/ActiveTeams and keeps those whose Name appears in
        // CompetitionTeams; a pool size other than GroupsCount * TeamsInGroupCount is only logged.
        _allTeams = Resources.LoadAll<Team>("ActiveTeams/");
        _requiredTeams = GetFilteredTeams(cupFeatures.CompetitionTeams);
        
        if (_requiredTeams == null)
        {
            Debug.Log("Cannot load teams!");
        }
        else if (_requiredTeams.Length != _cupFeatures.GroupsCount * _cupFeatures.TeamsInGroupCount)
        {
            Debug.Log("Incorrect number of teams!");
        }
    }

    private void InitializeAllTeamModels()
    {
        _requiredTeamModels = new TeamModel[_requiredTeams.Length];
        for (int i = 0; i < _requiredTeams.Length; i++)
        {
            // ResetData runs before Model is taken, so each cup starts from cleared team records.
            _requiredTeams[i].ResetData();
            _requiredTeamModels[i] = _requiredTeams[i].Model;
        }
    }

    private void ProceedSelectedTeam(string shortName)
    {
        // A team that is already in the pool is used as it is.
        if (_requiredTeamModels.ToList().Exists(v => v.ShortName == shortName))
            return;

        InsertSelectedTeam(shortName);
    }

    /// <summary>
    /// Removes the first pool team whose level is at or below the chosen team's, or of the pool's
    /// strongest level when the chosen team is stronger than them all, and adds the chosen team at
    /// the end, keeping the pool size unchanged.
    /// </summary>
    private void InsertSelectedTeam(string shortName)
    {
        Team desiredTeam = _allTeams.ToList().Find(v => v.Model.ShortName == shortName);
        desiredTeam.ResetData();
        // Lower level means stronger here. The threshold Max(desired, strongest) never falls below
        // the strongest level, so a non-empty pool always yields an index. Example: levels
        // [2,1,3,0] with desired level 1 give threshold 1 and remove index 1; desired level 3
        // gives threshold 3 and removes index 0.
        int strongestLevel = _requiredTeamModels.Min(v => v.Level);
        int indexToSwap = _requiredTeamModels.ToList()
            .FindIndex(v => v.Level <= Math.Max(desiredTeam.Model.Level, strongestLevel));

        List<TeamModel> toSwapTeams = _requiredTeamModels.ToList();
        toSwapTeams.RemoveAt(indexToSwap);
        toSwapTeams.Add(desiredTeam.Model);

        _requiredTeamModels = toSwapTeams.ToArray();
    }

    private Team[] GetFilteredTeams(string[] requiredTeamNames)
    {
        List<Team> filteredTeams = new List<Team>();

        for (int i = 0; i < _allTeams.Length; i++)
        {
            // Matches on the full Name, whereas selection and swapping use ShortName.
            if (requiredTeamNames.ToList().Exists(v => v == _allTeams[i].Model.Name))
            {
                filteredTeams.Add(_allTeams[i]);
            }
        }

        return filteredTeams.ToArray();
    }

    private void SortTeamsInGroups()
    {
        for (int i = 0; i < _groups.Length; i++)
        {
            // GetTeamsForPlayOff and UpdateGroupView read teams by index, so standings depend on
            // this sort.
            _groups[i].Sort();
        }
    }

    private void SetCurrentMatch(Match<TeamModel> match)
    {
        _currentMatch = match;
    }

    private void SetUserTeam(TeamModel team)
    {
        _userTeamModel = team;
    }

    private void InitializeUserTeamGroup()
    {
        // Must follow GenerateGroups; the result is null if no group holds the user's model.
        _userTeamGroup = _groups.ToList().Find(v => v.Teams.Contains(_userTeamModel));
    }

    private void InitializePlayOffStageMatchViews()
    {
        // Retro leaves out the first stage's views, so the list holds three arrays and index 0
        // holds SecondPlayOffStageMatchViews.
        if (CupFeatures.TournamentType != TournamentType.Retro)
            _playOffStageMatchViews.Add(_view.PlayOff.FirstPlayOffStageMatchViews);

        _playOffStageMatchViews.Add(_view.PlayOff.SecondPlayOffStageMatchViews);
        _playOffStageMatchViews.Add(_view.PlayOff.QuaterFinalMatchViews);
        _playOffStageMatchViews.Add(_view.PlayOff.FinalMatchView);

        ActivatePlayOffMatchViews();
    }

    private void ActivatePlayOffMatchViews()
    {
        _playOffStageMatchViews.ForEach(v => v.ToList().ForEach(k => k.SetActive(true)));
    }

    private void InitializePlayOffStages()
    {
        _currentPlayOffStage = 0;
        _playOffStages = new PlayOffStage<TeamModel>[_cupFeatures.PlayOffStagesCount];
    }

    public void PlayUserTeamGroupMatch()
    {
        // Among the unplayed matches in the user's group, only those sharing no team with the
        // user's match are simulated. Example: with teams A, B, C and D and the user playing A–B,
        // the unplayed C–D is played while A–C waits. Storing None afterwards stops ContinueCup
        // from applying the same result twice.
        SimulateUserMatch(LoadLastMatchResult());
        SimulateUnPlayedOneDayMatchesInUserTeamGroup();
        if (OnMatchCompleted != null) OnMatchCompleted();
        SaveCurrentMatchResult(MatchResult.None);
        PrepareUserTeamMatch();
    }

    private void PrepareUserTeamMatch()
    {
        Match<TeamModel>[] unplayedMatches = GetUnplayedUserTeamMatchesInGroup();

        // No unplayed user matches means the user's group stage is over: the final standings are
        // sorted and shown, and OnGroupStageCompleted is raised without a save.
        if (unplayedMatches.Length == 0)
        {
            SortTeamsInGroups();
            UpdateGroupStageView();
            if (OnGroupStageCompleted != null) OnGroupStageCompleted();
            return;
        }

        // Takes the first unplayed match in the group's match order.
        SetCurrentMatch(unplayedMatches[0]);
        SortTeamsInGroups();
        
        SaveCupData();
        UpdateGroupStageView();
    }

    private void SetUserTeamCurrentMatchInPlayOff()
    {
        // Scans every match in the stage; the user's team appears in just one of them.
        for (int i = 0; i < _playOffStages[_currentPlayOffStage].Matches.Length; i++)
        {
            if (IsUserMatch(_playOffStages[_currentPlayOffStage].Matches[i]))
            {
                SetCurrentMatch(_playOffStages[_currentPlayOffStage].Matches[i]);
            }
        }
    }

    private Match<TeamModel>[] GetUnplayedUserTeamMatchesInGroup()
    {
        // && binds tighter than ||, so this selects unplayed matches with the user at home or
        // unplayed matches with the user as guest.
        Match<TeamModel>[] unplayedMatches = _userTeamGroup.Matches.ToList()
            .FindAll(v => v.Result == MatchResult.None && v.HomeTeam == _userTeamModel ||
                          v.Result == MatchResult.None && v.GuestTeam == _userTeamModel).ToArray();

        return unplayedMatches;
    }

    private void SimulateUserMatch(MatchResult matchResult)
    {
        _currentMatch.SimulateMatch(matchResult);
        // Counts only user matches; simulated matches do not touch MatchesCounter.
        MatchesCounter.IncrementMatches();
    }

    private void SimulateUnPlayedOneDayMatchesInUserTeamGroup()
    {
        List<Match<TeamModel>> unplayedMatches = _userTeamGroup.Matches.ToList().FindAll(v => v.Result == MatchResult.None);

        List<Match<TeamModel>> unplayedOneDayMatches =
            unplayedMatches.FindAll(v => v.HomeTeam != _currentMatch.HomeTeam &&
                                         v.HomeTeam != _currentMatch.GuestTeam &&
                                         v.GuestTeam != _currentMatch.HomeTeam &&
                                         v.GuestTeam != _currentMatch.GuestTeam);
        SimulateMatches(unplayedOneDayMatches);
    }

    private void SimulateGroupsMatches(bool includeUserGroup)
    {
        for (int i = 0; i < _groups.Length; i++)
        {
            if (!includeUserGroup && IsUserGroup(_groups[i]))
                continue;

            SimulateMatchesInGroup(_groups[i]);
        }
    }

    private static void SimulateMatchesInGroup(Group<TeamModel> group)
    {
        SimulateMatches(group.Matches);
    }

    private static void SimulateMatches(IList<Match<TeamModel>> matches)
    {
        for (int i = 0; i < matches.Count; i++)
        {
            matches[i].SimulateMatch();
        }
    }

    private bool IsUserGroup(Group<TeamModel> group)
    {
        return group == _userTeamGroup;
    }

    private bool IsUserMatch(Match<TeamModel> match)
    {
        return match.HomeTeam == _userTeamModel || match.GuestTeam == _userTeamModel;
    }

    private void SimulateCurrentPlayOffStageMatches(bool includeUserTeamMatch)
    {
        Match<TeamModel>[] matches = _playOffStages[_currentPlayOffStage].Matches;

        for (int i = 0; i < matches.Length; i++)
        {
            // The user's match is skipped because SimulateUserMatch has already set it from the
            // stored result.
            if (!includeUserTeamMatch && IsUserMatch(matches[i]))
                continue;

            // The true argument is passed only in knockouts, so the match cannot end in a draw;
            // GetPlayOffStageWinners treats any non-Win as a guest win.
            matches[i].SimulateMatch(true);
        }
    }

    private void StartFirstPlayOffStage()
    {
        TeamModel[] teamsForPlayOff = GetTeamsForPlayOff();
        // If the user's team did not finish in a qualifying place, OnUserLose is raised and the
        // cup ends.
        if (!teamsForPlayOff.Contains(_userTeamModel))
        {
            if (OnUserLose != null) OnUserLose();
            _isActive = false;
            return;
        }

        // Qualifiers are ordered with TeamModel's own comparison before PlayOffStage pairs them,
        // with true marking the opening stage.
        Array.Sort(teamsForPlayOff);
        GeneratePlayOff(teamsForPlayOff);
    }

    private void StartNextPlayOffStage()
    {
        SaveCurrentMatchResult(MatchResult.None);
        
        // Guards against indexing past the last stage.
        if (_currentPlayOffStage == _cupFeatures.PlayOffStagesCount)
        {
            _isActive = false;
            return;
        }

        // Index i holds the winner of match i, and that order is passed on to build the next
        // stage.
        TeamModel[] playOffStageWinners = GetPlayOffStageWinners(_playOffStages[_currentPlayOffStage].Matches);
        if (!playOffStageWinners.Contains(_userTeamModel))
        {
            if (OnUserLose != null) OnUserLose();
            _isActive = false;
            return;
        }
        if (!_isActive)
            return;
        GenerateNextPlayOffStage(playOffStageWinners);
    }

    public void CheckForFinalMatch()
    {
        // Raises OnFinalMatchLeft only when the current stage is the last one; FinalMatch makes
        // the same test without raising an event.
        if (_currentPlayOffStage == _cupFeatures.PlayOffStagesCount - 1 && OnFinalMatchLeft != null)
            OnFinalMatchLeft();
    }

    private void CheckForFinalMatchResult()
    {
        // Result is read from the home side: Win means the home team won and Lose means the guest
        // won. Example: the user as guest with Result Lose raises OnUserWon.
        if (_currentPlayOffStage >= _cupFeatures.PlayOffStagesCount - 1 &&
            _currentMatch.Result != MatchResult.None)
        {
            _isActive = false;

            if (_currentMatch.HomeTeam == _userTeamModel && _currentMatch.Result == MatchResult.Win ||
                _currentMatch.GuestTeam == _userTeamModel && _currentMatch.Result == MatchResult.Lose)
            {
                if (OnUserWon != null) OnUserWon();
            }
            else
            {
                if (OnUserTookSecondPlace != null) OnUserTookSecondPlace();
            }
        }
    }

    private void GeneratePlayOff(TeamModel[] teams)
    {
        _playOffStages[_currentPlayOffStage] = new PlayOffStage<TeamModel>(teams, true);
    }

    private void GenerateNextPlayOffStage(TeamModel[] teams)
    {
        _playOffStages[_currentPlayOffStage + 1] = new PlayOffStage<TeamModel>(teams, false);
    }

    private TeamModel[] GetTeamsForPlayOff()
    {
        // Takes the top TeamsInGroupToPlayOffCount of each group in group order. Example: 8 groups
        // with 2 qualifiers each give 16 teams, with group 0's first and second places at indices
        // 0 and 1.
        TeamModel[] teamsForPlayOff = new TeamModel[_cupFeatures.GroupsCount * _cupFeatures.TeamsInGroupToPlayOffCount];

        int teamCounter = 0;
        for (int i = 0; i < _groups.Length; i++)
        {
            for (int j = 0; j < _cupFeatures.TeamsInGroupToPlayOffCount; j++)
            {
                teamsForPlayOff[teamCounter++] = _groups[i].Teams[j];
            }
        }

        return teamsForPlayOff;
    }

    private static TeamModel[] GetPlayOffStageWinners(IList<Match<TeamModel>> matches)
    {
        TeamModel[] playOffStageWinners = new TeamModel[matches.Count];

        for (int i = 0; i < matches.Count; i++)
        {
            if (matches[i].Result == MatchResult.Win)
                playOffStageWinners[i] = matches[i].HomeTeam;
            else
                playOffStageWinners[i] = matches[i].GuestTeam;
        }

        return playOffStageWinners;
    }

    private void GenerateGroups()
    {
        int teamCounter = 0;
        // Lifts the upper bound to the user's level, so a user team weaker than the cup's range
        // still falls into weakTeams. Example: MaxTeamLevel 3 gives strong levels 0–1 and weak
        // levels 2–3; a user at level 5 widens weak to 2–5.
        int maxTeamLevel = _cupFeatures.MaxTeamLevel < _userTeamModel.Level
            ? _userTeamModel.Level
            : _cupFeatures.MaxTeamLevel;

        TeamModel[] strongTeams =
            new Random().Shuffle(GetTeamsByLevelRange(0, _cupFeatures.MaxTeamLevel / 2));
        TeamModel[] weakTeams =
            new Random().Shuffle(GetTeamsByLevelRange(_cupFeatures.MaxTeamLevel / 2 + 1, maxTeamLevel));

        // Moves teams from the longer list into the shorter one until both are as long, as each
        // group takes as many of either.
        while (strongTeams.Length < weakTeams.Length)
        {
            BalanceArrays(ref strongTeams, ref weakTeams);
        }

        // Once both loops finish, strongTeams is either as long as weakTeams or one longer.
        while (strongTeams.Length > weakTeams.Length + 1)
        {
            BalanceArrays(ref weakTeams, ref strongTeams);
        }

        // Each group takes strong teams at the front and weak teams from the back, and teamCounter
        // runs on across groups. Example: with 4 per group, group 0 gets strong[0] and strong[1]
        // in slots 0 and 1, and weak[0] and weak[1] in slots 3 and 2; group 1 starts at index 2.
        for (int i = 0; i < _cupFeatures.GroupsCount; i++)
        {
            TeamModel[] teams = new TeamModel[_cupFeatures.TeamsInGroupCount];

            for (int j = 0; j < _cupFeatures.TeamsInGroupCount / 2; j++)
            {
                teams[j] = strongTeams[teamCounter];
                teams[_cupFeatures.TeamsInGroupCount - 1 - j] = weakTeams[teamCounter];
                teamCounter++;
            }

            _groups[i] = new Group<TeamModel>(teams, CupParameters.TeamsInGroup);
        }
    }

    /// <summary>
    /// Moves the first team in second whose level is at or below the user's level, or of second's
    /// strongest level when the user is stronger than them all. It is located again by name, so
    /// names must be unique.
    /// </summary>
    private void BalanceArrays(ref TeamModel[] first, ref TeamModel[] second)
    {
        // The threshold cannot fall below second's strongest level, so Find succeeds on any
        // non-empty second. Example: a user at level 1 and second holding [3,2,0] gives threshold
        // 1, and the level 0 team moves.
        int strongestLevel = second.Min(v => v.Level);
        TeamModel teamToChange = second
            .ToList()
            .Find(v => v.Level <= Math.Max(_userTeamModel.Level, strongestLevel));
        int indexOfTeamToChange = second.ToList().FindIndex(v => v.Name == teamToChange.Name);

        List<TeamModel> firstList = first.ToList();
        List<TeamModel> secondList = second.ToList();

        firstList.Add(teamToChange);
        first = firstList.ToArray();
        
        secondList.RemoveAt(indexOfTeamToChange);
        second = secondList.ToArray();
    }

    private TeamModel[] GetTeamsByLevelRange(int startIndex, int endIndex)
    {
        List<TeamModel> teamModels = new List<TeamModel>();

        // The end level is inclusive.
        for (int i = startIndex; i < endIndex + 1; i++)
        {
            teamModels.AddRange(GetTeamsByLevel(i));
        }

        return teamModels.ToArray();
    }

    private TeamModel[] GetTeamsByLevel(int level)
    {
        return _requiredTeamModels.ToList().FindAll(v => v.Level == level).ToArray();
    }

    public void SaveCurrentMatchResult(MatchResult matchResult)
    {
        // Kept in PlayerPrefs, apart from the binary save, where ContinueCup and the play methods
        // read it.
        PlayerPrefs.SetInt(CupParameters.LastMatchResultSaveKey, (int) matchResult);
    }

    private MatchResult LoadLastMatchResult()
    {
        return (MatchResult) PlayerPrefs.GetInt(CupParameters.LastMatchResultSaveKey);
    }

    private void SaveCupData()
    {
        PackCupData();
        // The started marker is set only after the file write.
        DataManagingUtility<CupData>.SaveDataWithBinaryFormatter(_cupData, "/Cup_save.binary");
        SetCupStateMarker();
    }

    private void LoadCupData()
    {
        _cupData = DataManagingUtility<CupData>.LoadDataWithBinaryFormatter("/Cup_save.binary");
        UnPackCupData();
    }

    private void PackCupData()
    {
        // Pack and UnPack must cover the same fields; a CupData field left out of either is lost
        // on save or on load.
        _cupData.AllTeams = _requiredTeamModels;
        _cupData.CurrentMatch = _currentMatch;
        _cupData.CurrentPlayOffStage = _currentPlayOffStage;
        _cupData.Groups = _groups;
        _cupData.IsActive = _isActive;
        _cupData.PlayOffStages = _playOffStages;
        _cupData.UserTeam = _userTeamModel;
        _cupData.UserTeamGroup = _userTeamGroup;
        _cupData.CupFeatures = _cupFeatures;
        _cupData.CupStatistics = _cupStatistics;
    }

    private void UnPackCupData()
    {
        _requiredTeamModels = _cupData.AllTeams;
        _currentMatch = _cupData.CurrentMatch;
        _currentPlayOffStage = _cupData.CurrentPlayOffStage;
        _groups = _cupData.Groups;
        _isActive = _cupData.IsActive;
        _playOffStages = _cupData.PlayOffStages;
        _userTeamModel = _cupData.UserTeam;
        _userTeamGroup = _cupData.UserTeamGroup;
        _cupFeatures = _cupData.CupFeatures;
        // Replaces both the feature copy and the statistics with the saved objects.
        _cupStatistics = _cupData.CupStatistics;
    }

    public void UpdateCompetitionStatistics(UncommonMatchStatistics uncommonMatchStatistics)
    {
        UpdateCupStatistics(uncommonMatchStatistics);
    }
    
    private void UpdateCupStatistics(UncommonMatchStatistics uncommonMatchStatistics)
    {
        _cupStatistics.Shots += uncommonMatchStatistics.Shots;
        _cupStatistics.Goals += uncommonMatchStatistics.Goals;
        _cupStatistics.Missed += uncommonMatchStatistics.Missed;
        // Matches counts calls; the other totals add the values passed in.
        _cupStatistics.Matches++;
    }

    /// <summary>
    /// Statistics are saved inside the cup data, so they are cleared with the same file and
    /// started anew for the next cup.
    /// </summary>
    private void ClearCup()
    {
        DataManagingUtility<CupData>.ClearData("/Cup_save.binary");
        // The marker goes to 0, so CupMarker reports that no cup is saved.
        PlayerPrefs.SetInt("isCupStarted", 0);
        DataManagingUtility<CupStatistics>.ClearData("/Cup_save.binary");
        _cupStatistics = new CupStatistics();
        // Storing None keeps a stale result from being applied by a later ContinueCup.
        SaveCurrentMatchResult(MatchResult.None);
    }

    private void SetCupStateMarker()
    {
        PlayerPrefs.SetInt("isCupStarted", 1);
    }

    private int GetCupMarker()
    {
        return PlayerPrefs.GetInt("isCupStarted");
    }
    
    private void SaveCurrentCupTournamentInfo()
    {
        PlayerStatisticsHandler.SetCurrentCupTournament(_cupFeatures.TournamentType);
    }
    
    private void UpdateCurrentUserMatchView()
    {
        UpdateCurrentUserMatchView(_currentMatch);
    }

    private void UpdateCurrentUserMatchView(Match<TeamModel> match)
    {
        _view.Match.Initialize(match, false);
        HighlightUserTeamInMatch(_view.Match, match);
    }

    private void UpdateGroupView()
    {
        // Row i shows the team ranked i after sorting. Rows are reused, so a row highlighted
        // earlier for the user is cleared when another team now holds it.
        for (int i = 0; i < _cupFeatures.TeamsInGroupCount; i++)
        {
            TeamInGroupView teamView = _view.Group.TeamsInGroup[i];
            TeamModel teamModel = _userTeamGroup.Teams[i];

            if (teamModel.ShortName == _userTeamModel.ShortName)
                UIUtil.HighlightTarget(teamView, 0);
            else if (teamView.IsHighlighted)
                UIUtil.UnHighlightTarget(teamView, 0);
            
            UpdateTeamInGroupView(teamView, teamModel, i + 1);
        }
        
        _view.Group.GroupLabel.text = _userTeamGroup.GroupChar.ToString().ToUpper();
        UpdateChangeTeamFunctionAvailability();
    }

    private void UpdateChangeTeamFunctionAvailability()
    {
        UIController.Instance.UpdateChangeTeamFunctionAvailability(_userTeamModel, GameMode.Cup);
    }

    private static void UpdateTeamInGroupView(TeamInGroupView teamView, TeamModel teamModel, int position)
    {
        teamView.SetDraws(teamModel.Draw);
        teamView.SetIcon(GetTeamUiIconByCountry(teamModel.TeamCountry));
        teamView.SetLoses(teamModel.Lose);
        teamView.SetMatches(teamModel.Matches);
        teamView.SetName(teamModel.Name.ToUpper());
        teamView.SetPoints(teamModel.Points);
        teamView.SetPosition(position);
        teamView.SetWins(teamModel.Won);
    }

    private void UpdatePlayOffStageView(IList<MatchView> matchViews, IList<Match<TeamModel>> matchModels)
    {
        for (int i = 0; i < matchViews.Count; i++)
        {
            // A stage with exactly one match is treated as the final and shows country names.
            UpdateMatchInPlayOffView(matchViews[i], matchModels[i], matchModels.Count == 1);
        }
    }

    private void UpdateMatchInPlayOffView(MatchView matchView, Match<TeamModel> matchModel, bool isFinal)
    {
        if (isFinal)
        {
            matchView.SetHomeTeamName(matchModel.HomeTeam.TeamCountry.ToString());
            matchView.SetGuestTeamName(matchModel.GuestTeam.TeamCountry.ToString());
        }
        else
        {
            matchView.SetHomeTeamName(matchModel.HomeTeam.ShortName);
            matchView.SetGuestTeamName(matchModel.GuestTeam.ShortName);
        }

        matchView.SetHomeTeamIcon(GetTeamUiIconByCountry(matchModel.HomeTeam.TeamCountry));
        matchView.SetGuestTeamIcon(GetTeamUiIconByCountry(matchModel.GuestTeam.TeamCountry));
        matchView.SetMatchResult(matchModel.Result);
        matchView.SetMask(matchModel.Result);
        HighlightUserTeamInMatch(matchView, matchModel);
    }

    private void HighlightUserTeamInMatch(MatchView matchView, Match<TeamModel> match)
    {
        // Channel 0 marks the home side and channel 1 the guest; nothing here clears an earlier
        // highlight.
        if (match.HomeTeam.ShortName == _userTeamModel.ShortName)
            UIUtil.HighlightTarget(matchView, 0);
        if (match.GuestTeam.ShortName == _userTeamModel.ShortName)
            UIUtil.HighlightTarget(matchView, 1);
    }

    public bool FinalMatch()
    {
        return _currentPlayOffStage == _cupFeatures.PlayOffStagesCount - 1;
    }

    public void SaveCompetitionFeatures()
    {
        TournamentsStorage.Instance.SetCupFeature(_cupFeatures);
    }

    public void SetCompetitionResult(TournamentResult tournamentResult)
    {
        // Set on this cup's copy of the features; SaveCompetitionFeatures hands that copy to
        // TournamentsStorage.
        _cupFeatures.LasTournamentResult = tournamentResult;
    }

    private static Sprite GetTeamUiIconByCountry(Country country)
    {
        // The path is built from the Country enum name appended to Icons/Icon_.
        return Resources.Load<Sprite>("Icons/Icon_" + country);
    }
}

/*
 * An asset holding one TeamModel; ResetData zeroes its table figures but keeps its name, level and
 * country.
 */
using UnityEngine;

public class Team : ScriptableObject
{
    [SerializeField] private TeamModel _model;

    public TeamModel Model { get { return _model; } }

    public void ResetData()
    {
        _model.Matches = 0;
        _model.Won = 0;
        _model.Draw = 0;
        _model.Lose = 0;
        _model.Points = 0;
    }
}

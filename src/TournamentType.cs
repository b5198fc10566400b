/// <summary>
/// Which cup template to use; TournamentsStorage finds features by this value.
/// </summary>
public enum TournamentType
{
    Regular,
    Retro
}

/// <summary>
/// A team's country; its name picks the team's icon file.
/// </summary>
public enum Country
{
    England,
    Spain,
    Italy,
    Germany,
    France,
    Portugal,
    Netherlands,
    Scotland
}

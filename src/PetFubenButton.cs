/// <summary>
/// Start events of PetFubenGUI, apart from its close event 0.
/// </summary>
public enum PetFubenButton
{
    Team = 1,
    Quick = 2,
}

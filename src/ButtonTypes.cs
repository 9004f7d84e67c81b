/// <summary>
/// Close event of AthleticsResultsGUI.
/// </summary>
public enum ButtonTypes
{
    Close = 0,
}

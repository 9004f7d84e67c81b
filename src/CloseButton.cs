/// <summary>
/// Close event of PetFubenGUI.
/// </summary>
public enum CloseButton
{
    Close = 0,
}

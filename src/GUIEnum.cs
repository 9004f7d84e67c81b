/// <summary>
/// What PetFubenGUI.CurrentClickButton answers: NO, no button.
/// </summary>
public enum GUIEnum
{
    NO = -1,
}

/// <summary>
/// Corner kinds for Graphics.DrawUIGBElement (0 all four corners, 1 top-right and bottom-left only).
/// </summary>
public static class GUIElement
{
    public const int BACK_BUTTON = 1;
}

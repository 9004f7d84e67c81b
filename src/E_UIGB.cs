/// <summary>
/// Background kinds for Graphics.DrawUIGB and DrawUIGBElement; background 1 (sys1_beijing_001) is
/// kind 0.
/// </summary>
public enum E_UIGB
{
    E_UIGD_BACKGROUND_1 = 0,
}

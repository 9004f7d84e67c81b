/// <summary>
/// Background kinds for Graphics.DrawUIGB and DrawUIGBElement.
/// </summary>
public enum UIStyleDefine
{
    UI_Brilliant = 0,
}

/// <summary>
/// Background kinds for Graphics.DrawUIGB and DrawUIGBElement.
/// </summary>
public enum UI_TUJIAN_GB_Element
{
    address = 0,
}

/// <summary>
/// 提示框的种类（IGUI.DrawHintBox）
/// </summary>
public enum HintType
{
    HINT_NORMAL = 0,
}

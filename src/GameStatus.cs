/// <summary>
/// Event codes of FirstPayGUI.
/// </summary>
public enum GameStatus
{
    GameType_FirstPayGUI_Award = 1,
    GameType_FirstPayGUI_Suit = 2,
    GameType_PropsInfo_Open = 3,
}

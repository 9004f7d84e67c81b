/// <summary>
/// Event codes that ConsumedRankingGUI, CreateClanGUI, FightOverGUI, FightReadyGUI and
/// FirstChargeGUI pass to their GUIEvent; close is 0 as in the other windows, BTN_INVALID is what
/// CurrentClickButton answers when no button was clicked.
/// </summary>
public static class EnumGUIEvent
{
    public const int BTN_INVALID = -1;
    public const int BTN_CLOSE = 0;
    public const int BTN_CHONGZHI = 1;
    public const int BTN_WUPINTIP = 2;

    public const int EventClose = 0;
    public const int EventButton2 = 2;

    public const int toGetRechargeAwards = 1;
    public const int toPropInfoGUI = 2;
}

/// <summary>
/// Event codes of NPCMaidanGUI.
/// </summary>
public enum MsgBoxEventID
{
    MSGBOX_CLOSE = 0,
    NPCMAIDAN_APPLY = 1,
    NPCMAIDAN_ENTER_BATTLE = 2,
}

/// <summary>
/// NPC function numbers (NPC.NAME / NPC.UIID index) that open NPCMaidanGUI.
/// </summary>
public enum NPCIndicatorType
{
    MAIDAN = 5,
    MAIDAN_THREE = 11,
}

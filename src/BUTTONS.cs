/// <summary>
/// CLOSE is CSBattleActivitiesGUI's close event, apart from its event 1; ZUMIAN is the seconds a
/// tip of FightGUI stays, 2 as in the other tips.
/// </summary>
public enum BUTTONS
{
    CLOSE = 0,
    ZUMIAN = 2,
}

/// <summary>
/// Keys of the rects and images in the CSBattleActivitiesGUI layout.
/// </summary>
public enum CBAG
{
    CSBA_ACTIVITY_NAME = 0,
    CSBA_BACK_GROUND,
    CSBA_BUTTON,
    CSBA_CLOSE,
    CSBA_LEFT_DOWN,
    CSBA_LEFT_TOP,
    CSBA_MAINBG,
    CSBA_PLAYER,
    CSBA_PLAYERSTATE,
    CSBA_PLAYERSTATE2,
    CSBA_PlAYERTXT,
    CSBA_PlAYERTXT2,
    CSBA_RECORDB,
    CSBA_RECORDT,
    CSBA_RECORDTEXT,
    CSBA_TILETIP,
    CSBA_TIPSBG,
    CSBA_TITLE,
}

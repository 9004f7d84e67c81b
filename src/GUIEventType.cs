/// <summary>
/// Event codes of ChooseFubenGUI, EquipInsertStonesGUI, PetSkillDataGUI, WeaponStarGUI,
/// RewardInviteGUI and RewardInviteDesGUI, each window numbered from 0, its close event.
/// </summary>
public static class GUIEventType
{
    /// <summary>
    /// The constants form one run per window, in the order the summary names the windows. Each run
    /// starts again at 0, so one value means different buttons in different windows, and a handler
    /// must compare only against its own window's names.
    /// </summary>
    public const int BUTTON_CHOOSE_FUBEN_CLOSE = 0;
    public const int BUTTON_CHOOSE_FUBEN_QUICK_START = 1;
    public const int BUTTON_CHOOSE_FUBEN_TEAM = 2;
    public const int BUTTON_CHOOSE_FUBEN_MAP = 3;
    public const int BUTTON_CHOOSE_FUBEN_AUTO_FIGHT = 4;
    public const int BUTTON_CHOOSE_FUBEN_CROSSINGS_SELECT = 5;
    public const int BUTTON_CHOOSE_FUBEN_AWARD_MORE = 6;
    public const int BUTTON_CHOOSE_FUBEN_PROPS = 7;
    public const int BUTTON_CHOOSE_FUBEN_NEW_UNLOCK = 8;
    public const int BUTTON_CHOOSE_FUBEN_NORMAL = 9;
    public const int BUTTON_CHOOSE_FUBEN_ELITE = 10;
    /// <summary>
    /// Every run uses 0 for closing, so BUTTON_CLOSE, CLOSE_SELF, CLOSEGUI and CLOSE_WINDOW all
    /// equal 0 and also equal BUTTON_CHOOSE_FUBEN_CLOSE. Which meaning applies depends only on the
    /// window that raises the event.
    /// </summary>
    public const int BUTTON_CLOSE = 0;
    public const int BUTTON_STONES_INSERT = 1;
    public const int INSERTSTONE_BUTTON_MAIN_EQUIP = 2;
    public const int INSERTSTONE_BUTTON_STONES_SLOT = 3;
    public const int INSERTSTONE_BUTTON_STONES_HAVED = 4;
    public const int CLOSE_SELF = 0;
    public const int SELECTED_LABEL = 1;
    public const int SELECTED_GRID = 2;
    public const int CLICK_PAGE = 3;
    public const int PRE_PAGE = 4;
    public const int NEXT_PAGE = 5;
    public const int CLOSEGUI = 0;
    public const int UPGRADESTAR_ONE = 1;
    public const int UPGRADESTAR_ALL = 2;
    public const int UPGRADESTAR_ROLEINFO = 3;
    /// <summary>
    /// This last run goes up to 6. Only the first window's run, with eleven codes, is longer.
    /// </summary>
    public const int CLOSE_WINDOW = 0;
    public const int CLICK_GET_BUTTON = 1;
    public const int CLICK_SELECT_PROPS_ICON = 2;
    public const int CLICK_SELECT_PROPS_ICON2 = 3;
    public const int OPEN_HELP_DESVIEW = 4;
    public const int CLICK_SHARED_CODE = 5;
    public const int CLICK_INPUT_TEXT = 6;
}

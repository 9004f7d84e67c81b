/// <summary>
/// Keys of the rects and images in the PetFubenGUI layout. The window is drawn like ChooseTowerGUI
/// and each key is the one ChooseTowerGUI reads for the same part of a card.
/// </summary>
public static class PetFubenTexR
{
    public const int TT_TITLE = 5;
    public const int TT_UPPERICON_LOCK = 9;
    public const int TT_BJ_TWO = 10;
    public const int TT_UPPER_LOCK = 11;
    public const int TT_BJ = 12;
    public const int TT_TWICEICON_LOCK = 13;
    public const int TT_BJ_THREE = 14;
    public const int TT_NOWTITLE = 17;
    public const int TT_LEFT_TITLE_BJ_OPEN = 19;
    public const int TT_NORMALTITLE = 30;
    public const int TT_TWICETITLE_UPPER_LOCK = 31;
    public const int TT_TWICEICON = 33;
    public const int TT_NOWICON = 34;
    public const int TT_NORMALICON = 37;
    public const int TT_DES = 44;
    public const int TT_TWICETITLE = 48;
    public const int TT_QUICK = 52;
    public const int TT_TEAM = 54;
    public const int TT_PURPLE = 57;
    public const int TT_TITLE_BJ_OPEN = 61;
    public const int TT_DOWN_LOCK = 63;
    public const int TT_PURPLE_TWO = 64;
    public const int TT_DOWN_LOCK_TWO = 65;
    public const int TT_PURPLE_THREE = 66;
    public const int TT_DOWN_LOCK_THREE = 67;
}

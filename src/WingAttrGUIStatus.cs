/// <summary>
/// WingIllustratedGUI event codes.
/// </summary>
public enum WingAttrGUIStatus
{
    CloseButtonCLick = 0,
    CenterButton0Click,
    LeftPageButtonClick,
    RightPageButtonClick,
    ShowAttr,
}

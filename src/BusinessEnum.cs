/// <summary>
/// Keys of the rects and images in the NPCBusinessGUI layout, numbered on from the keys the window
/// reads by number (up to 103).
/// </summary>
public enum BusinessEnum
{
    RectClose = 104,
    RectEnergyIconBG,
    RectEnergyMoneyIcon,
    RectEnergyValue,
    RectGoldIconBG,
    RectGoldMoneyIcon,
    RectGoldValue,
    RectGongxianIconBG,
    RectGongxianMoneyIcon,
    RectGongxianValue,
    RectOfficeLevel,
    RectPackageBtn,
    RectPackageBtnBG,
    RectPageBG,
    RectPageCur,
    RectPageDown,
    RectPageUp,
    RectRechargeBtn,
    RectRechargeBtnBG,
    RectShengwangIcon,
    RectShengwangIconBG,
    RectShengwangValue,
    RectSilverIconBG,
    RectSilverMoneyIcon,
    RectSilverValue,
    RectTopBG,
    RectTopBGSelect,
    RectYinpiaoIconBG,
    RectYinpiaoMoneyIcon,
    RectYinpiaoValue,
}

/// <summary>
/// Keys of the rects and images in the ConsumedRankingGUI and CreateClanGUI layouts. The
/// ConsumedRankingGUI keys are the ones RechargeRankingGUI reads for the same parts.
/// </summary>
public enum EnumRect
{
    // ConsumedRankingGUI
    rectScrollArea = 1,
    rectTipsLabel = 2,
    rectList = 3,
    rectPrizeTitleLine = 4,
    rectTipsBg2 = 5,
    rectRankBg = 6,
    rectRankNum = 7,
    rectYetPrizes = 9,
    rectRankTitleLine = 10,
    rectBottomTitleLine = 11,
    rectVtitle = 12,
    rectPrizesBg = 13,
    rectScrollBg = 14,
    rectProps = 16,
    rectList2 = 18,
    rectListbg2 = 20,
    rectDescriptionTitle = 29,
    rectPropsBg = 49,
    rectprops = 54,
    rectCount = 56,
    rectMyPrizeBtn = 95,
    rectALL = 126,

    // CreateClanGUI
    img1 = 1,
    img2 = 2,
    img3 = 3,
    img4 = 4,
    img5 = 5,
    img6 = 6,
    img7 = 7,
    img8 = 8,
    img9 = 9,
    btn2 = 10,
    close2 = 11,
    name = 12,
    textFieldBg = 13,
    title = 14,
    txtId = 15,
}

/// <summary>
/// Event codes of ChooseTowerGUI (Cancel to MetionTwo) and MountGUI (EClose on).
/// </summary>
public enum EGUIEvent
{
    Cancel = 0,
    MetionOne = 1,
    MetionTwo = 2,
    EClose = 0,
    EIllustrated = 1,
    ENormal = 2,
    ENormalNum = 3,
    EStreng = 4,
    EStrengNum = 5,
    EBattleTrain = 6,
    EIncreaseSpeed = 7,
    ELeftMount = 8,
    ERightMount = 9,
    EDiscard = 10,
    ERestMount = 11,
    ESwith = 12,
    EBattleMount = 13,
    EIllusion = 14,
    EDevil = 15,
}

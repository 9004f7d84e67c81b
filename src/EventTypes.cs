/// <summary>
/// Event codes of CrystalComposeGUI and DailyAccumulatedPayGUI.
/// </summary>
public enum EventTypes
{
    ClickClose = 0,
    Remove1 = 1,
    Remove2 = 2,
    Compose = 3,
    FreeMainProps = 4,
    AutoFind = 5,
    ReceviceAwards = 6,
    ShowPropsInfo = 7,
}

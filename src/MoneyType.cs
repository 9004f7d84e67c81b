/// <summary>
/// Currency of a bought entry time (iMoneyForBuyTime): 1 is silver ingots, anything else gold ingots.
/// </summary>
public enum MoneyType
{
    BIND_INGOT = 1,
}

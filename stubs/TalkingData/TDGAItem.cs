// Stand-in for the TalkingData game analytics SDK: records the calls, sends nothing (see README).
public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { TalkingDataGA.Record("TDGAItem.OnPurchase", item, itemNumber, priceInVirtualCurrency); }
    public static void OnUse(string item, int itemNumber) { TalkingDataGA.Record("TDGAItem.OnUse", item, itemNumber); }
}

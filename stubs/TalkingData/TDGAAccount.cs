// Stand-in for the TalkingData game analytics SDK: records the calls, sends nothing (see README).
// The account type enum is the game's own (AccountType), so it is taken here as any enum.
public class TDGAAccount
{
    readonly string id;

    TDGAAccount(string accountId) { id = accountId; }

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataGA.Record("TDGAAccount.SetAccount", accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountName(string accountName) { TalkingDataGA.Record("TDGAAccount.SetAccountName", id, accountName); }
    public void SetAccountType(System.Enum type) { TalkingDataGA.Record("TDGAAccount.SetAccountType", id, type); }
    public void SetLevel(int level) { TalkingDataGA.Record("TDGAAccount.SetLevel", id, level); }
    public void SetGameServer(string gameServer) { TalkingDataGA.Record("TDGAAccount.SetGameServer", id, gameServer); }
}

/// <summary>
/// Guild member management codes sent with and read back from message 3306, and guild duty ids.
/// </summary>
public class GuildRelated
{
    public enum ManageOpType : byte
    {
        Promotion = 0,
        Demotion = 1,
        Expulsion = 2,
        ApproveIn = 3,
        Reject = 4,
        ClearApprovers = 5,
        TransferLeader = 6,
    }

    public enum DutyType : byte
    {
        GUILD_LEADER = 1,
        GUILD_ASSISTANT = 2,
        GUILD_CORE = 3,
        GUILD_MEMBER = 4,
        GUILD_TRAINEE = 5,
    }
}

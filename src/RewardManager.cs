/// <summary>
/// 奖励管理：奖励/花费的货币类型
/// </summary>
public class RewardManager
{
    /// <summary>
    /// Currency codes as the reward and cost types carry them (PlayerManager.EnumPlayerValue:
    /// 3 黄金, 4 银元宝, 5 金元宝), each given the code whose icon WeaponForgeGUI draws for it.
    /// Constants of the byte the messages send, so a byte type can be switched on them.
    /// </summary>
    public static class ENUM_REWARD
    {
        public const byte REWARD_INGOT = 3;         //黄金
        public const byte REWARD_BIND_INGOT = 4;    //银元宝
        public const byte REWARD_YINPIAO = 5;       //金元宝
    }
}

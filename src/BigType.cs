/// <summary>
/// Guild battle scene types (SceneManager.bigType).
/// </summary>
public enum BigType
{
    GUILD_BATTLE = 13,
    GUILD_ACTIVITY_BATTLE = 15,
    GUILD_DEMESNE_BATTLE = 16,
    TOWER_BATTLE = 17,
    GUILD_ACTIVITY_3 = 23,
}

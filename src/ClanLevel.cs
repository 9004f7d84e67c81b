/// <summary>
/// Clan level (ClanManager.ClanLevel, shown as "N V N").
/// </summary>
public enum ClanLevel
{
    MENG = 3,
}

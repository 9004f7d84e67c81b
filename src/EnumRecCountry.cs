/// <summary>
/// Camp of a recommend NPC (RecommendNPC.iCountry, 0 to 4).
/// </summary>
public enum EnumRecCountry
{
    QiXiong = 4,
}

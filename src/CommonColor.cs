/// <summary>
/// Colour indexes into CommonText.textColors and its style arrays.
/// </summary>
public enum CommonColor
{
    GuildDemesneHead = 0,
    CommonWhite = 2,
    GuildDemesneText1 = 2,
    C_LevelRed = 9,
}

/// <summary>
/// Props quality (index into PackageManager.iEnumQuality / strEnumQuality).
/// </summary>
public enum EnumStuffQuality
{
    Purple = 5,
    Orange = 6,
    Gold = 7,
}

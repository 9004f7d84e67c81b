/// <summary>
/// Props quality (PackageManager.strEnumQuality index).
/// </summary>
public enum PROPS_QUALITY_DEFINE
{
    PROPS_QUALITY_NONE = 0,
    PROPS_QUALITY_ORANGE = 6,
    PROPS_QUALITY_NU = 7,
}

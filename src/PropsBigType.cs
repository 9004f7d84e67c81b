/// <summary>
/// Props big type (index into PackageManager.iEnumBigType / strEnumBigType).
/// </summary>
public enum PropsBigType
{
    BIG_TYPE_EQUIP = 1,
    BIG_TYPE_FASHIONDRESS = 8,
}

/// <summary>
/// Props quality (PackageManager.strEnumQuality index): from QualityParagon up the frame flashes,
/// QualityMythical is the highest.
/// </summary>
public enum PropsQualityType
{
    QualityParagon = 5,
    QualityMythical = 7,
}

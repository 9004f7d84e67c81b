using UnityEngine;

/// <summary>
/// Shared font and size presets, scaled by Utils.scaleX when loaded.
/// </summary>
public class CommonFont
{
    /// <summary>
    /// 普通字体集
    /// </summary>
    public static Font commonFont;              //公用字体

    public static int bigSize = 20;             //字体大小
    public static int normalSize = 16;
    public static int littleSize = 14;
    public static int smallSize = 12;
    public static int miniSize = 10;

    private const int baseBigSize = 20;
    private const int baseNormalSize = 16;
    private const int baseLittleSize = 14;
    private const int baseSmallSize = 12;
    private const int baseMiniSize = 10;

    /// <summary>
    /// 加载
    /// </summary>
    public static void Load(bool isLoad)
    {
        if (isLoad)
        {
            if (!commonFont)
            {
                commonFont = Resources.Load("Font/Font", typeof(Font)) as Font;
            }
            // The base values are multiplied. For example, with scaleX 1.5 bigSize 20 becomes
            // 30, and the int cast truncates, so 1.25 * 14 gives 17.
            bigSize = (int)(Utils.scaleX * baseBigSize);
            normalSize = (int)(Utils.scaleX * baseNormalSize);
            littleSize = (int)(Utils.scaleX * baseLittleSize);
            smallSize = (int)(Utils.scaleX * baseSmallSize);
            miniSize = (int)(Utils.scaleX * baseMiniSize);
        }
        else
        {
            commonFont = null;
        }
    }
}

/*
 * Builds a shared table of fifteen text colors and, from it, ready-made IMGUI styles that other
 * code reads through static fields. Load fills textColors first and derives a hex string for each
 * color. It then creates style arrays for four font sizes and several alignments, and index i of
 * every array draws in textColors[i]. All styles take their font and size from CommonFont at the
 * moment Load runs, so CommonFont must be set up before the call. Every field stays null until
 * Load has run once, and each later call replaces all arrays and styles with new objects rather
 * than editing the old ones.
 */
using UnityEngine;

public class CommonText {

    /// <summary>
    /// The single styles declared here are not indexed by color: each has its own fixed text color,
    /// and all but HpTextStyle use CommonFont.bigSize.
    /// </summary>
    public static GUIStyle TextAreaStyle;
    public static GUIStyle TextLabelStyle;
    public static GUIStyle SystemInfoStyle;
    public static GUIStyle TextInfoStyle;
    public static GUIStyle NameTextStyle1;
    public static GUIStyle NameTextStyle2;

    public static GUIStyle HpTextStyle;

    /// <summary>
    /// Holds fifteen entries once Load runs, and every styled array below has this same length, so
    /// a color index from 0 to 14 is valid for any of them.
    /// </summary>
    public static Color[] textColors;      //文字基础颜色，字体黄色，灰色，白色，绿色，蓝色，紫色，橙色，黄色，粉色，红色
    /// <summary>
    /// Entry i is Utils.ColorToHex of textColors[i], so code that needs a color as a string and
    /// code that draws with a style can share one index.
    /// </summary>
    public static string[] strTextColors;
    // Style indexes: names and values in white, their labels in the brown of slot 12.
    public const int STYLE_COMMON_PLAYERNAME = 2;
    /// <summary>
    /// Because each array slot uses the color of the same index, str18leftStyles[STYLE_TIME] draws
    /// in textColors[12] = (151, 109, 60) / 255, about (0.59, 0.43, 0.24).
    /// </summary>
    public const int STYLE_TIME = 12;

    /// <summary>
    /// The number in each field name marks the CommonFont size used (14 smallSize, 16 littleSize,
    /// 18 normalSize, 22 bigSize), and the rest of the name gives the TextAnchor; each array holds
    /// one style per text color.
    /// </summary>
    public static GUIStyle[] str14leftStyles;
    public static GUIStyle[] str14middleStyles;
    public static GUIStyle[] str14rightStyles;
    public static GUIStyle[] str14lowerrightStyles;
    public static GUIStyle[] str14upperleftStyles;

    public static GUIStyle[] str16leftStyles;
    public static GUIStyle[] str16middleStyles;
    public static GUIStyle[] str16rightStyles;
    public static GUIStyle[] str16lowerrightStyles;
    public static GUIStyle[] str16upperleftStyles;

    public static GUIStyle[] str18leftStyles;
    public static GUIStyle[] str18upperleftStyles;
    public static GUIStyle[] str18middleStyles;
    public static GUIStyle[] str18rightStyles;

    public static GUIStyle[] str22leftStyles;
    public static GUIStyle[] str22upperleftStyles;
    public static GUIStyle[] str22middleStyles;
    public static GUIStyle[] str22rightStyles;

    /// <summary>
    /// Call only after CommonFont.commonFont and its sizes are set. Each style stores the font
    /// reference and copies the size value when it is created, so later changes to CommonFont sizes
    /// reach these styles only through another Load.
    /// </summary>
    public static void Load(bool isLoad) {

        //黄色，灰色，白色，绿色，蓝色，紫色，橙色，黄色，粉色，红色
        textColors = new Color[15];
        // Dividing by a float keeps each channel in floating point, whereas 223 / 255 with two int
        // operands would give 0. For example, slot 0 becomes about (0.875, 0.741, 0.357).
        float n255 = 255.0f;
        textColors[0] = new Color(223 / n255, 189 / n255, 91 / n255);
        textColors[1] = new Color(100 / n255, 100 / n255, 100 / n255);
        // Color(1, 1, 1) is full white, the slot that STYLE_COMMON_PLAYERNAME selects.
        textColors[2] = new Color(1, 1, 1);
        textColors[3] = new Color(160 / n255, 1, 0 / n255);
        textColors[4] = new Color(40 / n255, 156 / n255, 1);
        textColors[5] = new Color(230 / n255, 70 / n255, 1);
        textColors[6] = new Color(1, 100 / n255, 0);
        textColors[7] = new Color(1, 1, 0);
        textColors[8] = new Color(1, 84 / n255, 84 / n255);
        // Slots 9 to 11 take Unity's named constants instead of byte values divided by 255.
        textColors[9] = Color.red;
        textColors[10] = Color.green;
        textColors[11] = Color.black;

        textColors[12] = new Color(151 / n255, 109 / n255, 60 / n255);
        textColors[13] = new Color(1, 1, 190 / n255);
        textColors[14] = new Color(159 / n255, 165 / n255, 199 / n255);

        // This is filled slot by slot rather than in a loop, so adding a color means growing both
        // arrays and adding a line here as well as in textColors.
        strTextColors = new string[15];
        strTextColors[0] = Utils.ColorToHex(textColors[0]);
        strTextColors[1] = Utils.ColorToHex(textColors[1]);
        strTextColors[2] = Utils.ColorToHex(textColors[2]);
        strTextColors[3] = Utils.ColorToHex(textColors[3]);
        strTextColors[4] = Utils.ColorToHex(textColors[4]);
        strTextColors[5] = Utils.ColorToHex(textColors[5]);
        strTextColors[6] = Utils.ColorToHex(textColors[6]);
        strTextColors[7] = Utils.ColorToHex(textColors[7]);
        strTextColors[8] = Utils.ColorToHex(textColors[8]);
        strTextColors[9] = Utils.ColorToHex(textColors[9]);
        strTextColors[10] = Utils.ColorToHex(textColors[10]);
        strTextColors[11] = Utils.ColorToHex(textColors[11]);
        strTextColors[12] = Utils.ColorToHex(textColors[12]);
        strTextColors[13] = Utils.ColorToHex(textColors[13]);
        strTextColors[14] = Utils.ColorToHex(textColors[14]);


        // Sizing each array from textColors.Length keeps it in step with the color table, so a new
        // color gets a style in every array without touching these loops. Each iteration makes a
        // fresh GUIStyle, so no two indices share one style object.
        str14leftStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str14leftStyles.Length; j++) {
            str14leftStyles[j] = new GUIStyle();
            // The font reference is read from CommonFont at this point; if commonFont is still
            // null here, the style keeps a null font and GUI drawing uses the current skin's
            // default font.
            str14leftStyles[j].font = CommonFont.commonFont;
            str14leftStyles[j].fontSize = CommonFont.smallSize;
            str14leftStyles[j].alignment = TextAnchor.MiddleLeft;
            // Every array style wraps words, so text longer than its rect breaks onto extra lines
            // instead of running past the right edge.
            str14leftStyles[j].wordWrap = true;
            str14leftStyles[j].normal.textColor = textColors[j];
        }

        str14middleStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str14middleStyles.Length; j++) {
            str14middleStyles[j] = new GUIStyle();
            str14middleStyles[j].font = CommonFont.commonFont;
            str14middleStyles[j].fontSize = CommonFont.smallSize;
            str14middleStyles[j].alignment = TextAnchor.MiddleCenter;
            str14middleStyles[j].wordWrap = true;
            str14middleStyles[j].normal.textColor = textColors[j];
        }
        str14rightStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str14rightStyles.Length; j++) {
            str14rightStyles[j] = new GUIStyle();
            str14rightStyles[j].font = CommonFont.commonFont;
            str14rightStyles[j].fontSize = CommonFont.smallSize;
            str14rightStyles[j].alignment = TextAnchor.MiddleRight;
            str14rightStyles[j].wordWrap = true;
            str14rightStyles[j].normal.textColor = textColors[j];
        }
        str14lowerrightStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str14lowerrightStyles.Length; j++) {
            str14lowerrightStyles[j] = new GUIStyle();
            str14lowerrightStyles[j].font = CommonFont.commonFont;
            str14lowerrightStyles[j].fontSize = CommonFont.smallSize;
            // LowerRight pins text to the bottom right corner of its rect, while the upper-left
            // arrays pin it to the top left, so wrapped text grows away from those corners.
            str14lowerrightStyles[j].alignment = TextAnchor.LowerRight;
            str14lowerrightStyles[j].wordWrap = true;
            str14lowerrightStyles[j].normal.textColor = textColors[j];
        }
        str14upperleftStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str14upperleftStyles.Length; j++) {
            str14upperleftStyles[j] = new GUIStyle();
            str14upperleftStyles[j].font = CommonFont.commonFont;
            str14upperleftStyles[j].fontSize = CommonFont.smallSize;
            str14upperleftStyles[j].alignment = TextAnchor.UpperLeft;
            str14upperleftStyles[j].wordWrap = true;
            str14upperleftStyles[j].normal.textColor = textColors[j];
        }

        // The 16 group repeats the five alignments of the 14 group, using CommonFont.littleSize in
        // place of smallSize.
        str16leftStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str16leftStyles.Length; j++) {
            str16leftStyles[j] = new GUIStyle();
            str16leftStyles[j].font = CommonFont.commonFont;
            str16leftStyles[j].fontSize = CommonFont.littleSize;
            str16leftStyles[j].alignment = TextAnchor.MiddleLeft;
            str16leftStyles[j].wordWrap = true;
            str16leftStyles[j].normal.textColor = textColors[j];
        }

        str16middleStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str16middleStyles.Length; j++) {
            str16middleStyles[j] = new GUIStyle();
            str16middleStyles[j].font = CommonFont.commonFont;
            str16middleStyles[j].fontSize = CommonFont.littleSize;
            str16middleStyles[j].alignment = TextAnchor.MiddleCenter;
            str16middleStyles[j].wordWrap = true;
            str16middleStyles[j].normal.textColor = textColors[j];
        }
        str16rightStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str16rightStyles.Length; j++) {
            str16rightStyles[j] = new GUIStyle();
            str16rightStyles[j].font = CommonFont.commonFont;
            str16rightStyles[j].fontSize = CommonFont.littleSize;
            str16rightStyles[j].alignment = TextAnchor.MiddleRight;
            str16rightStyles[j].wordWrap = true;
            str16rightStyles[j].normal.textColor = textColors[j];
        }
        str16lowerrightStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str16lowerrightStyles.Length; j++) {
            str16lowerrightStyles[j] = new GUIStyle();
            str16lowerrightStyles[j].font = CommonFont.commonFont;
            str16lowerrightStyles[j].fontSize = CommonFont.littleSize;
            str16lowerrightStyles[j].alignment = TextAnchor.LowerRight;
            str16lowerrightStyles[j].wordWrap = true;
            str16lowerrightStyles[j].normal.textColor = textColors[j];
        }
        str16upperleftStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str16upperleftStyles.Length; j++) {
            str16upperleftStyles[j] = new GUIStyle();
            str16upperleftStyles[j].font = CommonFont.commonFont;
            str16upperleftStyles[j].fontSize = CommonFont.littleSize;
            str16upperleftStyles[j].alignment = TextAnchor.UpperLeft;
            str16upperleftStyles[j].wordWrap = true;
            str16upperleftStyles[j].normal.textColor = textColors[j];
        }

        // The 18 and 22 groups each have four alignments: left, upper left, middle and right, with
        // no lower-right array.
        str18leftStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str18leftStyles.Length; j++) {
            str18leftStyles[j] = new GUIStyle();
            str18leftStyles[j].font = CommonFont.commonFont;
            str18leftStyles[j].fontSize = CommonFont.normalSize;
            str18leftStyles[j].alignment = TextAnchor.MiddleLeft;
            str18leftStyles[j].wordWrap = true;
            str18leftStyles[j].normal.textColor = textColors[j];
        }
        str18upperleftStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str18upperleftStyles.Length; j++) {
            str18upperleftStyles[j] = new GUIStyle();
            str18upperleftStyles[j].font = CommonFont.commonFont;
            str18upperleftStyles[j].fontSize = CommonFont.normalSize;
            str18upperleftStyles[j].alignment = TextAnchor.UpperLeft;
            str18upperleftStyles[j].wordWrap = true;
            str18upperleftStyles[j].normal.textColor = textColors[j];
        }

        str18middleStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str18middleStyles.Length; j++) {
            str18middleStyles[j] = new GUIStyle();
            str18middleStyles[j].font = CommonFont.commonFont;
            str18middleStyles[j].fontSize = CommonFont.normalSize;
            str18middleStyles[j].alignment = TextAnchor.MiddleCenter;
            str18middleStyles[j].wordWrap = true;
            str18middleStyles[j].normal.textColor = textColors[j];
        }
        str18rightStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str18rightStyles.Length; j++) {
            str18rightStyles[j] = new GUIStyle();
            str18rightStyles[j].font = CommonFont.commonFont;
            str18rightStyles[j].fontSize = CommonFont.normalSize;
            str18rightStyles[j].alignment = TextAnchor.MiddleRight;
            str18rightStyles[j].wordWrap = true;
            str18rightStyles[j].normal.textColor = textColors[j];
        }

        str22leftStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str22leftStyles.Length; j++) {
            str22leftStyles[j] = new GUIStyle();
            str22leftStyles[j].font = CommonFont.commonFont;
            str22leftStyles[j].fontSize = CommonFont.bigSize;
            str22leftStyles[j].alignment = TextAnchor.MiddleLeft;
            str22leftStyles[j].wordWrap = true;
            str22leftStyles[j].normal.textColor = textColors[j];
        }
        str22upperleftStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str22upperleftStyles.Length; j++) {
            str22upperleftStyles[j] = new GUIStyle();
            str22upperleftStyles[j].font = CommonFont.commonFont;
            str22upperleftStyles[j].fontSize = CommonFont.bigSize;
            str22upperleftStyles[j].alignment = TextAnchor.UpperLeft;
            str22upperleftStyles[j].wordWrap = true;
            str22upperleftStyles[j].normal.textColor = textColors[j];
        }
        str22middleStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str22middleStyles.Length; j++) {
            str22middleStyles[j] = new GUIStyle();
            str22middleStyles[j].font = CommonFont.commonFont;
            str22middleStyles[j].fontSize = CommonFont.bigSize;
            str22middleStyles[j].alignment = TextAnchor.MiddleCenter;
            str22middleStyles[j].wordWrap = true;
            str22middleStyles[j].normal.textColor = textColors[j];
        }
        str22rightStyles = new GUIStyle[textColors.Length];
        for (int j = 0; j < str22rightStyles.Length; j++) {
            str22rightStyles[j] = new GUIStyle();
            str22rightStyles[j].font = CommonFont.commonFont;
            str22rightStyles[j].fontSize = CommonFont.bigSize;
            str22rightStyles[j].alignment = TextAnchor.MiddleRight;
            str22rightStyles[j].wordWrap = true;
            str22rightStyles[j].normal.textColor = textColors[j];
        }

        // Single styles that do not set wordWrap keep the GUIStyle default of false and draw their
        // text on one line.
        TextInfoStyle = new GUIStyle();
        TextInfoStyle.normal.textColor = Color.white;
        TextInfoStyle.alignment = TextAnchor.UpperLeft;
        TextInfoStyle.wordWrap = true;
        TextInfoStyle.font = CommonFont.commonFont;
        TextInfoStyle.fontSize = CommonFont.bigSize;

        // NameTextStyle1 and NameTextStyle2 differ only in text color, black versus white;
        // alignment, font and size match.
        NameTextStyle1 = new GUIStyle();
        NameTextStyle1.normal.textColor = Color.black;
        NameTextStyle1.alignment = TextAnchor.MiddleCenter;
        NameTextStyle1.font = CommonFont.commonFont;
        NameTextStyle1.fontSize = CommonFont.bigSize;

        NameTextStyle2 = new GUIStyle();
        NameTextStyle2.normal.textColor = Color.white;
        NameTextStyle2.alignment = TextAnchor.MiddleCenter;
        NameTextStyle2.font = CommonFont.commonFont;
        NameTextStyle2.fontSize = CommonFont.bigSize;

        TextAreaStyle = new GUIStyle();
        TextAreaStyle.normal.textColor = Color.white;
        TextAreaStyle.alignment = TextAnchor.MiddleCenter;
        TextAreaStyle.wordWrap = true;
        TextAreaStyle.font = CommonFont.commonFont;
        TextAreaStyle.fontSize = CommonFont.bigSize;

        TextLabelStyle = new GUIStyle();
        TextLabelStyle.normal.textColor = Color.white;
        TextLabelStyle.alignment = TextAnchor.MiddleLeft;
        TextLabelStyle.font = CommonFont.commonFont;
        TextLabelStyle.fontSize = CommonFont.bigSize;

        SystemInfoStyle = new GUIStyle();
        // Color.red is used directly rather than textColors[9], so changing slot 9 does not
        // recolor this style.
        SystemInfoStyle.normal.textColor = Color.red;
        SystemInfoStyle.alignment = TextAnchor.MiddleLeft;
        SystemInfoStyle.wordWrap = true;
        SystemInfoStyle.font = CommonFont.commonFont;
        SystemInfoStyle.fontSize = CommonFont.bigSize;

        // HpTextStyle is the only single style built at smallSize, the size of the 14 group.
        HpTextStyle = new GUIStyle();
        HpTextStyle.normal.textColor = Color.white;
        HpTextStyle.alignment = TextAnchor.MiddleCenter;
        HpTextStyle.font = CommonFont.commonFont;
        HpTextStyle.fontSize = CommonFont.smallSize;
    }
}

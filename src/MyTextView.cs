/*
 * Parses a string with inline <Attr ...> tags into styled runs and draws them with Unity GUI
 * labels, turning runs that carry an event id into buttons. The constructor runs ComputeContent,
 * which scans the text with a stack of attribute indices and records each kept character in
 * charData, tagged with the index on top of the stack. DoSetString then merges neighbouring
 * characters that share an attribute into measured runs in stringData, ending a line when a fixed
 * width is reached. Draw walks those runs from the SetStartPos origin and returns the event id of
 * a clicked run. attrArray links both phases: entry 0 is the default style, and each changing tag
 * appends one entry.
 */
using UnityEngine;
using System.Collections.Generic;
//<Attr <>>是属性
//<E \d+>是响应
/// <summary>
/// 多彩文本类
/// </summary>
public class MyTextView
{
    /// <summary>
    /// One parsed character together with the attrArray index that styles it; it lives only until
    /// DoSetString turns the characters into runs.
    /// </summary>
    private class MyChar
    {
        public char c;             //char值
        public int attrId;      //此字符属性

        public MyChar()
        {            
        }
    } 
    /// <summary>
    /// A run of characters sharing one attribute, with its measured size; toNewLine marks the last
    /// run of a line, so Draw moves down a row after it.
    /// </summary>
    private class MyString
    {
        public string txt;         //string值
        public int attrId;      //此字符属性
        public float width;        //string实际打印长度
        public float height;       //sting实际打印宽度
        public int type;        //0：writeString， 1：newLine，
        public bool toNewLine;
        /// <summary>
        /// Copied from the run's attribute when the run is built; a value of 0 or more makes Draw
        /// render the run as a button.
        /// </summary>
        public int iButtonEvent;//响应
        public MyString()
        {
            
        }
    }
    /// <summary>
    /// 字体属性类
    /// </summary>
    private class Attribute
    {
        public Color textColor;
        public int iSize;
        public TextAnchor textAnchor;
        public FontStyle fontStyle;

        /// <summary>
        /// -1 means no event; an E option followed by digits inside a tag sets it.
        /// </summary>
        public int iButtonEvent;

        public Attribute(Color defaultColor, int size)
        {
            textColor = defaultColor;
            iSize = size;
            textAnchor = TextAnchor.MiddleCenter;
            fontStyle = FontStyle.Normal;
            iButtonEvent = -1;
        }

        /// <summary>
        /// Returns an independent copy, so a nested tag can change its own attribute without
        /// touching the one it inherits from; null input gives null.
        /// </summary>
        public static Attribute Clone(Attribute attr)
        {
            if(attr == null)
            {
                return null;
            }
            return new Attribute(attr.textColor, attr.iSize)
                                {
                                    textColor = attr.textColor,
                                    iSize = attr.iSize,
                                    textAnchor = attr.textAnchor,
                                    fontStyle = attr.fontStyle,
                                    iButtonEvent = attr.iButtonEvent
                                };
        }
    }
    private string content;             //文本
    private bool isFixedRange;          //是否具有固定打印范围
    private bool isMultiColor;          //是否不是单色打印
    /// <summary>
    /// The fixed layout width when one was given; otherwise DoSetString sets it to the summed width
    /// of all runs.
    /// </summary>
    private float fWidth;
    /// <summary>
    /// The fixed height (a negative value is clamped to 0) or, when not fixed, the sum of the line
    /// heights accumulated in DoSetString.
    /// </summary>
    private float fHeight;
    /// <summary>
    /// Summed line heights, gathered whether or not the height is fixed; RealRect reports it when
    /// the height is not fixed.
    /// </summary>
    private float fRealHeight;
    private float fStartY;
    private float fStartX;
    /// <summary>
    /// True when the constructor got a width other than -1; only then does DoSetString break lines.
    /// </summary>
    private bool isFixedWidth;
    private bool isFixedHeight;                            

    private GUIStyle myStyle;                           //myStyle

    private List<MyChar> charData; //初始化打印List
    private List<MyString> stringData; //按属性整合的打印List    

    /// <summary>
    /// Runs and characters refer to entries by index, and entries are only ever appended, so
    /// indices stay valid.
    /// </summary>
    private List<Attribute> attrArray;
    private int iFontSize;

    /// <summary>
    /// Passing -1 for width or height sizes that dimension to the content. The text is parsed and
    /// measured here, so the view is ready for Draw as soon as it is built. A negative height other
    /// than -1 becomes a fixed height of 0.
    /// </summary>
    public MyTextView(string text, Color color, float width = -1, float height = -1, int size = -1)
    {
        content = text;
        InitGUIStyle(color);
        if (size == -1)
            size = CommonFont.normalSize;
        iFontSize = size;
        charData = new List<MyChar>();
        stringData = new List<MyString>();
        attrArray = new List<Attribute>();
        // Entry 0 is the base style built from the constructor color and size; the parser's
        // attribute stack starts on it.
        attrArray.Add(new Attribute(color, iFontSize));
        fWidth = width;
        fHeight = height;
        if (fHeight < 0)
            fHeight = 0;
        isFixedRange = false;
        isFixedWidth = !(fWidth==-1);
        isFixedHeight = !(height == -1);
        ComputeContent();
    }
    /// <summary>
    /// 绘制此GUI，一般都在OnGUI()中调用
    /// </summary>
    /// <returns>被点中标签响应ID，无时-1</returns>
    public int Draw()
    {
        // Must run inside OnGUI, because it issues GUI.Label and GUI.Button calls. Returns -1 when
        // the text is null or nothing was clicked.
        if (content == null)
            return -1;
		
        int iButtonId = -1;
        if (isFixedRange)
        {
			
        }
        else
        {
            // The pen starts at the SetStartPos origin; fTmpHeight tracks the tallest run on the
            // current line so the next row clears it.
            float fTmpX = fStartX;
            float fTmpY = fStartY;
            float fTmpHeight = 0;
            for (int i = 0; i < stringData.Count; i++)
            {
                // Each run pushes its attribute into the shared style before drawing; only the
                // text color is put back afterwards, and the other fields are set again by the
                // next run.
                Color store = myStyle.normal.textColor;
                myStyle.normal.textColor = attrArray[stringData[i].attrId].textColor;
                myStyle.fontSize = attrArray[stringData[i].attrId].iSize;
                myStyle.fontStyle = attrArray[stringData[i].attrId].fontStyle;
                myStyle.alignment = attrArray[stringData[i].attrId].textAnchor;
                GUI.Label(new Rect(fTmpX, fTmpY, stringData[i].width, stringData[i].height), stringData[i].txt, myStyle);
                if (stringData[i].iButtonEvent >= 0)
                {
                    // GUI.Button returns true in the GUI event where the run is clicked, and that
                    // run's event id becomes the return value.
                    if (GUI.Button(new Rect(fTmpX, fTmpY, stringData[i].width, stringData[i].height), stringData[i].txt, myStyle))
                    {
                        iButtonId = stringData[i].iButtonEvent;
                    }
                }
                else 
                {
                    GUI.Label(new Rect(fTmpX, fTmpY, stringData[i].width, stringData[i].height), stringData[i].txt, myStyle);
                }
                myStyle.normal.textColor = store;
                // Runs on a line are placed side by side, with x advanced by each run's measured
                // width.
                fTmpX += stringData[i].width;
                //重新计算下一行高度
                if (fTmpHeight < stringData[i].height)
                    fTmpHeight = stringData[i].height;

                // After a line's last run, y drops by that line's tallest run and x returns to the
                // left edge.
                if (stringData[i].toNewLine)
                {
                    fTmpY += fTmpHeight;
                    fTmpX = fStartX;
                    // With a fixed height, drawing stops when the next line, taken as tall as the
                    // one just finished, would pass fHeight. E.g. fHeight 40 with 20-high lines:
                    // after line one 20+20=40 is not over, so line two draws; after line two
                    // 40+20=60 stops it.
                    if (isFixedHeight)
                    {
                        //需要判断是否超高
                        if (fTmpY + fTmpHeight - fStartY > fHeight)
                        {
                            break;
                        }
                    }
                    fTmpHeight = 0;
                }
            }
        }
        return iButtonId;
    }
    /// <summary>
    /// 设置文本起始坐标
    /// </summary>
    /// <param name="x">x</param>
    /// <param name="y">y</param>
    public void SetStartPos(float x, float y)
    {
        // Only moves the drawing origin; the runs are not measured again.
        fStartX = x;
        fStartY = y;
    }

    public Rect RealRect
    {
        get
        {
            // Width is fWidth; height is the fixed height when one was given, otherwise the summed
            // line heights.
            Rect rect = new Rect(fStartX, fStartY, fWidth, fHeight);
            if (!isFixedHeight)
            {
                rect.height = fRealHeight;
            }
            return rect;
        }
    }
    /// <summary>
    /// 文本真实长度
    /// </summary>
    public float Width
    {
        get
        {
            // The fixed width if one was given; otherwise the sum of all run widths, since without
            // a fixed width nothing wraps.
            return fWidth;
        }
    }
    /// <summary>
    /// 文本真实高度
    /// </summary>
    public float Height
    {
        get
        {
            // The fixed height if one was given; otherwise the line heights accumulated while the
            // runs were built.
            return fHeight;
        }
    }

    private void InitGUIStyle(Color color)
    {
        // Draw uses this one style for every run and overwrites its color, size, font style and
        // alignment before each label.
        myStyle = new GUIStyle();
        myStyle.font = CommonFont.commonFont;
        myStyle.fontSize = CommonFont.normalSize;
        myStyle.normal.textColor = color;
        myStyle.alignment = TextAnchor.MiddleCenter;
        myStyle.fontStyle = FontStyle.Normal;
    }

    /// <summary>
    /// 计算文本，结果存储于fWidth(若不是固定长度模式下)，fHeight（若不是固定长度模式下）、attrArray、stringData
    /// </summary>
    private void ComputeContent()
    {
        // Null text produces no runs, and Draw then returns -1.
        if (content == null)
            return;

        // Stack of attrArray indices. An opening tag that changes something pushes a new index,
        // </Attr> pops one, and each character takes the index on top. The bottom entry 0 is never
        // popped.
        List<int> stackOfAttrId = new List<int>();
        stackOfAttrId.Add(0);
        for (int i = 0; i < content.Length;)
        {
            // A tag is only tried when at least seven characters remain from the '<', which is the
            // length of both "<Attr >" and "</Attr>"; a shorter tail is printed as plain text.
            if (content.Substring(i, 1) == "<" && i + 6 < content.Length)
            {
                int saveCount = i;
                bool isAttr = false;
                //check if the first 5 char is "<Attr "
                if (content[i + 1] == 'A' &&
                    content[i + 2] == 't' &&
                    content[i + 3] == 't' &&
                    content[i + 4] == 'r' &&
                    content[i + 5] == ' ')
                {
                    isAttr = true;
                }
                if (isAttr)
                {
                    i += 6;
                    int attrId = stackOfAttrId[stackOfAttrId.Count - 1];
                    // The new attribute starts as a copy of the one on top of the stack, so nested
                    // tags inherit everything they don't override.
                    Attribute newAttr = Attribute.Clone(attrArray[attrId]);
                    bool isEndFlag = false;
                    bool isChanged = false;

                    // Reads option letters up to '>'. The loop's own i++ steps past each letter,
                    // so sub-parsers that consume digits step i back by one to land the increment
                    // on the first unread character. Letters that are not options are skipped.
                    for (; i < content.Length && !isEndFlag; i++)
                    {
                        switch (content[i])
                        {
                            #region 判断终止符
                            case '>':
                                isEndFlag = true;
                                break;
                            #endregion

                            #region 判断对齐方式
                            case 'A':
                            case 'a':
                                int alignType = 0;
                                i++;
                                while (i < content.Length)
                                {
                                    if (IsDigit(content[i]))
                                    {
                                        alignType = alignType * 10 + content[i] - '0';
                                        i++;
                                    }
                                    else
                                        break;
                                }
                                // A1 to A9 choose the anchor: 1-3 lower, 4-6 middle, 7-9 upper,
                                // each in the order center, left, right; e.g. "A5" gives
                                // MiddleLeft. Any other number leaves the anchor as inherited.
                                if (alignType > 0 && alignType < 10)
                                {
                                    switch (alignType)
                                    {
                                        case 1:
                                            newAttr.textAnchor = TextAnchor.LowerCenter;
                                            break;
                                        case 2:
                                            newAttr.textAnchor = TextAnchor.LowerLeft;
                                            break;
                                        case 3:
                                            newAttr.textAnchor = TextAnchor.LowerRight;
                                            break;
                                        case 4:
                                            newAttr.textAnchor = TextAnchor.MiddleCenter;
                                            break;
                                        case 5:
                                            newAttr.textAnchor = TextAnchor.MiddleLeft;
                                            break;
                                        case 6:
                                            newAttr.textAnchor = TextAnchor.MiddleRight;
                                            break;
                                        case 7:
                                            newAttr.textAnchor = TextAnchor.UpperCenter;
                                            break;
                                        case 8:
                                            newAttr.textAnchor = TextAnchor.UpperLeft;
                                            break;
                                        case 9:
                                            newAttr.textAnchor = TextAnchor.UpperRight;
                                            break;
                                    }
                                    isChanged = true;
                                }
                                // Steps back so the outer loop's increment lands on the first
                                // character after the digits.
                                i--;
                                break;
                            #endregion

                            #region 判断加粗
                            case 'B':
                            case 'b':
                                newAttr.fontStyle = FontStyle.Bold;
                                isChanged = true;
                                break;
                            #endregion

                            #region 判断斜体
                            case 'I':
                            case 'i':
                                newAttr.fontStyle = FontStyle.Italic;
                                isChanged = true;
                                break;
                            #endregion

                            #region 判断下划线
                            case 'U':
                            case 'u':
                                // U changes no attribute field but still counts as a change, so
                                // the tag pushes a copy of the current style.
                                isChanged = true;
                                break;
                            #endregion

                            #region 响应事件
                            case 'E':
                            case 'e':
                                // E followed by digits sets the event id, parsed again as each
                                // digit is added; e.g. "E12" gives 12. A bare E just before '>'
                                // leaves the id as inherited. If the digits grow too large for
                                // int.Parse, the id keeps its last parsed value and the change
                                // flag is cleared.
                                i++;
                                if (content[i] == '>')
                                {
                                    i--;
                                    break;
                                }
                                else
                                {
                                    string bId = string.Empty;
                                    while (i < content.Length)
                                    {
                                        if (IsDigit(content[i]))
                                        {
                                            try
                                            {
                                                isChanged = true;
                                                bId += content[i];
                                                newAttr.iButtonEvent = int.Parse(bId);
                                            }
                                            catch (System.Exception)
                                            {
                                                i--;
                                                isChanged = false;
                                                break;
                                            }
                                            i++;
                                        }
                                        else
                                        {
                                            i--;
                                            break;
                                        }
                                    }
                                }
                                break;
                            #endregion

                            #region 判断颜色
                            case 'C':
                            case 'c':
                                // C takes either one color letter (B black, C cyan, G green, L
                                // blue, M magenta, R red, W white, Y yellow) or eight hex digits
                                // in RRGGBBAA order; e.g. "CFF000080" gives red with alpha
                                // 128/255, about 0.50.
                                bool isColorSet = false;
                                i++;
                                if (content[i] == '>')
                                {
                                    i--;
                                    break;
                                }
                                if (!IsDigit(content[i]))
                                {
                                    switch (content[i])
                                    {
                                        case 'B':
                                        case 'b':
                                            // B and C are also hex digits, so they mean black or
                                            // cyan only when '>' follows at once; otherwise the
                                            // text falls through to the hex check below.
                                            if (content[i + 1] == '>')
                                            {
                                                newAttr.textColor = Color.black;
                                                isChanged = true;
                                                isColorSet = true;
                                            }
                                            break;
                                        case 'C':
                                        case 'c':
                                            if (content[i + 1] == '>')
                                            {
                                                newAttr.textColor = Color.cyan;
                                                isChanged = true;
                                                isColorSet = true;
                                            }
                                            break;
                                        case 'G':
                                        case 'g':
                                            newAttr.textColor = Color.green;
                                            isChanged = true;
                                            isColorSet = true;
                                            break;
                                        case 'L':
                                        case 'l':
                                            newAttr.textColor = Color.blue;
                                            isChanged = true;
                                            isColorSet = true;
                                            break;
                                        case 'M':
                                        case 'm':
                                            newAttr.textColor = Color.magenta;
                                            isChanged = true;
                                            isColorSet = true;
                                            break;
                                        case 'R':
                                        case 'r':
                                            newAttr.textColor = Color.red;
                                            isChanged = true;
                                            isColorSet = true;
                                            break;
                                        case 'W':
                                        case 'w':
                                            newAttr.textColor = Color.white;
                                            isChanged = true;
                                            isColorSet = true;
                                            break;
                                        case 'Y':
                                        case 'y':
                                            newAttr.textColor = Color.yellow;
                                            isChanged = true;
                                            isColorSet = true;
                                            break;
                                        default:
                                            break;
                                    }

                                }
                                // Needs eight hex characters starting at i, plus one more after
                                // them, which the closing '>' provides. On success i moves to the
                                // last hex digit, and the outer increment steps past it.
                                if (i + 7 < content.Length && !isColorSet)
                                {
                                    if (IsHex(content[i]) &&
                                        IsHex(content[i + 1]) &&
                                        IsHex(content[i + 2]) &&
                                        IsHex(content[i + 3]) &&
                                        IsHex(content[i + 4]) &&
                                        IsHex(content[i + 5]) &&
                                        IsHex(content[i + 6]) &&
                                        IsHex(content[i + 7]))
                                    {
                                        string r = content.Substring(i, 2);
                                        string g = content.Substring(i + 2, 2);
                                        string b = content.Substring(i + 4, 2);
                                        string a = content.Substring(i + 6, 2);
                                        float fr = HexStringToInt(r) / 255.0f;
                                        float fg = HexStringToInt(g) / 255.0f;
                                        float fb = HexStringToInt(b) / 255.0f;
                                        float fa = HexStringToInt(a) / 255.0f;
                                        if (fr < 0 || fg < 0 || fb < 0 || fa < 0)
                                        {
                                            return;
                                        }
                                        newAttr.textColor = new Color(fr, fg, fb, fa);
                                        i += 7;
                                        isChanged = true;
                                    }
                                }
                                break;
                            #endregion

                            #region 判断字体大小
                            case 'S':
                            case 's':
                                // S followed by digits sets the font size, e.g. "S24". "S0" or an
                                // S with no digits leaves the size as inherited.
                                int fontSize = 0;
                                i++;
                                while (i < content.Length)
                                {
                                    if (IsDigit(content[i]))
                                    {
                                        fontSize = fontSize * 10 + (content[i] - '0');
                                        i++;
                                    }
                                    else
                                        break;
                                }
                                if (fontSize != 0)
                                {
                                    newAttr.iSize = fontSize;
                                    isChanged = true;
                                }
                                i--;
                                break;
                            #endregion

                            default:
                                break;
                        }
                    }
                    // A closed tag that changed something pushes its new attribute. A closed tag
                    // with no effective option, such as "<Attr X>", is printed as literal text,
                    // with every character from '<' through '>' in the current style.
                    if (isEndFlag)
                    {
                        if (isChanged)
                        {
                            stackOfAttrId.Add(attrArray.Count);
                            attrArray.Add(newAttr);
                            newAttr = null;
                            isChanged = false;
                        }
                        else
                        {
                            for (int j = saveCount; j < i; j++)
                            {
                                DoSetChar(content[j], stackOfAttrId[stackOfAttrId.Count - 1]);
                            }
                        }
                    }
                    else
                    {
                        // A tag with no closing '>' runs to the end of the text and is dropped:
                        // none of its characters are printed.
                        if (newAttr != null)
                        {
                            newAttr = null;
                        }
                    }
                    continue;
                }
                bool isEndAttr = false;
                if (content[i + 1] == '/' &&
                    content[i + 2] == 'A' &&
                    content[i + 3] == 't' &&
                    content[i + 4] == 't' &&
                    content[i + 5] == 'r' &&
                    content[i + 6] == '>')
                {
                    isEndAttr = true;
                }
                // "</Attr>" returns to the enclosing attribute. Extra closing tags have no effect,
                // because the base entry is never removed.
                if (isEndAttr)
                {
                    i += 7;
                    if (stackOfAttrId.Count > 1)
                    {
                        stackOfAttrId.RemoveAt(stackOfAttrId.Count - 1);
                    }
                    continue;
                }
            }
            // Any character that is not part of a recognized tag is recorded with the style on top
            // of the stack.
            DoSetChar(content[i], stackOfAttrId[stackOfAttrId.Count - 1]);
            i++;
        }
        stackOfAttrId = null;
        // Runs are built only after the whole string has been scanned, since they depend on the
        // final attribute of every character.
        DoSetString();
    }
    /// <summary>
    /// Control characters other than '\n' are dropped. A '\n' is kept and measured as part of its
    /// run, but Draw starts a new row only after runs marked toNewLine.
    /// </summary>
    private void DoSetChar(char _c, int _aAttrId)
    {
        if (_c < ' ' && _c != '\n')
            return;
        MyChar myChar = new MyChar();
        myChar.c = _c;
        myChar.attrId = _aAttrId;
        charData.Add(myChar);
    }

    /// <summary>
    /// Grows str one character at a time, measuring it with the style of the run so far. A run ends
    /// when the next character has another attribute or, with a fixed width, when the width already
    /// used on the line plus the run reaches fWidth.
    /// </summary>
    private void DoSetString()
    {
        // Empty input leaves stringData empty and keeps fWidth and fHeight at their constructor
        // values.
        if (charData.Count <= 0)
            return;
        string str = string.Empty + charData[0].c;
        int saveCount = 0;
        GUIStyle style = new GUIStyle();
        style.font = CommonFont.commonFont;
        float width = 0;
        float height = 0;
        float realWidth = 0;
        Vector2 strSize = new Vector2();
        for (int i = 1; i < charData.Count; i++)
        {
            // The previous character's attribute is the run's attribute, since a run is cut as
            // soon as the attribute changes.
            int attrId = charData[i - 1].attrId;
            style.fontSize = attrArray[attrId].iSize;
            style.alignment = attrArray[attrId].textAnchor;
            style.fontStyle = attrArray[attrId].fontStyle;
            strSize = style.CalcSize(new GUIContent(str));
            realWidth = width + strSize.x;
            // E.g. fWidth 100 with 60 already used on the line and a run measuring 45: realWidth
            // is 105, so the line breaks.
            bool isBreakToNewLine = isFixedWidth && realWidth >= fWidth;
            if (charData[i].attrId != charData[i - 1].attrId || isBreakToNewLine)
            {
                // When the run overshoots the limit, its last character is pushed back so it
                // begins the next run; a lone character at the start of a line stays, even if it
                // is wider than the limit.
                if (realWidth > fWidth && isFixedWidth && (str.Length > 1 || width > 0))
                {
                    i--;
                    str = str.Substring(0, str.Length - 1);
                    strSize = style.CalcSize(new GUIContent(str));
                }
                saveCount = i;
                MyString myString = new MyString();
                myString.txt = str;
                myString.attrId = attrId;
                myString.width = strSize.x;
                myString.height = strSize.y;
                myString.iButtonEvent = attrArray[attrId].iButtonEvent;
                //存储超高
                if (height < myString.height)
                {
                    height = myString.height;
                }
                // Ending a line resets the used width and adds the tracked height to fRealHeight.
                if (isBreakToNewLine)
                {
                    myString.toNewLine = true;
                    width = 0;
                    realWidth = 0;
                    fRealHeight += height;
                }
                else
                {
                    // Otherwise the next run starts to the right of this one on the same line.
                    width += myString.width;
                }
                //增加总宽度
                if (!isFixedWidth)
                {
                    // Without a fixed width nothing wraps, so fWidth ends as the width of all runs
                    // laid end to end.
                    fWidth += myString.width;
                }
                //增加总高度
                if (!isFixedHeight && isBreakToNewLine)
                {
                    fHeight += height;
                    height = 0;
                }
                stringData.Add(myString);
                // The character that ended the run, or the one pushed back, starts the next run.
                str = string.Empty + charData[i].c;
            }
            else
            {
                str += charData[i].c;
            }
        }
        // Flushes the trailing run that is still being built.
        if (str.Length > 0)
        {
            MyString myString = new MyString();
            myString.txt = str;
            myString.attrId = charData[charData.Count - 1].attrId;
            style.fontSize = attrArray[myString.attrId].iSize;
            style.alignment = attrArray[myString.attrId].textAnchor;
            style.fontStyle = attrArray[myString.attrId].fontStyle;
            myString.iButtonEvent = attrArray[myString.attrId].iButtonEvent;
            Vector2 size = style.CalcSize(new GUIContent(myString.txt));
            myString.width = size.x;
            myString.height = size.y;
            if (height < myString.height)
            {
                height = myString.height;
            }            
            //增加总高度
            if (!isFixedHeight)
                fHeight += height;
            fRealHeight += height;
            //增加总宽度
            if (!isFixedWidth)
            {
                fWidth += myString.width;
            }
            stringData.Add(myString);
        }
        // charData is scratch space for building runs and is emptied once they exist.
        charData.Clear();
    }


    /// <summary>
    /// Accepts ASCII 0-9 only, unlike char.IsDigit, which also accepts other Unicode digits.
    /// </summary>
    private bool IsDigit(char c)
    {
        if (c >= '0' && c <= '9')
            return true;
        return false;
    }

    private bool IsHex(char c)
    {
        if (c >= 'A' && c <= 'F')
            return true;
        if (c >= 'a' && c <= 'f')
            return true;
        return IsDigit(c);
    }

    private int HexStringToInt(string hexString)
    {
        // Adds the digits starting from the rightmost, with a place value that grows by 16 each
        // step; e.g. "A0" gives 0*1 + 10*16 = 160. Any non-hex character returns -1.
        int result = 0;
        int size = 1;
        hexString = hexString.ToUpper();
        char[] hexChar = hexString.ToCharArray(0, hexString.Length);
        for (int i = hexString.Length - 1; i >= 0; i--)
        {
            int ch = 0;
            if (hexChar[i] >= '0' && hexChar[i] <= '9')
                ch = hexChar[i] - '0';
            else if (hexChar[i] >= 'A' && hexChar[i] <= 'F')
                ch = hexChar[i] - 'A' + 10;
            else
                return -1;
            result += ch * size;
            size *= 16;
        }
        return result;
    }
}

/*
 * Draws immediate-mode GUI pieces (digit-texture numbers, colour-tagged token strings, progress
 * bars, lines, framed backgrounds, tutorial arrows, flashing and highlighted textures) and builds
 * three simple procedural meshes. It also runs two animations kept in static lists. Icons fly from
 * a start rect to a target rect, and strings rise and fade. The Add methods create these lists
 * lazily and append to them. The matching Draw methods must be called every GUI frame to advance,
 * draw and retire entries using Time.deltaTime, and FreeFlyIconAndString releases everything at
 * once. Other shared static state is the digit buffer used by both number routines, the
 * hand-motion vectors that InitMoveData must set before DrawMoveHand, and one flash material whose
 * tint each flash call rewrites.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Static-only helper holding drawing routines and the shared state for the flying-icon and
/// flying-string animations; the GUI-based methods must run inside OnGUI, as Unity requires for GUI
/// calls.
/// </summary>
public class Graphics
{
    /// <summary>
    /// Scratch digit buffer shared by DrawNumber and the second DrawBattleNumber; each call
    /// overwrites it with the digits of its value, least significant first. Ten slots fit every
    /// digit of a non-negative int.
    /// </summary>
    private static int[] number = new int[10];
    /// <summary>
    /// Arrival tolerance for flying icons, in reference pixels; DrawFlyIcon multiplies it by
    /// Utils.scaleX or Utils.scaleY before comparing distances.
    /// </summary>
    public const float MinAngel = 10;
    /// <summary>
    /// Created when the class is first used and shared by both DrawFlashTexture overloads, each of
    /// which sets its _TintColor before drawing.
    /// </summary>
    public static Material flashTextureMaterial = new Material(Shader.Find("TalraLia/UI Effect/Alpha Blended"));
 
    /// <summary>
    /// One icon in flight. rectS is where it started, rectNow is its current rect moved each frame,
    /// and rectT is the destination. The speeds are pixels per second per axis, and each
    /// isXarrived/isYarrived flag is set once its axis is within tolerance.
    /// </summary>
    public class FlyIcon
    {
        public Texture2D texIcon = null;
        /// <summary>
        /// When set, the icon is released through Resource.FreeIcon with this key on arrival; when
        /// null, the texture is unloaded with Resources.UnloadAsset instead.
        /// </summary>
        public string strIcon = null;
        public Rect rectS;
        public Rect rectNow;
        public Rect rectT;

        public float fSpeedX = 0f;
        public float fSpeedY = 0f;

        public bool isXarrived = false;
        public bool isYarrived = false;
    }

    /// <summary>
    /// One rising, fading text. rectContent keeps the starting rect, and rectNow moves upward. The
    /// string is retired once both fFlyTime has elapsed since fStoreTime and it has risen iFlyHight
    /// pixels.
    /// </summary>
    public class FlyString
    {
        public Rect rectContent;
        public Rect rectNow;
        public int iFlyHight;

        public string strContent;
        /// <summary>
        /// The text with rich-text tags stripped, drawn in black one pixel down and right as a
        /// shadow under strContent.
        /// </summary>
        public string strContentToBlack;

        public float fSpeed = 0f;
        public float fAlphaSpeed = 0f;
        public float fFlyTime = 0f;
        /// <summary>
        /// Time at which the string left the wait queue and began animating; zero until
        /// DrawFlyString promotes it.
        /// </summary>
        public float fStoreTime = 0f;

        /// <summary>
        /// Private copies of the text style and the shadow style, so that fading their colours does
        /// not alter any shared style.
        /// </summary>
        public GUIStyle guiStyle = null;
        public GUIStyle backStyle = null;

        /// <summary>
        /// Working colours whose alpha DrawFlyString lowers each frame before copying them into
        /// guiStyle and backStyle.
        /// </summary>
        public Color normalColor;
        public Color backColor;
    }

    /// <summary>
    /// Created lazily by the Add methods and reset to null by FreeFlyIconAndString. lFlyStrings and
    /// lFlyWaitStrings are always created together, so DrawFlyString can add to lFlyStrings
    /// whenever the wait list exists.
    /// </summary>
    private static List<FlyIcon> lFlyIcons = null;
    private static List<FlyString> lFlyStrings = null;
    private static List<FlyString> lFlyWaitStrings = null;
    
    public static void DrawTipsString(int x, int y, string tips)
    {
    }

    /// <summary>
    /// Centres the label on x using an estimated width (text length times size), tints GUI.color
    /// with the style's text colour, and restores GUI.depth and GUI.color afterwards.
    /// </summary>
    public static void DrawBoardcastString(string name, float x,float y, GUIStyle s, int size)
    {
        float length = Utils.GetTextLength(name) * size;
        int depth = GUI.depth;
        GUI.depth = 9000;
        Color c = GUI.color;
        GUI.color = s.normal.textColor;
        GUI.Label(new Rect(x - length / 2, y, length + 8, size + 8), name, s);
        GUI.color = c;
        GUI.depth = depth;
    }
    /// <summary>
    /// Draws a tag-stripped copy of the name two pixels down and right with the shadow style
    /// str22middleStyles[11], then the original (possibly rich-text) name on top with s2. GUI.depth
    /// and GUI.color are restored afterwards.
    /// </summary>
    public static void DrawName(string name, Rect rect, Color c, GUIStyle s1, GUIStyle s2)
    {
        int depth = GUI.depth;
        GUI.depth = 9000;
        Color oldc = GUI.color;
        GUI.color = c;
        // Removes anything between angle brackets so the shadow shows plain text; the tags would
        // otherwise appear literally or recolour the shadow.
        string name2 = Regex.Replace(name, @"<[^>]+>", string.Empty);
        GUI.Label(new Rect(rect.x + 2, rect.y + 2, rect.width, rect.height), name2, CommonText.str22middleStyles[11]);
        GUI.Label(new Rect(rect.x, rect.y, rect.width, rect.height), name, s2);
        GUI.color = oldc;
        GUI.depth = depth;
    }
    /// <summary>
    /// Draws a number from a digit texture set, centred on (x, y) and scaled by type and the image
    /// scale factors. tex[0..9] must be the digits 0–9. A null texture array draws nothing.
    /// </summary>
    public static void DrawNumber(int value, float x, float y, float type, Texture2D[] tex)
    {
        if (tex == null)
        {
            return;
        }
        // Splits the absolute value into digits, least significant first. Example: 305 gives
        // number = {5, 0, 3} and count = 3. Single-digit values, including 0, take the else branch
        // so that at least one digit is stored.
        int data = Mathf.Abs(value);
        int count = 0;
        int temp = data;
        if (data >= 10)
        {
            while (data != 0)
            {
                temp %= 10;
                data /= 10;
                number[count] = temp;
                temp = data;
                count++;
            }
        }
        else
        {
            number[0] = data;
            count++;
        }
        if (value >= 0)
        {
            float width = tex[0].width * type * Utils.imageScaleX;
            float height = tex[0].height * type * Utils.imageScaleY;
            // Starts half the total width left of x so the run of digits is centred, then draws
            // from the most significant digit (highest index) to the least.
            float x2 = x - count * width / 2;
            for (int i = count - 1; i >= 0; i--)
            {
                GUI.DrawTexture(new Rect(x2, y - height / 2, width, height), tex[number[i]]);
                x2 += width;
            }
        }
        else
        {
            // Negative values draw a single texture at index 9 + |value| instead of digits; for
            // example, -3 uses tex[12]. The array must be long enough for the negative values
            // callers pass.
            float width = tex[9 + Mathf.Abs(value)].width * Utils.imageScaleX * type;
            float height = tex[9 + Mathf.Abs(value)].height * Utils.imageScaleY * type;
            float x3 = x - count * width / 2;
            GUI.DrawTexture(new Rect(x3, y - height / 2, width, height), tex[9 + Mathf.Abs(value)]);
        }
    }

    /// <summary>
    /// Chooses the digit texture set for a colour and forwards to DrawNumber; EWHITE and any
    /// unlisted colour both use the white set.
    /// </summary>
    public static void DrawBattleNumber(ECombatColor colorType, int value, float x, float y, float size)
    {
        switch (colorType)
        {
            case ECombatColor.EGREEN:
                DrawNumber(value, x, y, size, Resource.greenNumberTexture);
                break;
            case ECombatColor.EWHITE:
            default:
                DrawNumber(value, x, y, size, Resource.whiteNumberTexture);
                break;
            case ECombatColor.EYELLOW:
                DrawNumber(value, x, y, size, Resource.yellowNumberTexture);
                break;
            case ECombatColor.ERED:
                DrawNumber(value, x, y, size, Resource.redNumberTexture);
                break;
            case ECombatColor.ENATURALS:
                DrawNumber(value, x, y, size, Resource.naturalsNumberTexture);
                break;
            case ECombatColor.EBLUE:
                DrawNumber(value, x, y, size, Resource.blueNumberTexture);
                break;
        }
    }

    /// <summary>
    /// Like DrawNumber, but the digits use the given width and height times size rather than
    /// texture sizes. The run ends at x, so it is right-aligned to x, and its top edge sits at y.
    /// Negative values draw nothing.
    /// </summary>
    public static void DrawBattleNumber(int value, float size, float x, float y, float width, float height, Texture2D[] tex)
    {
        if (tex == null)
        {
            return;
        }
        int data = Mathf.Abs(value);
        int count = 0;
        int temp = data;
        if (data >= 10)
        {
            while (data != 0)
            {
                temp %= 10;
                data /= 10;
                number[count] = temp;
                temp = data;
                count++;
            }
        }
        else
        {
            number[0] = data;
            count++;
        }

        if (value >= 0)
        {
            float width2 = width * size;
            float height2 = height * size;
            // Right alignment: with 3 digits, width 20 and size 1, drawing starts at x - 60 and
            // the last digit ends at x.
            float x2 = x - count * width2;

            for (int i = count - 1; i >= 0; i--)
            {
                GUI.DrawTexture(new Rect(x2, y, width2, height2), tex[number[i]]);
                x2 += width2;
            }
        }
    }

    /// <summary>
    /// Uses 22 pixels as the step between tokens.
    /// </summary>
    public static void DrawStrings(int x, int y, int width, int height, string[] content, GUIStyle style)
    {
        DrawStrings(x, y, width, height, 22, content, style);
    }

    /// <summary>
    /// Draws an array of tokens, advancing size pixels per token and wrapping when the next token
    /// would pass the right edge. Marker tokens "@", "#", "$" and "%" are not drawn; each sets the
    /// style's colour and toggles whether that colour persists. The caller's style is modified and
    /// left white at the end.
    /// </summary>
    public static void DrawStrings(int x, int y, int width, int height, int size, string[] content, GUIStyle style)
    {
        bool color = false;
        bool flag = false;
        int x2 = x;
        int y2 = y;
        int fSize = size;
        if (content != null)
        {
            for (int i = 0; i < content.Length; i++)
            {
                // Markers work in pairs. In {"a","@","b","c","@","d"}, "a" is white, the first "@"
                // turns on red for "b" and "c", and the second "@" turns the persistence off, so
                // "d" resets to white.
                if (content[i] == "@")
                {
                    style.normal.textColor = Color.red;
                    color = true;
                    flag = !flag;
                }
                else if (content[i] == "#")
                {
                    style.normal.textColor = Color.green;
                    color = true;
                    flag = !flag;
                }
                else if (content[i] == "$")
                {
                    style.normal.textColor = Color.magenta;
                    color = true;
                    flag = !flag;
                }
                else if (content[i] == "%")
                {
                    style.normal.textColor = Color.yellow;
                    color = true;
                    flag = !flag;
                }
                else
                {
                    color = false;
                    if (!flag)
                    {
                        style.normal.textColor = Color.white;
                    }
                }
                if (!color)
                {
                    GUI.Label(new Rect(x2, y2, width, height), content[i], style);
                    x2 += fSize;
                    // Wraps once the next token could no longer fit inside x + width; each new row
                    // is size + 2 pixels lower.
                    if (x2 > x + width - fSize)
                    {
                        x2 = x;
                        y2 += fSize + 2;
                    }
                }
            }
            style.normal.textColor = Color.white;
        }
    }

    /// <summary>
    /// Same token layout as DrawStrings, with eight markers. "@" through "*" map to
    /// CommonText.textColors[1..7] and "~" to black. Plain tokens outside a marker pair use
    /// textColors[0], and the style is reset to textColors[0] at the end.
    /// </summary>
    public static void DrawStrings2(int x, int y, int width, int height, int size, string[] content, GUIStyle style)
    {
        bool color = false;
        bool flag = false;
        int x2 = x;
        int y2 = y;
        int fSize = size;
        if (content != null)
        {
            for (int i = 0; i < content.Length; i++)
            {
                if (content[i] == "@")
                {
                    style.normal.textColor = CommonText.textColors[1];
                    color = true;
                    flag = !flag;
                }
                else if (content[i] == "#")
                {
                    style.normal.textColor = CommonText.textColors[2];
                    color = true;
                    flag = !flag;
                }
                else if (content[i] == "$")
                {
                    style.normal.textColor = CommonText.textColors[3];
                    color = true;
                    flag = !flag;
                }
                else if (content[i] == "%")
                {
                    style.normal.textColor = CommonText.textColors[4];
                    color = true;
                    flag = !flag;
                }
                else if (content[i] == "^")
                {
                    style.normal.textColor = CommonText.textColors[5];
                    color = true;
                    flag = !flag;
                }
                else if (content[i] == "&")
                {
                    style.normal.textColor = CommonText.textColors[6];
                    color = true;
                    flag = !flag;
                }
                else if (content[i] == "*")
                {
                    style.normal.textColor = CommonText.textColors[7];
                    color = true;
                    flag = !flag;
                }
                else if (content[i] == "~")
                {
                    style.normal.textColor = Color.black;
                    color = true;
                    flag = !flag;
                }
                else
                {
                    color = false;
                    if (!flag)
                    {
                        style.normal.textColor = CommonText.textColors[0];
                    }
                }
                if (!color)
                {
                    GUI.Label(new Rect(x2, y2, width, height), content[i], style);
                    x2 += fSize;
                    if (x2 > x + width - fSize)
                    {
                        x2 = x;
                        y2 += fSize + 2;
                    }
                }
            }
            style.normal.textColor = CommonText.textColors[0];
        }
    }

    /// <summary>
    /// Draws a background, a fill clipped to the current fraction, and a 62×62 marker that follows
    /// the fill edge. now_value is capped at max_value, so the fill never exceeds width.
    /// </summary>
    public static void DrawProcessingBar(float x, float y, float width, float height, float now_value, float max_value)
    {
        if (now_value > max_value)
        {
            now_value = max_value;
        }
        GUI.DrawTexture(new Rect(x, y, width, height), Resource.loadingBg);
        // The group clips the full-width bar texture to the filled fraction and is inset 2 pixels
        // top and bottom, so the bar is cut off rather than squashed. Example: 30 of 100 on a
        // 200-wide bar shows the left 60 pixels.
        GUI.BeginGroup(new Rect(x, y + 2, now_value / max_value * width, height - 4));
        GUI.DrawTexture(new Rect(0, 0, width, height - 4), Resource.loadingBar);
        GUI.EndGroup();
        // Offsets by -30 horizontally to centre the 62-wide marker near the fill edge, and by -25
        // vertically so it overhangs the bar.
        GUI.DrawTexture(new Rect(x + now_value / max_value * width - 30, y - 25, 62, 62), Resource.loadingSign);
    }

    /// <summary>
    /// Draws a GUI line by scaling a 1×1 texture to length × width and rotating it about pointA.
    /// GUI.matrix and GUI.color are saved first and restored at the end.
    /// </summary>
    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width, Texture2D lineTex)
    {
        Matrix4x4 matrix = GUI.matrix;
        // Uses a fresh 1×1 texture when none is supplied, so the draw still has something to
        // stretch.
        if (!lineTex)
        {
            lineTex = new Texture2D(1, 1);
        }
        Color temp = GUI.color;
        GUI.color = color;
        // Vector3.Angle gives only 0–180 degrees. The sign is flipped when B is higher on screen
        // than A, because GUI y grows downward and the rotation must turn the other way.
        float angle = Vector3.Angle(pointB - pointA, Vector2.right);
        if (pointA.y > pointB.y)
        {
            angle = -angle;
        }
        // Scaling must come before rotation here so the matrix stretches the unit quad along the x
        // axis and then turns it to point at B.
        GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
        GUIUtility.RotateAroundPivot(angle, pointA);
        GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);
        GUI.matrix = matrix;
        GUI.color = temp;
    }

    /// <summary>
    /// Draws a single GL line segment between two points in the current GL matrix, pushing and
    /// popping the matrix around it; the colour is built from the three given components with alpha
    /// 1.
    /// </summary>
    public static void DrawLine(Vector3 p1, Vector3 p2, int r, int g, int b)
    {
        GL.PushMatrix();
        GL.Begin(GL.LINES);
        GL.Color(new Color(r, g, b, 1));
        GL.Vertex3(p1.x, p1.y, p1.z);
        GL.Vertex3(p2.x, p2.y, p2.z);
        GL.End();
        GL.PopMatrix();
    }

    /// <summary>
    /// Builds a frame from 50×50 groups along each edge, plus one at each corner. Each group clips
    /// whatever part of the texture, drawn at the given offset, falls inside it. Edge counts use
    /// integer division; a width of 230 gives 4 groups along the top and the bottom.
    /// </summary>
    public static void DrawNineGird(int x, int y, int width, int height, Texture2D tex)
    {
        int iWidth = 50;
        int iWidthN = width / iWidth;
        int iHeightN = height / iWidth;
        for (int i = 0; i < iWidthN; i++)
        {
            GUI.BeginGroup(new Rect(x + i * iWidth, y, iWidth, iWidth));
            GUI.DrawTexture(new Rect(-iWidth, 0, iWidth, iWidth), tex);
            GUI.EndGroup();
            GUI.BeginGroup(new Rect(x + i * iWidth, y + height - iWidth, iWidth, iWidth));
            GUI.DrawTexture(new Rect(-iWidth, -(iWidth + iWidth), iWidth, iWidth), tex);
            GUI.EndGroup();
        }
        for (int i = 0; i < iHeightN; i++)
        {
            GUI.BeginGroup(new Rect(x, y + i * iWidth, iWidth, iWidth));
            GUI.DrawTexture(new Rect(0, -iWidth, iWidth, iWidth), tex);
            GUI.EndGroup();
            GUI.BeginGroup(new Rect(x + width - iWidth, y + i * iWidth, iWidth, iWidth));
            GUI.DrawTexture(new Rect(-(iWidth + iWidth), -iWidth, iWidth, iWidth), tex);
            GUI.EndGroup();
        }

        // The four corner groups sit at the rectangle's corners and shift the texture by its size
        // minus 50, so the group shows the part of the drawn texture at that offset.
        GUI.BeginGroup(new Rect(x, y, iWidth, iWidth));
        GUI.DrawTexture(new Rect(0, 0, iWidth, iWidth), tex);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(x + width - iWidth, y, iWidth, iWidth));
        GUI.DrawTexture(new Rect(-(tex.width - iWidth), 0, iWidth, iWidth), tex);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(x, y + height - iWidth, iWidth, iWidth));
        GUI.DrawTexture(new Rect(0, -(tex.height - iWidth), iWidth, iWidth), tex);
        GUI.EndGroup();
        GUI.BeginGroup(new Rect(x + width - iWidth, y + height - iWidth, iWidth, iWidth));
        GUI.DrawTexture(new Rect(-(tex.width - iWidth), -(tex.height - iWidth), iWidth, iWidth), tex);

        GUI.EndGroup();
    }
    /// <summary>
    /// Spins a texture about its own centre at 200 degrees per second of Time.time. Passing -1 for
    /// x or y centres it on screen, and any other x and y is its top-left corner. Both dimensions
    /// are scaled by Utils.scaleY.
    /// </summary>
    public static void DrawRotateAni(float x, float y, Texture2D tex)
    {
        float nowX, nowY;
        int texWidth = (int)(tex.width * Utils.scaleY);
        int texHeight = (int)(tex.height * Utils.scaleY);
        int halfWidth = texWidth / 2;
        int halfHeight = texHeight / 2;
        if (x == -1 || y == -1)
        {
            nowX = (Screen.width - texWidth) / 2 + halfWidth;
            nowY = (Screen.height - texHeight) / 2 + halfHeight;
        }
        else
        {
            nowX = x + halfWidth;
            nowY = y + halfHeight;
        }

        GUIUtility.RotateAroundPivot(200 * Time.time, new Vector2(nowX, nowY));
        GUI.DrawTexture(new Rect(nowX - halfWidth, nowY - halfHeight, texWidth, texHeight), tex);
        // Leaves GUI.matrix as identity afterwards, whatever it was before the call.
        GUI.matrix = Matrix4x4.identity;
    }

    public static void DrawMirrorImage(Rect r, int type, Texture2D tex)
    {
        DrawMirrorImage(r.x, r.y, r.width, r.height, type, tex);
    }

    /// <summary>
    /// Flips a texture by giving the rect a negative size from the far edge. Type 1 mirrors
    /// left-to-right, and any other type mirrors top-to-bottom.
    /// </summary>
    public static void DrawMirrorImage(float x, float y, float w, float h, int type, Texture2D tex)
    {
        if (type == 1)
        {
            GUI.DrawTexture(new Rect(x + w, y, -w, h), tex);
        }
        else
        {
            GUI.DrawTexture(new Rect(x, y + h, w, -h), tex);
        }
    }
    /// <summary>
    /// Draws a tutorial hint: a text box, an arrow texture and an optional square skip button sized
    /// by the box height, all scaled from a 1280×720 layout. Clicking the skip button disables the
    /// guide manager. The layout depends on dir, and a dir other than 1–4 draws nothing.
    /// </summary>
    public static void DrawGuideArraw(float x, float y, int dir, string info, Texture2D tex, Texture2D dirtex,GUIStyle style,GUIStyle skipBtnStyle,bool isShowSkipBtn)
    {
        float rateX = Screen.width / 1280f;
        float rateY = Screen.height / 720f;
        float nowX = x * rateX;
        float nowY = y * rateY;
        float texW = tex.width * rateX;
        float texH = tex.height * rateY;
        float texW2 = dirtex.width * rateX;
        float texH2 = dirtex.height * rateY;
        // dir 1: arrow at the left, vertically centred on the box, then the box, then the skip
        // button to its right.
        if (dir == 1)
        {
            GUI.DrawTexture(new Rect(nowX, nowY + (texH - texH2) / 2, texW2, texH2), dirtex);
            GUI.DrawTexture(new Rect(nowX + texW2, nowY, texW, texH), tex);
            GUI.Label(new Rect(nowX + texW2, nowY, texW, texH), info, style);
            if (isShowSkipBtn && GUI.Button(new Rect(nowX + texW2 + texW, nowY, texH, texH), string.Empty, skipBtnStyle))
            {
                Control.guideManager.Disable();
            }
        }
        else if (dir == 2)
        {
            if (isShowSkipBtn)
            {
                if (GUI.Button(new Rect(nowX, nowY, texH, texH), string.Empty, skipBtnStyle))
                {
                    Control.guideManager.Disable();
                }
                GUI.DrawTexture(new Rect(nowX + texH, nowY, texW, texH), tex);
                GUI.Label(new Rect(nowX + texH, nowY, texW, texH), info, style);
                GUI.DrawTexture(new Rect(nowX + texW + texH, nowY + (texH - texH2) / 2, texW2, texH2), dirtex);
            }
            else
            {
                GUI.DrawTexture(new Rect(nowX, nowY, texW, texH), tex);
                GUI.Label(new Rect(nowX, nowY, texW, texH), info, style);
                GUI.DrawTexture(new Rect(nowX + texW, nowY + (texH - texH2) / 2, texW2, texH2), dirtex);
            }
        }
        else if (dir == 3)
        {
            GUI.DrawTexture(new Rect(nowX + (texW - texW2) / 2, nowY, texW2, texH2), dirtex);
            GUI.DrawTexture(new Rect(nowX, nowY + texH2, texW, texH), tex);
            GUI.Label(new Rect(nowX, nowY + texH2, texW, texH), info, style);
            if (isShowSkipBtn && GUI.Button(new Rect(nowX + (texW - texH) / 2, nowY + texH2 + texH, texH, texH), string.Empty, skipBtnStyle))
            {
                Control.guideManager.Disable();
            }
        }
        else if (dir == 4)
        {
            if (isShowSkipBtn)
            {
                if (GUI.Button(new Rect(nowX + (texW - texH) / 2, nowY, texH, texH), string.Empty, skipBtnStyle))
                {
                    Control.guideManager.Disable();
                }
                GUI.DrawTexture(new Rect(nowX, nowY + texH, texW, texH), tex);
                GUI.Label(new Rect(nowX, nowY + texH, texW, texH), info, style);
                GUI.DrawTexture(new Rect(nowX + (texW - texW2) / 2, nowY + texH + texH, texW2, texH2), dirtex);
            }
            else
            {
                GUI.DrawTexture(new Rect(nowX, nowY, texW, texH), tex);
                GUI.Label(new Rect(nowX, nowY, texW, texH), info, style);
                GUI.DrawTexture(new Rect(nowX + (texW - texW2) / 2, nowY + texH, texW2, texH2), dirtex);
            }
        }
    }

    /// <summary>
    /// Start, end and current positions of the animated hand, set by InitMoveData and advanced by
    /// DrawMoveHand.
    /// </summary>
    public static Vector2 startv, endv, movev;
    /// <summary>
    /// Must be called before DrawMoveHand. Both coordinates of both points are multiplied by
    /// Utils.scaleX, and the current position starts at the start point.
    /// </summary>
    public static void InitMoveData(float x, float y, float x2, float y2)
    {
        startv = new Vector2(x * Utils.scaleX, y * Utils.scaleX);
        endv = new Vector2(x2 * Utils.scaleX, y2 * Utils.scaleX);
        movev = new Vector2(startv.x, startv.y);
    }
    /// <summary>
    /// Moves the hand toward endv at 200 × scaleX pixels per second and jumps back to startv once
    /// within 4 pixels, so the motion loops. With scaleX = 1 at 60 fps each step is about 3.3
    /// pixels, smaller than the 4-pixel snap distance.
    /// </summary>
    public static void DrawMoveHand(Texture2D tex)
    {
        float rateX = Screen.width / 1280f;
        float rateY = Screen.height / 720f;
        float texW = tex.width * rateX;
        float texH = tex.height * rateY;
        Vector2 i = endv - movev;
        // Normalising gives a unit direction so the speed does not depend on the remaining
        // distance; a zero vector stays zero, so the hand stays put if start and end coincide.
        i = i.normalized;
        i *= 200 * Utils.scaleX * Time.deltaTime;
        movev += i;

        GUI.DrawTexture(new Rect(movev.x, movev.y, texW, texH), tex);

        if (Vector2.Distance(movev, endv) < 4)
        {
            movev.x = startv.x;
            movev.y = startv.y;
        }
    }

    /// <summary>
    /// Draws only the part of a picture that falls inside screenRect. picPosition places the whole
    /// picture relative to screenRect's origin, and the overlap is drawn with matching UV
    /// coordinates. It acts only during repaint events, and draws nothing when there is no overlap.
    /// </summary>
    public static void DrawTexture(Rect screenRect, Texture texture, Rect picPosition, Material mat)
    {
        if (Event.current.type != EventType.repaint)
        {
            return;
        }

        // Example: screenRect (100,100,200,100) and picPosition (-50,0,400,100) give r =
        // (50,100,400,100). The overlap is (100,100,200,100), and the UV rect is (0.125, 0, 0.5,
        // 1).
        Rect r = new Rect(screenRect.x + picPosition.x, screenRect.y + picPosition.y, picPosition.width, picPosition.height);
        float x = Mathf.Max(screenRect.x, r.x);
        float y = Mathf.Max(screenRect.y, r.y);
        screenRect.width = Mathf.Min(screenRect.xMax, r.xMax) - x;
        screenRect.height = Mathf.Min(screenRect.yMax, r.yMax) - y;
        screenRect.x = x;
        screenRect.y = y;
        if (screenRect.width <= 0 || screenRect.height <= 0)
        {
            return;
        }

        // Texture v runs upward, so the v offset is measured from the picture's bottom (r.yMax) to
        // the visible bottom edge, not from the top.
        Rect texUV = new Rect((screenRect.xMin - r.xMin) / picPosition.width,
                                   (r.yMax - screenRect.yMax) / picPosition.height,
                                    screenRect.width / picPosition.width,
                                     screenRect.height / picPosition.height);

        // Fully qualified because this class's own name hides UnityEngine.Graphics; the four zero
        // borders disable nine-slice scaling.
        UnityEngine.Graphics.DrawTexture(screenRect, texture, texUV, 0, 0, 0, 0, mat);
    }

    public static void DrawTexture(Rect screenRect, Texture texture, Rect picPosition)
    {
        DrawTexture(screenRect, texture, picPosition, null);
    }

    public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
    {
        UnityEngine.Graphics.DrawTexture(screenRect, texture, mat);
    }

    /// <summary>
    /// Type 0 fills the screen with background 0, and type 2 fills it with background 5. Type 1
    /// covers the screen with background 5 except a scaled window from x 18 to 282 and y 62 to 462.
    /// Other types draw nothing.
    /// </summary>
    public static void DrawUIGB(int type = 0)
    {
        if (type == 0)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resource.uibgTexture[0]);
        }
        else if (type == 1)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, 62 * Utils.scaleY), Resource.uibgTexture[5]);
            GUI.DrawTexture(new Rect(0, 462 * Utils.scaleY, Screen.width, Screen.height - 462 * Utils.scaleY), Resource.uibgTexture[5]);
            GUI.DrawTexture(new Rect(0, 0, 18 * Utils.scaleX, Screen.height), Resource.uibgTexture[5]);
            GUI.DrawTexture(new Rect(282 * Utils.scaleX, 0, Screen.width - 282 * Utils.scaleX,Screen.height), Resource.uibgTexture[5]);
        }
        else if (type == 2)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width,Screen.height), Resource.uibgTexture[5]);
        }


    }

    /// <summary>
    /// Draws corner decorations sized from a 1280×720 layout. Type 0 draws all four corners, type 1
    /// only top-right and bottom-left, and other types none.
    /// </summary>
    public static void DrawUIGBElement(int type)
    {
        float rateX = Screen.width / 1280f;
        float rateY = Screen.height / 720f;
        if (type == 0)
        {
            float topleftW = Resource.uibgTexture[1].width * rateX;
            float topleftH = Resource.uibgTexture[1].height * rateY;
            GUI.DrawTexture(new Rect(0, 0, topleftW, topleftH), Resource.uibgTexture[1]);
        }
        if (type == 0 || type == 1)
        {
            float toprightW = Resource.uibgTexture[2].width * rateX;
            float toprightH = Resource.uibgTexture[2].height * rateY;
            float toprightX = Screen.width - toprightW;
            GUI.DrawTexture(new Rect(toprightX, 0, toprightW, toprightH), Resource.uibgTexture[2]);
        }
        if (type == 0 || type == 1)
        {
            float bottomleftW = Resource.uibgTexture[3].width * rateX;
            float bottomleftH = Resource.uibgTexture[3].height * rateY;
            float bottomleftY = Screen.height - bottomleftH;
            GUI.DrawTexture(new Rect(0, bottomleftY, bottomleftW, bottomleftH), Resource.uibgTexture[3]);
        }
        if (type == 0)
        {
            float bottomrightW = Resource.uibgTexture[4].width * rateX;
            float bottomrightH = Resource.uibgTexture[4].height * rateY;
            float bottomrightX = Screen.width - bottomrightW;
            float bottomrightY = Screen.height - bottomrightH;
            GUI.DrawTexture(new Rect(bottomrightX, bottomrightY, bottomrightW, bottomrightH), Resource.uibgTexture[4]);
        }
    }

    /// <summary>
    ///  根据分辨率绘制UI背景细节 (支持4:3的高清屏幕)
    /// </summary>
    /// <param name="width">屏幕的宽</param>
    /// <param name="height">屏幕的高</param>
    public static void DrawUIGBElement(int type, int width, int height)
    {
        // Same corner rules as the screen-sized overload, but against the given width and height.
        // On a 4:3 screen, textures 6–9 are first stretched along the top, bottom, left and right
        // edges at their native thickness.
        float rateX = width / 1280f;
        float rateY = height / 720f;
        if (GUIManager.is43Screen)
        {
            GUI.DrawTexture(new Rect(0, 0, width, Resource.uibgTexture[6].height), Resource.uibgTexture[6]);
            GUI.DrawTexture(new Rect(0, height - Resource.uibgTexture[9].height, width, Resource.uibgTexture[9].height), Resource.uibgTexture[9]);
            GUI.DrawTexture(new Rect(0, 0, Resource.uibgTexture[7].width, height), Resource.uibgTexture[7]);
            GUI.DrawTexture(new Rect(width - Resource.uibgTexture[8].width, 0, Resource.uibgTexture[8].width, height), Resource.uibgTexture[8]);
        }
        if (type == 0)
        {
            float topleftW = Resource.uibgTexture[1].width * rateX;
            float topleftH = Resource.uibgTexture[1].height * rateY;
            GUI.DrawTexture(new Rect(0, 0, topleftW, topleftH), Resource.uibgTexture[1]);
        }
        if (type == 0 || type == 1)
        {
            float toprightW = Resource.uibgTexture[2].width * rateX;
            float toprightH = Resource.uibgTexture[2].height * rateY;
            float toprightX = width - toprightW;
            GUI.DrawTexture(new Rect(toprightX, 0, toprightW, toprightH), Resource.uibgTexture[2]);
        }
        if (type == 0 || type == 1)
        {
            float bottomleftW = Resource.uibgTexture[3].width * rateX;
            float bottomleftH = Resource.uibgTexture[3].height * rateY;
            float bottomleftY = height - bottomleftH;
            GUI.DrawTexture(new Rect(0, bottomleftY, bottomleftW, bottomleftH), Resource.uibgTexture[3]);
        }
        if (type == 0)
        {
            float bottomrightW = Resource.uibgTexture[4].width * rateX;
            float bottomrightH = Resource.uibgTexture[4].height * rateY;
            float bottomrightX = width - bottomrightW;
            float bottomrightY = height - bottomrightH;
            GUI.DrawTexture(new Rect(bottomrightX, bottomrightY, bottomrightW, bottomrightH), Resource.uibgTexture[4]);
        }
    }

    /// <summary>
    /// Corner decorations for a region at (x, y). A w or h of 0 means screen width or height. w1/h1
    /// size the top corners, w2/h2 the bottom ones, and both are scaled. Top-right is always drawn.
    /// Type 0 adds all others, type 1 adds bottom-left, and type 2 adds top-left.
    /// </summary>
    public static void DrawUIGBElement(float x, float y, float w, float h, float w1, float h1, float w2, float h2, int type)
    {
        w1 *= Utils.scaleX;
        h1 *= Utils.scaleY;
        w2 *= Utils.scaleX;
        h2 *= Utils.scaleY;

        float width = 0;
        float height = 0;
        if (w == 0)
        {
             width = Screen.width;
        }
        else
        {
            width = w;
        }

        if (h == 0)
        {
             height = Screen.height;
        }
        else
        {
            height = h;
        }

       
        if (type == 0 || type == 2)
        {
            GUI.DrawTexture(new Rect(x, y, w1, h1), Resource.uibgTexture[1]);
        }

        float toprightX = width - w1;
        GUI.DrawTexture(new Rect(x + toprightX, y, w1, h1), Resource.uibgTexture[2]);
        if (type == 0 || type == 1)
        {
            // Bottom pieces are placed at height - h2 from the GUI origin, without adding y, while
            // their x positions do add x.
            float bottomleftY = height - h2;
            GUI.DrawTexture(new Rect(x, bottomleftY, w2, h2), Resource.uibgTexture[3]);
        }
        if (type == 0)
        {     
            float bottomrightX = width - w2;
            float bottomrightY = height - h2;   
            GUI.DrawTexture(new Rect(x + bottomrightX, bottomrightY, w2, h2), Resource.uibgTexture[4]);
        }

    }

    /// <summary>
    /// 绘制具有闪烁效果的贴图
    /// </summary>
    /// <param name="rect">GUI显示区域</param>
    /// <param name="texture">贴图</param>
    public static void DrawFlashTexture(Rect rect, Texture texture)
    {
        // Skips non-repaint events, since drawing with UnityEngine.Graphics only makes sense while
        // repainting.
        if (texture == null || Event.current.type != EventType.repaint)
        {
            return;
        }

        // Alpha oscillates between 0.6 and 1.4, with a period of 2π/7, about 0.9 seconds.
        float t = 0.6f + (Mathf.Sin(Time.time * 7) + 1) * 0.4f;
        flashTextureMaterial.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, t));
        UnityEngine.Graphics.DrawTexture(rect, texture, flashTextureMaterial);
    }

    /// <summary>
    /// Flashing variant that goes through the cropping DrawTexture, so only the part of the picture
    /// rect inside screenRect is shown.
    /// </summary>
    public static void DrawFlashTexture(Rect screenRect, Rect rect, Texture texture)
    {
        if (texture == null || Event.current.type != EventType.repaint)
        {
            return;
        }

        float t = 0.6f + (Mathf.Sin(Time.time * 7) + 1) * 0.4f;
        flashTextureMaterial.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, t));
        Graphics.DrawTexture(screenRect, texture, rect, flashTextureMaterial);
    }

    /// <summary>
    /// Loads the login background on first use and draws it full screen; if loading still yields
    /// null, nothing is drawn.
    /// </summary>
    public static void DrawBGImage()
    {
        if (Resource.userLoginTexture == null)
        {
            Resource.LoadUserLoginTexture(true);
        }
        if (Resource.userLoginTexture != null)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Resource.userLoginTexture);
        }
    }

    /// <summary>
    /// Draws the logo with a moving highlight. The material is created once with fixed light
    /// parameters and kept on Resource. _LightPos advances 0.5 per second. Both logo dimensions use
    /// scaleX so its 192:141 aspect stays fixed, and it is centred horizontally 20 × scaleY from
    /// the top.
    /// </summary>
    public static void DrawLogoImage()
    {
        if (Resource.logoEffectMat == null)
        {
            Resource.logoEffectMat = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
            Resource.logoEffectMat.SetFloat("_LightWidth", 0.1f);
            Resource.logoEffectMat.SetFloat("_LightPower", 1.5f);
            Resource.logoEffectMat.SetFloat("_LightAngel", 0.2f);
        }
        if (Resource.logoTexture == null)
        {
            Resource.LoadLogoTexture(true);
        }
        if (Resource.logoTexture != null)
        {
            Resource.logoEffectMat.SetFloat("_LightPos", Time.time * 0.5f);
            float width = 192 * Utils.scaleX;
            float height = 141 * Utils.scaleX;
            UnityEngine.Graphics.DrawTexture(new Rect((Screen.width - width) / 2, 20 * Utils.scaleY, width, height), Resource.logoTexture, Resource.logoEffectMat);
        }
    }

    /// <summary>
    /// Outlines text by drawing it with the shadow style one pixel left, right, up and down, then
    /// once on top with str22middleStyles[2]. The x parameter is the vertical position, and the
    /// label spans the full screen width.
    /// </summary>
    public static void DrawBlackSideString(float x, float h, string info)
    {
        GUI.Label(new Rect(1, x * Utils.scaleY, Screen.width, h * Utils.scaleY), info, CommonText.str22middleStyles[11]);
        GUI.Label(new Rect(-1, x * Utils.scaleY, Screen.width, h * Utils.scaleY), info, CommonText.str22middleStyles[11]);
        GUI.Label(new Rect(0, x * Utils.scaleY - 1, Screen.width, h * Utils.scaleY), info, CommonText.str22middleStyles[11]);
        GUI.Label(new Rect(0, x * Utils.scaleY + 1, Screen.width, h * Utils.scaleY), info, CommonText.str22middleStyles[11]);
        GUI.Label(new Rect(0, x * Utils.scaleY, Screen.width, h * Utils.scaleY), info, CommonText.str22middleStyles[2]);
    }
    /// <summary>
    /// Pacing for the string queue. fStoreTime is when the last string was promoted, and fWaitTime
    /// is the required gap; at its initial 0, any positive gap lets one waiting string start per
    /// call.
    /// </summary>
    static float fWaitTime = 0f; static float fStoreTime = 0f;
    /// <summary>
    /// Queues an icon to fly from rectS to rectT; a null icon is ignored. Each axis speed is its
    /// distance divided by twice fFlyTime, so the trip takes about 2 × fFlyTime. Example: 300
    /// pixels with fFlyTime 1 gives 150 pixels per second, taking 2 seconds.
    /// </summary>
    public static void AddIconReadyToFly(Rect rectS,Rect rectT, Texture2D icon, string strIcon = null, float fFlyTime = 1f)
    {
        if(icon == null)
        {
            return;
        }
        if (lFlyIcons == null)
        {
            lFlyIcons = new List<FlyIcon>();
        }
        FlyIcon fi = new FlyIcon();
        fi.texIcon = icon;
        fi.strIcon = strIcon;
        fi.rectS = rectS;
        fi.rectNow = rectS;
        fi.rectT = rectT;
        fi.fSpeedX = Mathf.Abs((rectT.x - rectS.x) / fFlyTime / 2);
        fi.fSpeedY = Mathf.Abs((rectT.y - rectS.y) / fFlyTime / 2);
        lFlyIcons.Add(fi);
    }

    /// <summary>
    /// Advances each icon toward its target, per axis, until within MinAngel scaled pixels, then
    /// draws it. The first icon found with both axes arrived is released and removed, and the loop
    /// stops there. Icons after it are neither moved nor drawn that frame.
    /// </summary>
    public static void DrawFlyIcon()
    {
        if (lFlyIcons == null || lFlyIcons.Count == 0)
        {
            return;
        }
        for (int i = 0; i < lFlyIcons.Count; i++)
        {
            if (Mathf.Abs(lFlyIcons[i].rectNow.x - lFlyIcons[i].rectT.x) > MinAngel * Utils.scaleX)
            {
                if (lFlyIcons[i].rectT.x > lFlyIcons[i].rectNow.x)
                {
                    lFlyIcons[i].rectNow.x += Time.deltaTime * lFlyIcons[i].fSpeedX;
                }
                else
                {
                    lFlyIcons[i].rectNow.x -= Time.deltaTime * lFlyIcons[i].fSpeedX;
                }
            }
            else
            {
                lFlyIcons[i].isXarrived = true;
            }
            if(Mathf.Abs(lFlyIcons[i].rectNow.y - lFlyIcons[i].rectT.y) > MinAngel * Utils.scaleY)
            {
                if (lFlyIcons[i].rectT.y > lFlyIcons[i].rectNow.y)
                {
                    lFlyIcons[i].rectNow.y += Time.deltaTime * lFlyIcons[i].fSpeedY;
                }
                else
                {
                    lFlyIcons[i].rectNow.y -= Time.deltaTime * lFlyIcons[i].fSpeedY;
                }
            }
            else
            {
                lFlyIcons[i].isYarrived = true;
            }
            if (lFlyIcons[i].texIcon != null)
            {
                GUI.DrawTexture(lFlyIcons[i].rectNow, lFlyIcons[i].texIcon);
            }
            if (lFlyIcons[i].isXarrived && lFlyIcons[i].isYarrived)
            {
                // Keyed icons are returned through Resource.FreeIcon and their reference dropped;
                // unkeyed ones are unloaded directly.
                if (lFlyIcons[i].strIcon != null)
                {
                    Resource.FreeIcon(lFlyIcons[i].strIcon);
                    lFlyIcons[i].texIcon = null;
                }
                else
                {
                    Resources.UnloadAsset(lFlyIcons[i].texIcon);
                }
                lFlyIcons.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Queues a string to rise and fade. It waits in lFlyWaitStrings until DrawFlyString promotes
    /// it. Empty or null text is ignored.
    /// </summary>
    public static void AddStringReadyToFly(string str,GuiData gdata, Rect rect = new Rect(), float fFlyTime = 2f, int ihight = 0, GUIStyle style = null)
    {
        if(str == null || str == string.Empty)
        {
            return;
        }
        if(lFlyStrings == null)
        {
            lFlyStrings = new List<FlyString>();
        }
        if(lFlyWaitStrings == null)
        {
            lFlyWaitStrings = new List<FlyString>();
        }
        FlyString fs = new FlyString();
        fs.strContent = str;
        fs.strContentToBlack = Regex.Replace(str, @"<[^>]+>", string.Empty);
        fs.fFlyTime = fFlyTime;
        // Placement priority: an explicit rect with positive size, whose height is also the rise,
        // then a band 80 × scaleY high centred in gdata, then the same band centred on screen.
        if(rect.width > 0 && rect.height > 0)
        {
            fs.iFlyHight = (int)rect.height;
            fs.rectContent = rect;
            fs.rectNow = rect;
        }
        else if(gdata != null)
        {
            fs.iFlyHight = (int)(80 * Utils.scaleY);
            fs.rectContent = new Rect(0, (gdata.height - fs.iFlyHight) / 2, gdata.width, fs.iFlyHight);
            fs.rectNow = new Rect(0, (gdata.height - fs.iFlyHight) / 2, gdata.width, fs.iFlyHight);
        }
        else
        {
            fs.iFlyHight = (int)(80 * Utils.scaleY);
            fs.rectContent = new Rect(0, (Screen.height - fs.iFlyHight) / 2, Screen.width, fs.iFlyHight);
            fs.rectNow = new Rect(0, (Screen.height - fs.iFlyHight) / 2, Screen.width, fs.iFlyHight);
        }
        // ihight -1 disables rising, giving zero speed; a positive value replaces the rise, scaled
        // by scaleY; 0 keeps the default.
        if(ihight == -1)
        {
            fs.iFlyHight = 0;
        }
        else if(ihight > 0)
        {
            fs.iFlyHight = (int)(ihight * Utils.scaleY);
        }
        // Rise and fade both take 2 × fFlyTime. Example: rise 80 with fFlyTime 2 gives 20 pixels
        // per second, while alpha drops 0.2 per second, or 0.8 over 4 seconds.
        fs.fSpeed = Mathf.Abs(fs.iFlyHight / fFlyTime / 2);
        fs.fAlphaSpeed = Mathf.Abs(0.8f / fFlyTime / 2);
        // Copies only font, size, alignment, word wrap and colour into new styles, so per-string
        // alpha changes never touch the source style. The shadow copy is black.
        if (style != null)
        {
            fs.guiStyle = new GUIStyle();
            fs.guiStyle.font = style.font;
            fs.guiStyle.fontSize = style.fontSize;
            fs.guiStyle.alignment = style.alignment;
            fs.guiStyle.wordWrap = style.wordWrap;
            fs.guiStyle.normal.textColor = style.normal.textColor;

            fs.backStyle = new GUIStyle();
            fs.backStyle.font = style.font;
            fs.backStyle.fontSize = style.fontSize;
            fs.backStyle.alignment = style.alignment;
            fs.backStyle.wordWrap = style.wordWrap;
            fs.backStyle.normal.textColor = Color.black;
        }
        else
        {
            fs.guiStyle = new GUIStyle();
            fs.guiStyle.font = CommonText.str18leftStyles[10].font;
            fs.guiStyle.fontSize = CommonText.str18leftStyles[10].fontSize;
            fs.guiStyle.alignment = CommonText.str18leftStyles[10].alignment;
            fs.guiStyle.wordWrap = CommonText.str18leftStyles[10].wordWrap;
            fs.guiStyle.normal.textColor = CommonText.str18leftStyles[10].normal.textColor;

            fs.backStyle = new GUIStyle();
            fs.backStyle.font = CommonText.str18leftStyles[10].font;
            fs.backStyle.fontSize = CommonText.str18leftStyles[10].fontSize;
            fs.backStyle.alignment = CommonText.str18leftStyles[10].alignment;
            fs.backStyle.wordWrap = CommonText.str18leftStyles[10].wordWrap;
            fs.backStyle.normal.textColor = Color.black;
        }

        fs.normalColor = fs.guiStyle.normal.textColor;
        fs.backColor = fs.backStyle.normal.textColor;

        lFlyWaitStrings.Add(fs);
    }

    /// <summary>
    /// First moves at most one waiting string into the active list, stamping its start time. It
    /// then animates each active string upward, lowers its alpha and draws the shadow and the text.
    /// </summary>
    public static void DrawFlyString()
    {
        if (lFlyWaitStrings != null && lFlyWaitStrings.Count > 0 && (Time.time - fStoreTime) > fWaitTime)
        {
            fStoreTime = Time.time;
            lFlyWaitStrings[0].fStoreTime = Time.time;
            lFlyStrings.Add(lFlyWaitStrings[0]);
            lFlyWaitStrings.RemoveAt(0);
        }
        if (lFlyStrings == null || lFlyStrings.Count == 0)
        {
            return;
        }
        for (int i = 0; i < lFlyStrings.Count; i++)
        {
            // Retires a string only when both its time is up and it has risen the full height. A
            // zero rise passes the height test at once, so such a string ends after fFlyTime.
            // Removing one breaks the loop, so later strings skip that frame.
            if((Time.time - lFlyStrings[i].fStoreTime >= lFlyStrings[i].fFlyTime) && (lFlyStrings[i].rectContent.y - lFlyStrings[i].rectNow.y >= lFlyStrings[i].iFlyHight))
            {
                lFlyStrings[i] = null;
                lFlyStrings.RemoveAt(i);
                break;
            }
            
            lFlyStrings[i].rectNow.y -= Time.deltaTime * lFlyStrings[i].fSpeed;
            lFlyStrings[i].normalColor.a -= Time.deltaTime * lFlyStrings[i].fAlphaSpeed;
            lFlyStrings[i].backColor.a -= Time.deltaTime * lFlyStrings[i].fAlphaSpeed;

            lFlyStrings[i].guiStyle.normal.textColor = lFlyStrings[i].normalColor;
            lFlyStrings[i].backStyle.normal.textColor = lFlyStrings[i].backColor;

            if (lFlyStrings[i].strContent != null)
            {
                GUI.Label(new Rect(lFlyStrings[i].rectNow.x + 1, lFlyStrings[i].rectNow.y + 1,lFlyStrings[i].rectNow.width, lFlyStrings[i].rectNow.height), lFlyStrings[i].strContentToBlack, lFlyStrings[i].backStyle);
                GUI.Label(lFlyStrings[i].rectNow, lFlyStrings[i].strContent, lFlyStrings[i].guiStyle);
            }
        }
    }

    /// <summary>
    /// Releases the textures of icons still in flight the same way DrawFlyIcon does, then empties
    /// and nulls all three lists. The next Add call recreates them.
    /// </summary>
    public static void FreeFlyIconAndString()
    {
        if(lFlyIcons != null)
        {
            for (int i = 0; i < lFlyIcons.Count; i++)
            {
                if (lFlyIcons[i] != null && lFlyIcons[i].texIcon != null)
                {
                    if (lFlyIcons[i].strIcon != null)
                    {
                        Resource.FreeIcon(lFlyIcons[i].strIcon);
                        lFlyIcons[i].texIcon = null;
                    }
                    else
                    {
                        Resources.UnloadAsset(lFlyIcons[i].texIcon);
                    }
                }
            }
            lFlyIcons.Clear();
            lFlyIcons = null;
        }
        if(lFlyStrings != null)
        {
            lFlyStrings.Clear();
            lFlyStrings = null;
        }
        if(lFlyWaitStrings != null)
        {
            lFlyWaitStrings.Clear();
            lFlyWaitStrings = null;
        }
    }

    /// <summary>
    /// Builds a flat quad in the XZ plane, centred on x, extending from z = 0 to fLength. V is 1 at
    /// z = 0 and 0 at the far end. Both triangles share the 1–2 diagonal with the same winding.
    /// </summary>
    public static void Generate3dRectMesh(out Mesh mesh, float fWidth, float fLength)
    {
        mesh = new Mesh();
        Vector3[] vertices = new Vector3[4] {
            new Vector3(-fWidth * 0.5f, 0f, 0f),
            new Vector3( fWidth * 0.5f, 0f, 0f),
            new Vector3(-fWidth * 0.5f, 0f, fLength),
            new Vector3( fWidth * 0.5f, 0f, fLength)
        };
        
        Vector2[] uvs = new Vector2[4] {
            new Vector2(0, 1),
            new Vector2(1, 1),
            new Vector2(0, 0),
            new Vector2(1, 0)
        };

        int[] triangles = new int[6] {
            0, 2, 1, //face front
			1, 2, 3
		};

        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;
    }

    /// <summary>
    /// Builds a unit-radius fan in the XZ plane with its centre at the origin and centred on +Z,
    /// spanning fAngel degrees from -fAngel/2. It uses 10-degree steps, plus one narrower triangle
    /// for any leftover degrees. The fractional part of fAngel is dropped.
    /// </summary>
    public static void Generate3dFanMesh(out Mesh mesh, float fAngel = 360)
    {
        mesh = new Mesh();
        // Example: 95 degrees gives 9 full triangles and a 5-degree remainder, so 10 triangles and
        // 12 vertices. Vertex 1 is at -47.5 degrees, vertices 2–10 step by 10 degrees to 42.5, and
        // vertex 11 is at 47.5.
        int iTriangleNum = (int)fAngel / 10;
        float fTemp = (int)fAngel % 10 * Mathf.Deg2Rad;
        int iTotalTriangleNum = iTriangleNum;
        if (fTemp > 0)
        {
            iTotalTriangleNum++;
        }
        // Clamped to at least 3 so angles under 10 degrees still allocate a valid vertex array,
        // and to at most the 16-bit index limit.
        int iVertexNum = Mathf.Clamp(iTotalTriangleNum + 2, 3, ushort.MaxValue);
        Vector3[] vertices = new Vector3[iVertexNum];
        Vector2[] uvs = new Vector2[iVertexNum];
        float fAng = Mathf.Deg2Rad * (-fAngel * 0.5f);
        vertices[0] = Vector3.zero;
        uvs[0] = Vector2.zero;
        vertices[1].x = Mathf.Sin(fAng);
        vertices[1].y = 0;
        vertices[1].z = Mathf.Cos(fAng);
        // UVs map the unit circle into the 0–1 square: u = (x + 1)/2 and v = (1 - z)/2, so the
        // centre vertex would be (0.5, 0.5), but it is given (0, 0).
        uvs[1].x = (vertices[1].x + 1) * 0.5f;
        uvs[1].y = -(vertices[1].z - 1) * 0.5f;
        int i = 1;
        for (; i < iTriangleNum + 1; i++)
        {
            // PI/18 radians is the 10-degree step.
            fAng += Mathf.PI / 18;
            vertices[i + 1].x = Mathf.Sin(fAng);
            vertices[i + 1].y = 0;
            vertices[i + 1].z = Mathf.Cos(fAng);
            uvs[i + 1].x = (vertices[i + 1].x + 1) * 0.5f;
            uvs[i + 1].y = -(vertices[i + 1].z - 1) * 0.5f;
        }
        if (fTemp > 0)
        {
            vertices[i + 1].x = Mathf.Sin(fAng + fTemp);
            vertices[i + 1].y = 0;
            vertices[i + 1].z = Mathf.Cos(fAng + fTemp);
            uvs[i + 1].x = (vertices[i + 1].x + 1) * 0.5f;
            uvs[i + 1].y = -(vertices[i + 1].z - 1) * 0.5f;
        }
        mesh.vertices = vertices;
        mesh.uv = uvs;
        int[] triangles = new int[iTotalTriangleNum * 3];
        for (int n = 0; n < iTotalTriangleNum; n++)
        {
            triangles[n * 3] = 0;
            // Each triangle joins the centre with consecutive rim vertices. The modulo only
            // matters if indices could pass the array end; with the sizes above, n + 2 stays at
            // most iTotalTriangleNum + 1.
            triangles[n * 3 + 1] = (n + 1) % vertices.Length;
            triangles[n * 3 + 2] = (n + 2) % vertices.Length;
        }

        mesh.triangles = triangles;
    }

    /// <summary>
    /// Builds an open cylinder side, radius 0.5 and height 1 centred on the origin, from 21 pairs
    /// of top/bottom vertices at 18-degree steps. Even indices are top (y = 0.5) and odd are
    /// bottom.
    /// </summary>
    public static void Generate3dCircularMesh(out Mesh mesh)
    {
        mesh = new Mesh();
        Vector3[] vertices = new Vector3[42];
        float fStepAngel = Mathf.PI / 10;
        // i = 20 lands at 360 degrees, the same position as i = 0, so the seam has its own
        // vertices with u = 1 instead of u = 0.
        for (int i = 0; i < 21; i++)
        {
            float fX = Mathf.Sin(i * fStepAngel) * 0.5f;
            float fZ = Mathf.Cos(i * fStepAngel) * 0.5f;
            vertices[i * 2] = new Vector3(fX, 0.5f, fZ);
            vertices[i * 2 + 1] = new Vector3(fX, -0.5f, fZ);
        }
        // u grows by 0.05 per pair from 0 to 1 around the cylinder; v is 1 on top vertices and 0
        // on bottom ones.
        Vector2[] uvs = new Vector2[42] {
            new Vector2(0f, 1f),
            new Vector2(0f, 0f),
            new Vector2(0.05f, 1f),
            new Vector2(0.05f, 0f),
            new Vector2(0.1f, 1f),
            new Vector2(0.1f, 0f),
            new Vector2(0.15f, 1f),
            new Vector2(0.15f, 0f),
            new Vector2(0.2f, 1f),
            new Vector2(0.2f, 0f),
            new Vector2(0.25f, 1f),
            new Vector2(0.25f, 0f),
            new Vector2(0.3f, 1f),
            new Vector2(0.3f, 0f),
            new Vector2(0.35f, 1f),
            new Vector2(0.35f, 0f),
            new Vector2(0.4f, 1f),
            new Vector2(0.4f, 0f),
            new Vector2(0.45f, 1f),
            new Vector2(0.45f, 0f),
            new Vector2(0.5f, 1f),
            new Vector2(0.5f, 0f),
            new Vector2(0.55f, 1f),
            new Vector2(0.55f, 0f),
            new Vector2(0.6f, 1f),
            new Vector2(0.6f, 0f),
            new Vector2(0.65f, 1f),
            new Vector2(0.65f, 0f),
            new Vector2(0.7f, 1f),
            new Vector2(0.7f, 0f),
            new Vector2(0.75f, 1f),
            new Vector2(0.75f, 0f),
            new Vector2(0.8f, 1f),
            new Vector2(0.8f, 0f),
            new Vector2(0.85f, 1f),
            new Vector2(0.85f, 0f),
            new Vector2(0.9f, 1f),
            new Vector2(0.9f, 0f),
            new Vector2(0.95f, 1f),
            new Vector2(0.95f, 0f),
            new Vector2(1f, 1f),
            new Vector2(1f, 0f)
        };
        // Two triangles per quad between consecutive pairs, 42 triangles in all. The last two join
        // pair 20 back to pair 0, which sit at the same positions, so those two cover no area.
        int[] triangles = new int[126] {
            0, 1, 2, 
            2, 1, 3, 
            2, 3, 4, 
            4, 3, 5, 
            4, 5, 6, 
            6, 5, 7, 
            6, 7, 8, 
            8, 7, 9, 
            8, 9, 10, 
            10, 9, 11, 
            10, 11, 12, 
            12, 11, 13, 
            12, 13, 14, 
            14, 13, 15, 
            14, 15, 16, 
            16, 15, 17, 
            16, 17, 18, 
            18, 17, 19, 
            18, 19, 20, 
            20, 19, 21, 
            20, 21, 22, 
            22, 21, 23, 
            22, 23, 24, 
            24, 23, 25, 
            24, 25, 26, 
            26, 25, 27, 
            26, 27, 28, 
            28, 27, 29, 
            28, 29, 30, 
            30, 29, 31, 
            30, 31, 32, 
            32, 31, 33, 
            32, 33, 34, 
            34, 33, 35, 
            34, 35, 36, 
            36, 35, 37, 
            36, 37, 38, 
            38, 37, 39, 
            38, 39, 40, 
            40, 39, 41, 
            40, 41, 0, 
            0, 41, 1
        };

        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = triangles;

    }
}

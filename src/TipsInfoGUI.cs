/*
 * Shows a single short message, either as a text strip sized to the message or inside a framed
 * box, and closes it after a number of seconds unless the time is -1. Each constructor first
 * closes any existing tip with the same window id, so only one is open at a time. Init measures
 * the text, builds the coloured and black shadow styles, and records the start time. Draw counts
 * down to the close and updates the remaining seconds that both window callbacks can append. Close
 * clears the GUI manager's reference to this tip and drops the resources.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class TipsInfoGUI : IGUI
{
    //类型1为消息，2为框，
    public const int TYPE_STRING = 1;
    public const int TYPE_FRAME = 2;
    // Other names callers give the type (first argument) and the time in seconds (second
    // argument; below 1 means the default 3 seconds).
    public const int AREA_MID = TYPE_STRING;
    public const int SMALL = TYPE_STRING;
    public const int NoTips = TYPE_STRING;
    /// <summary>
    /// Aliases equal to 0 are not TYPE_STRING, so Draw gives them the same frame layout as
    /// TYPE_FRAME.
    /// </summary>
    public const int TYPE_ERROR = 0;
    public const int TYPE_CORRECT = 0;
    public const int TYPE_IN_CENTER = 0;
    public const int FORM = 0;
    public const int INFO = 0;
    public static class TipsType
    {
        public const int Tips = 0;
        public const int ERROR = TYPE_STRING;
    }
    public static class TipsEvent
    {
        public const int CLOSE = 0;
        public const int AUTO_CLOSE = 0;
    }
    public static class TipsLocation
    {
        public const int center = TYPE_STRING;
    }
    public static class Style
    {
        public const int Click = TYPE_FRAME;
    }
    public static class ErrLevel
    {
        public const int Fine = 0;
    }
    public static class GUIDENTIFIER
    {
        public const int ALERT = TYPE_FRAME;
    }
    public static class BUTTONTYPE
    {
        public const int ONE_BUTTON = 0;
    }
    private GUIResource guiRes;
    private GuiData gdata;
    private Color descColor = Color.green;
    private GUIStyle str18middleStyle;
    private GUIStyle str18middleBlackStyle;

    /// <summary>
    /// Set to the large font size in Init and used as the width of one character when the strip is
    /// sized.
    /// </summary>
    public int fontsize;

    private string content;
    /// <summary>
    /// Character count of the raw content, markup tags included, plus 4 when the countdown is
    /// shown.
    /// </summary>
    private int iContentLen;
    /// <summary>
    /// Content with every tag stripped, drawn in black behind the coloured text as a shadow.
    /// </summary>
    private string contentToBlack;

    private int type;                              //提示信息的类型，例如消息只存在3秒，而弹框需要主动关闭
    private int iStrDrawX;
    private int iStrDrawY;
    //为提示信息文本框分配的范围：
    private int iStrWindowX;
    private int iStrWindowY;
    private int iStrWindowWidth;
    private int iStrWindowHeight;

    private float startTime;

    private bool isShowLeftTime;
    private int leftTime;
    /// <summary>
    /// Seconds before Draw closes the tip. -1 disables the auto-close.
    /// </summary>
    private int time;

    private Texture2D texStringBG;

    /// <summary>
    /// Any time below 1 becomes 3, so passing 0 gives a three-second tip.
    /// </summary>
    public TipsInfoGUI(int type, int time, string content, bool isShowLeftTime = false)
    {
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

        this.isShowLeftTime = isShowLeftTime;

        this.content = content;
        this.type = type;
        this.time = time;
        if (this.time < 1)
        {
            this.time = 3;
        }
    }

    /// <summary>
    /// The colour is copied into the text style in Init, so it must be set before Init runs.
    /// </summary>
    public TipsInfoGUI(int type, int time, string content, Color color, bool isShowLeftTime = false)
    {
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

        this.isShowLeftTime = isShowLeftTime;

        this.content = content;
        this.type = type;
        this.time = time;
        if (this.time < 1)
            this.time = 3;
        this.descColor = color;
    }

    /// <summary>
    /// Time -1 keeps this tip open until something else closes it.
    /// </summary>
    public TipsInfoGUI(int type, string content)
    {
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

        this.isShowLeftTime = false;

        this.content = content;
        this.type = type;
        this.time = -1;
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_TipsInfoGUI;
        guiRes = new GUIResource("TipsInfoGUI", true, 0, 0);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;

        fontsize = CommonFont.bigSize;
        
        str18middleStyle = new GUIStyle();
        str18middleStyle.font = CommonFont.commonFont;
        str18middleStyle.fontSize = CommonFont.normalSize;
        str18middleStyle.normal.textColor = descColor;
        str18middleStyle.alignment = TextAnchor.MiddleCenter;
        str18middleStyle.wordWrap = true;

        str18middleBlackStyle = new GUIStyle();
        str18middleBlackStyle.normal.textColor = Color.black;
        str18middleBlackStyle.alignment = TextAnchor.MiddleCenter;
        str18middleBlackStyle.font = CommonFont.commonFont;
        str18middleBlackStyle.fontSize = CommonFont.normalSize;

        this.texStringBG = (Texture2D)Resources.Load("UI3/sys1_zjm_paomadeng", typeof(Texture2D));

        // Tags count toward the length, so tagged text widens the strip beyond the visible
        // characters.
        this.iContentLen = content.Length;
        // Removes anything between < and > so the shadow copy is plain text.
        contentToBlack = Regex.Replace(content, @"<[^>]+>", string.Empty); 

        if (isShowLeftTime)
        {
            // Reserves four characters for the "(N)" countdown suffix.
            iContentLen += 4;
        }

        // Below 300 pixels of estimated text the strip stays 300 wide; above that it is the text
        // plus 100. For example, with a font size of 24, 10 characters give 240 and a width of
        // 300, while 20 characters give 480 and a width of 580.
        iStrWindowWidth = iContentLen * fontsize > 300 ? iContentLen * fontsize + 100 : 300;
        iStrWindowHeight = 2 * fontsize;
        iStrWindowX = (Screen.width - iStrWindowWidth) / 2;
        // Centred, then lifted 70 scaled pixels above the screen middle.
        iStrWindowY = (Screen.height - iStrWindowHeight) / 2 - (int)(70 * Utils.scaleY);
        // Centres the estimated text width: (580 - 480) / 2 = 50 in the example above.
        iStrDrawX = (iStrWindowWidth - iContentLen * fontsize) / 2;
        iStrDrawY = fontsize / 2; 

        // Draw measures the countdown from here.
        startTime = Time.time;
    }
   
    private void Free()
    {
        if (null != guiRes)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        content = null;
        str18middleStyle = null;
        str18middleBlackStyle = null;
    }
		
	public void Open ()
	{
		this.gdata.isShow = true;
	}
    public void Close()
    {
        // Clearing the manager's fields before Free lets a new tip be created afterwards.
        Control.guiManager.isShowTipsInfoGUI = false;
        Control.guiManager.tipsInfoGUI = null;
        Free();
    }
	public void Action (){}

    public void Draw()
    {
        if (this.gdata != null && this.gdata.isShow)
        {
            if (type == TYPE_STRING)
            {
                if (PlayerManager.isInScene)
                {
                    GUI.Window(this.gdata.id, new Rect(iStrWindowX, iStrWindowY, iStrWindowWidth, iStrWindowHeight),
                     this.StringWindow, string.Empty, GUIStyle.none);
                }
                else
                {
                    // Outside a scene the strip sits a further 20 scaled pixels higher.
                    GUI.Window(this.gdata.id, new Rect(iStrWindowX, iStrWindowY - 20 * Utils.scaleY, iStrWindowWidth, iStrWindowHeight),
                   this.StringWindow, string.Empty, GUIStyle.none);
                }
                GUI.BringWindowToFront(this.gdata.id);
            }
            else
            {
                GUI.Window(this.gdata.id,
                    new Rect(this.gdata.x, this.gdata.y, this.gdata.width, this.gdata.height),
                    this.FrameWindow, string.Empty, GUIStyle.none);
                GUI.BringWindowToFront(this.gdata.id);
            }
            if (time != -1)
            {
                // Elapsed time is truncated to whole seconds. With time 3 and a start at 10.0, the
                // tip shows 1 at 12.9 and closes at 13.0.
                if ((int)((Time.time - startTime)) >= time)
                {
                    Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
                    Control.guiManager.isShowTipsInfoGUI = false;

                }
                else
                {
                    leftTime = time - (int)(Time.time - startTime);
                }
            }
        }
    }

    private void StringWindow(int id)
    {
        // The callback can still run once Close has cleared gdata, so it stops here.
        if (this.gdata == null)
        {
            return;
        }

        if (null != this.texStringBG)
        {
            GUI.DrawTexture(new Rect(0, 0, iStrWindowWidth, iStrWindowHeight), this.texStringBG);
        }

        if (isShowLeftTime)
        {
            // The black copy is offset 2 pixels right and down, then the coloured text is drawn
            // over it.
            GUI.Label(new Rect(iStrDrawX + 2, iStrDrawY + 2, iContentLen * fontsize, fontsize), contentToBlack + "(" + leftTime + ")", this.str18middleBlackStyle);
            GUI.Label(new Rect(iStrDrawX, iStrDrawY, iContentLen * fontsize, fontsize), content + "(" + leftTime + ")", this.str18middleStyle);
        }
        else
        {
            GUI.Label(new Rect(iStrDrawX + 2, iStrDrawY + 2, iContentLen * fontsize, fontsize), contentToBlack, this.str18middleBlackStyle);
            GUI.Label(new Rect(iStrDrawX, iStrDrawY, iContentLen * fontsize, fontsize), content, this.str18middleStyle);
        }
    }

    private void FrameWindow(int id)
    {
        if (this.guiRes == null || this.gdata == null)
        {
            return;
        }
        // The frame is built from images 31 to 39 drawn in this order. The message goes in rect 22
        // with the coloured, word-wrapping style.
        GUI.DrawTexture(guiRes.rects[31], (Texture)this.guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], (Texture)this.guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], (Texture)this.guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], (Texture)this.guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], (Texture)this.guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], (Texture)this.guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], (Texture)this.guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], (Texture)this.guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], (Texture)this.guiRes.images[39]);

        if (isShowLeftTime)
        {
            GUI.Label(guiRes.rects[22], content + "(" + leftTime + ")", this.str18middleStyle);
        }
        else
        {
            GUI.Label(guiRes.rects[22], content, this.str18middleStyle);
        }

    }

    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;

        // Only the status type is recorded; this tip has no button action.
        if (!gdata.isFocus) return;
    }

    public void SetFoucs(bool ok)
    {
        this.gdata.isFocus = ok;
    }

    public int CurrentClickButton()
    {
        return 0;
    }
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }
    public GuiData GetGUIData()
    {
        return this.gdata;
    }
}

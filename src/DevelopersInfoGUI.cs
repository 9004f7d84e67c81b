/// <summary>
/// 开发人员信息
/// </summary>
using System;
using UnityEngine;

/// <summary>
/// Credits window: a developer-list picture scrolls upward through a clipped area and restarts at
/// the top when it has passed. Closing the window leads on to login or the logo state.
/// </summary>
public class DevelopersInfoGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata = null;

    //字体样式
    private GUIStyle str22leftStyle;//用于显示大号粗体名字
    private GUIStyle str18leftStyle;//用于显示一般名字

    //开发人员名单图片
    private Texture2D texDevelopers = null;

    //背景图
    private Texture2D texBlack = null;

    //滚动条
    private InputManager inputManager = new InputManager();
    /// <summary>
    /// Built on Control.inputManager, while Action reads mouse state from the separate inputManager
    /// field above.
    /// </summary>
    private SliderControl sliderControl = null;
    /// <summary>
    /// Auto-scroll speed in pixels per second before scaling: at scaleX 1.5 it moves 75 pixels per
    /// second.
    /// </summary>
    private float fSpeed = 50;
    /// <summary>
    /// Vertical offset of the picture, zero at the start and growing more negative as it scrolls
    /// up.
    /// </summary>
    private float fSliderY;
    private float fPictureHeight;
    private float fPictureWidth;
    private Rect rectSliderArea;
    /// <summary>
    /// Scroll length: the picture height plus two area heights.
    /// </summary>
    private float fTotalHeight;

    #region Init Data Method
    public DevelopersInfoGUI() { }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        Free();
    }

    public void Init()
    {
        //数据赋值
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_DevelopersInfoGUI;

        guiRes = new GUIResource("DevelopersInfoGUI");
        //坐标，宽，高
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;


        //字体样式
        str22leftStyle = new UnityEngine.GUIStyle();
        str22leftStyle.font = CommonFont.commonFont;
        str22leftStyle.fontSize = CommonFont.bigSize;
        str22leftStyle.normal.textColor = new Color(228f / 255f, 178f / 255f, 26f / 255f);
        str22leftStyle.alignment = TextAnchor.MiddleLeft;
        str22leftStyle.wordWrap = true;

        str18leftStyle = new UnityEngine.GUIStyle();
        str18leftStyle.font = CommonFont.commonFont;
        str18leftStyle.fontSize = CommonFont.normalSize;
        str18leftStyle.normal.textColor = new Color(228f / 255f, 178f / 255f, 26f / 255f);
        str18leftStyle.alignment = TextAnchor.MiddleLeft;
        str18leftStyle.wordWrap = true;


        // 滚动条
        texDevelopers = Resource.GetIcon("UI_kaifamingdan");

        // 适当缩小图片
        fPictureHeight = texDevelopers.height * 0.625f * Utils.scaleX;
        // Both sides are scaled by 0.625 * scaleX, which keeps the aspect ratio: an 800-pixel-tall
        // picture at scale 1 is drawn 500 tall.
        fPictureWidth = texDevelopers.width * 0.625f * Utils.scaleX;

        texBlack = (Texture2D)Resources.Load("UI3/sys1_fade", typeof(Texture2D));

        rectSliderArea = guiRes.rects[4];

        // 初始化滚动条
        fSliderY = 0.0f;
        sliderControl = new SliderControl(rectSliderArea, Control.inputManager);
        // Example: a 500-tall picture in a 200-tall area gives a total of 900.
        fTotalHeight = fPictureHeight + 2 * rectSliderArea.height;
    }


    //释放数据
    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        str18leftStyle = null;
        str22leftStyle = null;
        sliderControl = null;

        // 释放滚动条相关资源
        Resource.FreeIcon("UI_kaifamingdan");
        texDevelopers = null;
        Resources.UnloadAsset(texBlack);
    }
    #endregion

    public void Action()
    {
        // Scrolling and dragging run only while the window is shown and focused.
        if (gdata.isFocus && gdata.isShow)
        {
            // 滚动条
            Vector2 position = inputManager.GetPosition();
            if (inputManager.GetMouseButtonDown(0))
            {
                if (rectSliderArea.Contains(position))
                {
                    // On a press inside the area the slider is synced to the current auto-scroll
                    // offset, so a drag continues from where the picture is.
                    sliderControl.SetSlideValue = fSliderY;
                }
            }

            if (inputManager.GetMouseButton(0) && rectSliderArea.Contains(position))
            {
                // 鼠标左键点击并且点击在滑动区域时，滚动条随鼠标移动
                fSliderY = sliderControl.SliderUpDown(fTotalHeight, 0, false);
            }
            else
            {
                // The reset comes once the offset reaches -(total - area height). With a total of
                // 900 and an area of 200, that is -700; the offset then goes back to 0 and the
                // slider to its top.
                if (-fSliderY >= fTotalHeight - rectSliderArea.height)
                {
                    fSliderY = 0.0f;
                    sliderControl.SlideToTop();
                }
                else
                {
                    // The step is scaled by deltaTime, which keeps the scroll speed independent of
                    // frame rate; the slider is updated to match.
                    fSliderY -= Time.deltaTime * (fSpeed * Utils.scaleX);
                    sliderControl.SetSlideValue = fSliderY;
                }
            }
        }

    }

    public void Draw()
    {
        if (gdata.isShow)
        {
            // Controls drawn this frame are disabled while the input manager's state is false.
            GUI.enabled = Control.inputManager.GetState();
            // The window is centred on the screen from its width and height, not placed at gdata.x
            // and gdata.y.
            GUI.Window(gdata.id, new Rect((Screen.width - gdata.width) / 2, (Screen.height - gdata.height) / 2, gdata.width, gdata.height), ShowMainWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    //绘制开发者GUI
    private void ShowMainWindow(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);

        GUI.Label(guiRes.rects[17], "《勇者斗恶魔》制作人员", CommonText.str22middleStyles[2]);

        //关闭按钮
        if (GUI.Button(guiRes.rects[27], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            // Returns at once because closing ends with Free, which nulls guiRes.
            return;
        }

        // 滚动条
        GUI.DrawTexture(guiRes.rects[4], texBlack);
        GUI.BeginGroup(guiRes.rects[4]);
        {

            if (texDevelopers != null)
            {
                // With an offset of 0, the picture's top sits 50 scaled pixels above the bottom of
                // the area, so it scrolls in from below.
                GUI.DrawTexture(new Rect((guiRes.rects[4].width - fPictureWidth) / 2,
                    fSliderY + guiRes.rects[4].height - 50 * Utils.scaleY, fPictureWidth, fPictureHeight),
                    texDevelopers);
            }
        }
        GUI.EndGroup();
        // 滚动条

        //公司
        GUI.Label(new Rect(guiRes.rects[6].x + 1, guiRes.rects[6].y + 1, guiRes.rects[6].width,
            guiRes.rects[6].height), "示例游戏工作室", CommonText.str18leftStyles[11]);
        // Each footer label is drawn once offset by one pixel in style 11, then in place in style
        // 2, which gives a shadow.
        GUI.Label(guiRes.rects[6], "示例游戏工作室", CommonText.str18leftStyles[2]);

        //时间
        GUI.Label(new Rect(guiRes.rects[7].x + 1, guiRes.rects[7].y + 1, guiRes.rects[7].width, guiRes.rects[7].height), "@2011-2013", CommonText.str18leftStyles[11]);
        GUI.Label(guiRes.rects[7], "@2011-2013", CommonText.str18leftStyles[2]);

        //版本
        GUI.Label(new Rect(guiRes.rects[8].x + 1, guiRes.rects[8].y + 1, guiRes.rects[8].width, guiRes.rects[8].height), "版本号：" + Config.VERSION, CommonText.str18leftStyles[11]);
        GUI.Label(guiRes.rects[8], "版本号：" + Config.VERSION, CommonText.str18leftStyles[2]);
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
        return gdata;
    }

    public void GUIEvent(int eventType)
    {
        // Records the status type first, then ignores the event when the window is unfocused or
        // input is off.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState()) return;
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        if (eventType == 0)
        {
            // After this window closes, a new login GUI opens unless enableUCLogin is set; in that
            // case the game status moves to the logo state.
            Control.guiManager.CloseGUI();

            {
                if (!Config.enableUCLogin)
                {
                    UserLoginGUI loginGui = new UserLoginGUI();
                    Control.guiManager.OpenGUI(loginGui);
                }
                else
                {
                    Control.gameStatus = Control.STATUS_LOGO;
                }
            }
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        // Focus is passed on to the slider, which Init must have created.
        sliderControl.SetFoucs(ok);
    }
}

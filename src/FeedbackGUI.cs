/*
 * Shows the contact window where the player picks a feedback type, types up to 200 characters and
 * sends them through Control.mailManager.SendFeedback. Every frame Draw opens a GUI.Window whose
 * callback draws the layout and maps clicks to codes for GUIEvent: 1 and 2 close, 3 sends, and 4
 * to 8 pick a type. The fifth type appears only if Utils.CheckEnable(2) was true at Init; it takes
 * a phone number, which is validated and sent with the device ID. An optional IGUIEvent set
 * through setGUIEvent takes over the close button.
 */
using UnityEngine;

/// <summary>
///意见反馈界面
/// </summary>
public class FeedbackGUI : IGUI
{
    private GuiData gdata = null;
    /// <summary>
    /// When set through setGUIEvent, the close button calls its ProcessCancel instead of closing
    /// the window.
    /// </summary>
    private IGUIEvent guiEvent = null;
    private GUIResource guiRes = null;

    /*--textarea的样式--*/
    private GUIStyle textAreaStyle = null;

    /*-- 反馈内容--*/
    private string content = null;
    /// <summary>
    /// Empty seed that Init copies into content, so the text area starts empty.
    /// </summary>
    private string tempStr = string.Empty;

    /*-- 反馈类型--*/
    private short feedbackType = 1;

    /*-- 无内容提示--*/
    private string tipNip = "请输入内容！";
    /// <summary>
    /// Shown instead of tipNip when type 5 is selected, because that type takes a phone number.
    /// </summary>
    private string tipNip2 = "请输入手机号！";

    /*--兑换码开关，默认false不显示--*/
    private bool switcher = false;

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_FeedbackGUI;
        // The window is centred on screen using the size of rects[31]. For example, a 600x400
        // background on a 1280x720 screen gives x=340, y=160.
        guiRes = new GUIResource("FeedbackGUI", true, -1, -1);
        gdata.width = (int)guiRes.rects[31].width;
        gdata.height = (int)guiRes.rects[31].height;
        gdata.x = (int)(Screen.width - guiRes.rects[31].width) / 2;
        gdata.y = (int)(Screen.height - guiRes.rects[31].height) / 2;

        // Word-wrapping white style for the multi-line input.
        textAreaStyle = new GUIStyle();
        textAreaStyle.font = CommonFont.commonFont;
        textAreaStyle.fontSize = CommonFont.normalSize;
        textAreaStyle.normal.textColor = Color.white;
        textAreaStyle.wordWrap = true;
        this.content = tempStr;
        // Read only here, so the fifth type's visibility does not change while the window is open.
        switcher = Utils.CheckEnable(2);
    }
    public void Open()
    {
        gdata.isShow = true;
    }
    public void Close()
    {
        // Dropping gdata stops Draw; the layout resource is freed as well.
        gdata = null;
        guiEvent = null;
        textAreaStyle = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
    }
    public void Action()
    {
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            // Drawn as a borderless, untitled window and brought to the front every frame.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, "", GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void Window(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]); //整体背景
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);  //标题栏背景
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);   //标题图标背景
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);    //标题图标
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);    //标题文字
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);    //bug容器背景
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);    //游戏建议容器背景
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);    //游戏建议容器背景
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);    //其他容器背景
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[31]);    //整体背景
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);    //输入框背景
        GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);    //输入框提示
        GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);    //提示文字说明
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);    //提交按钮
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[23]);    //关闭按钮
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);    //兑换框背景
        GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);    //兑换框标题背景
        GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);    //兑换确认按钮背景
        GUI.DrawTexture(guiRes.rects[26], guiRes.images[26]);  //说明 icon背景

        GUI.DrawTexture(guiRes.rects[96], guiRes.images[96]);  //提示icon背景
        GUI.Label(guiRes.rects[97], "联系GM", CommonText.str22middleStyles[0]);
        // Returns at once so nothing else is drawn after event 1.
        if (GUI.Button(guiRes.rects[98], "", CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
            return;
        }
        GUI.Label(guiRes.rects[117], "类型：", CommonText.str18leftStyles[14]);

        GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);   //bug 边框
        // Each option shows its check mark when feedbackType matches. The type codes are bug 1,
        // complaint 2, suggestion 3, other 4 and the fifth 5, but the click events are 4, 6, 5, 7
        // and 8 in that same order.
        if (feedbackType == 1)
            GUI.DrawTexture(guiRes.rects[24], guiRes.images[24]);  //bug对钩
        GUI.Label(guiRes.rects[3], "提交BUG", CommonText.str18leftStyles[0]);    //bug
        if (GUI.Button(guiRes.rects[1], "", GUIStyle.none))
        {
            GUIEvent(4);
        }
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[11]);   //游戏建议 边框
        if (feedbackType == 3)
            GUI.DrawTexture(guiRes.rects[10], guiRes.images[24]);  //游戏建议对钩
        GUI.Label(guiRes.rects[5], "游戏建议", CommonText.str18leftStyles[0]);    //游戏建议
        if (GUI.Button(guiRes.rects[16], "", GUIStyle.none))
        {
            GUIEvent(6);
        }
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[11]);   //投诉 边框
        if (feedbackType == 2)
            GUI.DrawTexture(guiRes.rects[13], guiRes.images[24]);  //投诉对钩
        GUI.Label(guiRes.rects[4], "投   诉", CommonText.str18leftStyles[0]);    //投诉
        if (GUI.Button(guiRes.rects[18], "", GUIStyle.none))
        {
            GUIEvent(5);
        }
        GUI.DrawTexture(guiRes.rects[25], guiRes.images[11]);   //其他 边框
        if (feedbackType == 4)
            GUI.DrawTexture(guiRes.rects[15], guiRes.images[24]);  //其他对钩
        GUI.Label(guiRes.rects[6], "其   他", CommonText.str18leftStyles[0]);    //其他
        if (GUI.Button(guiRes.rects[19], "", GUIStyle.none))
        {
            GUIEvent(7);
        }

        if (switcher)
        {
            GUI.DrawTexture(guiRes.rects[29], guiRes.images[11]);   //兑换码 边框
            if (feedbackType == 5)
                GUI.DrawTexture(guiRes.rects[27], guiRes.images[24]);  //兑换码对钩
            GUI.Label(guiRes.rects[28], "兑换码", CommonText.str18leftStyles[0]);    //兑换码
            if (GUI.Button(guiRes.rects[30], "", GUIStyle.none))
            {
                GUIEvent(8);
            }
        }
        GUI.Label(guiRes.rects[2], "内容：", CommonText.str18leftStyles[14]);   //内容

        // TextArea returns the edited text each frame and caps it at 200 characters.
        content = GUI.TextArea(guiRes.rects[20], content, 200, textAreaStyle); //反馈输入框
        if (GUI.Button(guiRes.rects[8], "取消", CommonStyle.buttonStyle2))   //取消按钮
        {
            GUIEvent(2);
            return;
        }
        if (GUI.Button(guiRes.rects[9], "发送", CommonStyle.buttonStyle2))   //发送按钮
        {
            GUIEvent(3);
        }
    }

    /// <summary>
    /// 当前点击哪一块显示区域 本窗口用于暂时覆盖左侧界面无用方法
    /// </summary>
    public int CurrentClickButton()
    {
        return 0;
    }

    /// <summary>
    /// 绘制指引框 本窗口用于暂时覆盖左侧界面无用方法
    /// </summary>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }
    /// <summary>
    /// 获取窗口所在Gui界面 GuiData对象
    /// </summary>
    public GuiData GetGUIData()
    {
        return gdata;
    }

    /// <summary>
    /// UI事件响应
    /// </summary>
    public void setGUIEvent(IGUIEvent events)
    {
        this.guiEvent = events;
    }

    public void GUIEvent(int eventType)
    {
        // The code is stored before the focus check; an unfocused window does nothing else.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus)
        {
            return;
        }

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);  //播放按钮音效
        if (eventType == 1)
        {
            if (guiEvent != null)
            {
                guiEvent.ProcessCancel();
            }
            else
            {
                Control.guiManager.CloseGUI();
            }
        }
        else if (eventType == 2)
        {
            // Cancel closes this window and opens a new SystemSetupGUI in its place.
            Control.guiManager.CloseGUI();
            Control.guiManager.OpenGUI(new SystemSetupGUI());
        }
        //发送按钮
        else if (eventType == 3)
        {
            // Sending rejects type -1 and empty content; the tip shown depends on the type.
            if (this.feedbackType == -1)
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(false, "请选择内容类型！", "", null));
                return;
            }
            if (this.content.Equals(string.Empty))
            {
                if (this.feedbackType == 5)
                {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, this.tipNip2, "", null));
                }
                else
                {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, this.tipNip, "", null));
                }
                return;
            }
            // For type 5 the trimmed text must pass Utils.CheckPhonenum, after which the untrimmed
            // text is joined with a comma and the device ID. A failed check shows a red tip and
            // leaves the window open.
            if (feedbackType == 5)
            {
                if (Utils.CheckPhonenum(this.content.Trim()))
                {
                    string content = this.content + "," + DeviceInterface.GetDeviceID();
                    Control.mailManager.SendFeedback(true, feedbackType, content);
                    Control.guiManager.CloseGUI();
                }
                else
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "请输入正确的手机号码！", Color.red, false));
                }
            }
            else
            {
                Control.mailManager.SendFeedback(true, feedbackType, this.content);
                Control.guiManager.CloseGUI();
            }
        }
        else if (eventType == 4)
        {
            // Switching type clears any typed text.
            this.feedbackType = 1;
            this.content = string.Empty;
        }
        else if (eventType == 5)
        {
            this.feedbackType = 2;
            this.content = string.Empty;
        }
        else if (eventType == 6)
        {
            this.feedbackType = 3;
            this.content = string.Empty;
        }
        else if (eventType == 7)
        {
            this.feedbackType = 4;
            this.content = string.Empty;
        }
        else if (eventType == 8)
        {
            this.feedbackType = 5;
            // Type 5 prefills a prompt that stays in content unless the player replaces it, so it
            // passes the empty check and is left to Utils.CheckPhonenum.
            this.content = "请输入当前手机号";
        }
    }
    /// <summary>
    /// 设置窗口焦点相关
    /// </summary>
    /// <param name="ok"></param>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
}

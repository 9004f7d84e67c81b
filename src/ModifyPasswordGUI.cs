/*
 * Presents a change-password form with account, old password, new password and repeat fields, and
 * sends the change through Control.messageHandler. Each focused frame, Action rechecks all four
 * inputs through Utils and stores the results in the is...True flags. ShowWindow reads those flags
 * to draw a tick, or a cross with a tip, next to each non-empty field, and GUIEvent requires all
 * four flags before sending. Closing the form replaces every open GUI with a new UserLoginGUI.
 * GetUserAndPwd hands out the account and new password and then clears the form.
 */
using UnityEngine;

public class ModifyPasswordGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;

    /// <summary>
    /// Validity flags written by Action and read by both ShowWindow and GUIEvent. They reflect the
    /// inputs as of the last frame in which the form was shown and focused.
    /// </summary>
    private bool isUsernameTrue = false;
    private bool isOldPWDTrue = false;
    private bool isFirstPWDTrue = false;
    private bool isSecondPWDTrue = false;

    /// <summary>
    /// Raw field contents, each limited to 12 characters by its input control.
    /// </summary>
    private string username = string.Empty;
    private string oldpassword = string.Empty;
    private string firstpassword = string.Empty;
    private string secondpassword = string.Empty;

    /// <summary>
    /// Tip texts shown beside a field whose check failed; Free sets them to null.
    /// </summary>
    private string usernameTips = "账号只允许6-12位英文和数字.";
    private string oldPWDTips = "密码只允许6-12位英文和数字.";
    private string firstPWDTips = "密码只允许6-12位英文和数字.";
    private string secondPWDTips = "再次输入密码要和密码一致.";

    public ModifyPasswordGUI()
    {

    }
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
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_ModifyPasswordGUI;
        guiRes = new GUIResource("ModifyPasswordGUI", true, -1, -1);
        // Unlike the centred windows, this window takes its position from the layout's own origin,
        // ox and oy.
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
    }
    void Free()
    {
        gdata = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        usernameTips = null;
        oldPWDTips = null;
        firstPWDTips = null;
        secondPWDTips = null;
    }

    public void Action()
    {
        if (gdata != null && gdata.isShow && gdata.isFocus)
        {
            // CheckSecondPassword compares against firstpassword, so editing the new password also
            // changes whether the repeat field is accepted.
            isUsernameTrue = Utils.CheckUserName(username);
            isOldPWDTrue = Utils.CheckPassword(oldpassword);
            isFirstPWDTrue = Utils.CheckPassword(firstpassword);
            isSecondPWDTrue = Utils.CheckSecondPassword(firstpassword, secondpassword);
        }
    }
    public void Draw()
    {
        if (gdata != null && gdata.isShow == true)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }
    private void ShowWindow(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[42], guiRes.images[42]);

        GUI.Label(guiRes.rects[17], "更改密码", CommonText.str22middleStyles[0]);

        GUI.Label(guiRes.rects[3], "账号", CommonText.str18middleStyles[2]);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
        //账号文本框
        if (gdata.isFocus)
        {
            // Fields are drawn and editable only while focused. When a field is empty, a
            // placeholder label replaces the tick or cross.
            username = GUI.TextArea(guiRes.rects[16], username, 12, CommonText.str18leftStyles[0]);
        }
        if (username.Length == 0)
        {
            GUI.Label(guiRes.rects[16], "请输入账号.", CommonText.str16leftStyles[12]);
        }
        else
        {
            if (isUsernameTrue)
            {
                // images[13] marks a valid field and images[8] an invalid one, each drawn at a
                // field-specific rect.
                GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
                GUI.Label(guiRes.rects[27], usernameTips, CommonText.str18leftStyles[9]);
            }
        }

        //旧密码
        GUI.Label(guiRes.rects[4], "原密码", CommonText.str18middleStyles[2]);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[21]);
        if (gdata.isFocus)
        {
            // Masked entry: each character shows as '*', with the same 12-character limit as the
            // account field.
            oldpassword = Utils.GUIPasswordField(guiRes.rects[18], oldpassword, "*"[0], 12, CommonText.str18leftStyles[0]);
        }
        if (oldpassword.Length == 0)
        {
            GUI.Label(guiRes.rects[18], "请输入原密码.", CommonText.str16leftStyles[12]);
        }
        else
        {
            //原密码格式正确
            if (isOldPWDTrue)
            {
                GUI.DrawTexture(guiRes.rects[11], guiRes.images[13]);
            }
            //密码格式错误
            else
            {
                GUI.DrawTexture(guiRes.rects[2], guiRes.images[8]);
                GUI.Label(guiRes.rects[29], oldPWDTips, CommonText.str18leftStyles[9]);
            }
        }

        //输入新密码
        GUI.Label(guiRes.rects[6], "新密码", CommonText.str18middleStyles[2]);
        GUI.DrawTexture(guiRes.rects[7], guiRes.images[21]);
        if (gdata.isFocus)
        {
            firstpassword = Utils.GUIPasswordField(guiRes.rects[19], firstpassword, "*"[0], 12, CommonText.str18leftStyles[0]);
        }
        if (firstpassword.Length == 0)
        {
            GUI.Label(guiRes.rects[19], "请输入6-12位英文和数字.", CommonText.str16leftStyles[12]);
        }
        else
        {
            if (isFirstPWDTrue)
            {
                GUI.DrawTexture(guiRes.rects[20], guiRes.images[13]);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[14], guiRes.images[8]);
                GUI.Label(guiRes.rects[31], firstPWDTips, CommonText.str18leftStyles[9]);
            }
        }

        //确认密码
        GUI.Label(guiRes.rects[22], "再次输入密码", CommonText.str18middleStyles[2]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[21]);
        if (gdata.isFocus)
        {
            secondpassword = Utils.GUIPasswordField(guiRes.rects[24], secondpassword, "*"[0], 12, CommonText.str18leftStyles[0]);
        }
        if (secondpassword.Length == 0)
        {
            GUI.Label(guiRes.rects[24], "请再次输入新密码.", CommonText.str16leftStyles[12]);
        }
        else
        {
            if (isSecondPWDTrue)
            {
                GUI.DrawTexture(guiRes.rects[26], guiRes.images[13]);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[25], guiRes.images[8]);
                GUI.Label(guiRes.rects[33], secondPWDTips, CommonText.str18leftStyles[9]);
            }
        }

        //确定
        if (GUI.Button(guiRes.rects[9], "确定更改", CommonStyle.buttonStyle2))
        {
            GUIEvent((int)Events.ChangePassWord);
        }

        // Close is handled last and returns at once, so nothing more is drawn after the form is
        // replaced.
        if (GUI.Button(guiRes.rects[15], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)Events.Close);
            return;
        }
    }

    public int CurrentClickButton()
    {
        return 0;
    }
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }
    /// <summary>
    /// 得到此页面的数据
    /// </summary>
    /// <returns></returns>
    public GuiData GetGUIData()
    {
        return gdata;
    }
    /// <summary>
    /// 页面的点击事件
    /// </summary>
    /// <param name="eventType"></param>
    public void GUIEvent(int eventType)
    {
        // Stored before the focus check, so it is recorded even for an ignored click.
        Control.guiManager.currentGUIStatusType = eventType;
        if (gdata.isFocus == false || !Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji");
        switch ((Events)eventType)
        {
            case Events.Close:
                // Every open GUI is closed and a new login window is opened in its place.
                Control.guiManager.CloseAllGUI();
                UserLoginGUI userLoginGUI = new UserLoginGUI();
                Control.guiManager.OpenGUI(userLoginGUI);
                break;
            case Events.ChangePassWord:
                // All four flags must hold. For example, a valid account and passwords with a
                // mismatched repeat leave isSecondPWDTrue false, so only the general tip appears.
                if (isUsernameTrue && isOldPWDTrue && isFirstPWDTrue && isSecondPWDTrue)
                {
                    // A new password equal to the old one is refused here, before anything is
                    // sent.
                    if (oldpassword == firstpassword)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, (int)TipsCommon.POWER, "新密码和原密码相同，请重新设定！", false));
                    }
                    else
                    {
                        // Both passwords go through Utils.SimpleEncrypt before being passed to the
                        // message handler; the account name is passed as typed.
                        Control.messageHandler.ModifyPassword(username, Utils.SimpleEncrypt(oldpassword), Utils.SimpleEncrypt(firstpassword));
                    }
                }
                else
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(TipsInfoGUI.TYPE_STRING, (int)TipsCommon.POWER, "信息填写不正确！", false));
                }
                break;
        }
    }
    /// <summary>
    /// 设置界面的点击状态
    /// </summary>
    /// <param name="ok"></param>
    public void SetFoucs(bool ok)
    {
        // Only the focus flag changes, but both Action and the input fields depend on it.
        gdata.isFocus = ok;
    }
    /// <summary>
    /// Returns the account in pair[0] and the new password in pair[1], then empties all four
    /// inputs, so a second call returns empty strings.
    /// </summary>
    public string[] GetUserAndPwd() {
        string[] pair = new string[2];
        string usename = username;
        string pwd = firstpassword;
        pair[0] = usename;
        pair[1] = pwd;
        username = string.Empty;
        oldpassword = string.Empty;
        firstpassword = string.Empty;
        secondpassword = string.Empty;
        return pair;
    }
}

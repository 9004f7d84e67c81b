/*
 * Shows a centred window that binds an email address to the account or, if one is already bound,
 * unbinds it; both flows first request a verification code and then submit it. Init picks the mode
 * from PlayerManager.strBindingEmail. Action revalidates the typed email each frame while in
 * binding mode, and ShowWindow enables buttons from that result and from the code length. Clicks
 * go through GUIEvent to the player manager's BindingAccount or UnBindingAccount. BinDingSuccess
 * and SetGetCodeBtnEnable let outside code report a successful bind or disable the code button.
 */
using UnityEngine;

public class BindingAccountGUI : IGUI
{                  
    private GUIResource guiRes;

    private GuiData gdata;

    /// <summary>
    /// isAlreadyBindingEmail selects unbind mode; isEmailTrue caches the last Utils.CheckEamil
    /// result for ShowWindow to read.
    /// </summary>
    private bool isAlreadyBindingEmail = false;
    private bool isEmailTrue = false;
    private string bindingemail = string.Empty;
    private string strVcode = string.Empty;

    //关闭取得验证码按钮。
    private bool isGetCodeBtnEnable = true;

    private string emailTips = "邮箱格式必须为***@***.***";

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
        gdata.id = GUIDef.GUI_BindingAccountGUI;
        guiRes = new GUIResource("BindingAccountGUI", true, 0, 0);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;
        // A null or empty stored email means nothing is bound, so the window opens in binding mode
        // with an empty email field.
        if (PlayerManager.strBindingEmail != null && PlayerManager.strBindingEmail.Length > 0)
        {
            isAlreadyBindingEmail = true;
            bindingemail = PlayerManager.strBindingEmail;
        }
        else
        {
            isAlreadyBindingEmail = false;
        }
    }

    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
    }

    public void Action()
    {
        // Validation runs only while the window is shown and focused and still in binding mode;
        // the bound address shown in unbind mode is never rechecked.
        if (gdata != null && gdata.isShow && gdata.isFocus && !isAlreadyBindingEmail)
        {
            isEmailTrue = Utils.CheckEamil(bindingemail);
        }
    }

    public void Draw()
    {
        if (gdata.isShow)
        {
            GUI.Window(gdata.id,
                new Rect(gdata.x, gdata.y, gdata.width, gdata.height),
                ShowWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void ShowWindow(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);

        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);

        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);

        GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);

        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        if (isAlreadyBindingEmail)
        {
            GUI.Label(guiRes.rects[11], "账号解绑", CommonText.str22middleStyles[0]);
        }
        else
        {
            GUI.Label(guiRes.rects[11], "绑定账号", CommonText.str22middleStyles[0]);
        }
        GUI.Label(guiRes.rects[2], "绑定邮箱", CommonText.str18middleStyles[2]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[21]);
        if (isAlreadyBindingEmail)
        {
            GUI.Label(guiRes.rects[8], bindingemail, CommonText.str18leftStyles[0]);
            // While isGetCodeBtnEnable is false, GUI.enabled greys out the get-code button and
            // blocks its clicks. It is set back to true right after, so later controls stay
            // usable.
            GUI.enabled = isGetCodeBtnEnable;
            if (GUI.Button(guiRes.rects[9], "获取验证码", CommonStyle.buttonStyle2))
            {
                GUIEvent((int)ClickEventEnum.UNBINDINGCODE);
            }
            GUI.enabled = true;
        }
        else
        {
            // The text areas are drawn only while the window has focus, so no typing is taken in
            // otherwise. The email is limited to 50 characters.
            if (gdata != null && gdata.isFocus)
            {
                bindingemail = GUI.TextArea(guiRes.rects[8], bindingemail, 50, CommonText.str18leftStyles[0]);
            }
            // Empty input shows a placeholder. The gray buttons here are drawn for looks only, and
            // their click result is ignored.
            if (bindingemail.Length == 0)
            {
                GUI.Label(guiRes.rects[8], "请输入绑定邮箱.", CommonText.str18leftStyles[12]);
                GUI.Button(guiRes.rects[9], "获取验证码", CommonStyle.buttonGrayStyle2);
            }
            else if (isEmailTrue)
            {
                // Image 5 is drawn beside a valid address; an invalid one gets image 3 plus the
                // format hint.
                GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
                GUI.enabled = isGetCodeBtnEnable;
                if (GUI.Button(guiRes.rects[9], "获取验证码", CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)ClickEventEnum.BINDINGCODE);
                }
                GUI.enabled = true;
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
                GUI.Label(guiRes.rects[19], emailTips, CommonText.str18leftStyles[9]);
                GUI.Button(guiRes.rects[9], "获取验证码", CommonStyle.buttonGrayStyle2);
            }
        }
        GUI.Label(guiRes.rects[4], "验证码", CommonText.str18middleStyles[2]);
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
        if (gdata != null && gdata.isFocus)
        {
            // The verification code field accepts at most 6 characters.
            strVcode = GUI.TextArea(guiRes.rects[16], strVcode, 6, CommonText.str18leftStyles[0]);
        }
        if (strVcode.Length == 0)
        {
            GUI.Label(guiRes.rects[16], "请输入验证码.", CommonText.str18leftStyles[12]);
        }
        GUI.Label(guiRes.rects[27], "系统会将验证码发送到绑定邮箱中，请注意查收！", CommonText.str18leftStyles[0]);
        // The bind or unbind button acts only once some code has been typed. With an empty code it
        // is drawn gray and its click is ignored.
        if (isAlreadyBindingEmail)
        {
            if (strVcode != null && strVcode.Length > 0)
            {
                if (GUI.Button(guiRes.rects[13], "解绑", CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)ClickEventEnum.UNBINDING);
                }
            }
            else
            {
                GUI.Button(guiRes.rects[13], "解绑", CommonStyle.buttonGrayStyle2);
            }
        }
        else
        {
            if (strVcode != null && strVcode.Length > 0)
            {
                if (GUI.Button(guiRes.rects[13], "绑定", CommonStyle.buttonStyle2))
                {
                    GUIEvent((int)ClickEventEnum.BINDING);
                }
            }
            else
            {
                GUI.Button(guiRes.rects[13], "绑定", CommonStyle.buttonGrayStyle2);
            }
        }

        if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)ClickEventEnum.CLOSE);
        }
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
        Control.guiManager.currentGUIStatusType = eventType;
        // Nothing beyond recording the status type happens unless the window has focus and input
        // is accepted.
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        if (eventType == (int)ClickEventEnum.CLOSE)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_BindingAccountGUI);
        }
        else if (eventType == (int)ClickEventEnum.BINDINGCODE)
        {
            // The get-code click passes an empty code string, while the bind click below passes
            // the typed code; otherwise the two calls are identical.
            Control.playerManager.BindingAccount(true, bindingemail,string.Empty,null);
        }
        else if (eventType == (int)ClickEventEnum.BINDING)
        {
            Control.playerManager.BindingAccount(true, bindingemail, strVcode, null);
        }
        else if (eventType == (int)ClickEventEnum.UNBINDINGCODE)
        {
            // Unbinding sends no address: the get-code click passes an empty code and the unbind
            // click passes the typed one.
            Control.playerManager.UnBindingAccount(true, string.Empty, null);
        }
        else if (eventType == (int)ClickEventEnum.UNBINDING)
        {
            Control.playerManager.UnBindingAccount(true, strVcode, null);
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    /// <summary>
    /// Switches to bound mode, stores the typed address as the account's bound email and closes
    /// this window through the GUI manager.
    /// </summary>
    public void BinDingSuccess()
    {
        isAlreadyBindingEmail = true;
        PlayerManager.strBindingEmail = bindingemail;
        Control.guiManager.CloseGUI(this);
    }

    public void SetGetCodeBtnEnable()
    {
        // Nothing in this class sets the flag back to true, and Init does not reset it, so once
        // disabled the get-code button stays disabled for this instance.
        isGetCodeBtnEnable = false;
    }
}

/*
 * Collects a password for one-step registration and hands it on to QuickEnterGameGUI. While the
 * window is shown and focused, Action re-checks the password with Utils.CheckPassword every frame,
 * and QuestionWindow uses the stored result to pick a pass or fail marker next to the field.
 * Buttons map to events 0 (close), 1 (finish) and 2 (open the terms window). GUIEvent rejects an
 * empty or failing password with a tip window; otherwise it swaps this window for the account
 * confirmation window.
 */
using UnityEngine;

public class QuickRegisterGUI : IGUI {
    #region 基本
    private GUIResource guiRes;
    private GuiData gdata;
    /// <summary>
    /// Starts empty rather than null because QuestionWindow and GUIEvent read its Length directly.
    /// </summary>
    private string strPassword = string.Empty;
    /// <summary>
    /// Result of the last CheckPassword call made in Action; Draw and GUIEvent read this cached
    /// value instead of checking again.
    /// </summary>
    private bool isPasswordTrue;
    #endregion

    public QuickRegisterGUI()
    {
        
    }

    #region IGUI 成员
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_QuickRegisterGUI;

        guiRes = new GUIResource("QuickRegisterGUI", true, -1, -1);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;
    }

    void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        Free();
    }

    public void Action()
    {
        // No check runs while the window is hidden or unfocused, so isPasswordTrue keeps its last
        // value.
        if (gdata != null && gdata.isShow&&gdata.isFocus)
        {
            isPasswordTrue = Utils.CheckPassword(strPassword);
        }

    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), QuestionWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    void QuestionWindow(int windowId)
    {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.Label(guiRes.rects[10],"注册简逸账号",CommonText.str22middleStyles[0]);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        // The field can be edited only while the window has focus, takes at most 12 characters and
        // masks input with '*'.
        if (gdata != null && gdata.isFocus)
        {
            strPassword = Utils.GUIPasswordField(guiRes.rects[8], strPassword, '*',
                                                               12,
                                                               CommonText.str18leftStyles[0]);
        }

        // With no input, a prompt label takes the field's place; otherwise texture 7 marks a
        // password that passed the check and texture 4 one that failed.
        if (strPassword.Length == 0)
        {
            GUI.Label(guiRes.rects[8], "请输入密码.", CommonText.str18leftStyles[12]);
        }
        else
        {
            if (isPasswordTrue)
            {
                GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
            }
        }
        GUI.Label(guiRes.rects[19], "输入6-12位英文或数字密码，仅需一步，即可完成注册！", CommonText.str18middleStyles[14]);
        GUI.Label(guiRes.rects[2], "注册即同意《简逸服务条款》。", CommonText.str18leftStyles[8]);
        // The texture and an invisible button share rects[11], so clicking the drawn image raises
        // event 2.
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
        if (GUI.Button(guiRes.rects[11], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent(2);
        }
        // This is a separate if from the terms button, so a terms click does not stop the finish
        // and close buttons from being handled in the same pass; those two stay in an else-if
        // chain.
        if (GUI.Button(guiRes.rects[5], "完成注册", CommonStyle.buttonStyle2))
        {
            GUIEvent(1);
        }
        else if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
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

    /// <summary>
    /// 自己处理
    /// </summary>
    /// <param name="eventType"></param>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus)
        {
            return;
        }
        if (!Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        if (eventType == 0)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_QuickRegisterGUI);
        }
        else if (eventType == 1)
        {
            // Empty input is checked first so it gets its own tip instead of the format error;
            // both tips return without closing the window.
            if (strPassword.Length == 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"请输入密码！",CommonText.textColors[10], false));
                return;
            } 
            if(isPasswordTrue==false)
            {
               Control.guiManager.OpenGUI(new TipsInfoGUI(1,2, "密码格式错误！", CommonText.textColors[9], false));//密码格式错误！
               return;
            }
       
            // Only a password that passed CheckPassword gets here; it goes to the confirmation
            // window, which makes up the account and sends the registration.
            Control.guiManager.CloseGUI(GUIDef.GUI_QuickRegisterGUI);
            Control.guiManager.OpenGUI(new QuickEnterGameGUI(strPassword));
        }
        else if (eventType == 2)
        {
            // Opens the terms window on top without closing this one.
            Control.guiManager.OpenGUI(new QuabeVelServiceGUI());//简逸服务条款
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
    #endregion
}

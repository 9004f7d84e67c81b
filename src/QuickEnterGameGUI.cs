/*
 * Shows a generated account name next to the password chosen in the registration window and, when
 * confirmed, registers that account. The password comes in through the constructor, while Init
 * builds a centred window and makes up the account name. QuestionWindow draws both credentials and
 * turns the enter button into event 1 and the close button into event 0. GUIEvent handles these
 * events after checking focus and input state.
 */
using UnityEngine;
using System;

public class QuickEnterGameGUI : IGUI {

    #region 基本
    private GUIResource guiRes;
    private GuiData gdata;

    /// <summary>
    /// Password typed in the registration window; it is shown here as plain text and sent with the
    /// register request.
    /// </summary>
    private string strPassword;
    private string strAccount;
    #endregion

    #region 公有方法
    public QuickEnterGameGUI(string strPassword)
    {
        this.strPassword = strPassword;
    }
    #endregion

    #region IGUI 成员
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_QuickEnterGameGUI;

        guiRes = new GUIResource("QuickEnterGameGUI", true, -1, -1);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;
        // The account name is the current date as six digits (two each for year, month and day),
        // followed by one random letter from the list below and a random number, so a new name is
        // made each time Init runs.
        strAccount = DateTime.Now.ToString("yyMMdd");
        string[] ran = {"A" ,"B" ,"C" ,"D" ,"E" ,"F" ,"G" ,"H" ,"J" ,"K" ,"L" ,"M" ,"N" ,"P" ,"Q" ,"R" ,"S" ,"T" ,"U" ,"V" ,"W" ,"X" ,"Y" ,"Z" };
        int strIndex=UnityEngine.Random.Range(0,23);
        strAccount += ran[strIndex];
        // Random.Range with integer arguments excludes the upper bound, so this appends a value
        // from 1000 to 9998.
        strAccount = strAccount + UnityEngine.Random.Range(1000, 9999);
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
      
        
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
       
       
        GUI.Label(guiRes.rects[17], "注册成功",CommonText.str22middleStyles[0]);
        GUI.Label(guiRes.rects[10], "账号", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        // This label reads strAccount, which Init fills, so Init has to run before the first Draw.
        GUI.Label(guiRes.rects[16], strAccount, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[11], "密码", CommonText.str18middleStyles[0]);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[2]);
        GUI.Label(guiRes.rects[18], strPassword, CommonText.str18leftStyles[2]);
        // Only one of the two buttons is reported per pass: enter maps to event 1 and close to
        // event 0.
        if (GUI.Button(guiRes.rects[5], "进入游戏", CommonStyle.buttonGreenStyle2))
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
        // The status type is recorded before the focus and input checks, so it changes even when
        // the click is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus)
        {
            return;
        }
        // Clicks are also ignored while the input manager's GetState returns false; the click
        // sound plays only after both checks pass.
        if (!Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        if (eventType == 0)
        {
            
            Control.guiManager.CloseGUI(GUIDef.GUI_QuickEnterGameGUI);
        }
        else
        {
            // The window closes first, and then the quick-register flag and the stored login
            // account and password are set before Register is called. Register receives the
            // password passed through Utils.SimpleEncrypt, while PlayerManager keeps it as typed.
            Control.guiManager.CloseGUI(GUIDef.GUI_QuickEnterGameGUI);
            MessageEvents.isQuickRegister = true;
            PlayerManager.strLoginAccount = strAccount ;
            PlayerManager.strLoginPwd = strPassword;
            Control.messageHandler.Register(strAccount, Utils.SimpleEncrypt(strPassword));
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
    #endregion
}

/*
 * Shows a centred, front-most window for auto-fight settings: HP and MP percentage thresholds for
 * potion use, a toggle for refining equipment when the bag is full, and start/stop and close
 * buttons. Init builds the window data and loads its resource. Draw hands the Window callback to
 * Unity's immediate-mode GUI each frame. Every click is routed through GUIEvent, which acts only
 * while the window has focus and the input manager reports a usable state. Close frees both the
 * resource and the window data.
 */
using UnityEngine;

public class AutoFightSetGUI : IGUI
{
    private GuiData gdata;

    private GUIResource guiRes;

    public void Init()
    {
        gdata = new GuiData();
        gdata.id = GUIDef.GUI_AutoFightSetGUI;
        gdata.isShow = false;
        guiRes = new GUIResource("AutoFightSetGUI", true, -1, -1);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centres the window on screen; for a 1280x720 screen and a 600x400 resource, x = (1280 -
        // 600) / 2 = 340 and y = (720 - 400) / 2 = 160.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;
    }

    /// <summary>
    /// Drops the window data and releases the loaded resource, so the instance holds neither until
    /// Init runs again.
    /// </summary>
    void Free()
    {
        gdata = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
    }

    public void Open()
    {
        gdata.isShow = true;
        // Showing the window also asks the guide manager to run its auto-fight guide check.
        Control.tipsGuildManager.CheckAutoFightGuide();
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
        if (gdata.isShow)
        {
            // The window has no title and no style, so only the textures drawn in Window are
            // visible; BringWindowToFront keeps it above the other GUI windows.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height),
                Window, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    void Window(int windowID)
    {
        // 设置窗口总底图
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);

        //自动战斗设置
        GUI.Label(guiRes.rects[17], "自动战斗设置", CommonText.str22middleStyles[0]);
        GUI.Label(guiRes.rects[13], "主角：", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[16], "生命值低于：", CommonText.str18leftStyles[2]);
        GUI.DrawTexture(guiRes.rects[26], guiRes.images[26]);
        // The current HP threshold is drawn as text over the field background. An invisible button
        // on the same rectangle makes the whole field clickable to open the number pad.
        GUI.Label(guiRes.rects[26], Config.AUTOFIGHT_PLAYER_HP + "", CommonText.str18middleStyles[10]);
        if (GUI.Button(guiRes.rects[26], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent((int)AutoFightSetEnum.ModifyHP);
            // Returning skips the rest of this frame's drawing once an event has fired.
            return;
        }
        GUI.Label(guiRes.rects[3], "%时使用血药。", CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[19], "魔法值低于：", CommonText.str18leftStyles[2]);
        // The MP field reuses image 26, the HP field background, at its own rectangle.
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[26]); ;
        GUI.Label(guiRes.rects[8], Config.AUTOFIGHT_PLAYER_MP + "", CommonText.str18middleStyles[10]);
        if (GUI.Button(guiRes.rects[8], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent((int)AutoFightSetEnum.ModifyMP);
            return;
        }
        GUI.Label(guiRes.rects[10], "%时使用蓝药。", CommonText.str18leftStyles[2]);

        //提炼
        GUI.Label(guiRes.rects[1], "提炼：", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[2], "背包满时，按配置自动提炼装备。", CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[18], "（角色重新登录时自动关闭该设置）", CommonText.str14leftStyles[9]);
        // Image 7 is drawn while the refine flag is set and image 4 while it is clear. A click
        // flips the flag in GUIEvent with no early return, so the new image appears from the next
        // frame.
        if (PackageManager.isAutoSellPackageEquip)
        {
            GUI.DrawTexture(guiRes.rects[11], guiRes.images[7]);
        }
        else
        {
            GUI.DrawTexture(guiRes.rects[11], guiRes.images[4]);
        }
        if (GUI.Button(guiRes.rects[11], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent((int)AutoFightSetEnum.IsSellPackageEquip);
        }

        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
       //按钮
       if(PlayerManager.playerState.AutoAttack)
       {
           if (GUI.Button(guiRes.rects[5], "停止战斗", CommonStyle.buttonStyle2))
           {
               GUIEvent((int)AutoFightSetEnum.AutoAttackClose);
               return;
           }
       }
       else
       {
           if (GUI.Button(guiRes.rects[5], "开始战斗", CommonStyle.buttonGreenStyle2))
           {
               GUIEvent((int)AutoFightSetEnum.AutoAttackOpen);
               return;
           }
       }
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)AutoFightSetEnum.Close);
        }
    }

    public int CurrentClickButton()
    {
        return 1;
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
        // The status type is recorded before the focus check, so even an ignored click updates it;
        // the click sound and the action follow only when the window has focus and input is
        // accepted.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
        { return; }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        if (eventType == (int)AutoFightSetEnum.Close)
        {
            Control.guiManager.CloseGUI((int)gdata.id);
        }
        else if (eventType == (int)AutoFightSetEnum.AutoAttackOpen)
        {
            // Starting or stopping auto attack closes this window first and then sets the player's
            // flag.
            Control.guiManager.CloseGUI((int)gdata.id);
            PlayerManager.playerState.AutoAttack = true;
        }
        else if (eventType == (int)AutoFightSetEnum.AutoAttackClose)
        {
            Control.guiManager.CloseGUI((int)gdata.id);
            PlayerManager.playerState.AutoAttack = false;
        }
        else if (eventType == (int)AutoFightSetEnum.ModifyHP)
        {
            InputAutoUseDrug inputDrug = new InputAutoUseDrug();
            // Type 1 is used for the HP threshold and type 2 for MP. The configured object is
            // passed to a new number pad together with the matching prompt.
            inputDrug.SetType(1);
            NumberPadGUI numPad = new NumberPadGUI(inputDrug, "请输入主角血量百分比");
            Control.guiManager.OpenGUI(numPad);
        }
        else if (eventType == (int)AutoFightSetEnum.ModifyMP)
        {
            InputAutoUseDrug inputDrug = new InputAutoUseDrug();
            inputDrug.SetType(2);
            NumberPadGUI numPad = new NumberPadGUI(inputDrug, "请输入主角魔法百分比");
            Control.guiManager.OpenGUI(numPad);
        }
        else if (eventType == (int)AutoFightSetEnum.IsSellPackageEquip)
        {
            PackageManager.isAutoSellPackageEquip = !PackageManager.isAutoSellPackageEquip;
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
}

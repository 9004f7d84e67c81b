/*
 * Draws a fixed-layout panel of the current player's stats, reading the live PlayerManager.player
 * fields each frame and placing them with rects and images from a GUIResource named
 * "PlayerAttributeGUI". Init must run before Open, Draw, GetGUIData or SetFoucs, because it
 * creates gdata and guiRes and fixes the window bounds. Open only makes the panel visible. Close
 * frees the resource and nulls gdata, so Draw then draws nothing. The close button routes through
 * GUIEvent, which records the event type, then acts only when the window has focus and the input
 * manager's state allows it.
 */
using UnityEngine;

public class PlayerAttributeGUI : IGUI
{
    private GUIResource guiRes ;

    private GuiData gdata;

    /// <summary>
    /// 位置坐标
    /// </summary>
    private int startpositionX;
    private int startpositionY;

    /// <summary>
    /// This origin is only the requested position: Init passes it to GUIResource and then
    /// overwrites it with the resource's ox and oy.
    /// </summary>
    public PlayerAttributeGUI(int x, int y)
    {
        this.startpositionX = x;
        this.startpositionY = y;
    }

    /// <summary>
    /// Chooses one of two preset origins: x is 425 when isRight is true and 0 otherwise; y is 0 in
    /// both cases.
    /// </summary>
    public PlayerAttributeGUI(bool isRight)
    {
        if (isRight)
        {
            this.startpositionX = 425;
            this.startpositionY = 0;
        }
        else
        {
            this.startpositionX = 0;
            this.startpositionY = 0;
        }
    }

    /// <summary>
    /// 打开窗体
    /// </summary>
	public void Open()
	{
        // gdata is created in Init, so calling Open before Init throws.
        gdata.isShow = true;
	}

    /// <summary>
    /// 关闭窗体
    /// </summary>
    public void Close()
    {
        Free();
    }

	/// <summary>
    /// 初始化信息
	/// </summary>
	public void Init()
	{
        // Each Init builds a fresh GuiData that stays hidden until Open; Draw later passes its id
        // to showWindow.
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_PlayerAttributeGUI;

        //初始化资源和数据
        guiRes = new GUIResource("PlayerAttributeGUI", true, startpositionX, startpositionY);
        // The window bounds come from the loaded resource, not the constructor arguments, and the
        // start position is then synced back so both agree.
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        startpositionX = gdata.x;
        startpositionY = gdata.y;

        // Loads the icon table that Draw indexes by iGeneralType; Free makes the same call with
        // false.
        CommonTexture2.LoadGeneralTypeIcon(true);
        // The total is computed once, here. Draw only reads the stored field and never recomputes
        // it.
        PlayerManager.player.iPlayerTotalZhanLi = Control.equipmentManager.CalCulatePlayerZhanLi(PlayerManager.player);
	}
    /// <summary>
    /// 释放
    /// </summary>
    private void Free()
    {
        // The null check lets Free run twice without error. Nulling gdata makes Draw skip the
        // panel.
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        CommonTexture2.LoadGeneralTypeIcon(false);
    }
	
	/// <summary>
    /// 动作,动态时需要检测的内容
	/// </summary>
	public void Action()
	{
	}

	/// <summary>
    /// 绘图
	/// </summary>
	public void Draw()
	{          
        if (gdata != null && gdata.isShow)
        {
            // Ties GUI.enabled to focus, so an unfocused panel's close button cannot be clicked.
            // It is reset to true afterwards so GUI drawn later is not left disabled.
            GUI.enabled = gdata.isFocus;
            this.showWindow(gdata.id);
            GUI.enabled = true;
        }
	}

	/// <summary>
    /// 窗体
	/// </summary>
    private void showWindow(int windowID)
    {
        // Immediate-mode drawing paints later calls over earlier ones, so the background and panel
        // pieces come first and the labels follow.
        GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Resource.uibgTexture[5]);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);//底
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[30]);

        GUI.Label(guiRes.rects[102], "等　　级：", CommonText.str18leftStyles[14]);
        // iUpdateExperience is the divisor of the percentage, so when it is zero or less only the
        // level is shown. Example: iCurExperience 250 and iUpdateExperience 1000 give "level
        // (25.00%)".
        if (PlayerManager.player.iUpdateExperience <= 0)
        {
            GUI.Label(guiRes.rects[1], string.Empty + PlayerManager.player.iLevel, CommonText.str18leftStyles[2]);
        }
        else
        {
            GUI.Label(guiRes.rects[1], string.Empty + PlayerManager.player.iLevel + " (" + ((float)PlayerManager.player.iCurExperience / (float)PlayerManager.player.iUpdateExperience * 100).ToString("F2") + "%)", CommonText.str18leftStyles[2]);
        }
        GUI.Label(guiRes.rects[6], "战　　力：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[23], string.Empty + PlayerManager.player.iPlayerTotalZhanLi, CommonText.str18leftStyles[2]);

        GUI.Label(guiRes.rects[9], "生　　命：", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);//背
        // Fills the bar by clipping: the group's width is scaled by iCurHP/iMaxHP while the
        // texture inside is drawn at full width. Example: 300/1200 HP on a 200-wide rect gives a
        // 50-wide group, which shows the left quarter of the bar.
        GUI.BeginGroup(new Rect(guiRes.rects[31].x, guiRes.rects[31].y, (float)PlayerManager.player.iCurHP / (float)PlayerManager.player.iMaxHP * guiRes.rects[31].width, guiRes.rects[31].height));
        GUI.DrawTexture(new Rect(0, 0, guiRes.rects[31].width, guiRes.rects[31].height), guiRes.images[31]);//槽
        GUI.EndGroup();
        GUI.Label(guiRes.rects[14], PlayerManager.player.iCurHP + "/" + PlayerManager.player.iMaxHP, CommonText.str14middleStyles[2]);

        GUI.Label(guiRes.rects[12], "魔　　法：", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[29], guiRes.images[10]);//背
        GUI.BeginGroup(new Rect(guiRes.rects[32].x, guiRes.rects[32].y, (float)PlayerManager.player.iCurMP / (float)PlayerManager.player.iMaxMP * guiRes.rects[32].width, guiRes.rects[32].height));
        GUI.DrawTexture(new Rect(0, 0, guiRes.rects[32].width, guiRes.rects[32].height), guiRes.images[32]);//槽
        GUI.EndGroup();
        GUI.Label(guiRes.rects[15], PlayerManager.player.iCurMP + "/" + PlayerManager.player.iMaxMP, CommonText.str14middleStyles[2]);

        GUI.Label(guiRes.rects[13], "经　　验：", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[10]);//背
        // The experience bar clips the same way but only when the divisor is positive; otherwise
        // it shows the text "0/0" and no fill.
        if (PlayerManager.player.iUpdateExperience > 0)
        {
            GUI.BeginGroup(new Rect(guiRes.rects[33].x, guiRes.rects[33].y, (float)PlayerManager.player.iCurExperience / (float)PlayerManager.player.iUpdateExperience * guiRes.rects[33].width, guiRes.rects[33].height));
            GUI.DrawTexture(new Rect(0, 0, guiRes.rects[33].width, guiRes.rects[33].height), guiRes.images[33]);//槽
            GUI.EndGroup();
            GUI.Label(guiRes.rects[16], PlayerManager.player.iCurExperience + "/" + PlayerManager.player.iUpdateExperience, CommonText.str14middleStyles[2]);
        }
        else
        {
            GUI.Label(guiRes.rects[16], "0/0", CommonText.str14middleStyles[2]);
        }
        // The icon is drawn only when the table loaded in Init has an entry for the player's
        // iGeneralType.
        if (CommonTexture2.GeneralTypeIcon[PlayerManager.player.iGeneralType] != null)
        {
            GUI.DrawTexture(guiRes.rects[18], CommonTexture2.GeneralTypeIcon[PlayerManager.player.iGeneralType]);
        }
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[30]);//背
        GUI.Label(guiRes.rects[20], "声　　望：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[21], string.Empty + PlayerManager.player.iShengWang, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[19], "官　　职：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[22], OfficerManager.strOFCName, CommonText.str18leftStyles[2]);

        GUI.DrawTexture(guiRes.rects[43], guiRes.images[30]);//背
        GUI.Label(guiRes.rects[44], "攻　　击", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[48], guiRes.images[48]);
        GUI.Label(guiRes.rects[47], string.Empty + PlayerManager.player.iAttack, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[49], "防　　御", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[50], guiRes.images[48]);
        GUI.Label(guiRes.rects[51], string.Empty + PlayerManager.player.iDefense, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[52], "命　　中", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[53], guiRes.images[48]);
        GUI.Label(guiRes.rects[54], string.Empty + PlayerManager.player.iHit, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[55], "闪　　避", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[56], guiRes.images[48]);
        GUI.Label(guiRes.rects[57], string.Empty + PlayerManager.player.iDodge, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[58], "暴　　击", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[59], guiRes.images[48]);
        GUI.Label(guiRes.rects[60], string.Empty + PlayerManager.player.iCrit, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[61], "破　　防", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[62], guiRes.images[48]);
        GUI.Label(guiRes.rects[63], string.Empty + PlayerManager.player.iPoFang, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[64], "生命恢复", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[65], guiRes.images[48]);
        GUI.Label(guiRes.rects[66], string.Empty + PlayerManager.player.iRecoveryHP, CommonText.str18rightStyles[2]);
        GUI.Label(guiRes.rects[67], "魔法恢复", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[68], guiRes.images[48]);
        GUI.Label(guiRes.rects[69], string.Empty + PlayerManager.player.iRecoveryMP, CommonText.str18rightStyles[2]);


        // Drawn after the content, so this frame element lies on top of it; the numeric arguments
        // are passed through unchanged.
        Graphics.DrawUIGBElement(gdata.x, gdata.y, gdata.width, gdata.height, 138, 138,0f,0f, 2);
        
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
        GUI.Label(guiRes.rects[100], "角色属性", CommonText.str22middleStyles[0]);
        // The close button is drawn last, so it sits above everything else. Clicking it sends
        // event 0.
        if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            return;
        }
    }

    /// <summary>
    /// 点击当前面板上那个按钮
    /// 不存在，返回0
    /// </summary>
    /// <returns></returns>
    public int CurrentClickButton()
    {
        return 0;
    }

    /// <summary>
    /// 鼠标悬浮框显示
    /// </summary>
    /// <param name="targetposition">显示的位置</param>
    /// <param name="showme">需要显示的内容</param>
    /// <param name="type">显示的类型</param>
    public void DrawHintBox(Rect targetposition,bool showme, HintType type)
    {
    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    /// <summary>
    /// The event type is stored on the GUI manager before the focus and input check, so it is
    /// recorded even when the event is then ignored. Event 0 closes the GUI, 2 calls
    /// UpgradeOfficial, 20 opens a tip built from OfficerManager.iNeedShengWang, and 3 fills the
    /// full-screen GUI's right side with a PackageGUI.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;

        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        // Any open tips window is closed before the event is handled, so a tip opened by event 20
        // replaces it and is not stacked on top.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        if (eventType == 0)
        {
            Control.guiManager.CloseGUI();
        }
        else if (eventType == 2)
        {
            Control.officerManager.UpgradeOfficial(true, null);
        }
        else if (eventType == 20)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("声望达到{0}才能升至下一官衔！", OfficerManager.iNeedShengWang), false));
        }
        else if (eventType == 3)
        {
            // Event 3 does nothing unless a FullScreenGUI is open. When one is, it receives a
            // PackageGUI limited to the single big type PackageManager.iEnumBigType[1].
            FullScreenGUI fullScreenGUI = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
            if (fullScreenGUI != null)
            {
                IGUI iGUI = new PackageGUI(true);
                System.Collections.Generic.List<int> showList = new System.Collections.Generic.List<int>();
                showList.Add(PackageManager.iEnumBigType[1]);
                ((PackageGUI)iGUI).SetToBeShowTypes(showList, null);
                fullScreenGUI.SetRightGUI(iGUI);
            }
        }
    }

    /// <summary>
    /// gdata is created in Init, so calling this before Init throws.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
}

/*
 * Shows a window where the player picks which equipment to refine in one step, by class filter and
 * by up to four quality tiers, then saves that choice or saves and starts refining. Init loads a
 * saved config string and turns it into checkbox flags through GetBoolBtnState. Draw and
 * MainWindow paint those flags each frame, and clicks are routed through GUIEvent, which toggles
 * the flags. The save and refine buttons go through BtnEvent, which needs at least one class and
 * one quality ticked before SetOnKeyConfig writes the flags back into the same string format. Init
 * must run before Open, SetFoucs or GUIEvent, because those read gdata.
 */
using System;
using UnityEngine;

public class SellBuyOneKeyGUI : IGUI
{
    /// <summary>
    /// 一键卖出购买界面
    /// </summary>

    private GUIResource guiRes;
    private GuiData gdata;

    private Texture2D texSelect;
    private Texture2D texUnselect;

    /// <summary>
    /// Tracks whether the "select all" box is ticked. It is cleared whenever any single box is
    /// unticked, but ticking the last remaining box does not set it again.
    /// </summary>
    private bool isAllSelectBtn;
    /// <summary>
    /// Ticked state of the two class filters. Index 0 pairs with config code "1" and index 1 with
    /// code "2"; code "0" means both are ticked.
    /// </summary>
    private bool[] aIsTypesBtn;
    private string[] aStrTypes;
    /// <summary>
    /// Set by MainWindow just before GUIEvent(4), so GUIEvent knows which class row was clicked.
    /// </summary>
    private int iSelectTypeIndex;

    /// <summary>
    /// Ticked state of the four quality tiers. Index i is stored in the config string as the number
    /// i + 1.
    /// </summary>
    private bool[] aIsQualityBtn;
    private string[] aStrQualitys;
    private int iSelectQualityIndex;

    private Rect[] rectTypesIcon;
    private Rect[] rectTypesName;
    /// <summary>
    /// Click areas that span the icon plus its label, so clicking the text also toggles the box.
    /// </summary>
    private Rect[] rectTypesBtn;

    private Rect[] rectQualitysIcon;
    private Rect[] rectQualitysName;
    private Rect[] rectQualitysBtn;

    public SellBuyOneKeyGUI()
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
        gdata.id = GUIDef.GUI_SellBuyOneKeyGUI;
        guiRes = new GUIResource("SellBuyOneKeyGUI", true, 0, 0);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centres the window on screen. For example, a 1280-wide screen and a 600-wide window give
        // x = (1280 - 600) / 2 = 340.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;

        // Image 2 is used as the ticked box and image 1 as the unticked box for every checkbox in
        // this window.
        texSelect = guiRes.images[2];
        texUnselect = guiRes.images[1];

        const int iBtnNum = 2;
        const int iBtnQualityNum = 4;

        aIsTypesBtn = new bool[iBtnNum];
        for (int i = 0; i < iBtnNum; i++)
            aIsTypesBtn[i] = false;

        aIsQualityBtn = new bool[iBtnQualityNum];
        for (int i = 0; i < iBtnQualityNum; i++)
        {
            aIsQualityBtn[i] = false;
        }

        aStrTypes = new string[] { "其他职业", "本职业" };
        aStrQualitys = new string[] { "灰色品质装备（提炼黄金）", "白色品质装备（提炼黄金）", "绿色品质装备（提炼凝晶）", "蓝色品质装备（提炼凝晶）" };

        rectTypesIcon = new Rect[iBtnNum];
        rectTypesIcon[0] = guiRes.rects[7];
        rectTypesIcon[1] = guiRes.rects[10];
        rectTypesName = new Rect[iBtnNum];
        rectTypesName[0] = guiRes.rects[8];
        rectTypesName[1] = guiRes.rects[11];
        rectTypesBtn = new Rect[iBtnNum];
        // The button width is the icon width plus the label width, with the icon's position and
        // height, so one invisible button covers both.
        rectTypesBtn[0] = new Rect(guiRes.rects[7].x, guiRes.rects[7].y, guiRes.rects[7].width + guiRes.rects[8].width, guiRes.rects[7].height);
        rectTypesBtn[1] = new Rect(guiRes.rects[10].x, guiRes.rects[10].y, guiRes.rects[10].width + guiRes.rects[11].width, guiRes.rects[10].height);

        rectQualitysIcon = new Rect[iBtnQualityNum];
        rectQualitysIcon[0] = guiRes.rects[15];
        rectQualitysIcon[1] = guiRes.rects[18];
        rectQualitysIcon[2] = guiRes.rects[20];
        rectQualitysIcon[3] = guiRes.rects[22];
        rectQualitysName = new Rect[iBtnQualityNum];
        rectQualitysName[0] = guiRes.rects[16];
        rectQualitysName[1] = guiRes.rects[19];
        rectQualitysName[2] = guiRes.rects[21];
        rectQualitysName[3] = guiRes.rects[23];
        rectQualitysBtn = new Rect[iBtnQualityNum];
        rectQualitysBtn[0] = new Rect(guiRes.rects[15].x, guiRes.rects[15].y, guiRes.rects[15].width + guiRes.rects[16].width, guiRes.rects[15].height);
        rectQualitysBtn[1] = new Rect(guiRes.rects[18].x, guiRes.rects[18].y, guiRes.rects[18].width + guiRes.rects[19].width, guiRes.rects[18].height);
        rectQualitysBtn[2] = new Rect(guiRes.rects[20].x, guiRes.rects[20].y, guiRes.rects[20].width + guiRes.rects[21].width, guiRes.rects[21].height);
        rectQualitysBtn[3] = new Rect(guiRes.rects[22].x, guiRes.rects[22].y, guiRes.rects[22].width + guiRes.rects[23].width, guiRes.rects[22].height);

        // Reads the saved config, caches it on BusinessManager and applies it to the flags. Any
        // state left from an earlier session is replaced by the fresh arrays built above.
        BusinessManager.SellBuyOnekeyConfig = Config.GetSellBuyOneKeyConfig();
        GetBoolBtnState(BusinessManager.SellBuyOnekeyConfig);
    }

    /// <summary>
    /// Releases the resource set and drops gdata. After this, Draw does nothing because of its null
    /// check, but GUIEvent, Open and SetFoucs would fail until Init runs again.
    /// </summary>
    void Free()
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

    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            // Draws with no title and no frame style, so everything visible comes from MainWindow.
            // The window is also raised to the front on every frame it is shown.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), MainWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    void MainWindow(int windowID)
    {
        // Draws the window's fixed background pieces from resource slots 31 to 39, each paired by
        // index with its own rect.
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
        GUI.Label(guiRes.rects[17], "一键提炼", CommonText.str18middleStyles[0]);

        if (isAllSelectBtn)
        {
            GUI.DrawTexture(guiRes.rects[3], texSelect);
        }
        else
        {
            GUI.DrawTexture(guiRes.rects[3], texUnselect);
        }

        GUI.Label(guiRes.rects[4], "全部选中", CommonText.str18leftStyles[9]);
        // A transparent button over the "select all" box and its label, matching the click areas
        // built in Init.
        if (GUI.Button(new Rect(guiRes.rects[3].x, guiRes.rects[3].y, guiRes.rects[3].width + guiRes.rects[4].width, guiRes.rects[3].height), string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent(3);
        }

        for (int i = 0; i < aIsTypesBtn.Length; i++)
        {
            if (aIsTypesBtn[i])
            {
                GUI.DrawTexture(rectTypesIcon[i], texSelect);
            }
            else
            {
                GUI.DrawTexture(rectTypesIcon[i], texUnselect);
            }
            GUI.Label(rectTypesName[i], aStrTypes[i], CommonText.str16leftStyles[2]);

            // A row's index is recorded before GUIEvent(4) is raised, because GUIEvent only
            // receives the event code.
            if (GUI.Button(rectTypesBtn[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                iSelectTypeIndex = i;
                GUIEvent(4);
            }
        }

        for (int j = 0; j < aIsQualityBtn.Length; j++)
        {
            if (aIsQualityBtn[j])
            {
                GUI.DrawTexture(rectQualitysIcon[j], texSelect);
            }
            else
            {
                GUI.DrawTexture(rectQualitysIcon[j], texUnselect);
            }
            // Each quality label uses the style one slot after its own index, so the four tiers
            // take styles 1 to 4.
            GUI.Label(rectQualitysName[j], aStrQualitys[j], CommonText.str16leftStyles[j + 1]);

            if (GUI.Button(rectQualitysBtn[j], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                iSelectQualityIndex = j;
                GUIEvent(5);
            }
        }

        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
        GUI.Label(guiRes.rects[13], "说明：已强化或已镶嵌装备不会被提炼，提炼后装备消失。", CommonText.str16middleStyles[0]);

        // Close, save and refine each return straight after their event, so nothing more is drawn
        // in this pass once the window may have been closed.
        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            return;
        }
        if (GUI.Button(guiRes.rects[52], "保存配置", CommonStyle.buttonStyle2))
        {
            GUIEvent(1);
            return;
        }
        if (GUI.Button(guiRes.rects[5], "提炼", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent(2);
            return;
        }
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    public GuiData GetGUIData()
    {
        return gdata;
    }

    /// <summary>
    /// Handles every click here. The event code is recorded on the GUI manager first, but nothing
    /// else happens unless the window has focus and input is enabled. Codes: 0 close, 1 save, 2
    /// save and refine, 3 toggle all, 4 toggle a class, 5 toggle a quality. Any open tips window is
    /// closed first, so an earlier warning is dismissed on the next click.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

        if (eventType == 0)//关闭界面
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_SellBuyOneKeyGUI);
        }
        else if (eventType == 1)//保存配置
        {
            BtnEvent(0);
        }
        else if (eventType == 2)//一键提炼
        {
            BtnEvent(1);
        }
        else if (eventType == 3)//全部选中
        {
            // Flips the master flag and copies it to all six boxes, so this either ticks
            // everything or clears everything.
            if (isAllSelectBtn)
            {
                isAllSelectBtn = false;
            }
            else
            {
                isAllSelectBtn = true;
            }

            for (int i = 0; i < aIsTypesBtn.Length; i++)
            {
                aIsTypesBtn[i] = isAllSelectBtn;
            }

            for (int i = 0; i < aIsQualityBtn.Length; i++)
            {
                aIsQualityBtn[i] = isAllSelectBtn;
            }
        }
        else if (eventType == 4)//选择职业
        {
            // Unticking clears the master flag. Ticking leaves it as it is, even if every box is
            // now ticked.
            if (aIsTypesBtn[iSelectTypeIndex])
            {
                aIsTypesBtn[iSelectTypeIndex] = false;
                isAllSelectBtn = false;
            }
            else
            {
                aIsTypesBtn[iSelectTypeIndex] = true;
            }
        }
        else if (eventType == 5)//选择品质
        {
            if (aIsQualityBtn[iSelectQualityIndex])
            {
                aIsQualityBtn[iSelectQualityIndex] = false;
                isAllSelectBtn = false;
            }
            else
            {
                aIsQualityBtn[iSelectQualityIndex] = true;
            }
        }
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    /// <summary>
    /// Parses a config such as "0|1|3": the first field is the class code and the rest are quality
    /// numbers. In that example both classes are ticked, plus gray (1) and green (3). A string with
    /// no '|' returns early, so a class-only config changes nothing. Fields that fail to parse
    /// become 0, and class codes other than 0 to 2 or quality numbers other than 1 to 4 leave flags
    /// unchanged. Flags are only ever set here, never cleared.
    /// </summary>
    void GetBoolBtnState(string strConfig)
    {
        string[] strConfigArr = strConfig.Split('|');
        if (strConfigArr == null || strConfigArr.Length <= 1)
            return;

        byte bySelectType = 0;
        byte.TryParse(strConfigArr[0], out bySelectType);
        // Every field after the first is treated as a quality entry, so the quality count is the
        // field count minus one.
        short sQLCount = (short)(strConfigArr.Length - 1);
        byte[] byQLArr = new byte[sQLCount];

        for (int i = 0; i < sQLCount; i++)
        {
            byte.TryParse(strConfigArr[i + 1], out byQLArr[i]);
        }

        if (bySelectType == 0)
        {
            aIsTypesBtn[0] = true;
            aIsTypesBtn[1] = true;
        }
        else if (bySelectType == 1)
        {
            aIsTypesBtn[0] = true;
            aIsTypesBtn[1] = false;
        }
        else if (bySelectType == 2)
        {
            aIsTypesBtn[0] = false;
            aIsTypesBtn[1] = true;
        }

        for (int i = 0; i < byQLArr.Length; i++)
        {
            switch (byQLArr[i])
            {
                case 1://灰色品质
                    aIsQualityBtn[0] = true;
                    break;
                case 2://白色品质
                    aIsQualityBtn[1] = true;
                    break;
                case 3://绿色品质
                    aIsQualityBtn[2] = true;
                    break;
                case 4://蓝色品质
                    aIsQualityBtn[3] = true;
                    break;
            }
        }
        // Starts by assuming all six boxes are ticked, then returns at the first unticked box, so
        // the master flag ends true only when every class and every quality is ticked.
        isAllSelectBtn = true;//全部选中

        for (int i = 0; i < aIsTypesBtn.Length; i++)
        {
            if (!aIsTypesBtn[i])
            {
                isAllSelectBtn = false;
                return;
            }
        }

        for (int i = 0; i < aIsQualityBtn.Length; i++)
        {
            if (!aIsQualityBtn[i])
            {
                isAllSelectBtn = false;
                return;
            }
        }
    }

    /// <summary>
    /// Rebuilds the string that GetBoolBtnState reads. Both classes give "0", only index 0 gives
    /// "1", and only index 1 gives "2". Ticked qualities are then added in order; for example, both
    /// classes with gray and green give "0|1|3". The result is saved through Config and also cached
    /// on BusinessManager.
    /// </summary>
    void SetOnKeyConfig()
    {
        string strSelectConfig = string.Empty;

        if (aIsTypesBtn[0])
            strSelectConfig = "1";
        if (aIsTypesBtn[1])
            strSelectConfig = "2";
        // Checked last so that it overrides the single-class codes set by the two lines above.
        if (aIsTypesBtn[0] && aIsTypesBtn[1])
            strSelectConfig = "0";


        for (int i = 0; i < aIsQualityBtn.Length; i++)
        {
            if (aIsQualityBtn[i])
            {
                strSelectConfig += ("|" + (i + 1));
            }
        }

        Config.SetSellBuyOneKeyConfig(strSelectConfig);
        BusinessManager.SellBuyOnekeyConfig = strSelectConfig;
    }

    /// <summary>
    /// Despite their names, bIsTypeAllFalse is true when at least one class is ticked, and
    /// bIsQualityAllFalse is true when at least one quality is ticked. If either is missing, a
    /// warning tips window opens and nothing is saved. Otherwise code 0 saves and closes, and code
    /// 1 saves, starts the one-step refine and then closes.
    /// </summary>
    void BtnEvent(int iBtn)
    {
        bool bIsTypeAllFalse = false;
        bool bIsQualityAllFalse = false;
        for (int i = 0; i < aIsTypesBtn.Length; i++)
        {
            if (aIsTypesBtn[i])
            {
                bIsTypeAllFalse = true;
                break;
            }
        }
        for (int i = 0; i < aIsQualityBtn.Length; i++)
        {
            if (aIsQualityBtn[i])
            {
                bIsQualityAllFalse = true;
                break;
            }
        }
        if (!bIsTypeAllFalse && !bIsQualityAllFalse)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "请选择职业和品质!", false));
            return;
        }
        if (!bIsTypeAllFalse)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "请选择职业!", false));
            return;
        }
        if (!bIsQualityAllFalse)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "请选择品质!", false));
            return;
        }

        if (iBtn == 0)//保存配置
        {
            SetOnKeyConfig();
            Control.guiManager.CloseGUI(GUIDef.GUI_SellBuyOneKeyGUI);
        }
        else if (iBtn == 1)//一键提炼
        {
            SetOnKeyConfig();
            // The config is saved first, so the refine call runs with the just-cached
            // BusinessManager.SellBuyOnekeyConfig.
            Control.businessManager.SellEquipBuyOnekey(true, null);
            Control.guiManager.CloseGUI(GUIDef.GUI_SellBuyOneKeyGUI);
        }
    }
}

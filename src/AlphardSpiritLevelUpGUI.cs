/*
 * Shows a centered window offering to raise one spirit to the next quality in exchange for the
 * player's iShengLing. The constructor derives the colored old and new names and the cost once.
 * ShowWindow compares the player's iShengLing with that cost each frame to enable or gray the
 * upgrade button. GUIEvent then sends the request to Control.alphardSystemManager with a source
 * code and slot that depend on where the spirit is kept.
 */
using UnityEngine;

public class AlphardSpiritLevelUpGUI : IGUI
{
    #region 属性
    GUIResource guiRes = null;
    private GuiData gdata = null;
    /// <summary>
    /// May be null; then only the frame, title and close button are drawn, and the upgrade event
    /// does nothing.
    /// </summary>
    private Props spirit = null;

    private string strSpiritName = null;
    private string strNewSpiritName = null;
    /// <summary>
    /// Stays 0 unless the spirit's quality matches one of the two quality values checked in the
    /// constructor.
    /// </summary>
    private int iCostShengLing;
    #endregion

    #region 构造函数
    public AlphardSpiritLevelUpGUI(Props spirit)
    {
        //初始化
        this.spirit = spirit;
        if (spirit != null)
        {
            // Names are built only for quality 1–6 because the new name reads textColors[iQuality
            // + 1]; outside that range both names stay null.
            if (spirit.iQuality > 0 && spirit.iQuality < 7)
            {
                strSpiritName = "<color=" + Utils.ColorToHex(CommonText.textColors[spirit.iQuality]) + ">" + spirit.strName + "</color>";
                strNewSpiritName = "<color=" + Utils.ColorToHex(CommonText.textColors[spirit.iQuality + 1]) + ">" + spirit.strName + "</color>";
            }
            // The cost is picked by matching the quality against iEnumQuality[5] and
            // iEnumQuality[6]; any other quality keeps a cost of 0.
            if (spirit.iQuality == PackageManager.iEnumQuality[5])
            {
                iCostShengLing = AlphardSystemManager.iUpToChengSeCost;
            }
            else if (spirit.iQuality == PackageManager.iEnumQuality[6])
            {
                iCostShengLing = AlphardSystemManager.iUpToJinSeCost;
            }
        }
    }
    #endregion

    #region 接口方法
    //初始化
    public void Init()
    {
        gdata = new GuiData();

        //通过关闭和显示GUI,唯忱GUI Window方法加载的顺序,保证界面显示的层级问题
        gdata.isShow = false;

        gdata.id = GUIDef.GUI_AlphardSpiritLevelUpGUI;
        guiRes = new GUIResource("AlphardSpiritLevelUpGUI", true, -1, -1);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centers the window: e.g. a 1280-wide screen and a 600-wide window give x = (1280 - 600)
        // / 2 = 340.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;
    }

    //释放资源
    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }

        // After this gdata is null, so Draw returns at its first check.
        gdata = null;
    }

    //界面显示
    public void Open()
    {
        gdata.isShow = true;
    }

    //界面关闭
    public void Close()
    {
        Free();
    }

    public void Action()
    {
    }

    //绘画
    public void Draw()
    {
        if (gdata == null || !gdata.isShow)
        {
            return;
        }

        //绘制 窗口
        GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty, GUIStyle.none);
        // Raised every frame so this window stays above the others.
        GUI.BringWindowToFront(gdata.id);
    }

    //绘窗口上的东西
    private void ShowWindow(int id)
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

        GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);

        GUI.Label(guiRes.rects[17], "精灵升级", CommonText.str22middleStyles[0]);

        if (spirit != null)
        {
            GUI.Label(guiRes.rects[3], string.Format("极品【{0}】 + 【{1}】个圣令可升级为极品【{2}】", strSpiritName, iCostShengLing, strNewSpiritName), CommonText.str18leftStyles[2]);
            GUI.Label(guiRes.rects[2], "说明：升级后将保留精灵经验值。", CommonText.str18leftStyles[0]);

            GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);

            // A balance at or above the cost enables the button; otherwise the balance uses style
            // 9 and the gray button's result is ignored. A cost of 0 always passes.
            if (PlayerManager.player.iShengLing >= iCostShengLing)
            {
                GUI.Label(guiRes.rects[1], "当前圣令：" + PlayerManager.player.iShengLing, CommonText.str18leftStyles[10]);
                if (GUI.Button(guiRes.rects[52], "升级", CommonStyle.buttonStyle2))
                {
                    GUIEvent(1);
                }
            }
            else
            {
                GUI.Label(guiRes.rects[1], "当前圣令：" + PlayerManager.player.iShengLing, CommonText.str18leftStyles[9]);
                GUI.Button(guiRes.rects[52], "升级", CommonStyle.buttonGrayStyle2);
            }
        }

        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            return;
        }
    }

    //处理事件
    public void GUIEvent(int eventType)
    {
        // Recorded before the focus and input checks, so it changes even when the click is then
        // ignored.
        Control.guiManager.currentGUIStatusType = eventType;

        //当不是焦点窗口或者在冷却中.则按钮无反应
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        //关闭界面
        if (eventType == 0)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_AlphardSpiritLevelUpGUI);
        }

        //升级
        if (eventType == 1 && spirit != null)
        {
            // The source code sent is 0, 1 or 2 by iFromWhere; unpicked and packaged spirits pass
            // iWeiZhi as the slot and equipped ones pass iPosition, while any other source sends
            // nothing.
            if (spirit.iFromWhere == EnumFromWhere.UnPickSpirit)
            {
                Control.alphardSystemManager.SpiritLevelUp(true, spirit.id, 0, spirit.iWeiZhi, null);
            }
            else if (spirit.iFromWhere == EnumFromWhere.Package)
            {
                Control.alphardSystemManager.SpiritLevelUp(true, spirit.id, 1, spirit.iWeiZhi, null);
            }
            else if (spirit.iFromWhere == EnumFromWhere.EquipSpirit)
            {
                Control.alphardSystemManager.SpiritLevelUp(true, spirit.id, 2, spirit.iPosition, null);
            }
        }
    }

    //设置是否是焦点
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    public int CurrentClickButton()
    {
        // Always 0 in this class.
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    { }

    public GuiData GetGUIData()
    {
        return gdata;
    }
    #endregion
}

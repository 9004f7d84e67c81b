/*
 * Shows a centred, scrollable window that lists every general in GeneralManager.listRecruitGeneral
 * with its attribute icon, name, attribute bonus and recruit cost, along with the player's current
 * iJiangLing count. Init builds per-row rectangles from template rects in guiRes, shifts them into
 * the coordinates of the list area rects[1], and stacks each row one row height (rects[84].height)
 * below the last. Each Action turns slider input into fSliderY, which MainWindow uses as the
 * offset of an inner group of height fTotalHeight. A recruit click stores the general in
 * selectGeneral and calls GUIEvent(1), which opens a confirmation QuestionGUI; GUIEvent(0) closes
 * the window.
 */
using System;
using UnityEngine;

/// <summary>
/// 武将招募
/// </summary>
public class GeneralRecruitGUI : IGUI {
    private GUIResource guiRes;
    private GuiData gdata;
    private RecruitGeneral selectGeneral;
    private SliderControl sliderControl;
    /// <summary>
    /// Vertical offset of the inner list group, set from the slider in Action and used as the y of
    /// the inner BeginGroup in MainWindow.
    /// </summary>
    private float fSliderY;
    /// <summary>
    /// Height of all rows together: row count times rects[84].height, so 5 generals with 100 px
    /// rows give 500.
    /// </summary>
    private float fTotalHeight;

    /// <summary>
    /// Per-row rectangles, indexed like listRecruitGeneral and already relative to the list area;
    /// Init fills them.
    /// </summary>
    private Rect[] rectAttrIcon;
    private Rect[] rectName;
    private Rect[] rectAttr;
    private Rect[] rectCost;
    private Rect[] rectBtn;

    /****全局函数***/
    public void Open() {
        // Only makes the window visible; Init must already have run, because it creates gdata and
        // the layout.
        gdata.isShow = true;
    }
    public void Close() {
        // Close does not just hide the window: it drops gdata, so Draw and Action do nothing until
        // Init runs again.
        Free();
    }

    public void Init() {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_GeneralRecruitGUI;
        guiRes = new GUIResource("GeneralRecruitGUI", true, 0, 0);

        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // The window is centred for the screen size at the time Init runs.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;

        if (GeneralManager.listRecruitGeneral != null) {
            int iCount = GeneralManager.listRecruitGeneral.Count;
            // If the list is null or empty, no row rects or slider are built; MainWindow repeats
            // the count check before the list, and Action skips while sliderControl is null.
            if (iCount <= 0) {
                return;
            }
            rectAttrIcon = new Rect[iCount];
            rectAttr = new Rect[iCount];
            rectName = new Rect[iCount];
            rectCost = new Rect[iCount];
            rectBtn = new Rect[iCount];
            for (int i = 0; i < iCount; i++) {
                // Template rects are in window coordinates, so subtracting the list origin
                // rects[1] makes them relative to the group. Row i then moves down i row heights:
                // a template at y=200, a list at y=150 and 80 px rows put row 2 at
                // 200-150+160=210.
                float fOffX = -guiRes.rects[1].x;
                float fOffY = -guiRes.rects[1].y + i * guiRes.rects[84].height;
                rectName[i] = new Rect(guiRes.rects[5].x + fOffX, guiRes.rects[5].y + fOffY, guiRes.rects[5].width, guiRes.rects[5].height);
                rectAttr[i] = new Rect(guiRes.rects[4].x + fOffX, guiRes.rects[4].y + fOffY, guiRes.rects[4].width, guiRes.rects[4].height);
                rectCost[i] = new Rect(guiRes.rects[7].x + fOffX, guiRes.rects[7].y + fOffY, guiRes.rects[7].width, guiRes.rects[7].height);
                rectBtn[i] = new Rect(guiRes.rects[95].x + fOffX, guiRes.rects[95].y + fOffY, guiRes.rects[95].width, guiRes.rects[95].height);
                rectAttrIcon[i] = new Rect(guiRes.rects[9].x + fOffX, guiRes.rects[9].y + fOffY, guiRes.rects[9].width, guiRes.rects[9].height);
            }

            fTotalHeight = GeneralManager.listRecruitGeneral.Count * guiRes.rects[84].height;

            // Unlike the rows, the slider gets the list area in screen coordinates, with the
            // window origin added.
            sliderControl = new SliderControl(new Rect(gdata.x + guiRes.rects[1].x, gdata.y + guiRes.rects[1].y, guiRes.rects[1].width, guiRes.rects[1].height), Control.inputManager);
        }
    }
    private void Free() {
        if (guiRes != null) {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        selectGeneral = null;
        sliderControl = null;
    }

    public void Action() {
        // The offset only updates while the window has focus, so a dialog on top freezes the
        // scroll position.
        if (gdata != null && gdata.isFocus) {
            if (GeneralManager.listRecruitGeneral != null && sliderControl != null) {
                // SliderUpDown gets the content height and the row height, and its return value is
                // used directly as the list offset.
                fSliderY = sliderControl.SliderUpDown(fTotalHeight, guiRes.rects[84].height, true);
            }  
        }
    }

    public void Draw() {
        if (gdata != null && gdata.isShow) {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), MainWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void MainWindow(int windowID) {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);

        GUI.Label(guiRes.rects[100], "武将招募", CommonText.str22middleStyles[0]);
        // After GUIEvent(0) the method returns, so nothing more is drawn this frame.
        if (GUI.Button(guiRes.rects[42], string.Empty, CommonStyle.closeButtonStyle2)) {
            GUIEvent(0);
            return;
        }

        if (GeneralManager.listRecruitGeneral == null || GeneralManager.listRecruitGeneral.Count <= 0) {
            return;
        }
        GUI.BeginGroup(guiRes.rects[1]);
        // The inner group is shifted by fSliderY and is as tall as every row together; the outer
        // group rects[1] clips it, so only rows inside the list area show.
        GUI.BeginGroup(new Rect(0f, fSliderY, guiRes.rects[1].width, fTotalHeight));
        for (int i = 0; i < GeneralManager.listRecruitGeneral.Count; i++) {
            // iAttrType and iQuality are cast to int and used as indexes into the icon, text and
            // style tables, so their values must fall inside those arrays.
            GUI.DrawTexture(rectAttrIcon[i], CommonTexture2.AttrNamesIcon[(int)GeneralManager.listRecruitGeneral[i].iAttrType]);
            GUI.Label(rectName[i], GeneralManager.listRecruitGeneral[i].strName + " LV.1", CommonText.str18leftStyles[(int)GeneralManager.listRecruitGeneral[i].iQuality]);
            GUI.Label(rectAttr[i], PackageManager.strEnumAttr[(int)GeneralManager.listRecruitGeneral[i].iAttrType] + "：+" + GeneralManager.listRecruitGeneral[i].iAttrValue, CommonText.str18leftStyles[2]);
            // A general whose cost is zero or less shows no cost and no button.
            if (GeneralManager.listRecruitGeneral[i].iRecruitCost > 0) {
                GUI.Label(rectCost[i], "将令 X " + GeneralManager.listRecruitGeneral[i].iRecruitCost, CommonText.str18leftStyles[2]);
                // When iJiangLing covers the cost, the button is live; otherwise a gray button is
                // drawn and its click is ignored.
                if (PlayerManager.player.iJiangLing >= GeneralManager.listRecruitGeneral[i].iRecruitCost) {
                    // A click counts only when sliderControl.IsClick is also true. selectGeneral
                    // is set before GUIEvent(1) because that method reads it.
                    if (GUI.Button(rectBtn[i], "招募", CommonStyle.buttonStyle2) && sliderControl.IsClick) {
                        selectGeneral = GeneralManager.listRecruitGeneral[i];
                        GUIEvent(1);
                    }
                } else {
                    GUI.Button(rectBtn[i], "招募", CommonStyle.buttonGrayStyle2);
                }
            }
        }
        GUI.EndGroup();
        GUI.EndGroup();

        GUI.Label(guiRes.rects[11], "<color=red>说明：</color>\n1.进行武将引荐时会一定概率获得将令；\n2.VIP2及以上玩家，每天可以进行一定次数的召唤；\n3.召唤能很大概率得到将令和武将经验丹。", CommonText.str18upperleftStyles[14]);

        GUI.DrawTexture(guiRes.rects[89], guiRes.images[89]);
        GUI.Label(guiRes.rects[8], "拥有将令：", CommonText.str18leftStyles[14]);  
        GUI.Label(guiRes.rects[90], string.Empty + PlayerManager.player.iJiangLing, CommonText.str18leftStyles[2]);
    }

    /**
     * 当前点击的按钮
     */
    public int CurrentClickButton() {
        return 0;
    }
    /**
     * 是否显示hint
     */
    public void DrawHintBox(Rect targetposition, bool showme, HintType type) {

    }
    /**
     * GUI数据
     */
    public GuiData GetGUIData() {
        return gdata;
    }
    /**
     * GUI事件监听
     */
    public void GUIEvent(int eventType) {
        // The status type is recorded even when the click is then ignored for lack of focus or
        // input state.
        Control.guiManager.currentGUIStatusType = eventType;

        // Events act only while the window has focus and inputManager.GetState() is true.
        if (gdata.isFocus && Control.inputManager.GetState()) {
            Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

            Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

            if (eventType == 0) {
                Control.guiManager.CloseGUI(GUIDef.GUI_GeneralRecruitGUI);
            } 
            else if (eventType == 1) {
                GeneralRecruitQuestion clickDialog = new GeneralRecruitQuestion();
                // The dialog gets the chosen general's iPropsID; the question text shows the cost
                // and the name in the colour of the general's quality.
                clickDialog.SetData(selectGeneral.iPropsID);

                string strQColor = Utils.ColorToHex(CommonText.textColors[(int)selectGeneral.iQuality]);
                string strContent = string.Format("确定花费<color=green>{0}</color>将令，招募<color={1}>【{2}】</color>？", selectGeneral.iRecruitCost, strQColor, selectGeneral.strName);
                QuestionGUI question = new QuestionGUI(strContent, clickDialog, null, -1f);
                Control.guiManager.OpenGUI(question);
            }
        }
    }
    /**
     * 设置是否响应事件
     */
    public void SetFoucs(bool ok) {
        // The slider's focus follows the window's focus.
        gdata.isFocus = ok;
        if (sliderControl != null) {
            sliderControl.SetFoucs(ok);
        }
    }
}

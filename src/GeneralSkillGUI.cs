/*
 * Lets the player drag a general card and skill books from a paged package view into three slots:
 * the card slot rects[36] and two skill holes, rects[6] and rects[5]. HandlePackageDrag draws the
 * grid and calls ReceiveDragProps when an item is dropped; the dropped Props are held in
 * mainProps, firstSkillProps and secondSkillProps. MainWindow turns clicks into GUIEvent codes:
 * emptying slots, removing a learnt skill, learning the slotted books, arranging the package under
 * a timed lock, and switching the grid between cards and skill books. Removing a learnt skill
 * takes two steps: GUIEvent asks generalManager for the cost, and SetRemoveCostInfo then opens a
 * QuestionGUI whose RemoveSkillQuestion sends the removal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能装配
/// </summary>
public class GeneralSkillGUI : IGUI {
    private GUIResource guiRes;
    private GuiData gdata;
    /// <summary>
    /// This is the position given to the constructor, which Init passes to GUIResource; Init then
    /// overwrites it with the resolved origin guiRes.ox and guiRes.oy.
    /// </summary>
    private int startpositionX;
    private int startpositionY;
    /// <summary>
    /// GUIEvent(8) sets this; it becomes false again only through a call to
    /// SetIsInLimitTime(false).
    /// </summary>
    private bool isInLimitTime;
    private ArrangePackageTimeEvent arrangePackageTimeEvent;
    /// <summary>
    /// These two flags choose the grid filter; GUIEvent 9 and 10 keep exactly one of them true.
    /// </summary>
    private bool isShowGeneral;
    private bool isShowSkillBook;

    /// <summary>
    /// Before an item in one of these slots is cleared or replaced, its id is passed to
    /// packageManager.SetPropsDrag(id, true).
    /// </summary>
    private Props mainProps;
    private Props firstSkillProps;
    private Props secondSkillProps;
    /// <summary>
    /// Drop targets that ReceiveDragProps tests the mouse position against; they are the same rects
    /// MainWindow draws the slots in.
    /// </summary>
    private Rect mainPropsRect;
    private Rect firstSkillPropsRect;
    private Rect secondSkillPropsRect;

    /// <summary>
    /// Size of one package page passed to HandlePackageDrag: 4 rows by 4 columns.
    /// </summary>
    private int rowCount = 4;
    private int colCount = 4;
    public HandlePackageDrag handlePackageDrag;
    private Rect firstFrame;
    private Rect firstNumRect;
    private int columSpace;
    private int rowSpace;
    private Rect leftBtnRect;
    private Rect pageNumRect;
    private Rect rightBtnRect;

    private GUIStyle str18middleBrown;
    /***全局函数***/
    public GeneralSkillGUI(int x, int y) {
        startpositionX = x;
        startpositionY = y;
    }

    public void Open() {
        gdata.isShow = true;
    }
    public void Close() {
        Free();
    }

    public void Init() {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_GeneralSkillGUI;
        guiRes = new GUIResource("GeneralSkillGUI", true, startpositionX, startpositionY);

        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        startpositionX = gdata.x;
        startpositionY = gdata.y;

        //背包基础数据
        firstFrame = guiRes.rects[75];
        firstNumRect = guiRes.rects[77];
        // The cell gap is the cell-pitch rect minus the frame rect: a 90 px pitch with an 80 px
        // frame gives a gap of 10.
        columSpace = (int)(guiRes.rects[74].width - guiRes.rects[75].width);
        rowSpace = (int)(guiRes.rects[74].height - guiRes.rects[75].height);
        leftBtnRect = guiRes.rects[35];
        pageNumRect = guiRes.rects[39];
        rightBtnRect = guiRes.rects[49];

        mainPropsRect = guiRes.rects[36];
        firstSkillPropsRect = guiRes.rects[6];
        secondSkillPropsRect = guiRes.rects[5];

        // Loads shared textures for the round frame and the quality backgrounds; Free unloads them
        // with false, so the two calls go in pairs.
        CommonTexture2.LoadSelectFrameRound(true);
        CommonTexture2.LoadPropsColorBGRound(true);

        str18middleBrown = new GUIStyle();
        str18middleBrown.font = CommonFont.commonFont;
        str18middleBrown.fontSize = CommonFont.normalSize;
        str18middleBrown.normal.textColor = new Color(54f / 255f, 22f / 255f, 0f / 255f);
        str18middleBrown.alignment = TextAnchor.MiddleCenter;
        str18middleBrown.wordWrap = true;

        isShowGeneral = true;
        isShowSkillBook = false;

        // Creates the package grid and fills it with general cards, since isShowGeneral was just
        // set.
        ShowTypesProps();
    }
    private void Free() {
        if (guiRes != null) {
            guiRes.Free();
            guiRes = null;
        }

        // Action reads gdata.isFocus without a null check, so it must not run after Close.
        gdata = null;
        if (handlePackageDrag != null) {
            handlePackageDrag.Free();
            handlePackageDrag = null;
        }

        CommonTexture2.LoadSelectFrameRound(false);
        CommonTexture2.LoadPropsColorBGRound(false);

        mainProps = null;
        firstSkillProps = null;
        secondSkillProps = null;
    }

    public void Action() {
        // Drag handling runs only while the window has focus.
        if (gdata.isFocus) {
            if (handlePackageDrag != null) {
                handlePackageDrag.DragCheck();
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
        // GUI.enabled follows focus, which makes every control inert while another window holds
        // focus. It is set back at several points below because some buttons turn it off for a
        // moment.
        GUI.enabled = gdata.isFocus;
        GUI.DrawTexture(guiRes.rects[50], guiRes.images[50]);
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
        GUI.DrawTexture(guiRes.rects[48], guiRes.images[48]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
        GUI.Label(guiRes.rects[66], "技能装配", CommonText.str22middleStyles[0]);
        if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2)) {
            GUIEvent(0);
            return;
        }
        if (GUI.Button(guiRes.rects[67], string.Empty, CommonStyle.returnButtonStyle2)) {
            GUIEvent(1);
            return;
        }
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        if (mainProps != null) {
            // Quality 0 draws no background; any other quality indexes PropsColorBGRound.
            if (mainProps.iQuality > 0) {
                GUI.DrawTexture(guiRes.rects[36], CommonTexture2.PropsColorBGRound[mainProps.iQuality]);
            }
            GUI.DrawTexture(guiRes.rects[28], mainProps.texPicture);
            // An invisible button over the card slot: clicking it takes the card out through
            // GUIEvent(2).
            if (GUI.Button(guiRes.rects[36], string.Empty, CommonStyle.rectEmptyButtonStyle)) {
                GUIEvent(2);
            }
        }
        GUI.Label(guiRes.rects[56], "武将卡", str18middleBrown);
        // A slotted book shows in hole 1, and clicking it returns the book (3). With no book
        // there, the card's own first skill shows instead, and clicking it starts that skill's
        // removal (4). Hole 2 works the same way with events 5 and 6.
        if (firstSkillProps != null) {
            if (GUI.Button(guiRes.rects[6], firstSkillProps.texPicture, CommonStyle.rectEmptyButtonStyle)) {
                GUIEvent(3);
            }
        } else {
            if (mainProps != null && mainProps.aSkills != null && mainProps.aSkills.Length > 0 && mainProps.aSkills[0] != null) {
                if (GUI.Button(guiRes.rects[6], mainProps.aSkills[0].texPicture, CommonStyle.rectEmptyButtonStyle)) {
                    GUIEvent(4);
                }
            }
        }
        GUI.Label(guiRes.rects[57], "技能", str18middleBrown);
        if (secondSkillProps != null) {
            if (GUI.Button(guiRes.rects[5], secondSkillProps.texPicture, CommonStyle.rectEmptyButtonStyle)) {
                GUIEvent(5);
            }
        } else {
            if (mainProps != null && mainProps.aSkills != null && mainProps.aSkills.Length > 1 && mainProps.aSkills[1] != null) {
                if (GUI.Button(guiRes.rects[5], mainProps.aSkills[1].texPicture, CommonStyle.rectEmptyButtonStyle)) {
                    GUIEvent(6);
                }
            }
        }
        GUI.Label(guiRes.rects[58], "技能", str18middleBrown);
        GUI.DrawTexture(guiRes.rects[164], guiRes.images[45]);
        // The learn button is disabled until at least one book is slotted.
        if (firstSkillProps == null && secondSkillProps == null) {
            GUI.enabled = false;
        }
        if (GUI.Button(guiRes.rects[165], "装配", CommonStyle.buttonStyle2)) {
            GUIEvent(7);
        }

        GUI.enabled = gdata.isFocus;
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
        // While arranging is locked, the button is disabled and the remaining time from
        // arrangePackageTimeEvent is printed over it.
        if (isInLimitTime) {
            GUI.enabled = false;
        }
        if (GUI.Button(guiRes.rects[25], "整理", CommonStyle.buttonStyle2)) {
            GUIEvent(8);
        }
        if (isInLimitTime && arrangePackageTimeEvent != null) {
            GUI.Label(guiRes.rects[25], arrangePackageTimeEvent.GetSurplusTime() + string.Empty, CommonText.str18middleStyles[10]);
        }
        GUI.enabled = gdata.isFocus;
        if (GUI.Button(guiRes.rects[43], string.Empty, CommonStyle.buttonStyle2)) {
            GUIEvent(9);
        }
        // The active tab gets images[46] and the inactive tab gets images[53].
        if (isShowGeneral) {
            GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        }
        else {
            GUI.DrawTexture(guiRes.rects[46], guiRes.images[53]);
        }
        GUI.Label(guiRes.rects[44], "武将卡", CommonText.str18middleStyles[0]);

        if (GUI.Button(guiRes.rects[51], string.Empty, CommonStyle.buttonStyle2)) {
            GUIEvent(10);
        }
        if (isShowSkillBook) {
            GUI.DrawTexture(guiRes.rects[53], guiRes.images[46]);
        }
        else {
            GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
        }
        GUI.Label(guiRes.rects[52], "技能书", CommonText.str18middleStyles[0]);

        GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.Label(guiRes.rects[18], string.Empty + PlayerManager.player.iGold, CommonText.str18rightStyles[0]);
        GUI.DrawTexture(guiRes.rects[26], guiRes.images[27]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.Label(guiRes.rects[34], string.Empty + PlayerManager.player.iIngot, CommonText.str18rightStyles[0]);

        // The package grid is drawn late, over the slot and counter textures drawn before it.
        if (handlePackageDrag != null) {
            handlePackageDrag.DragView();
        }

        // GUI.enabled is reset so later GUI code is not left disabled. When the window lacks focus
        // and the manager's maskFlag is set, a full-screen fade is drawn over it.
        GUI.enabled = true;
        if (gdata != null && !gdata.isFocus && Control.guiManager.maskFlag) {
            FadeInOut.DrawAlpha(new Rect(0, 0, Screen.width, Screen.height), -1f);
        }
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
        // The status type is recorded even when focus or input state then blocks the event.
        Control.guiManager.currentGUIStatusType = eventType;

        if (gdata.isFocus && Control.inputManager.GetState()) {
            Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

            if (eventType == 0) {
                // Slotted items go back to the package before the window closes; event 1 does the
                // same, then closes every GUI and opens GeneralSystemGUI.
                ReleseProps();
                Control.guiManager.CloseGUI(GUIDef.GUI_GeneralSkillGUI);
            } else if (eventType == 1) {
                ReleseProps();
                Control.guiManager.CloseAllGUI();
                Control.guiManager.OpenGUI(new GeneralSystemGUI());
            } else if (eventType == 2) {
                // Events 2, 3 and 5 return one slot's item to the package and empty that slot.
                Control.packageManager.SetPropsDrag(mainProps.id, true);
                mainProps = null;
            } else if (eventType == 3) {
                Control.packageManager.SetPropsDrag(firstSkillProps.id, true);
                firstSkillProps = null;
            } else if (eventType == 4 && mainProps.aSkills[0].iSkillId != -2) {
                // The card's own skill: the removal cost is asked, its reply (SetRemoveCostInfo)
                // asks the player before removing.
                iRemoveHole = 1;
                Control.generalManager.GeneralRemoveSkillCost(true, mainProps.aStones[0].iPropsId, null);
            } else if (eventType == 5) {
                Control.packageManager.SetPropsDrag(secondSkillProps.id, true);
                secondSkillProps = null;
            } else if (eventType == 6 && mainProps.aSkills[1].iSkillId != -2) {
                // An iSkillId of -2 is the value that lets ReceiveDragProps drop a book into the
                // hole, so only other ids start a removal. The hole number is kept for
                // SetRemoveCostInfo.
                iRemoveHole = 2;
                Control.generalManager.GeneralRemoveSkillCost(true, mainProps.aStones[1].iPropsId, null);
            } else if (eventType == 7 && mainProps != null) {
                // Each slotted book is learnt into its hole (1-based); the slots go back empty.
                if (firstSkillProps != null) {
                    Control.generalManager.GeneralLearnSkill(true, mainProps.id, firstSkillProps.id, 1, null);
                    Control.packageManager.SetPropsDrag(firstSkillProps.id, true);
                    firstSkillProps = null;
                }
                // With both holes filled, one click sends two learn requests.
                if (secondSkillProps != null) {
                    Control.generalManager.GeneralLearnSkill(true, mainProps.id, secondSkillProps.id, 2, null);
                    Control.packageManager.SetPropsDrag(secondSkillProps.id, true);
                    secondSkillProps = null;
                }
            } else if (eventType == 8) {//整理
                // Empties the slots, requests an arrange of package type 1, then registers the
                // timer event and locks the button.
                ReleseProps();
                Control.packageManager.AutoArrangePackage(true, 1, null);
                arrangePackageTimeEvent = new ArrangePackageTimeEvent(10, true);
                Control.eventTimerManager.Add(arrangePackageTimeEvent);
                SetIsInLimitTime(true);
            } else if (eventType == 9) {
                // Switching does something only when the other tab is active; ShowTypesProps then
                // re-filters the grid.
                if (isShowGeneral == false) {
                    isShowGeneral = true;
                    isShowSkillBook = false;
                    ShowTypesProps();
                }
            } else if (eventType == 10) {
                if (isShowSkillBook == false) {
                    isShowSkillBook = true;
                    isShowGeneral = false;
                    ShowTypesProps();
                }
            }
        }
    }

    /**
     * 设置是否响应事件
     */
    public void SetFoucs(bool ok) {
        gdata.isFocus = ok;
        if (handlePackageDrag != null) {
            handlePackageDrag.SetFoucs(ok);
        }
    }

    /// <summary>
    /// Gives each slotted item back with SetPropsDrag(id, true) and empties the slot; it runs
    /// before closing, returning or arranging.
    /// </summary>
    private void ReleseProps() {
        if (mainProps != null) {
            Control.packageManager.SetPropsDrag(mainProps.id, true);
            mainProps = null;
        }
        if (firstSkillProps != null) {
            Control.packageManager.SetPropsDrag(firstSkillProps.id, true);
            firstSkillProps = null;
        }
        if (secondSkillProps != null) {
            Control.packageManager.SetPropsDrag(secondSkillProps.id, true);
            secondSkillProps = null;
        }
    }

    /**
     * 变换物品卡面
    */
    public void ShowTypesProps() {
        // The grid is built once, on package iEnumPackage[1] with the layout from Init; later
        // calls reuse it and only change the filter.
        if (handlePackageDrag == null) {
            handlePackageDrag = new HandlePackageDrag(this, true, false, false);
            handlePackageDrag.Init(PackageManager.iEnumPackage[1], rowCount, colCount, firstFrame, firstNumRect, rowSpace, columSpace, leftBtnRect, pageNumRect, rightBtnRect, default(Rect));
        }

        if (isShowGeneral) {
            // The card tab shows big type iEnumBigType[7]. The book tab shows big type
            // iEnumBigType[3] with second type iEnumDebris[3], passed as a list of big types and a
            // matching list of second-type arrays.
            handlePackageDrag.SetAllPropsIndex(PackageManager.iEnumBigType[7], false);
        }
        else if (isShowSkillBook) {
            List<int> listBigTyp = new List<int>();
            listBigTyp.Add(PackageManager.iEnumBigType[3]);

            List<int[]> listSecondTyp = new List<int[]>();
            int[] aSecondType1 = { PackageManager.iEnumDebris[3] };
            listSecondTyp.Add(aSecondType1);
            handlePackageDrag.SetAllPropsIndex(listBigTyp, listSecondTyp, false);

            listBigTyp = null;
            listSecondTyp = null;
        }
        // Ties the grid to this window's id.
        handlePackageDrag.SetRelationGuiID(gdata.id);
    }

    /// <summary>
    /// Applies the same filter as ShowTypesProps but never creates the grid, so ShowTypesProps
    /// (called from Init) must have run first; isShowCurPage is passed through.
    /// </summary>
    public void UpdatePackageShow(bool isShowCurPage) {
        if (isShowGeneral) {
            handlePackageDrag.SetAllPropsIndex(PackageManager.iEnumBigType[7], isShowCurPage);
        }
        else if (isShowSkillBook) {
            List<int> listBigTyp = new List<int>();
            listBigTyp.Add(PackageManager.iEnumBigType[3]);

            List<int[]> listSecondTyp = new List<int[]>();
            int[] aSecondType1 = { PackageManager.iEnumDebris[3] };
            listSecondTyp.Add(aSecondType1);
            handlePackageDrag.SetAllPropsIndex(listBigTyp, listSecondTyp, isShowCurPage);

            listBigTyp = null;
            listSecondTyp = null;
        }
    }

    //========管理整理背包时间========
    public void SetIsInLimitTime(bool isIn) {
        isInLimitTime = isIn;
    }

    //========拖动到效果框========
    public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition) {
        // Only general cards and skill books are accepted; any other item opens a tip and the
        // method returns false.
        if (dragProps.iBigType == PackageManager.iEnumBigType[7] || (dragProps.iBigType == PackageManager.iEnumBigType[3] && dragProps.iSecondType == PackageManager.iEnumDebris[3])) {
            // A card dropped on the card slot fills the slot if it is empty. If the slot already
            // holds a card at a different iWeiZhi, the old card is returned and replaced; if it is
            // the same position, nothing changes. Each of these cases returns true.
            if (mainPropsRect.Contains(mousePosition) && dragProps.iBigType == PackageManager.iEnumBigType[7]) {
                if (mainProps == null) {
                    mainProps = dragProps;
                }
                else {
                    if (mainProps.iWeiZhi != dragProps.iWeiZhi) {
                        Control.packageManager.SetPropsDrag(mainProps.id, true);
                        mainProps = dragProps;
                    }
                }
                return true;
            }
            else {
                // Otherwise the item goes into a hole only when a card is slotted, that card has a
                // skill entry at that hole with iSkillId -2, and the mouse is over the hole.
                // Filling and replacing follow the same rules as the card slot. All other drops
                // return false.
                if (mainProps != null && mainProps.aSkills != null) {
                    if (mainProps.aSkills.Length > 0 && mainProps.aSkills[0] != null && mainProps.aSkills[0].iSkillId == -2 && firstSkillPropsRect.Contains(mousePosition)) {
                        if (firstSkillProps == null) {
                            firstSkillProps = dragProps;
                        } else {
                            if (firstSkillProps.iWeiZhi != dragProps.iWeiZhi) {
                                Control.packageManager.SetPropsDrag(firstSkillProps.id, true);
                                firstSkillProps = dragProps;
                            }
                        }
                        return true;
                    }
                    if (mainProps.aSkills.Length > 1 && mainProps.aSkills[1] != null && mainProps.aSkills[1].iSkillId == -2 && secondSkillPropsRect.Contains(mousePosition)) {
                        if (secondSkillProps == null) {
                            secondSkillProps = dragProps;
                        } else {
                            if (secondSkillProps.iWeiZhi != dragProps.iWeiZhi) {
                                Control.packageManager.SetPropsDrag(secondSkillProps.id, true);
                                secondSkillProps = dragProps;
                            }
                        }
                        return true;
                    }
                }
            }
        }
        else {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "请拖入正确的物品！", false));
        }
        return false;
    }

    //========拆除武将技能========
    private List<RemoveCost> removeCost;
    /// <summary>
    /// Either 1 or 2, set by GUIEvent 4 or 6 just before the cost request.
    /// </summary>
    private int iRemoveHole;
    /// <summary>
    /// Appends one cost entry per call, and nothing here clears the list. Asks whether to pay the
    /// cost and remove the skill of the hole clicked.
    /// </summary>
    public void SetRemoveCostInfo(int iBookId, int iCostProps, string strCostName, int iCostNum) {
        if (removeCost == null) {
            removeCost = new List<RemoveCost>();
        }
        RemoveCost change = new RemoveCost();
        change.iBookID = iBookId;
        change.iCostProps = iCostProps;
        change.strCostName = strCostName;
        change.iCostNum = iCostNum;
        removeCost.Add(change);
        change = null;
        // The dialog uses mainProps and iRemoveHole as they stand when this reply arrives, so both
        // must still hold the values GUIEvent 4 or 6 left.
        Control.guiManager.OpenGUI(new QuestionGUI(string.Format("移除该技能需要消耗{0}个[{1}]，是否移除？", iCostNum, strCostName),
            new RemoveSkillQuestion(mainProps.id, iRemoveHole)));
    }
    /// <summary>
    /// On OK, sends GeneralRemoveSkill for the stored card guid and hole, then closes the question;
    /// on Cancel, it only closes the question.
    /// </summary>
    private class RemoveSkillQuestion : IGUIEvent {
        private long generalGuid;
        private int skillHole;
        public RemoveSkillQuestion(long generalGuid, int skillHole) {
            this.generalGuid = generalGuid;
            this.skillHole = skillHole;
        }
        public void ProcessOK() {
            Control.generalManager.GeneralRemoveSkill(true, generalGuid, skillHole, null);
            Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
        }
        public void ProcessCancel() {
            Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
        }
    }
    /// <summary>
    /// One cost reply as SetRemoveCostInfo received it: book id, cost item, its name and the
    /// amount.
    /// </summary>
    private class RemoveCost {
        public int iBookID;
        public int iCostProps;
        public string strCostName;
        public int iCostNum;
    }
}

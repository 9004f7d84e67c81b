/*
 * Runs a two-sided trade window. The top half shows the other player's offered props and gold,
 * supplied by SetTargetPlayerData and SetReciveProps. The bottom half holds up to four of the
 * player's own props, placed by ReceiveDragProps, plus gold set through SetSelfGold. The trade
 * runs in order: the lock button sends the offer through SendBusinessLocking, SetLocking marks
 * each side as locked, and the trade button works only when both sides are locked and SetConfirm
 * has not yet recorded a confirmation. Once the player's own side is locked, its slots and gold
 * can no longer change. Init must come first, since it allocates gdata, the slot arrays and their
 * rects.
 */
using System.Collections;
using UnityEngine;

public class PlayerBusinessGUI : IGUI
{
    private GuiData gdata;
    private int UI_WIDTH = 320;
    /// <summary>
    /// The height is taken from Screen.height when the object is constructed, so the window fills
    /// the screen's height at that moment.
    /// </summary>
    private int UI_HEIGHT = Screen.height;

    /// <summary>
    /// 位置坐标
    /// </summary>
    private int startpositionX;
    private int startpositionY;
    /// <summary>
    /// These flags only become true, through SetLocking and SetConfirm; no code in this class
    /// resets them.
    /// </summary>
    private bool isSelfLocking;

    private bool isSelfConfirm;
    /// <summary>
    /// Holds four slots for the player's own offer; a null entry means the slot is empty.
    /// </summary>
    private Props[] selfProps;
    /// <summary>
    /// Slot rects relative to the window, used for drawing inside the BeginArea in Draw.
    /// </summary>
    private Rect[] selfPropsRect;
    /// <summary>
    /// The same four slots in screen coordinates, offset by gdata.x and gdata.y, so
    /// ReceiveDragProps can hit-test the mouse position.
    /// </summary>
    private Rect[] selfResponseRect;
    private int iSelfGold;
    private bool isOhterLocking;
    private int ireceiveGold;
    private Props[] receiveProps;
    /// <summary>
    /// Holds the id of the last clicked received prop, which event 1 passes to PropsInfoGUI.
    /// </summary>
    private long lSelectPropsGuid;
    private string strOtherName;
    private int iLevel;
    private Texture2D texPhoto;
    private Rect[] otherPropsRect;

    /// <summary>
    /// Holds the slot index of the last clicked prop; event 2 reads it to pick which of the
    /// player's slots to clear.
    /// </summary>
    private int iSelectIndex;


    public PlayerBusinessGUI(int x, int y)
    {
        this.startpositionX = x;
        this.startpositionY = y;
    }

    /// <summary>
    /// 打开窗体
    /// </summary>
    public void Open()
    {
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
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_PlayerBusinessGUI;

        //初始化资源和数据
        gdata.width = UI_WIDTH;
        gdata.height = UI_HEIGHT;
        gdata.x = startpositionX;
        gdata.y = startpositionY;
       
        selfProps = new Props[4];
        selfResponseRect = new Rect[4];
        for (int i = 0; i < selfResponseRect.Length; i++)
        {
            // Slots are 68 wide and placed 73 apart, leaving a 5-pixel gap. Example: i = 2 gives x
            // = gdata.x + 156 and y = gdata.y + 300.
            selfResponseRect[i] = new Rect(gdata.x + 10 + (63 + 10) * i , gdata.y + 300, 68, 68);
        }
        selfPropsRect = new Rect[4];
        for (int i = 0; i < selfPropsRect.Length; i++)
        {
            // Uses the same layout without the window offset, because drawing happens inside an
            // area whose origin is already gdata.x, gdata.y.
            selfPropsRect[i] = new Rect(10 + (63 + 10) * i, 300, 68, 68);
        }

        otherPropsRect = new Rect[4];
        for (int i = 0; i < otherPropsRect.Length; i++)
        {
            // The other player's row uses the same spacing, at y 80 near the top of the window.
            otherPropsRect[i] = new Rect(10 + (63 + 10) * i, 80, 68, 68);
        }
        CommonTexture2.LoadPropsBGSquare(true);

        iSelfGold = 0;
        ireceiveGold = 0;
        // receiveProps stays null until SetReciveProps, so ShowWindow then draws only empty
        // background squares.
        receiveProps = null;
    }

    /// <summary>
    /// 释放
    /// </summary>
    private void Free()
    {
        // With gdata null, Draw skips everything. The texture load made in Init is undone by
        // passing false.
        gdata = null;

        selfProps = null;
        receiveProps = null;
        selfPropsRect = null;
        selfResponseRect = null;
        otherPropsRect = null;

        CommonTexture2.LoadPropsBGSquare(false);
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
            // BeginArea makes every rect in ShowWindow relative to the window's position.
            GUILayout.BeginArea(new Rect(gdata.x, gdata.y, gdata.width, gdata.height), "box");
            ShowWindow(gdata.id);
            GUILayout.EndArea();
        }
    }

    /// <summary>
    /// 窗体
    /// </summary>
    private void ShowWindow(int windowID)
    {
        // Returning right after the close click skips the rest of this frame's drawing, while Draw
        // still calls EndArea.
        if (GUI.Button(new Rect(gdata.width - 50, 0, 50, 50), string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            return;
        }
        GUI.DrawTexture(new Rect(5, 10, 52, 52), CommonTexture2.PropsBGSquare);
        if (texPhoto != null)
        {
            GUI.DrawTexture(new Rect(6, 11, 50, 50), texPhoto);
        }
        GUI.Label(new Rect(60, 10, 200, 26), "交易目标：", CommonText.str22middleStyles[0]);
        GUI.Label(new Rect(60, 36, 200, 26), strOtherName + "(LV" + iLevel + ")", CommonText.str18leftStyles[0]);

        for (int i = 0; i < otherPropsRect.Length; i++)
        {
            GUI.DrawTexture(otherPropsRect[i], CommonTexture2.PropsBGSquare);
        }
        if (receiveProps != null)
        {
            // Received prop i is drawn in otherPropsRect[i]. A click stores that prop's id and
            // index, then raises event 1.
            for (int i = 0; i < receiveProps.Length; i++)
            {
                if (GUI.Button(otherPropsRect[i], receiveProps[i].texPicture, CommonStyle.rectEmptyButtonStyle))
                {
                    lSelectPropsGuid = receiveProps[i].id;
                    iSelectIndex = i;
                    GUIEvent(1);
                }
                // Draws the stack count as a small box in the slot's bottom-right corner, offset
                // 47 pixels in each direction.
                GUI.Label(new Rect(otherPropsRect[i].x + 47, otherPropsRect[i].y + 47, 20, 20), receiveProps[i].iCurStack + string.Empty, "box");
            }
        }
        GUI.Label(new Rect(15, 160, 22, 22), "黄金");
        GUI.Label(new Rect(40, 158, 140, 25),ireceiveGold + string.Empty,CommonText.str18leftStyles[0]);
        if (isOhterLocking)
        {
            GUI.Label(new Rect(200, 158, 80, 25), "已锁定",CommonText.str18leftStyles[9]);
        }

        GUI.DrawTexture(new Rect(5, 225, 52, 52), CommonTexture2.PropsBGSquare);
        GUI.DrawTexture(new Rect(6, 226, 50, 50), PlayerManager.player.texPhoto);
        GUI.Label(new Rect(60, 225, 200, 26), "自己：", CommonText.str18middleStyles[0]);
        GUI.Label(new Rect(60, 251, 200, 26), PlayerManager.player.strName + "(LV" + PlayerManager.player.iLevel + ")", CommonText.str18leftStyles[0]);
        for (int i = 0; i < selfPropsRect.Length; i++)
        {
            GUI.DrawTexture(selfPropsRect[i], CommonTexture2.PropsBGSquare);
            if (selfProps[i] != null)
            {
                if (GUI.Button(selfPropsRect[i], selfProps[i].texPicture, CommonStyle.rectEmptyButtonStyle))
                {
                    iSelectIndex = i;
                    GUIEvent(2);
                }
                if (selfProps[i] != null)
                {
                    GUI.Label(new Rect(selfPropsRect[i].x + 47, selfPropsRect[i].y + 47, 20, 20), selfProps[i].iCurStack + string.Empty, "box");
                }
            }
        }
        GUI.Label(new Rect(15, 380, 22, 22), "黄金");
        // The player's gold amount doubles as a button; clicking it raises event 3, which opens a
        // number pad while the side is still unlocked.
        if (GUI.Button(new Rect(40, 378, 140, 25), iSelfGold + string.Empty, CommonText.str18leftStyles[0]))
        {
            GUIEvent(3);
        }
        if (isSelfLocking)
        {
            GUI.Label(new Rect(200, 378, 80, 25), "已锁定",CommonText.str18leftStyles[9]);
        }
        
        // Once the player's side is locked, the lock button is drawn disabled; GUI.enabled is
        // turned back on right after it.
        if (isSelfLocking)
        {
            GUI.enabled = false;
        }
        if (GUI.Button(new Rect(15, 435, 100, 30), "锁定", CommonStyle.buttonStyle2))
        {
            GUIEvent(4);
        }
        GUI.enabled = true;
        // The trade button is enabled only when both sides are locked and the player has not
        // confirmed yet. GUI.enabled is restored afterwards.
        if (isSelfLocking && isOhterLocking && !isSelfConfirm)
        {
            GUI.enabled = true;
        }
        else
        {
            GUI.enabled = false;
        }
        if (GUI.Button(new Rect(215, 435, 100, 30), "交易", CommonStyle.buttonStyle2))
        {
            GUIEvent(5);
        }
        GUI.enabled = true;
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

    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;

        // The event type is stored before this check, so it is recorded even when the event is
        // then ignored.
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        if (eventType == 0)
        {
            // Closing does two things: it closes this window and it calls GiveUpBusiness.
            Control.guiManager.CloseGUI(GUIDef.GUI_PlayerBusinessGUI);
            Control.businessManager.GiveUpBusiness(true, null);
        }
        else if (eventType == 1)
        {
            PropsInfoGUI propsInfoGUI = new PropsInfoGUI(lSelectPropsGuid, -1, false);
            Control.guiManager.OpenGUI(propsInfoGUI);
        }
        else if (eventType == 2)
        {
            if (!isSelfLocking)
            {
                // Calls SetPropsDrag with the slot's prop id and true, as ReceiveDragProps does
                // when it replaces a slot, then empties the slot. Both are skipped once the side
                // is locked.
                Control.packageManager.SetPropsDrag(selfProps[iSelectIndex].id, true);
                selfProps[iSelectIndex] = null;
            }
        }
        else if (eventType == 3)
        {
            if (!isSelfLocking)
            {
                InputPlayerBusiness inputPlayerBusiness = new InputPlayerBusiness();
                NumberPadGUI numberPadGUI = new NumberPadGUI(inputPlayerBusiness, "请输入交易黄金数");
                Control.guiManager.OpenGUI(numberPadGUI);
            }
        }
        else if (eventType == 4)
        {
            // Collects the non-null slot ids into a compact array. Example: slots [A, null, B,
            // null] give {A.id, B.id}. If selfProps is null, the array stays null.
            ArrayList list = new ArrayList();
            long[] arrProps = null;
            if (selfProps != null)
            {
                for (int i = 0; i < selfProps.Length; i++)
                {
                    if (selfProps[i] != null)
                    {
                        list.Add(selfProps[i].id);
                    }
                }

                arrProps = new long[list.Count];
                for (int i = 0; i < arrProps.Length; i++)
                {
                    arrProps[i] = (long)list[i];
                }
            }
            Control.businessManager.SendBusinessLocking(true, iSelfGold, arrProps, null);
        }
        else if (eventType == 5)
        {
            Control.businessManager.SendBusinessConfirm(true, null);
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    /// <summary>
    /// Replaces the received list and gold as a whole rather than merging them.
    /// </summary>
    public void SetReciveProps(Props[] recive, int igold)
    {
        receiveProps = recive;
        ireceiveGold = igold;
    }

    public void SetTargetPlayerData(string name, Texture2D photo, int level)
    {
        strOtherName = name;
        texPhoto = photo;
        iLevel = level;
    }

    /// <summary>
    /// Returns true when the drop lands on one of the player's slots and the prop is tradable. It
    /// returns false when the side is locked, when the mouse is over no slot, or when the prop has
    /// binding iEnumBinDing[4] or [5] or big type iEnumBigType[4]; that last case also opens a tip.
    /// </summary>
    public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition)
    {
        if (isSelfLocking)
        {
            return false;
        }

        for (int i = 0; i < selfResponseRect.Length; i++)
        {
            if (selfResponseRect[i].Contains(mousePosition))
            {
                if(dragProps.iBinDing != PackageManager.iEnumBinDing[5] &&
                    dragProps.iBinDing != PackageManager.iEnumBinDing[4] && dragProps.iBigType != PackageManager.iEnumBigType[4])
                {
                    // An empty slot takes the prop. An occupied slot holding a prop with a
                    // different iWeiZhi passes its old prop to SetPropsDrag and then takes the new
                    // one. An equal iWeiZhi leaves the slot unchanged, yet the method still
                    // returns true.
                    if (selfProps[i] == null)
                    {
                        selfProps[i] = dragProps;
                    }
                    else if (selfProps[i].iWeiZhi != dragProps.iWeiZhi)
                    {
                        Control.packageManager.SetPropsDrag(selfProps[i].id, true);
                        selfProps[i] = dragProps;
                    }
                    return true;
                }
                else
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "物品不可交易！", false));
                    return false;
                }
            }
        }
        return false;
    }

    public void SetLocking(int type)
    {
        // Type 0 locks the player's own side and type 1 the other side; any other value is
        // ignored.
        if (type == 0)
        {
            isSelfLocking = true;
        }
        else if (type == 1)
        {
            isOhterLocking = true;
        }
    }

    public void SetConfirm(int type)
    {
        // Only type 0 is handled, and it records the player's own confirmation, which disables the
        // trade button.
        if (type == 0)
        {
            isSelfConfirm = true;
        }
    }

    public void SetSelfGold(int num)
    {
        iSelfGold = num;
    }
}

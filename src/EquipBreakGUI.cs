/*
 * Runs a window that breaks down one piece of equipment. Init loads the layout, the window
 * rectangle and ten digit textures; Draw then renders through ShowWindow each frame, and every
 * button sends an integer code to GUIEvent. An item gets into the slot by drag (ReceiveDragProps)
 * or by SetMainEquip and is held in mainEquip, which drawing and events share. Whenever that item
 * is removed, replaced or dropped on close, its package drag flag is set back to true. Preview,
 * yield and cost figures come from static EquipmentManager fields that InitBreakEquipmentData
 * fills and FreeBreakEquipData clears.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// 装备分解界面
/// </summary>
public class EquipBreakGUI : IGUI
{
    private GUIResource guiRes;
    /// <summary>
    /// Holds visibility, focus, position and size. It is created in Init and set to null in Free,
    /// so Draw's null check stops drawing after Close.
    /// </summary>
    private GuiData gdata;	//控制窗体基本相应数据

    //标题的坐标
    private int startpositionX;
    /// <summary>
    /// Holds the position passed to the constructor until Init replaces it with the origin resolved
    /// by GUIResource.
    /// </summary>
    private int startpositionY;

    /// <summary>
    /// The equipment in the break slot, or null when the slot is empty. SetMainEquip clears its
    /// package drag flag, and every path that drops it sets the flag back to true.
    /// </summary>
    private Props mainEquip;//放入的装备
    /// <summary>
    /// Starts at 0 as a field default. Events 2 and 3 set it to 0 or 1, and it picks which cost and
    /// yield are shown and which type is passed to BreakEquipment.
    /// </summary>
    private int iBreakType;//分解类型(0：是黄金,1：元宝)

    //警告数字纹理
    private Texture2D[] numberTextures;

    //放入响应区域
    private Rect responseRect;

    /// <summary>
    /// Only stores the requested position; nothing is loaded or drawn until Init runs.
    /// </summary>
    public EquipBreakGUI(int x, int y)
    {
        startpositionX = x;
        startpositionY = y;
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public void Open()
    {
        // Needs Init to have created gdata first.
        gdata.isShow = true;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Close()
    {
        // Closing releases every resource through Free rather than just hiding the window.
        Free();
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_EquipBreakGUI;
        // The layout is loaded by name at the requested position, and its resolved ox/oy origin is
        // copied back into gdata and the start fields.
        guiRes = new GUIResource("EquipBreakGUI", true, startpositionX, startpositionY);
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        startpositionX = gdata.x;
        startpositionY = gdata.y;

        // Copies slot rect 19, which ShowWindow draws as the drop slot, so drag hit tests use the
        // same area.
        responseRect = guiRes.rects[19];

        //加载警告数字纹理
        numberTextures = new Texture2D[10];
        for (int i = 0; i < numberTextures.Length; i++)
        {
            // The file suffix is the digit itself, so array index i holds the texture for digit i;
            // DrawGetNum and DrawPicNumber index the array by digit value.
            numberTextures[i] = Resources.Load("UI3/number/sys1_num_00" + i, typeof(Texture2D)) as Texture2D;
        }

        //加载选择纹理框
        CommonTexture2.LoadSelectFrameSquare(true);
    }

    private void Free()
    {
        if (this.mainEquip != null)
        {
            // Makes the held item draggable in the package again before the reference is dropped.
            Control.packageManager.SetPropsDrag(mainEquip.id, true);
        }
        if (guiRes != null)
        {
            this.guiRes.Free();
            this.guiRes = null;
        }
        this.gdata = null;
        this.mainEquip = null;

        //卸载警告数字纹理
        for (int i = 0; i < numberTextures.Length; i++)
        {
            Resources.UnloadAsset(numberTextures[i]);
        }

        //卸载选择框纹理
        CommonTexture2.LoadSelectFrameSquare(false);

        //清空装备分解数据
        Control.equipmentManager.FreeBreakEquipData();
    }

    /// <summary>
    /// 界面事件处理
    /// </summary>
    public void Action()
    {
    }

    /// <summary>
    /// 界面显示
    /// </summary>
    public void Draw()
    {
        //绘制窗体型界面自身的显示 
        if (gdata != null && gdata.isShow)
        {
            // ShowWindow runs only while the window is both initialised and visible.
            ShowWindow(gdata.id);
        }
    }

    /// <summary>
    /// 窗体型界面统一函数
    /// </summary>
    /// <param name="windowID">窗体ID</param>
    private void ShowWindow(int windowID)
    {
        //画背景
        GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Resource.uibgTexture[0]);

        //画底框
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);

        //画标题
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);

        //画右上角按钮
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);

        //画装备放置区底图
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);

        //画货币背景框
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);

        //画金币
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
        // Player currency values are read live each frame, so any change shows without refreshing
        // the window.
        GUI.Label(guiRes.rects[11], "" + PlayerManager.player.iGold, CommonText.str18rightStyles[(int)COLORTYPE.WHITE]);

        //画银票
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
        GUI.Label(guiRes.rects[7], "" + PlayerManager.player.iIngot, CommonText.str18rightStyles[(int)COLORTYPE.WHITE]);

        //画元宝
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
        GUI.Label(guiRes.rects[13], "" + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[(int)COLORTYPE.WHITE]);

        //画装备分解抬头
        GUI.Label(guiRes.rects[102], "装备分解", CommonText.str22middleStyles[(int)COLORTYPE.YELLOW]);

        //画待分解装备的空位底图
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);

        // The result slot (rect 31) gets the empty-slot background even when no item is placed.
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[19]);
        if (mainEquip != null)
        {
            if (mainEquip.texPicture != null)
            {
                GUI.DrawTexture(guiRes.rects[19], mainEquip.texPicture);
            }
            GUI.Label(guiRes.rects[75], mainEquip.strName, CommonText.str18middleStyles[mainEquip.iQuality]);

            // The current strengthen level uses rect 21 for the tens digit and rect 22 for the
            // ones digit.
            this.DrawPicNumber(guiRes.rects[21], guiRes.rects[22], mainEquip.iCurStrengthen);
            GUI.DrawTexture(guiRes.rects[23], guiRes.images[23]);
            // DrawPicNumber draws the ones digit into its second rect, so a single-digit maximum
            // is passed with rect 24 second. For example, 8 is drawn at rect 24, while 12 draws 1
            // at rect 24 and 2 at rect 25, keeping the left edge aligned.
            if (mainEquip.iMaxStrengthen < 10)
            {
                this.DrawPicNumber(guiRes.rects[25], guiRes.rects[24], mainEquip.iMaxStrengthen);
            }
            else
            {
                this.DrawPicNumber(guiRes.rects[24], guiRes.rects[25], mainEquip.iMaxStrengthen);
            }

            // Clicking the filled slot raises event 1, which removes the item. The method then
            // returns, so nothing else reads the now-null mainEquip this frame.
            if (GUI.Button(guiRes.rects[19], "", CommonStyle.rectEmptyButtonStyle))
            {
                this.GUIEvent(1);
                return;
            }
            GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);

            //装备分解可获得
            if (
                EquipmentManager.strBreakGetName != null && 
                EquipmentManager.iBreakGetQuality >= 1 && 
                EquipmentManager.iBreakGetQuality <= 7
                )
            {
                // The preview shows only when a name exists and the quality is 1 to 7, because the
                // quality indexes str18middleStyles.
                if (EquipmentManager.texBreakGetIcon != null)
                {
                    GUI.DrawTexture(guiRes.rects[31],EquipmentManager.texBreakGetIcon);
                }
                GUI.Label(guiRes.rects[34], EquipmentManager.strBreakGetName, CommonText.str18middleStyles[EquipmentManager.iBreakGetQuality]);

                // The yield figure follows the selected break type: the gold figure for type 0 and
                // the ingot figure for type 1.
                if (iBreakType == 0)
                {	//黄金
                    this.DrawGetNum(EquipmentManager.iBreakGetNum_Gold);
                }
                else if (iBreakType == 1)
                {	//元宝
                    this.DrawGetNum(EquipmentManager.iBreakGetNum_Ingot);
                }
            }
        }

        //绘制正在拖动装备闪动框
        if (Control.packageManager.MoveProps != null && Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[1])
        {
            // Flashes the slot frame while the package is dragging an item of the equipment big
            // type, marking where it can be dropped.
            Graphics.DrawFlashTexture(guiRes.rects[19], CommonTexture2.SelectFrameSquare);
        }

        GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
        GUI.Label(guiRes.rects[30], "普通分解", CommonText.str18rightStyles[(int)COLORTYPE.GREEN]);
        // Rects 70 and 27 act as a radio pair: image 70 marks the selected option and image 27 the
        // other, and the two swap with iBreakType.
        if (iBreakType == 0)
        {
            GUI.DrawTexture(guiRes.rects[70], guiRes.images[70]);
        }
        else if (iBreakType == 1)
        {
            GUI.DrawTexture(guiRes.rects[70], guiRes.images[27]);
        }

        //根据按钮确定分解类型
        if (GUI.Button(guiRes.rects[47], "", CommonStyle.rectEmptyButtonStyle))
        {
            this.GUIEvent(2);
        }

        GUI.DrawTexture(guiRes.rects[26], guiRes.images[47]);
        GUI.Label(guiRes.rects[28], "加强分解", CommonText.str18rightStyles[(int)COLORTYPE.GREEN]);
        if (iBreakType == 0)
        {
            GUI.DrawTexture(guiRes.rects[27], guiRes.images[27]);
        }
        else if (iBreakType == 1)
        {
            GUI.DrawTexture(guiRes.rects[27], guiRes.images[70]);
        }
        if (GUI.Button(guiRes.rects[26], "", CommonStyle.rectEmptyButtonStyle))
        {
            this.GUIEvent(3);
        }

        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[5]);

        //根据分解类型来确定显示相应的货币状态
        if (iBreakType == 0)
        {
            GUI.DrawTexture(guiRes.rects[35], guiRes.images[6]);
            GUI.Label(guiRes.rects[44], "花费黄金：", CommonText.str18leftStyles[(int)COLORTYPE.YELLOW]);
            // The cost turns red when the player has less than it costs. This only changes the
            // colour; the break button does not check affordability here.
            if (PlayerManager.player.iGold >= EquipmentManager.iBreakCostGold)
            {
                GUI.Label(guiRes.rects[43], "" + EquipmentManager.iBreakCostGold, CommonText.str18rightStyles[(int)COLORTYPE.WHITE]);
            }
            else
            {
                GUI.Label(guiRes.rects[43], "" + EquipmentManager.iBreakCostGold, CommonText.str18rightStyles[(int)COLORTYPE.RED]);
            }
        }
        else if (iBreakType == 1)
        {
            GUI.DrawTexture(guiRes.rects[42], guiRes.images[10]);
            GUI.Label(guiRes.rects[44], "花费元宝：", CommonText.str18leftStyles[(int)COLORTYPE.YELLOW]);
            if (PlayerManager.player.iIngot >= EquipmentManager.iBreakCostIngot)
            {
                GUI.Label(guiRes.rects[43], "" + EquipmentManager.iBreakCostIngot, CommonText.str18rightStyles[(int)COLORTYPE.WHITE]);
            }
            else
            {
                GUI.Label(guiRes.rects[43], "" + EquipmentManager.iBreakCostIngot, CommonText.str18rightStyles[(int)COLORTYPE.RED]);
            }
        }

        //画提示
        GUI.Label(guiRes.rects[15], "提示：", CommonText.str14leftStyles[(int)COLORTYPE.YELLOW]);
        GUI.Label(guiRes.rects[16], "紫色及紫色以上品质的装备才可以进行分解。", CommonText.str14leftStyles[(int)COLORTYPE.WHITE]);
        GUI.Label(guiRes.rects[17], "装备等级或强化等级越高分解得到的玉越多。", CommonText.str14leftStyles[(int)COLORTYPE.WHITE]);
        GUI.Label(guiRes.rects[18], "加强分解比普通分解能获得更多的玉。", CommonText.str14leftStyles[(int)COLORTYPE.WHITE]);

        //绘制货币框
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[33]);

        //画窗体右上角关闭按钮
        if (GUI.Button(guiRes.rects[55], "", CommonStyle.leaveButtonStyle2))
        {
            // After event 0 the window has switched panels, so drawing stops for this frame.
            this.GUIEvent(0);
            return;
        }

        //绘制装备分解确认按钮
        if (mainEquip == null || (!gdata.isFocus))
        {
            // The gray button is drawn without checking its click, so breaking is only possible
            // with an item in the slot and focus on the window.
            GUI.Button(guiRes.rects[56], "分解", CommonStyle.buttonGrayStyle2);
        }
        else if (GUI.Button(guiRes.rects[56], "分解", CommonStyle.buttonStyle2))
        {
            this.GUIEvent(100);
        }
    }

    /// <summary>
    /// 绘制可获得回收数量(g>=0&&g<10000)
    /// </summary>
    /// <param name="iNum"></param>
    private void DrawGetNum(int iNum)
    {
        // Splits the value into decimal digits; for example, 2507 gives 2, 5, 0 and 7. Each digit
        // is drawn only if it lies from 0 to 9, so for 12345 the thousands value 12 is skipped,
        // and negative values produce negative digits that are also skipped.
        int iThousand = (int)(iNum / 1000);
        int iHundred = (int)((iNum - iThousand * 1000) / 100);
        int iTen = (int)((iNum - iThousand * 1000 - iHundred * 100) / 10);
        int iOne = (int)(iNum - iThousand * 1000 - iHundred * 100 - iTen * 10);
        if (iThousand >= 0 && iThousand <= 9)
        {
            GUI.DrawTexture(guiRes.rects[36], numberTextures[iThousand]);
        }
        if (iHundred >= 0 && iHundred <= 9)
        {
            GUI.DrawTexture(guiRes.rects[37], numberTextures[iHundred]);
        }
        if (iTen >= 0 && iTen <= 9)
        {
            GUI.DrawTexture(guiRes.rects[49], numberTextures[iTen]);
        }
        if (iOne >= 0 && iOne <= 9)
        {
            GUI.DrawTexture(guiRes.rects[50], numberTextures[iOne]);
        }
    }

    /// <summary>
    /// 绘制数字纹理(n<100)
    /// </summary>
    private void DrawPicNumber(Rect rectTen, Rect rectOne, int number)
    {
        // Drawing needs all ten digit textures indexed by value, so it stops if the array isn't
        // ready.
        if (numberTextures == null || numberTextures.Length != 10) return;

        // Only the magnitude is drawn. The tens digit is drawn only when nonzero, so 7 leaves
        // rectTen empty and 45 fills both rects.
        number = Mathf.Abs(number);
        int iTen = number / 10;		//十位
        int iOne = number % 10;		//各位
        if (iTen > 0)
        {
            // If a digit texture failed to load, the digit is drawn as plain text instead.
            if (numberTextures[iTen] != null)
            {
                GUI.DrawTexture(rectTen, numberTextures[iTen]);
            }
            else
            {
                GUI.Label(rectTen, "" + iTen);
            }
        }
        if (numberTextures[iOne] != null)
        {
            GUI.DrawTexture(rectOne, numberTextures[iOne]);
        }
        else
        {
            GUI.Label(rectOne, "" + iOne);
        }
    }

    /// <summary>
    /// 获取当前点中按钮(0.没有点中任何按钮,>0.点中其他按钮)
    /// </summary>
    /// <returns></returns>
    public int CurrentClickButton()
    {
        // Always returns 0, meaning no button is reported as clicked.
        return 0;
    }

    /// <summary>
    /// 绘制提示框
    /// </summary>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }

    /// <summary>
    /// 获取界面数据
    /// </summary>
    /// <returns></returns>
    public GuiData GetGUIData()
    {
        return gdata;
    }

    /// <summary>
    /// 界面相应事件
    /// </summary>
    /// <param name="eventType">0:返回选择界面,1:移除装备,2:普通分解,3:加强分解,100:分解</param>
    public void GUIEvent(int eventType)
    {

        // The status code is recorded before the focus check, so it is set even when the event is
        // then ignored.
        Control.guiManager.currentGUIStatusType = eventType;

        //获取界面是否拥有焦点
        if (gdata.isFocus == false || Control.inputManager.GetState() == false)
        {
            return;
        }

        //按钮音效
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        // Any open tips window is closed before the event is handled.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

        if (eventType == 0)
        {
            // Event 0 puts a new PlayerEquipGUI into the full-screen window's left panel and
            // resets the package filter to show all items.
            FullScreenGUI fullScreenGui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
            if (fullScreenGui != null)
            {
                PlayerEquipGUI playerEquipGUI = new PlayerEquipGUI(0, 0);
                fullScreenGui.SetLeftIGUI(playerEquipGUI);
            }
            Control.packageManager.SetPackageShowAllType();//恢复背包显示为全部物品
            return;
        }
        else if (eventType == 1)
        {
            // mainEquip is dereferenced without a check; event 1 is raised only by the slot
            // button, which is drawn only while an item is held.
            Control.packageManager.SetPropsDrag(mainEquip.id, true);
            mainEquip = null;
            Control.equipmentManager.FreeBreakEquipData();
            return;

        }
        else if (eventType == 2)
        {
            iBreakType = 0;
            return;
        }
        else if (eventType == 3)
        {
            iBreakType = 1;
            return;
        }
        else if (eventType == 100)
        {
            // Event 100 comes only from the enabled break button, which requires a held item and
            // focus.
            Control.equipmentManager.BreakEquipment(true, this.mainEquip.id, this.iBreakType, null);
            return;
        }
    }

    /// <summary>
    /// 设置是否拥有焦点
    /// </summary>
    /// <param name="ok">焦点标志</param>
    public void SetFoucs(bool ok)
    {
        // Sets the focus flag that GUIEvent and the break button check.
        gdata.isFocus = ok;
    }

    /// <summary>
    /// 接受外部拖拽过来的物品
    /// </summary>
    /// <param name="dragProps">拖拽过来的物品</param>
    /// <param name="mousePosition">鼠标位置</param>
    public bool ReceiveDragProps(Props dragProps, UnityEngine.Vector2 mousePosition)
    {
        // Drops outside the slot are refused quietly, returning false with no tip.
        if (responseRect.Contains(mousePosition))
        {
            if (dragProps.iBigType == PackageManager.iEnumBigType[1])
            {
                bool enbreak = true;
                // A gem slot counts as filled when its iPropsId is positive, and any filled slot
                // blocks the break and shows a tip.
                if (dragProps.aStones != null)
                {
                    foreach (Props.Stones stone in dragProps.aStones)
                    {
                        if (stone.iPropsId > 0)
                        {
                            enbreak = false;
                            break;
                        }
                    }
                }
                if (!enbreak)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "已镶嵌宝石装备不可分解！", false));
                    return false;
                }
                //添加装备
                if (mainEquip == null)
                {
                    // Unlike SetMainEquip, this path changes no drag flag for the new item and
                    // calls no FreeBreakEquipData. Dropping the same item again keeps it but
                    // requests its break data again.
                    mainEquip = dragProps;
                }
                else if (mainEquip.id != dragProps.id)
                {
                    // A different item replaces the held one, and the old one becomes draggable
                    // again.
                    Control.packageManager.SetPropsDrag(mainEquip.id, true);
                    mainEquip = dragProps;
                }
                Control.equipmentManager.InitBreakEquipmentData(true, this.mainEquip.id, null);
                return true;
            }
            else
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请放入装备！", false));
                return false;
            }
        }
        return false;
    }
    /// <summary>
    /// 设置被分解的装备
    /// </summary>
    /// <param name="main"></param>
    public void SetMainEquip(Props main)
    {
        // Null or non-equipment items are ignored, and the current slot is left unchanged.
        if (main == null || main.iBigType != PackageManager.iEnumBigType[1])
        {
            return;
        }
        if (mainEquip != null)
        {
            Control.packageManager.SetPropsDrag(mainEquip.id, true);
        }
        mainEquip = main;
        Control.packageManager.SetPropsDrag(mainEquip.id, false);
        // Old break data is cleared before data for the new id is requested, so the previous
        // item's preview and cost are not shown.
        Control.equipmentManager.FreeBreakEquipData();
        Control.equipmentManager.InitBreakEquipmentData(true, mainEquip.id, null);
    }

    /// <summary>
    /// 即将刷新时,刷新此界面显示内容
    /// </summary>
    public void UpdateToShow()
    {
        // Releases the held item and empties the slot before the window refreshes.
        if (mainEquip != null)
        {
            Control.packageManager.SetPropsDrag(mainEquip.id, true);
        }
        mainEquip = null;
    }

}

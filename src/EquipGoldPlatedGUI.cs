/*
 * Runs an equipment gold-plating window: an equipment item of big type iEnumBigType[1] and quality
 * iEnumQuality[6] is dropped into a slot, and its score, cost item, ingot and gold cost and
 * resulting item are shown before plating is requested from the equipment manager.
 * ReceiveDragProps filters the dragged item and hands it to SetMainEquip, which clears the item's
 * drag flag, scores it and asks the equipment manager for plating data, which comes back through
 * SetPlatedData. Draw renders the window each frame and routes every click through GUIEvent.
 * GoldPlatedDone swaps the old item for a new one in the equipped or package array, then FreeData
 * clears the slot state. Init must run before Open or Draw, since it creates gdata and guiRes, and
 * Close releases both again.
 */
using System;
using UnityEngine;

public class EquipGoldPlatedGUI : IGUI
{
    /// <summary>
    /// Holds the laid-out rects and images; ShowWindow indexes rects and images by position, so it
    /// relies on the resource's index layout.
    /// </summary>
    private GUIResource guiRes;
    /// <summary>
    /// Window data shared with the GUI manager; Free sets it to null, which is what makes Draw stop
    /// rendering after Close.
    /// </summary>
    private GuiData gdata;
    //主材料
    private Props mainProps;
    //属性检测范围
    private Rect mianResponseRect;
    //飘字显示范围
    private Rect rectFlyResult;
    //获得道具与花费道具
    private Props targetProps;
    /// <summary>
    /// Its iMaxStack is overwritten in SetPlatedData with the number of that item in the package,
    /// so iMaxStack and iCurStack here mean owned and required counts.
    /// </summary>
    private Props costProps;
    /// <summary>
    /// Zero until SetPlatedData runs and zeroed again by FreeData.
    /// </summary>
    private int iCostIngot;
    private int iCostGold;
    //当前装备战斗力
    private int iEquipZhanLi;

    public EquipGoldPlatedGUI()
    { }

    public void Open()
    {
        // Only flips visibility; Init must already have created gdata or this throws.
        gdata.isShow = true;
    }

    //关闭界面，释放资源
    public void Close()
    {
        // Free does not clear targetProps or costProps or the cost amounts.
        Free();
    }

    public void Init()
    {
        //------data-----
        gdata = new GuiData();
        gdata.isShow = false;
        //guid
        gdata.id = GUIDef.GUI_EquipGoldPlatedGUI;
        //----Resource-----
        guiRes = new GUIResource("EquipGoldPlatedGUI", true, 0, 0);
        // The window position and size come from the loaded resource, so the background drawn in
        // ShowWindow matches the layout.
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        // Both the drop test and the floating result text use the slot rect, so moving rects[15]
        // in the layout moves all three.
        mianResponseRect = guiRes.rects[15];
        rectFlyResult = guiRes.rects[15];

        // Turned off again in Free.
        CommonTexture2.LoadSelectFrameSquare(true);
    }

    private void Free()
    {
        if (mainProps != null)
        {
            // Sets the drag flag back to true, because SetMainEquip cleared it while the item sat
            // in the slot.
            Control.packageManager.SetPropsDrag(mainProps.id, true);
        }
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        mainProps = null;
        CommonTexture2.LoadSelectFrameSquare(false);
        Graphics.FreeFlyIconAndString();
    }

    public void Action()
    {

    }

    public void Draw()
    {
        // Draw runs without checks after Free has nulled gdata, so this null check is what keeps a
        // closed window from throwing.
        if ((gdata != null) && gdata.isShow)
        {
            ShowWindow(gdata.id);
        }
    }

    private void ShowWindow(int windowID)
    {
        GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Resource.uibgTexture[0]);

        //左边
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);

        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);

        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);

        //钱币
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
        // The three balance labels read the player's values every frame, so they follow changes
        // with no refresh call.
        GUI.Label(guiRes.rects[11], "" + PlayerManager.player.iGold, CommonText.str18rightStyles[2]);

        GUI.DrawTexture(guiRes.rects[1], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
        GUI.Label(guiRes.rects[7], "" + PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);

        GUI.DrawTexture(guiRes.rects[9], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
        GUI.Label(guiRes.rects[13], "" + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[2]);

        GUI.Label(guiRes.rects[102], "装备镀金", CommonText.str22middleStyles[14]);

        // Hidden when the computed score is zero or negative.
        if((mainProps != null) && (iEquipZhanLi > 0))
        {
            GUI.Label(guiRes.rects[49], "战力：" + iEquipZhanLi, CommonText.str18middleStyles[9]);
        }

        //投入
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);
        if (mainProps != null)
        {
            // Icons load lazily: on the first frame the texture is only fetched and not drawn, and
            // it appears from the next frame on.
            if (mainProps.texPicture == null)
            {
                mainProps.texPicture = Resource.GetIcon(mainProps.strPictureName, 1, 1, false, false);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[15], mainProps.texPicture);
            }
            GUI.Label(guiRes.rects[75], mainProps.strName, CommonText.str18middleStyles[mainProps.iQuality]);
            // An invisible button over the slot; clicking the placed item removes it through event
            // 1, which is only reachable while mainProps is set.
            if (GUI.Button(guiRes.rects[15], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                GUIEvent(1);
            }
        }
        // While an item of the accepted big type is being moved, the slot flashes as a drop
        // target.
        if ((Control.packageManager.MoveProps != null) && (Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[1]))
        {
            Graphics.DrawFlashTexture(guiRes.rects[15], CommonTexture2.SelectFrameSquare);
        }
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);

        //消耗
        if (costProps != null)
        {
            if (costProps.texPicture == null)
            {
                costProps.texPicture = Resource.GetIcon(costProps.strPictureName, 1, 1, false, false);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[23], costProps.texPicture);
            }
            if (GUI.Button(guiRes.rects[23], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                GUIEvent(2);
            }
            // iMaxStack is the owned count and iCurStack the required count, so 2 owned against 3
            // required shows "2/3" in style 9, the same style used below for an unaffordable cost.
            if (costProps.iCurStack > costProps.iMaxStack)
            {
                GUI.Label(guiRes.rects[24], "" + costProps.iMaxStack + "/" + costProps.iCurStack, CommonText.str18middleStyles[9]);
            }
            else
            {
                GUI.Label(guiRes.rects[24], "" + costProps.iMaxStack + "/" + costProps.iCurStack, CommonText.str18middleStyles[10]);
            }
        }
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[16]);

        //获得
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[15]);
        if (targetProps != null)
        {
            if (targetProps.texPicture == null)
            {
                targetProps.texPicture = Resource.GetIcon(targetProps.strPictureName, 1, 1, false, false);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[17], targetProps.texPicture);
            }
            GUI.Label(guiRes.rects[19], targetProps.strName, CommonText.str18middleStyles[targetProps.iQuality]);
            if (GUI.Button(guiRes.rects[17], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                GUIEvent(3);
            }
        }
        Graphics.DrawFlyString();

        //花费
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[10]);
        GUI.Label(guiRes.rects[43], "花费：", CommonText.str18leftStyles[14]);
        // The cost turns to style 9 when it exceeds the balance, but this only changes colour; the
        // plate button does not check either cost.
        if (iCostIngot <= PlayerManager.player.iIngot)
        {
            GUI.Label(guiRes.rects[44], "" + iCostIngot, CommonText.str18rightStyles[2]);
        }
        else
        {
            GUI.Label(guiRes.rects[44], "" + iCostIngot, CommonText.str18rightStyles[9]);
        }

        GUI.DrawTexture(guiRes.rects[36], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[6]);
        GUI.Label(guiRes.rects[38], "花费：", CommonText.str18leftStyles[14]);
        if (iCostGold <= PlayerManager.player.iGold)
        {
            GUI.Label(guiRes.rects[42], "" + iCostGold, CommonText.str18rightStyles[2]);
        }
        else
        {
            GUI.Label(guiRes.rects[42], "" + iCostGold, CommonText.str18rightStyles[9]);
        }

        // Plating is offered only once an item is placed and SetPlatedData has delivered a cost
        // item; otherwise a gray button is drawn and its click result is discarded.
        if (mainProps != null && costProps != null)
        {
            if (GUI.Button(guiRes.rects[56], "镀金", CommonStyle.buttonStyle2))
            {
                GUIEvent(4);
            }
        }
        else
        {
            GUI.Button(guiRes.rects[56], "镀金", CommonStyle.buttonGrayStyle2);
        }

        //小贴士
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);

        GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
        GUI.Label(guiRes.rects[18], "镀金小贴士", CommonText.str18middleStyles[2]);

        GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);
        GUI.DrawTexture(guiRes.rects[48], guiRes.images[48]);
        GUI.DrawTexture(guiRes.rects[66], guiRes.images[48]);
        GUI.DrawTexture(guiRes.rects[67], guiRes.images[48]);
        GUI.DrawTexture(guiRes.rects[68], guiRes.images[48]);
        GUI.DrawTexture(guiRes.rects[69], guiRes.images[48]);

        GUI.Label(guiRes.rects[70], "1.等级大于等于65级的橙装，均可镀成金装；", CommonText.str14leftStyles[14]);
        GUI.Label(guiRes.rects[71], "2.金装比橙装多一条属性，且基础战力更高；", CommonText.str14leftStyles[14]);
        GUI.Label(guiRes.rects[72], "3.橙装等级每增加5，消耗金油和金钱也会增加；", CommonText.str14leftStyles[14]);
        GUI.Label(guiRes.rects[73], "4.镀金后将保留装备的强化等级和镶嵌宝石；", CommonText.str14leftStyles[14]);
        GUI.Label(guiRes.rects[74], "5.镀金后装备的属性种类和星等将重置。", CommonText.str14leftStyles[14]);

        //关闭按钮
        if (GUI.Button(guiRes.rects[47], string.Empty, CommonStyle.leaveButtonStyle2))
        {
            GUIEvent(0);
            return;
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

    public void GUIEvent(int eventType)
    {
        // The status type is recorded before the focus check, so it changes even when the click is
        // then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        // Clicks are dropped unless this window has focus and the input manager reports its state
        // as true.
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        if (eventType == 0)//关闭界面
        {
            // Closing puts a new PlayerEquipGUI in the full-screen window's left panel when that
            // window exists, and the package view is reset in either case; this branch does not
            // call Close itself.
            FullScreenGUI fullGUI = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
            if (fullGUI != null)
            {
                PlayerEquipGUI playerEquipGUI = new PlayerEquipGUI(0, 0);
                fullGUI.SetLeftIGUI(playerEquipGUI);
            }
            Control.packageManager.SetPackageShowAllType();
        }
        else if (eventType == 1)//移动主装备
        {
            // Reached only from the slot button, which is drawn only while mainProps is set, so
            // mainProps is not null here.
            Control.packageManager.SetPropsDrag(mainProps.id, true);
            mainProps = null;
        }
        else if (eventType == 2)//查看消耗道具信息
        {
            if (costProps != null)
            {
                Control.guiManager.OpenGUI(new PropsInfoGUI(costProps.iPropsId, false));
            }
        }
        else if (eventType == 3)//查看镀金之后的道具信息
        {
            if (targetProps != null)
            {
                Control.guiManager.OpenGUI(new PropsInfoGUI(targetProps.iPropsId, false));
            }
        }
        else if (eventType == 4)//镀金按钮
        {
            // Sends the placed item's id; the result comes back through GoldPlatedDone.
            Control.equipmentManager.EquipmentGoldPlated(true, mainProps.id, null);
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition)
    {
        // Anything other than this big type and quality is refused with a tip, before the drop
        // position is checked.
        if ((dragProps.iBigType != PackageManager.iEnumBigType[1]) || (dragProps.iQuality != PackageManager.iEnumQuality[6]))
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请拖入橙色装备！", CommonText.textColors[9], false));
            return false;
        }
        // Items dropped outside the slot are ignored; every path returns false, including a
        // successful drop.
        if (mianResponseRect.Contains(mousePosition))
        {
            if (mainProps != null)
            {
                // The previous item gets its drag flag back before being replaced; SetMainEquip
                // would also do this, so doing it here first is harmless.
                Control.packageManager.SetPropsDrag(mainProps.id, true);
                mainProps = null;
            }
            SetMainEquip(dragProps);
            return false;
        }
        return false;
    }

    public void SetMainEquip(Props main)
    {
        // Checks only the big type, unlike ReceiveDragProps, so callers other than the drop path
        // can place items of any quality.
        if ((main == null) || (main.iBigType != PackageManager.iEnumBigType[1]))
        {
            return;
        }
        // An item flagged for update is not placed; the package manager is asked to refresh its
        // selection instead, and the item must be set again later.
        if (main.isNeedUpdate)
        {
            Control.packageManager.InitSelectProps(true, main.id, main.iPropsId, -1, null);
            return;
        }
        if (mainProps != null)
        {
            Control.packageManager.SetPropsDrag(mainProps.id, true);
        }
        mainProps = main;
        // The drag flag stays false while the item is in the slot, and every removal path sets it
        // back to true.
        Control.packageManager.SetPropsDrag(mainProps.id, false);
        CalCulateEquipScore(mainProps);
        // Plating data is requested only when the quality differs from iEnumQuality[7]; otherwise
        // costProps stays null and the plate button stays gray.
        if (main.iQuality != PackageManager.iEnumQuality[7])
        {
            Control.equipmentManager.InitEquipGoldPlatedData(true, mainProps.iPropsId, null);
        }
    }

    public void GoldPlatedDone(long lOldGuid, long lNewGuid)
    {
        // Shows the success text over the slot rect for 2 seconds.
        Graphics.AddStringReadyToFly("镀金成功", gdata, rectFlyResult, 2f, 30, CommonText.str18middleStyles[3]);
        if (costProps != null)
        {
            // The consumed amount is subtracted from the owned count and removed from the package;
            // with 5 owned and 3 required, iMaxStack becomes 2, 3 are deleted and iCurStack is
            // zeroed.
            costProps.iMaxStack -= costProps.iCurStack;
            Control.packageManager.DeleteOnePropsByID(costProps.iPropsId, costProps.iCurStack);
            costProps.iCurStack = 0;
        }
        bool hasFind = false;
        //从装备上找装备
        for (int i = 0; i < Control.equipmentManager.DressEquipment.Length; i++)
        {
            // Equipped slots are searched first; the matching entry is replaced by a new Props
            // holding only the new id, its origin, the picture from targetProps, and iWeiZhi set
            // to -1.
            if (Control.equipmentManager.DressEquipment[i].id == lOldGuid)
            {
                hasFind = true;
                Control.equipmentManager.DressEquipment[i] = new Props();
                Control.equipmentManager.DressEquipment[i].id = lNewGuid;
                Control.equipmentManager.DressEquipment[i].iFromWhere = EnumFromWhere.Dressing;
                Control.equipmentManager.DressEquipment[i].iWeiZhi = -1;
                if (targetProps != null)
                {
                    Control.equipmentManager.DressEquipment[i].strPictureName = targetProps.strPictureName;
                    Control.equipmentManager.DressEquipment[i].texPicture = targetProps.texPicture;
                }
                Control.packageManager.SelectProps = Control.equipmentManager.DressEquipment[i];
                // The new entry becomes the package selection and is passed to InitSelectProps
                // under the new id with the other ids set to -1.
                Control.packageManager.InitSelectProps(true, lNewGuid, -1, -1, null);
                break;
            }
        }

        // The package array is searched only when no equipped slot held the old id; if neither
        // does, nothing is replaced but FreeData still runs.
        if (!hasFind)
        {
            //再从背包中找此装备
            for (int i = 0; i < PackageManager.packageProps.Length; i++)
            {
                if (PackageManager.packageProps[i].id == lOldGuid)
                {
                    PackageManager.packageProps[i] = new Props();
                    PackageManager.packageProps[i].id = lNewGuid;
                    PackageManager.packageProps[i].iFromWhere = EnumFromWhere.Package;
                    // iWeiZhi is one-based here: the entry at index 0 gets 1.
                    PackageManager.packageProps[i].iWeiZhi = i + 1;
                    if (targetProps != null)
                    {
                        PackageManager.packageProps[i].strPictureName = targetProps.strPictureName;
                        PackageManager.packageProps[i].texPicture = targetProps.texPicture;
                    }
                    Control.packageManager.SelectProps = PackageManager.packageProps[i];
                    Control.packageManager.InitSelectProps(true, lNewGuid, -1, -1, null);
                    break;
                }
            }
        }
        // Clears the slot; mainProps still has the old id, so the drag flag is set on that id.
        FreeData();
    }

    //计算装备当前战力值
    private void CalCulateEquipScore(Props equip)
    {
        // A null item leaves the previous score in place.
        if (equip != null)
        {
            iEquipZhanLi = Control.equipmentManager.CalCulateEquipScore(equip);
        }
    }

    public void SetPlatedData(int iCostGold, int iCostIngot, Props costP, Props getP)
    {
        this.iCostIngot = iCostIngot;
        this.iCostGold = iCostGold;
        this.costProps = costP;
        if (costProps != null)
        {
            // Replaces iMaxStack with the count of that item id in the package, so the cost label
            // shows owned against required.
            costProps.iMaxStack = Control.packageManager.GetPropsNumByID(costProps.iPropsId, 1);
        }
        // targetProps may be null, and then GoldPlatedDone keeps the new entry's default picture.
        this.targetProps = getP;
    }

    public void FreeData()
    {
        if (mainProps != null)
        {
            Control.packageManager.SetPropsDrag(mainProps.id, true);
            Resource.FreeIcon(mainProps.strPictureName);
            mainProps = null;
        }
        if (targetProps != null)
        {
            // targetProps is not the item from the package, but it also gets its drag flag set and
            // its icon freed.
            Control.packageManager.SetPropsDrag(targetProps.id, true);
            Resource.FreeIcon(targetProps.strPictureName);
            targetProps = null;
        }
        if (costProps != null)
        {
            Resource.FreeIcon(costProps.strPictureName);
            costProps = null;
        }
        // Resetting the costs returns both cost labels to 0 until new plating data arrives.
        iCostGold = 0;
        iCostIngot = 0;
    }
}

/*
 * Runs the crystal composing window. The player fills two slots, firstProps and secondProps, by
 * dragging crystals in (ReceiveDragProps), through SetStones, or with the auto-find button, and
 * then the Compose event passes both ids to Control.packageManager.ComposeCrystal. Init must run
 * before Open, Draw or any event, because it builds gdata, guiRes and the slot rects that every
 * other method reads; Close calls Free, which nulls them again. SetStones and auto-find set a
 * slotted prop's package drag flag to false, and every path that lets a prop go sets it back to
 * true. Draw calls ShowWindow each GUI pass, and clicks reach GUIEvent, which drops them unless
 * the window has focus and the input manager allows input.
 */
using UnityEngine;
using System.Collections;                  //ArrayList头文件
using System.Collections.Generic;      //List相关类头文件;
using System;

/// <summary>
///宝石合成界面
/// </summary>
public class CrystalComposeGUI : IGUI
{

    //************int值************
    private int startpositionX;
    private int startpositionY;
    //************string值************
    //************bool值************
    //************其他************
    private GUIResource guiRes;  //自定义资源
    private GuiData gdata;        //窗口基本信息
    /// <summary>
    /// Set only by UpdateToShow and drawn in the large centre slot rects[20]; it is cleared
    /// whenever a crystal enters either small slot, when auto-find runs, or when the centre slot is
    /// clicked.
    /// </summary>
    private Props mainProps; //被挡住的道具
    private Props firstProps,secondProps;//第一，第二个倍合成的道具
    /// <summary>
    /// The response rects are the two crystal slots (rects[15] and rects[17]); each Des rect is the
    /// 18-unit-high name label placed so that it overlaps the bottom 10 scaled units of its slot.
    /// </summary>
    private Rect firstResponseRect, firstDesRect, secondResponseRect, secondDesRect;
    /// <summary>
    /// Three times the width of rects[20], starting one width to its left, so FlyTips text is
    /// centred over the centre slot.
    /// </summary>
    private Rect rectFlyResult;
    //***********UI Controls************
    //************构造函数与初始化************
    public CrystalComposeGUI(int x, int y)
    {
        // Only stores the position; nothing else exists until Init runs.
        startpositionX = x;
        startpositionY = y;
    }

    //************功能函数************
    /// <summary>
    /// 打开界面
    /// </summary>
    public void Open()
    {
        // Needs Init to have run, since gdata is created there and set to null by Free.
        gdata.isShow = true;
    }
    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Close()
    {
        // Going through Free means props still held in the slots get their drag flags restored
        // when the window closes.
        Free();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {

        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_CrystalComposeGUI;
        // GUIResource loads the named layout at the requested start; its ox/oy give the window
        // origin actually used, which is copied into gdata.
        guiRes = new GUIResource("CrystalComposeGUI", true, startpositionX, startpositionY);

        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        startpositionX = gdata.x;
        startpositionY = gdata.y;

        firstResponseRect = guiRes.rects[15];
        // Worked example: with a slot at y=100, height 80 and scaleY 1, the label spans y=170 to
        // 188, across the bottom edge of the slot.
        firstDesRect = new Rect(firstResponseRect.x, firstResponseRect.y + firstResponseRect.height-10*Utils.scaleY, firstResponseRect.width, 18 * Utils.scaleY);

        secondResponseRect = guiRes.rects[17];
        secondDesRect = new Rect(secondResponseRect.x, secondResponseRect.y + secondResponseRect.height - 10 * Utils.scaleY, secondResponseRect.width, 18 * Utils.scaleY);

        // Example: if rects[20] has x=200 and width 60, rectFlyResult has x=140 and width 180.
        rectFlyResult = new Rect(guiRes.rects[20].x - guiRes.rects[20].width, guiRes.rects[20].y, guiRes.rects[20].width * 3, guiRes.rects[20].height);

        //装载圆形品质边框资源
        CommonTexture2.LoadSelectFrameRound(true);
        // These shared textures are loaded with true here and released with false in Free, so the
        // two calls must stay paired.
        CommonTexture2.LoadSelectFrameSquare(true);
        CommonTexture2.LoadPropsColorBGSquare(true);
        CommonTexture2.LoadPropsColorBGRound(true);
    }
    /// <summary>
    /// 释放资源
    /// </summary>
    private void Free()
    {

        // Each held prop gets its drag flag set back to true before the references are dropped;
        // otherwise it would keep the false flag set when it was placed.
        if (mainProps != null)
        {
            Control.packageManager.SetPropsDrag(mainProps.id, true);
        }
        if (firstProps!=null)
        {
            Control.packageManager.SetPropsDrag(firstProps.id, true);
        }
        if (secondProps != null)
        {
            Control.packageManager.SetPropsDrag(secondProps.id, true);
        }

        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;

        mainProps = null;
        firstProps = null;
        secondProps = null;

        //卸载圆形品质边框资源
        CommonTexture2.LoadSelectFrameRound(false);
        CommonTexture2.LoadSelectFrameSquare(false);
        CommonTexture2.LoadPropsColorBGSquare(false);
        CommonTexture2.LoadPropsColorBGRound(false);

        // Clears the flying text and icons queued by FlyTips and drawn by DrawFlyString.
        Graphics.FreeFlyIconAndString();
    }
    /// <summary>
    /// 动作
    /// </summary>
    public void Action()
    {

    }
    /// <summary>
    /// 画界面
    /// </summary>
    public void Draw()
    {
        // gdata is null after Free, so this check also stops drawing once the window has been
        // closed.
        if (gdata != null && gdata.isShow)
        {
            ShowWindow(gdata.id);          
        }
    }
    /// <summary>
    /// 窗口触发接口
    /// </summary>
    /// <param name="windowID"></param>
    private void ShowWindow(int windowID)
    {
        GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Resource.uibgTexture[0]);
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);


        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);     //显示背景框

        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);     //显示金币图标
        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);     //显示金币数量背景
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);   //显示金加减号
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);   //显示金币
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);   //显示金加号
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);   //显示金充值按钮
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);   //显示金充值按钮

        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);     //显示银票图标
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);     //显示银票数量背景

        // The three currency labels read PlayerManager.player on every pass, so they show current
        // values without any refresh call.
        GUI.Label(guiRes.rects[11], PlayerManager.player.iGold + "", CommonText.str18rightStyles[2]);

        GUI.DrawTexture(guiRes.rects[1], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);

        GUI.Label(guiRes.rects[7], PlayerManager.player.iIngot + "", CommonText.str18rightStyles[2]);
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[5]);

        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
        GUI.Label(guiRes.rects[13], PlayerManager.player.iYinPiao + "", CommonText.str18rightStyles[2]);

        GUI.Label(guiRes.rects[102], "水晶合成", CommonText.str22middleStyles[14]);

        if (mainProps != null)
        {
            // The icon loads lazily: the first pass only fetches it, and drawing starts on the
            // next pass. FreeMainProps releases it again.
            if (mainProps.texPicture == null)
            {
                mainProps.texPicture = Resource.GetIcon(mainProps.strPictureName);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[20], mainProps.texPicture);
            }
            GUI.Label(guiRes.rects[75], mainProps.strName, CommonText.str18middleStyles[mainProps.iQuality]);

            // The quality must be 1 to 7 and have a loaded texture before the flashing quality
            // background is drawn; other values draw nothing.
            if (mainProps.iQuality >= 1 && mainProps.iQuality <= 7 && CommonTexture2.PropsColorBGSquare[mainProps.iQuality] != null)
            {
                Graphics.DrawFlashTexture(guiRes.rects[20],CommonTexture2.PropsColorBGSquare[mainProps.iQuality]);
            }
            // A transparent button over the centre slot; clicking it empties that slot through the
            // FreeMainProps event.
            if (GUI.Button(guiRes.rects[20], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                GUIEvent((int)EventTypes.FreeMainProps);
            }
        }
        else
        {
            // Placeholder art shown while the centre slot is empty.
            GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);
        }

        GUI.DrawTexture(firstResponseRect, guiRes.images[15]);
        GUI.DrawTexture(secondResponseRect, guiRes.images[15]);

        if (firstProps != null)
        {
            // Uses the same lazy icon loading as the centre slot, but this icon is not freed when
            // the slot is cleared.
            if (firstProps.texPicture == null)
            {
                firstProps.texPicture = Resource.GetIcon(firstProps.strPictureName);
            }
            else
            {
                GUI.DrawTexture(firstResponseRect, firstProps.texPicture);
            }
            GUI.Label(firstDesRect, firstProps.strName, CommonText.str14middleStyles[firstProps.iQuality]);
            // Clicking an occupied slot raises Remove1, which empties it.
            if (GUI.Button(firstResponseRect, string.Empty, CommonStyle.circleEmptyButtonStyle))
            {
                GUIEvent((int)EventTypes.Remove1);
            }
        }
        // While a crystal-type prop is being dragged, the slot flashes as a drop target whether or
        // not it is occupied; the same test is repeated for the second slot.
        if (Control.packageManager.MoveProps!=null&&Control.packageManager.MoveProps.iBigType== PackageManager.iEnumBigType[10])
        {
            Graphics.DrawFlashTexture(firstResponseRect, CommonTexture2.SelectFrameRound);
        }

        if (secondProps != null)
        {
            if (secondProps.texPicture == null)
            {
                secondProps.texPicture = Resource.GetIcon(secondProps.strPictureName);
            }
            else
            {
                GUI.DrawTexture(secondResponseRect, secondProps.texPicture);
            }
            GUI.Label(secondDesRect, secondProps.strName, CommonText.str14middleStyles[secondProps.iQuality]);
            if (GUI.Button(secondResponseRect, string.Empty, CommonStyle.circleEmptyButtonStyle))
            {
                GUIEvent((int)EventTypes.Remove2);
            }
        }
        if (Control.packageManager.MoveProps != null && Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[10])
        {
            Graphics.DrawFlashTexture(secondResponseRect, CommonTexture2.SelectFrameRound);
        }

       
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);     //显示说明栏背景框
        GUI.Label(guiRes.rects[26], "说明：", CommonText.str18upperleftStyles[10]);
        GUI.Label(guiRes.rects[27], "两个同等级水晶才可进行合成；合成后随机改变水晶的品质及属性，并有一定概率提升水晶的等级。<color=yellow>自动查找</color>能快速找到可以进行合成的水晶。", CommonText.str18upperleftStyles[2]);

        GUI.DrawTexture(guiRes.rects[54], guiRes.images[33]);
        // The method returns right after the close event, so nothing else is drawn in that pass.
        if (GUI.Button(guiRes.rects[55], string.Empty, CommonStyle.leaveButtonStyle2))
        {
            GUIEvent((int)EventTypes.ClickClose);
            return;
        }

        if (GUI.Button(guiRes.rects[18], "自动查找", CommonStyle.buttonStyle2))
        {
            GUIEvent((int)EventTypes.AutoFind);
        }
        // While either slot is empty, the compose button is drawn gray and its click is ignored.
        // This is why the Compose branch of GUIEvent can read both slots directly.
        if (firstProps == null || secondProps == null)
        {
            GUI.Button(guiRes.rects[56], "合成", CommonStyle.buttonGrayStyle2);
        }
        else
        {
            if (GUI.Button(guiRes.rects[56], "合成", CommonStyle.buttonStyle2))
            {
                GUIEvent((int)EventTypes.Compose);
            }
        }
        // Draws the text that FlyTips queued.
        Graphics.DrawFlyString();
    }

    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    /// <summary>
    /// 获得界面基本数据
    /// </summary>
    public GuiData GetGUIData()
    {
        return gdata;
    }
    /// <summary>
    /// 界面事件
    /// </summary>
    /// <param name="eventType"></param>
    public void GUIEvent(int eventType)
    {
        // The event type is recorded in guiManager before the focus check, so events that are then
        // ignored are still recorded.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        // Any event that gets through closes an open tips window first.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
       
        //*************事件编写*************
        //关闭界面
        if (eventType == (int)EventTypes.ClickClose)
        {
            // If the props compose window is open, the current GUI is closed. Otherwise the
            // full-screen window's left panel switches back to a new PlayerEquipGUI and the
            // package goes back to showing all types.
            if (Control.guiManager.FindGUI(GUIDef.GUI_PropsComposeGUI) != null)
            {
                Control.guiManager.CloseGUI();
            }
            else
            {
                FullScreenGUI _package = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);
                if (_package != null)
                {
                    PlayerEquipGUI _left = new PlayerEquipGUI(0, 0);
                    _package.SetLeftIGUI(_left);
                }
                Control.packageManager.SetPackageShowAllType();
            }
            
        }
        else if (eventType == (int)EventTypes.Remove1)
        {
            // ResetPropsDragFlag is called while firstProps still holds the prop, so its count
            // includes this slot; the slot is cleared afterwards.
            ResetPropsDragFlag(firstProps.id);
            firstProps = null;
        }
        else if (eventType == (int)EventTypes.Remove2)
        {
            ResetPropsDragFlag(secondProps.id);
            secondProps = null;
        }
        else if (eventType == (int)EventTypes.Compose)
        {
            //发送到服务器并监听返回
            if (firstProps.iBigType == secondProps.iBigType)
            {
                // A compose needs both big types to match and, for crystals, equal iPropsLevel. On
                // a mismatch a tip opens and ReleaseProps empties both slots; on success the slots
                // stay filled here.
                if (firstProps.iBigType == PackageManager.iEnumBigType[10] && firstProps.iPropsLevel != secondProps.iPropsLevel)//必须使用同等级同类型水晶
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "必须使用同等级水晶！", false));
                    ReleaseProps();
                }
                else
                {
                    Control.packageManager.ComposeCrystal(true, firstProps.id, secondProps.id);               
                }
            }
            else
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "合成物类型必须相同！", false));
                ReleaseProps();
            }
        }
        else if(eventType == (int)EventTypes.FreeMainProps)
        {
            FreeMainProps();
        }
        else if (eventType == (int)EventTypes.AutoFind)
        {
            AoutoFoundComposeStones();
        }
        //*************事件编写*************
    }

    public void SetFoucs(bool ok)
    {
        // Only stores the focus flag, which GUIEvent checks before acting on a click.
        gdata.isFocus = ok;
    }
    /// <summary>
    /// 接收拖拽并释放鼠标鼠标的道具
    /// </summary>
    /// <param name="dragProps"></param>
    public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition)
    {
        // Any dropped prop that is not of the crystal type is rejected with a tip, and false is
        // returned.
        if(dragProps.iBigType != PackageManager.iEnumBigType[10])
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "请放入水晶进行合成！", false));
            return false;
        }
        // Returns true only if the drop lands on a slot. An occupied slot is replaced, and its
        // previous prop gets its drag flag restored through the slot count check; a successful
        // drop also empties the centre slot.
        if (firstResponseRect.Contains(mousePosition))
        {
            if (firstProps!=null)
            {
                ResetPropsDragFlag(firstProps.id);
            }
            firstProps = dragProps;
            FreeMainProps();
            return true;
        }
        else if (secondResponseRect.Contains(mousePosition))
        {
            if (secondProps != null)
            {
                ResetPropsDragFlag(secondProps.id);
            }
            secondProps = dragProps;
            FreeMainProps();
            return true;
        }
        return false;
    }
    /// <summary>
    /// 更新道具
    /// </summary>
    /// <param name="p"></param>
    public void UpdateToShow(Props p)
    {
        // Both small slots are emptied before the centre slot shows p, and p also becomes the
        // package manager's selected prop.
        ReleaseProps();
        mainProps = p;
        Control.packageManager.SelectProps = p;
    }
    /// <summary>
    /// 释放道具
    /// </summary>
    private void ReleaseProps()
    {
        // Restores the drag flag of each slotted prop, then empties both slots; the centre slot is
        // left as it is.
        if (firstProps != null)
        {
            Control.packageManager.SetPropsDrag(firstProps.id, true);
        }
        firstProps = null;
        if (secondProps != null)
        {
            Control.packageManager.SetPropsDrag(secondProps.id, true);
        }
        secondProps = null;
    }
    /// <summary>
    /// 释放道具拖拽状态
    /// </summary>
    /// <param name="guid"></param>
    private void ResetPropsDragFlag(long guid)
    {
        // Counts how many slots hold guid and restores the flag only when at most one does.
        // Example: one stack fills both slots; removing the first gives a count of 2, so the flag
        // stays false; removing the second later gives 1, so it is restored. A count of 0 also
        // restores it.
        int _propDragCount = 0;
        if (firstProps != null && firstProps.id == guid)
        {
            _propDragCount++; 
        }
        if (secondProps != null && secondProps.id == guid)
        {
            _propDragCount++;
        }
        if (_propDragCount<=1)
        {
            Control.packageManager.SetPropsDrag(guid, true);
        }       
    }

    private void FreeMainProps()
    {
        // Restores the drag flag, releases the icon that ShowWindow loaded on demand, and clears
        // texPicture so a later display loads it again.
        if (mainProps!=null)
        {
            Control.packageManager.SetPropsDrag(mainProps.id, true);
            if (mainProps.texPicture!=null)
            {
                Resource.FreeIcon(mainProps.strPictureName);
                mainProps.texPicture = null;
            }
            mainProps = null;
        }
    }

    /// <summary>
    /// 设置要合成的水晶
    /// </summary>
    /// <param name="stone"></param>
    /// <param name="isOnlyPutOne">是否仅只放一颗到合成框</param>
    public void SetStones(Props stone,bool isOnlyPutOne=true)
    {
        // Null or non-crystal stones are ignored and no tip is shown.
        if (stone == null)
        {
            return;
        }
        if (stone.iBigType != (int)PackageManager.iEnumBigType[10])
        {
            return;
        }
        bool _isOk = false;
     
        // In single mode the stone goes into the first empty slot, first before second, at most
        // once.
        if (isOnlyPutOne)
        {
            if (firstProps == null && !_isOk)
            {
                firstProps = stone;
                _isOk = true;
            }
            if (secondProps == null && !_isOk)
            {
                secondProps = stone;
                _isOk = true;
            }
        }
        else
        {
            // In stack mode one slot is filled per unit of the stack. Example: with both slots
            // empty, iCurStack 1 fills only the first slot, while iCurStack 3 puts the same object
            // in both. Any filled slot makes _isOk true.
            int _stackCount = stone.iCurStack;
            if (firstProps == null && _stackCount > 0)
            {
                firstProps = stone;
                _stackCount--;
            }
            if (secondProps == null && _stackCount > 0)
            {
                secondProps = stone;
                _stackCount--;
            }
            if (_stackCount != stone.iCurStack)
            {
                _isOk = true;
            }
        }
        

        // Marks the stone as held with a false drag flag; if no slot took it, a tip says the slots
        // are full.
        if (_isOk)
        {
            Control.packageManager.SetPropsDrag(stone.id, false);
        }
        else
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "合成框已满，请先移除一颗水晶或拖动水晶进行替换！", CommonText.textColors[9], false));
        }
    }

    public void FlyTips(Props p)
    {
        if (p!=null)
        {
            // Builds rich text of the fixed colour 10 prefix followed by the prop name in its
            // quality colour; it does nothing for a null prop.
            string witColor
                 = Utils.ColorToHex(CommonText.textColors[10]);
            string color
           = Utils.ColorToHex(CommonText.textColors[p.iQuality]);
            string strDescribe = "<color=" + witColor + ">获得</color>"
               + "<color=" + color + ">【" + p.strName
               + "】</color>";
            // Queues the text over rectFlyResult, to be drawn by DrawFlyString in ShowWindow and
            // cleared by Free.
            Graphics.AddStringReadyToFly(strDescribe, gdata, rectFlyResult, 2f, 30, CommonText.str18middleStyles[3]);
        }
    }
    private void AoutoFoundComposeStones()
    {
        // Auto-find empties the centre slot, then collects every crystal in the package, summing
        // stack counts and the highest level (starting from 1). With no crystals, or fewer than 2
        // units in total, an info window opens instead.
        if (PackageManager.packageProps==null)
        {
            return;
        }
        FreeMainProps();
        List<Props> _crystals = new List<Props>();
        int _needCrystalCount = 2;
        int _crystalCount = 0;
        int _maxCrystalLevel = 1;
        foreach (Props item in PackageManager.packageProps)
        {
            if (item.iBigType == PackageManager.iEnumBigType[10])
            {
                _crystals.Add(item);
                _crystalCount += item.iCurStack;
                if (item.iPropsLevel > _maxCrystalLevel)
                {
                    _maxCrystalLevel = item.iPropsLevel;
                }
            }
        }
        if (_crystals.Count<=0||_crystalCount<_needCrystalCount)
        {
            string str="<color=yellow>温馨提示</color>\n\n您的水晶数量不足！\n你可以前往极限塔获取，或者去寄售购买！";
            Control.guiManager.OpenGUI(new ShowInfoGUI(true, str));
            return;
        }
        List<Props> _meetConditionCrystals = new List<Props>();
        // Levels are scanned from 1 upwards, so the lowest level that can give a pair wins. A
        // crystal is added once if its stack is at least 1 and again if it is at least 2, so a
        // single stack of 2 fills both slots.
        for (int i = 1; i <= _maxCrystalLevel; i++)
        {
            foreach (Props item in _crystals)
            {
                if (item.iPropsLevel==i)
                {
                    if (_meetConditionCrystals.Count<_needCrystalCount&&item.iCurStack>=1)
                    {
                        _meetConditionCrystals.Add(item);
                    }
                    if (_meetConditionCrystals.Count < _needCrystalCount && item.iCurStack >= 2)
                    {
                        _meetConditionCrystals.Add(item);
                    }
                    if (_meetConditionCrystals.Count>= _needCrystalCount)
                    {
                        break;
                    }
                }
            }
            if (_meetConditionCrystals.Count >= _needCrystalCount)
            {
                break;
            }
            // The list is reset for each level, so a pair is always two crystals of the same
            // level. Example: a level-1 stack of 1 and a level-2 stack of 3 give a discarded
            // level-1 entry, then the level-2 item twice.
            _meetConditionCrystals = null;
            _meetConditionCrystals=new List<Props> ();
        }
        if (_meetConditionCrystals.Count >= _needCrystalCount)
        {
            // Each old occupant's flag is restored through the count check before the slot is
            // overwritten; the new pick is then marked with a false drag flag.
            if (firstProps!=null)
            {
                ResetPropsDragFlag(firstProps.id);
            }
            firstProps = _meetConditionCrystals[0];
            Control.packageManager.SetPropsDrag(firstProps.id, false);
            if (secondProps != null)
            {
                ResetPropsDragFlag(secondProps.id);
            }
            secondProps = _meetConditionCrystals[1];
            Control.packageManager.SetPropsDrag(secondProps.id, false);
        }
        else
        {
            // When no level has two units, an info window opens and the slots are left unchanged.
            string str="<color=yellow>温馨提示</color>\n\n未能找到可以进行合成的2个水晶！\n你可以前往极限塔获取，或者去寄售购买！";
            Control.guiManager.OpenGUI(new ShowInfoGUI(true, str));
        }
        
    }
}

/*
 * Runs the fashion compose window, where three fashion items with the same iPropsId are combined
 * through Control.equipmentManager.LevelUpFashionDress. Items reach the three slots in three ways:
 * by dropping onto a slot (ReceiveDragProps), by SetFashion filling the first empty slot, or by
 * the auto-find button scanning PackageManager.packageProps. A separate main slot is filled from
 * the left pane through UpdateToShow. Draw renders every frame and turns clicks into numbered
 * codes for GUIEvent, which acts only while the window has focus. Items placed by SetFashion or
 * auto-find have their drag flag cleared with packageManager.SetPropsDrag, removing an item
 * restores it, and Free restores the flags of all four slots on Close.
 */
using System.Collections.Generic;
using UnityEngine;

///<summary>
///时装合成界面类
/// </summary>
public class FashionComposeGUI : IGUI
{
    /// <summary>
    /// Layout resource whose indexed rects and images position every element; it is created in Init
    /// and released in Free.
    /// </summary>
    private GUIResource guiRes;
    private GuiData gdata = null;
    /// <summary>
    /// Item shown in the main slot at rects[20]. UpdateToShow sets it, and a click on the main icon
    /// or auto-find clears it. It is never sent in the compose request.
    /// </summary>
    private Props mainProps = null;
    /// <summary>
    /// The three compose slots. The compose button works only when all three are non-null. The same
    /// item can end up in more than one slot, which is why ResetPropsDragFlag counts occurrences.
    /// </summary>
    private Props firstProps = null;
    private Props secondProps = null;
    private Props thirdProps = null;

    /// <summary>
    /// Each slot has a click rect and a caption rect laid over its lower edge; Init builds both
    /// from rects[15] and rects[25].
    /// </summary>
    private Rect firstResponseRect;
    private Rect firstDesRect;
    private Rect secondResponseRect;
    private Rect secondDesRect;
    private Rect thirdResponseRect;
    private Rect thirdDesRect;
    private Rect rectFlyResult; //成功合成的飘屏位置

    /// <summary>
    /// 打开该界面
    /// </summary>
    public void Open()
    {
        // Only makes Draw render; Init must already have created gdata.
        gdata.isShow = true;
    }

    /// <summary>
    /// 关闭该界面
    /// </summary>
    public void Close()
    {
        // All cleanup goes through Free. Afterwards gdata is null and Draw draws nothing until
        // Init runs again.
        Free();
    }

    /// <summary>
    /// 初始化该界面
    /// </summary>
    public void Init()
    {
        // The window starts hidden until Open, with its bounds taken from the layout resource's
        // origin and size.
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_FashionComposeGUI;
        guiRes = new GUIResource("FashionComposeGUI", true, 0, 0);
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        // The first slot uses rects[15] directly. Its caption rect starts 10*scaleY above the
        // slot's bottom and is 18*scaleY tall, so it overlaps the bottom of the icon.
        firstResponseRect = guiRes.rects[15];
        firstDesRect = new Rect(firstResponseRect.x, firstResponseRect.y+firstResponseRect.height-10*Utils.scaleY, firstResponseRect.width, 18*Utils.scaleY);
        // The second and third slots copy the first slot's size and y, shifted right by one and
        // two widths of rects[25]. For example, slot x=50 with a rects[25] width of 100 puts the
        // slots at 50, 150 and 250.
        secondResponseRect = new Rect(firstResponseRect.x + guiRes.rects[25].width, firstResponseRect.y, firstResponseRect.width, firstResponseRect.height);
        secondDesRect = new Rect(secondResponseRect.x, secondResponseRect.y + secondResponseRect.height - 10 * Utils.scaleY, secondResponseRect.width, 18 * Utils.scaleY);
        thirdResponseRect = new Rect(firstResponseRect.x + 2*guiRes.rects[25].width, firstResponseRect.y, firstResponseRect.width, firstResponseRect.height);
        thirdDesRect = new Rect(thirdResponseRect.x, thirdResponseRect.y + thirdResponseRect.height - 10 * Utils.scaleY, thirdResponseRect.width, 18 * Utils.scaleY);

        // Starts one icon width left of rects[20] and spans three widths, so fly-out text is
        // centred on the main icon. For example, an icon at x=300 with width 80 gives x=220, width
        // 240.
        rectFlyResult = new Rect(guiRes.rects[20].x - guiRes.rects[20].width, guiRes.rects[20].y, guiRes.rects[20].width * 3, guiRes.rects[20].height);

        // Loads the flashing select frames drawn around the slots; Free unloads them by passing
        // false.
        CommonTexture2.LoadSelectFrameRound(true);
        CommonTexture2.LoadSelectFrameSquare(true);
    }

    /// <summary>
    /// 释放本窗口所有资源
    /// </summary>
    private void Free()
    {
        // Restores the drag flag of every item still in a slot before the references are dropped.
        // The duplicate count of ResetPropsDragFlag is not needed because all slots are emptied
        // together.
        if (mainProps != null)
        {
            Control.packageManager.SetPropsDrag(mainProps.id, true);
        }
        if (firstProps != null)
        {
            Control.packageManager.SetPropsDrag(firstProps.id, true);
        }
        if (secondProps != null)
        {
            Control.packageManager.SetPropsDrag(secondProps.id, true);
        }
        if (thirdProps != null)
        {
            Control.packageManager.SetPropsDrag(thirdProps.id, true);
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
        thirdProps = null;
        CommonTexture2.LoadSelectFrameRound(false);
        CommonTexture2.LoadSelectFrameSquare(false);
        // Clears fly-out text that FlyTips may have queued.
        Graphics.FreeFlyIconAndString();
    }

    /// <summary>
    /// 程序运行逻辑
    /// </summary>
    public void Action()
    {
        
    }

    /// <summary>
    /// 用于绘图相关操作
    /// </summary>
    public void Draw()
    {
        // Does nothing once Free has nulled gdata.
        if (gdata != null && gdata.isShow)
        {
            ShowWindow(gdata.id);
        }
    }

    /// <summary>
    /// 显示窗口
    /// </summary>
    private void ShowWindow(int windowID)
    {
        GUI.DrawTexture(new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Resource.uibgTexture[0]);

        GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);  //标题背景板    
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);  //标题图标
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);       //标题

        GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);  //铜钱icon背景
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);  //绑定元宝icon背景
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);  //绑定元宝icon背景
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);  //元宝icon背景
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[45]);  //元宝icon
        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);  //元宝icon
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);  //铜钱数量背景
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);  //铜钱icon
        GUI.Label(guiRes.rects[11], "" + PlayerManager.player.iGold, CommonText.str18rightStyles[2]);  //铜钱数量
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[5]);  //元宝数量背景
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);  //元宝icon
        GUI.Label(guiRes.rects[7], "" + PlayerManager.player.iIngot, CommonText.str18rightStyles[2]);  //元宝数量
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[5]);  //元宝数量背景
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);  //绑定元宝icon
        GUI.Label(guiRes.rects[13], "" + PlayerManager.player.iYinPiao, CommonText.str18rightStyles[2]); //绑定元宝数量


        GUI.Label(guiRes.rects[102], "时装合成", CommonText.str22middleStyles[14]);
        // Icons load lazily. The frame that finds texPicture null only requests the icon and draws
        // nothing, so the icon appears from the next frame on. The three slots use the same
        // pattern.
        if(mainProps != null){
            //装备的图标
            if(mainProps.texPicture == null){
                mainProps.texPicture = Resource.GetIcon(mainProps.strPictureName, 1, 1);
            }else{
                GUI.DrawTexture(guiRes.rects[20], mainProps.texPicture);
            }
            GUI.Label(guiRes.rects[75], mainProps.strName, CommonText.str18middleStyles[mainProps.iQuality]);
            // An invisible button over the main icon sends event 4, which empties the main slot.
            if (GUI.Button(guiRes.rects[20], "", CommonStyle.rectEmptyButtonStyle))
            {
                GUIEvent(4);
            }
            Graphics.DrawFlashTexture(guiRes.rects[20], CommonTexture2.SelectFrameSquare);
        }else{  //主容器文字背景
            GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);
        }

        GUI.DrawTexture(firstResponseRect, guiRes.images[15]);  //第一个装备容器
        GUI.DrawTexture(secondResponseRect, guiRes.images[15]);  //第二个装备容器
        GUI.DrawTexture(thirdResponseRect, guiRes.images[15]);  //第三个装备容器
        if (firstProps != null)
        {
            if (firstProps.texPicture == null)
            {
                firstProps.texPicture = Resource.GetIcon(firstProps.strPictureName, 1, 1);
            }
            else
            {
                GUI.DrawTexture(firstResponseRect, firstProps.texPicture);
            }
            GUI.Label(firstDesRect, "点击取回", CommonText.str14middleStyles[2]);
            // Clicking a filled slot sends 1, 2 or 3 to take that item back.
            if (GUI.Button(firstResponseRect, "", CommonStyle.circleEmptyButtonStyle))
            {
                GUIEvent(1);
            }
        }
        //闪烁框
        if (Control.packageManager.MoveProps != null && Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[2])
        {
            // Each slot flashes whenever packageManager.MoveProps has big type iEnumBigType[2],
            // whether or not the slot is filled.
            Graphics.DrawFlashTexture(firstResponseRect, CommonTexture2.SelectFrameRound);
        }
        if (secondProps != null)
        {
            if (secondProps.texPicture == null)
            {
                secondProps.texPicture = Resource.GetIcon(secondProps.strPictureName, 1, 1);
            }
            else
            {
                GUI.DrawTexture(secondResponseRect, secondProps.texPicture);
            }
            GUI.Label(secondDesRect, "点击取回", CommonText.str14middleStyles[2]);
            if (GUI.Button(secondResponseRect, "", CommonStyle.circleEmptyButtonStyle))
            {
                GUIEvent(2);
            }
        }
        //闪烁框
        if (Control.packageManager.MoveProps != null && Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[2])
        {
            Graphics.DrawFlashTexture(secondResponseRect, CommonTexture2.SelectFrameRound);
        }
        if (thirdProps != null)
        {
            if (thirdProps.texPicture == null)
            {
                thirdProps.texPicture = Resource.GetIcon(thirdProps.strPictureName, 1, 1);
            }
            else
            {
                GUI.DrawTexture(thirdResponseRect, thirdProps.texPicture);
            }
            GUI.Label(thirdDesRect, "点击取回", CommonText.str14middleStyles[2]);
            if (GUI.Button(thirdResponseRect, "", CommonStyle.circleEmptyButtonStyle))
            {
                GUIEvent(3);
            }
        }
        //闪烁框
        if (Control.packageManager.MoveProps != null && Control.packageManager.MoveProps.iBigType == PackageManager.iEnumBigType[2])
        {
            Graphics.DrawFlashTexture(thirdResponseRect, CommonTexture2.SelectFrameRound);
        }

        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);

        GUI.Label(guiRes.rects[26], "说明：", CommonText.str18upperleftStyles[10]);
        GUI.Label(guiRes.rects[27], "三件相同的时装可合成更高一级的时装（限时时装不能进行合成）。<color=yellow>自动查找</color>能快速找到可以进行合成的时装。",CommonText.str18upperleftStyles[2]);
        
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[33]);

        // The leave button returns right after event 0, so nothing else is drawn that frame. In
        // that frame the auto-find button is skipped by the else.
        if (GUI.Button(guiRes.rects[55], "", CommonStyle.leaveButtonStyle2))
        {
            GUIEvent(0);
            return;
        }else if (GUI.Button(guiRes.rects[18], "自动查找", CommonStyle.buttonStyle2))
        {
            GUIEvent(5);
        }if (firstProps == null || secondProps == null || thirdProps == null)
        {
            // If any slot is empty, the compose button is drawn gray and its click result is
            // discarded, so event 7 is only sent when all three slots are filled.
            GUI.Button(guiRes.rects[56], "合成", CommonStyle.buttonGrayStyle2);
        }else if(GUI.Button(guiRes.rects[56], "合成", CommonStyle.buttonStyle2)){
            GUIEvent(7);
        }
        // Drawn last so the fly-out text lands on top of the window.
        Graphics.DrawFlyString();
    }
    /// <summary>
    /// 当前点击哪一块显示区域 本窗口用于暂时覆盖左侧界面无用方法
    /// </summary>
    public int CurrentClickButton()
    {
        return 0;
    }
    /// <summary>
    /// 绘制指引框 本窗口用于暂时覆盖左侧界面无用方法
    /// </summary>
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
  
    }

    /// <summary>
    /// 获取窗口所在Gui界面 GuiData对象
    /// </summary>
    public GuiData GetGUIData()
    {
        return gdata;
    }

    /// <summary>
    /// The code is stored on guiManager before the focus check, so it is recorded even when the
    /// click is ignored. Nothing else happens unless the window has focus and
    /// inputManager.GetState() returns true.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;

        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        // Any open tips popup is closed before each handled event.
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        //事件处理
        if (eventType == 0)
        {
            // Leaving replaces the full-screen window's left pane with a new PlayerEquipGUI and
            // resets the package filter. This window is not closed here.
            FullScreenGUI gui = (FullScreenGUI)Control.guiManager.FindGUI(GUIDef.GUI_FullScreenGUI);  //人物界面的对象引用
            if (gui != null)
            {
               IGUI packageGui = new PlayerEquipGUI(0, 0);
               gui.SetLeftIGUI(packageGui);  //实时设置全屏gui的左侧界面
            }
                Control.packageManager.SetPackageShowAllType();
        }else if(eventType == 1){  //去除闪烁，还原
            // The flag is reset before the slot is cleared, so the count in ResetPropsDragFlag
            // still includes this slot.
            ResetPropsDragFlag(firstProps.id);
            firstProps = null;
        }else if(eventType == 2){  //去除闪烁，还原
            ResetPropsDragFlag(secondProps.id);
            secondProps = null;
        }else if(eventType == 3){  //去除闪烁，还原
            ResetPropsDragFlag(thirdProps.id); 
            thirdProps = null;
        }else if (eventType == 4)
        {
            FreeMainProps();
        }
        else if (eventType == 5)
        {
            AoutoFoundComposeFashion();
        }else if(eventType == 7){
            // All three items must share iPropsId before their ids are sent to
            // LevelUpFashionDress. Otherwise a tip is shown and all three slots are emptied.
            if (firstProps.iPropsId == secondProps.iPropsId && firstProps.iPropsId == thirdProps.iPropsId)
            {
                Control.equipmentManager.LevelUpFashionDress(true, firstProps.id, secondProps.id, thirdProps.id);
            }else{
                Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"合成时装必须相同！",false));
                ReleaseProps();
            }
        }
    }
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    /// <summary>
    /// 移动道具到本窗口
    /// </summary>
    /// <param name="dragProps">要移动的道具属性</param>
    /// <param name="mousePosition">鼠标释放的位置</param>
    /// <returns>处理成功返回true;失败返回false</returns>

    public bool ReceiveDragProps(Props dragProps, Vector2 mousePosition)
    {
        // Anything other than big type iEnumBigType[8] is refused with a tip and false.
        if (dragProps.iBigType != PackageManager.iEnumBigType[8])
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1,2, "请放入时装进行合成！", false));
            return false;
        }
        // Slots are tested in the order first, second, third. The dropped item replaces any
        // occupant, whose drag flag is restored first, and a drop outside all three returns false.
        // The dropped item's own drag flag is not changed here.
        if(firstResponseRect.Contains(mousePosition)){
            if(firstProps != null){
                ResetPropsDragFlag(firstProps.id);
            }
            firstProps = dragProps;
            return true;
        }else if(secondResponseRect.Contains(mousePosition)){
            if(secondProps != null){
                ResetPropsDragFlag(secondProps.id);
            }
            secondProps = dragProps;
            return true;
        }else if(thirdResponseRect.Contains(mousePosition)){
            if(thirdProps != null){
                ResetPropsDragFlag(thirdProps.id);
            }
            thirdProps = dragProps;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 左侧界面点击道具细节时调用
    /// </summary>
    /// <param name="p"></param>
    public void UpdateToShow(Props p)
    {
        // Choosing an item in the left pane empties the three slots, shows the item in the main
        // slot and marks it as the package's selected item.
        ReleaseProps();  //清掉当前选中物品
        mainProps = p;
        Control.packageManager.SelectProps = p;
    }
    /// <summary>
    /// 单击物品释放三件时装，清空时装合成容器
    /// </summary>
    private void ReleaseProps()
    {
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
        if (thirdProps != null)
        {
            Control.packageManager.SetPropsDrag(thirdProps.id, true);
        }
        thirdProps = null;
    }

    /// <summary>
    /// 重新设置拖动属性
    /// </summary>
    /// <param name="guid"></param>
    private void ResetPropsDragFlag(long guid)
    {
        // Counts how many slots hold the id and restores its drag flag only when at most one does.
        // Callers run it before clearing the slot: an item in both first and second gives 2, so it
        // stays undraggable while it remains in the other slot. An id held by no slot gives 0 and
        // is restored.
        int num = 0;
        if(firstProps != null && firstProps.id == guid)
        {
            num++;
        }
        if (secondProps != null && secondProps.id == guid)
        {
            num++;
        }
        if (thirdProps != null && thirdProps.id == guid)
        {
            num++;
        }
        if(num <= 1)
        {
            Control.packageManager.SetPropsDrag(guid, true);
        }
    }

    /// <summary>
    /// 移除主容器的时装
    /// </summary>
    private void FreeMainProps()
    {
        // Unlike the slot items, the main item's cached icon is freed as well, so it is loaded
        // again if shown later.
        if (mainProps != null)
        {
            Control.packageManager.SetPropsDrag(mainProps.id, true);
            if (mainProps.texPicture != null)
            {
                Resource.FreeIcon(mainProps.strPictureName);
                mainProps.texPicture = null;
            }
            mainProps = null;
        }
    }

    /// <summary>
    /// 将时装放入合成容器中
    /// </summary>
    /// <param name="fashion"></param>
    public void SetFashion(Props fashion)
    {
        // Null or non-fashion input is ignored without a tip. The flag b stops at the first empty
        // slot in the order first, second, third. If every slot is full, a tip is shown and the
        // drag flag is left unchanged.
        if (fashion == null || fashion.iBigType != PackageManager.iEnumBigType[8])
        {
            return;
        }
        bool b = false;
        //第一个空位才能放
        if (firstProps == null && b == false)
        {
            firstProps = fashion;
            b = true;
        }
        if (secondProps == null && b == false)
        {
            secondProps = fashion;
            b = true;
        }
        if (thirdProps == null && b == false)
        {
            thirdProps = fashion;
            b = true;
        }
        if (b)
        {
            Control.packageManager.SetPropsDrag(fashion.id, false);
        }else{
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "合成框已满，请先移除一件时装或拖动时装进行替换！", CommonText.textColors[9], false));
        }
    }

    /// <summary>
    /// 飘字提示
    /// </summary>
    /// <param name="p"></param>
    public void FlyTips(Props p)
    {
        if (p != null)
        {
            // Builds a rich-text line: 获得 in textColors[10], then the bracketed item name in the
            // colour of its quality. It is queued to fly over rectFlyResult.
            string getColor = Utils.ColorToHex(CommonText.textColors[10]);
            string itemColor = Utils.ColorToHex(CommonText.textColors[(int)p.iQuality]);
            string stringFly = "<color=" + getColor + ">获得</color>" + "<color=" + itemColor + ">【" + p.strName + "】</color>";
            Graphics.AddStringReadyToFly(stringFly, gdata, rectFlyResult, 2f, 30, CommonText.str18middleStyles[3]);
        }
    }

    /// <summary>
    /// 自动寻找可合成的3件时装
    /// </summary>
    private void AoutoFoundComposeFashion(){
        // Without package data nothing happens. Otherwise the main slot is emptied before the
        // search.
        if(PackageManager.packageProps == null)
        {
            return;
        }   
        FreeMainProps();
        List<Props> list = new List<Props>();
        int needNum = 3;
        int num = 0;
        foreach (Props i in PackageManager.packageProps)
        {
            // Candidates are fashion items whose iLimitTime is -1, which leaves out the
            // time-limited items that the help text says cannot be combined.
            if (i.iBigType == PackageManager.iEnumBigType[8] && i.iLimitTime == -1)
            {
                list.Add(i);
                num++;
            }
        }
        // Fewer than three candidates ends with a tip.
        if( list.Count <= 0 || num < needNum)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1,2, "您的时装数量不足!", CommonText.textColors[9], false));
            return;
        }
        List<Props> tempList = new List<Props>();
        // For each candidate in order, collects up to three candidates with its iPropsId, itself
        // included, and stops at the first id that reaches three; smaller groups are discarded.
        // For example, ids A,B,B,B: A gathers one and is dropped, then B gathers the last three.
        for (int i = 0; i < num; i++)
        {
            if (list[i] == null)
            {
                continue;
            }
            int id = list[i].iPropsId;
            foreach (Props j in list)
            {
                if (j.iPropsId == id)
                {
                    tempList.Add(j);
                    if (tempList.Count >= needNum)
                    {
                        break;
                    }
                }
            }
            if (tempList.Count >= needNum)
            {
                break;
            }
            else
            {
                tempList = null;
                tempList = new List<Props>();
            }
        }
        // Each current occupant is released through ResetPropsDragFlag before being replaced, and
        // each new item has its drag flag cleared.
        if (tempList.Count >= needNum)
        {
            if (firstProps != null)
            {
                ResetPropsDragFlag(firstProps.id);
            }
            firstProps = tempList[0];
            Control.packageManager.SetPropsDrag(firstProps.id, false);
            if (secondProps != null)
            {
                ResetPropsDragFlag(secondProps.id);
            }
            secondProps = tempList[1];
            Control.packageManager.SetPropsDrag(secondProps.id, false);
            if (thirdProps != null)
            {
                ResetPropsDragFlag(thirdProps.id);
            }
            thirdProps = tempList[2];
            Control.packageManager.SetPropsDrag(thirdProps.id, false);
        }
        else
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "未能找到可以进行合成的3件时装！", CommonText.textColors[9], false));
        }
    }
}

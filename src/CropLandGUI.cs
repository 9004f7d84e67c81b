/*
 * Shows the homeland farmland window: a grid of up to nine plots, plus details, buttons and a
 * blinking progress label for the selected plot. A single shared instance is built by Instance().
 * The usual order is SetBaseData (optional), then Init, then Open. While open, Draw and Action run
 * each frame. Land data comes from Control.homelandManager. Each plot's remaining grow time is
 * estimated once on load and then counted down by Action. Clicks pass through GUIEvent, which
 * selects plots, opens the planting or confirmation dialogs, or asks the homeland manager to
 * harvest. Close frees textures and drops the shared instance, so the next Instance() call builds
 * a fresh one.
 */
using UnityEngine;

public class CropLandGUI : IGUI
{
    private CropLandGUI()
    { }
    /// <summary>
    /// Lazily creates the shared instance. Free() clears it, so an instance obtained after Close is
    /// a new object with no land data loaded.
    /// </summary>
    public static CropLandGUI Instance()
    {
        if (croplandGUI == null)
        {
            croplandGUI = new CropLandGUI();
        }
        return croplandGUI;
    }

    /// <summary>
    /// Builds the window data from the "CropLandGUI" resource, sized to that resource, and picks
    /// the nine plot rectangles. It loads land data only if SetBaseData has not already done so.
    /// Calling SetBaseData first therefore keeps its chosen selection, while calling Init alone
    /// selects plot 0.
    /// </summary>
    public void Init()
    {
        guiRes = new GUIResource("CropLandGUI", true);
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_CropLandGUI;
        guiData.x = 0;
        guiData.y = 0;
        guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;

        // The order of this array sets the grid slot used for each land-array position in
        // DrawAllCropLand. Slot 0 uses resource rect 7, slot 1 uses rect 13, and so on. The
        // ShowWindow digit labels sit on separate rects.
        landRects = new Rect[9];
        landRects[0] = guiRes.rects[7];
        landRects[1] = guiRes.rects[13];
        landRects[2] = guiRes.rects[9];
        landRects[3] = guiRes.rects[27];
        landRects[4] = guiRes.rects[1];
        landRects[5] = guiRes.rects[10];
        landRects[6] = guiRes.rects[28];
        landRects[7] = guiRes.rects[5];
        landRects[8] = guiRes.rects[11];

        if (currLandDatas == null)
        {
            currLandDatas = Control.homelandManager.GetCurrLandInfo();         
            if (currLandDatas != null && currLandDatas.Length > 0)
            {
                foreach (LandData landdata in currLandDatas)
                {
                    if (landdata.iCropGuid <= 0)
                    {
                        landdata.fSurTime = 0;
                    }
                    else
                    {
                        // Remaining seconds are the total grow time minus the time since the
                        // record was taken (match-time difference divided by 1000, so treated as
                        // milliseconds) minus fLastTime. Example: iSumTime 3600, a difference of
                        // 600000 and fLastTime 100 give 3600 - 600 - 100 = 2900.
                        landdata.fSurTime = landdata.iSumTime - (Utils.GetMatchTime() - landdata.recordTime) / 1000 - landdata.fLastTime;
                        if (landdata.fSurTime < 0)
                        {
                            landdata.fSurTime = 0;
                        }
                    }
                }

                iSelectedLand = 0;
                selectedLand = currLandDatas[iSelectedLand];
            }
            LoadCropIcon(false);
        }

        // The two label rects cover the right half of the screen and are one pixel apart
        // vertically. Draw paints the same text into both with two styles.
        rectAutoRun1 = new Rect(Screen.width * .5f, 1f, Screen.width * .5f, 185 * Utils.scaleY);
        rectAutoRun2 = new Rect(Screen.width * .5f, 0f, Screen.width * .5f, 185 * Utils.scaleY);

        CommonTexture2.LoadSelectFrameSquare(true);
    }
    /// <summary>
    /// Reloads land data, recomputes every plot's remaining time and selects the plot at index. A
    /// negative index selects plot 0. An index past the end keeps the previous selection fields
    /// unchanged. Returns the shared instance so the call can be chained.
    /// </summary>
    public CropLandGUI SetBaseData(int index)
    {
        currLandDatas = Control.homelandManager.GetCurrLandInfo();
        if (currLandDatas != null)
        {
            foreach (LandData landdata in currLandDatas)
            {
                if (landdata.iCropGuid <= 0)
                {
                    landdata.fSurTime = 0;
                }
                else
                {
                    landdata.fSurTime = landdata.iSumTime - (Utils.GetMatchTime() - landdata.recordTime) / 1000 - landdata.fLastTime;
                    if (landdata.fSurTime < 0)
                    {
                        landdata.fSurTime = 0;
                    }
                }
            }

            // Given Length > index, the Length > 0 test only rules out an empty array when index
            // is negative.
            if (currLandDatas.Length > index && currLandDatas.Length > 0)
            {
                if (index >= 0)
                {
                    iSelectedLand = index;
                    selectedLand = currLandDatas[iSelectedLand];
                }
                else
                {
                    iSelectedLand = 0;
                    selectedLand = currLandDatas[iSelectedLand];
                }
            }
            LoadCropIcon(false);
        }
        return croplandGUI;
    }
    /// <summary>
    /// Loads (isFree false) or releases (isFree true) the 60x60 crop icon of each plot with a crop.
    /// Plots with iCropGuid &lt;= 0 are skipped both ways. When releasing, only icons that are
    /// currently loaded are freed, by their name.
    /// </summary>
    private void LoadCropIcon(bool isFree)
    {
        if (currLandDatas == null)
        {
            return;
        }
        if (isFree)
        {
            foreach (LandData data in currLandDatas)
            {
                if (data.iCropGuid <= 0)
                {
                    continue;
                }
                if (data.cropIcon != null)
                {
                    Resource.FreeIcon(data.strCropIcon);
                    data.cropIcon = null;
                }
            }
        }
        else
        {
            foreach (LandData data in currLandDatas)
            {
                if (data.iCropGuid <= 0)
                {
                    continue;
                }
                if (data.strCropIcon != null)
                {
                    data.cropIcon = Resource.GetIcon(data.strCropIcon, 60, 60);
                }
            }
        }
    }

    /// <summary>
    /// Releases the window resource, the crop icons and the shared selection frame, then clears the
    /// shared instance. Any reference kept to this object afterwards still points at released
    /// resources.
    /// </summary>
    public void Free()
    {
        guiRes.Free();

        LoadCropIcon(true);

        CommonTexture2.LoadSelectFrameSquare(false);

        croplandGUI = null;
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    /// <summary>
    /// Closing always frees everything, so reopening requires Instance() and Init() again.
    /// </summary>
    public void Close()
    {
        guiData.isShow = false;
        Free();
    }

    /// <summary>
    /// Draws the window while it is shown. The one-key progress label is drawn whenever isOnekey is
    /// set, even when the window is hidden.
    /// </summary>
    public void Draw()
    {
        if (guiData != null && guiData.isShow == true)
        {
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), ShowWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(guiData.id);
        }
        if (isOnekey)
        {
            // Time.time % 2 runs through a 2-second cycle split into quarters that add one, two,
            // three and then no dots. For example, Time.time 5.7 gives 1.7, which falls in the
            // last branch, so no dots are shown.
            if (Time.time % 2 < .5f)
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + ".", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + ".", CommonText.str22middleStyles[10]);
            }
            else if (Time.time % 2 >= .5f && Time.time % 2 < 1f)
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + "..", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + "..", CommonText.str22middleStyles[10]);
            }
            else if (Time.time % 2 >= 1f && Time.time % 2 < 1.5f)
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + "...", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + "...", CommonText.str22middleStyles[10]);
            }
            else
            {
                GUI.Label(rectAutoRun1, strCurrOnekey + "", CommonText.str22middleStyles[11]);
                GUI.Label(rectAutoRun2, strCurrOnekey + "", CommonText.str22middleStyles[10]);
            }
        }
    }

    /// <summary>
    /// Window callback passed to GUI.Window. It draws the fixed frame, captions and nine plot
    /// backgrounds, then the plot digits 1 to 9, then the live grid and details. Close is triggered
    /// by the close button or once isToClose has been set by GUIEvent case 1.
    /// </summary>
    void ShowWindow(int iWindowID)
    {
        GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);

        GUI.DrawTexture(guiRes.rects[129], guiRes.images[129]);

        GUI.Label(guiRes.rects[130], "详情", CommonText.str18middleStyles[14]);
        GUI.DrawTexture(guiRes.rects[131], guiRes.images[131]);
        GUI.DrawTexture(guiRes.rects[132], guiRes.images[131]);
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);

        GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[23]);
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.Label(guiRes.rects[100], "家园农田", CommonText.str18middleStyles[0]);

        GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[7], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[27], guiRes.images[9]);
        GUI.DrawTexture(guiRes.rects[28], guiRes.images[9]);

        GUI.DrawTexture(guiRes.rects[96], guiRes.images[129]);
        GUI.Label(guiRes.rects[93], "成熟时间：", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[95], guiRes.images[129]);
        GUI.Label(guiRes.rects[97], "当前等级：", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[129]);
        GUI.Label(guiRes.rects[30], "种植作物：", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[129]);
        GUI.Label(guiRes.rects[33], "加速消耗：", CommonText.str18leftStyles[14]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);

        GUI.Label(guiRes.rects[53], "1", CommonText.str18middleStyles[2]);
        GUI.Label(guiRes.rects[3], "6", CommonText.str18middleStyles[2]);
        GUI.Label(guiRes.rects[4], "7", CommonText.str18middleStyles[2]);
        GUI.Label(guiRes.rects[8], "2", CommonText.str18middleStyles[2]);
        GUI.Label(guiRes.rects[14], "3", CommonText.str18middleStyles[2]);
        GUI.Label(guiRes.rects[24], "4", CommonText.str18middleStyles[2]);
        GUI.Label(guiRes.rects[34], "5", CommonText.str18middleStyles[2]);
        GUI.Label(guiRes.rects[35], "8", CommonText.str18middleStyles[2]);
        GUI.Label(guiRes.rects[36], "9", CommonText.str18middleStyles[2]);
        DrawAllCropLand(currLandDatas);

        if (GUI.Button(guiRes.rects[29], string.Empty, CommonStyle.closeButtonStyle2) || isToClose)
        {
            GUIEvent(0);
        }
    }

    /// <summary>
    /// Draws the plot grid and the detail panel for the selected plot. With no land data, every
    /// slot looks like an empty plot and all actions are greyed out.
    /// </summary>
    private void DrawAllCropLand(LandData[] lands)
    {
        if (lands == null || lands.Length <= 0)
        {
            for (int i = 0; i < landRects.Length; i++)
            {
                GUI.DrawTexture(landRects[i], guiRes.images[87]);
            }

            GUI.Label(guiRes.rects[12], "无", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[94], "00:00:00", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[98], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[32], "0", CommonText.str18rightStyles[2]);
            GUI.DrawTexture(guiRes.rects[102], guiRes.images[102]);
            GUI.Button(guiRes.rects[37], "种植", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[75], "加速", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[43], "升级", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[40], "一键加速", CommonStyle.buttonGrayStyle2);
            return;
        }

        // index counts drawn slots and i is the land-array position. Null entries take no slot, so
        // later plots move up one slot. Only the first nine non-null plots are drawn. Selection
        // and clicks always use i.
        int index = 0;
        for (int i = 0; i < lands.Length; i++)
        {
            if (lands[i] == null)
            {
                continue;
            }
            if (index >= landRects.Length)
            {
                break;
            }

            // A plot with canOpen set is drawn as empty even if isOpen is also set. Only isOpen
            // plots without canOpen get the planted background and crop icon. Plots with neither
            // flag are drawn locked and cannot be clicked.
            if (lands[i].isOpen || lands[i].canOpen)
            {
                if (lands[i].canOpen)
                {
                    GUI.DrawTexture(landRects[index], guiRes.images[87]);
                }
                else
                {
                    GUI.DrawTexture(landRects[index], guiRes.images[59]);
                    if (lands[i].cropIcon != null)
                    {
                        GUI.DrawTexture(landRects[index], lands[i].cropIcon);
                    }
                }

                if (GUI.Button(landRects[index], string.Empty, GUIStyle.none))
                {
                    iClickLand = i;
                    GUIEvent(4);
                }
            }
            else
            {
                GUI.DrawTexture(landRects[index], guiRes.images[39]);
            }

            if (i == iSelectedLand)
            {
                GUI.DrawTexture(landRects[index], CommonTexture2.SelectFrameSquare);
            }

            index++;
        }

        // With no selection or a closed plot, details read as empty. The open button is active
        // only when a closed plot is selected, and it goes through event 1 like planting.
        if (selectedLand == null || selectedLand.isOpen == false)
        {
            GUI.Label(guiRes.rects[12], "无", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[94], "00:00:00", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[98], "0", CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[32], "0", CommonText.str18rightStyles[2]);
            GUI.Button(guiRes.rects[37], "种植", CommonStyle.buttonGrayStyle2);
            GUI.Button(guiRes.rects[75], "加速", CommonStyle.buttonGrayStyle2);
            GUI.DrawTexture(guiRes.rects[102], guiRes.images[102]);

            if (selectedLand != null && selectedLand.isOpen == false)
            {
                if (GUI.Button(guiRes.rects[43], "开启", CommonStyle.buttonStyle2))
                {
                    GUIEvent(1);
                }
            }
            else
            {
                GUI.Button(guiRes.rects[43], "开启", CommonStyle.buttonGrayStyle2);
            }
        }
        else
        {
            // The remaining time is truncated to whole seconds for display. An iAccIngot of -1
            // means no speed-up is offered, which greys out both speed-up buttons.
            GUI.Label(guiRes.rects[94], Utils.TimeFormate((int)selectedLand.fSurTime, true), CommonText.str18rightStyles[2]);
            GUI.Label(guiRes.rects[98], string.Empty + selectedLand.iLevel, CommonText.str18rightStyles[2]);
            if (selectedLand.iAccIngot != -1)
            {
                GUI.Label(guiRes.rects[32], string.Empty + selectedLand.iAccIngot, CommonText.str18rightStyles[2]);
            }
            else
            {
                GUI.Label(guiRes.rects[32], "无法加速", CommonText.str18rightStyles[9]);
            }

            if (selectedLand.iCropGuid > 0)
            {
                GUI.Button(guiRes.rects[37], "种植", CommonStyle.buttonGrayStyle2);
                // A crop still growing offers speed-up. Once the countdown reaches 0 (in Action or
                // on load), the same two button slots switch to harvest and one-key harvest.
                if (selectedLand.fSurTime > 0)
                {
                    if (selectedLand.iAccIngot != -1)
                    {
                        if (GUI.Button(guiRes.rects[75], "加速", CommonStyle.buttonStyle2))
                        {
                            GUIEvent(2);
                        }
                        if (GUI.Button(guiRes.rects[40], "一键加速", CommonStyle.buttonStyle2))
                        {
                            GUIEvent(5);
                        }
                    }
                    else
                    {
                        GUI.Button(guiRes.rects[75], "加速", CommonStyle.buttonGrayStyle2);
                        GUI.Button(guiRes.rects[40], "一键加速", CommonStyle.buttonGrayStyle2);
                    }
                }
                else
                {
                    if (GUI.Button(guiRes.rects[75], "收获", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(3);
                    }
                    if (GUI.Button(guiRes.rects[40], "一键收获", CommonStyle.buttonStyle2))
                    {
                        GUIEvent(6);
                    }
                }

                if (selectedLand.isGoldenIngot)
                {
                    GUI.DrawTexture(guiRes.rects[80], guiRes.images[80]);
                }
                else
                {
                    GUI.DrawTexture(guiRes.rects[102], guiRes.images[102]);
                }

                // The crop name style is picked by iQuality, so iQuality has to be a valid index
                // into str18rightStyles.
                GUI.Label(guiRes.rects[12], selectedLand.strCropName, CommonText.str18rightStyles[selectedLand.iQuality]);
            }
            else
            {
                GUI.Label(guiRes.rects[12], "无", CommonText.str18rightStyles[2]);
                if (GUI.Button(guiRes.rects[37], "种植", CommonStyle.buttonStyle2))
                {
                    GUIEvent(1);
                }
                GUI.Button(guiRes.rects[75], "加速", CommonStyle.buttonGrayStyle2);
                GUI.Button(guiRes.rects[40], "一键加速", CommonStyle.buttonGrayStyle2);
            }

            // For an open plot, the upgrade button raises event 1 just as planting does. It opens
            // the planting screen with the crop flag, level and plot index of the selected plot.
            if (GUI.Button(guiRes.rects[43], "升级", CommonStyle.buttonStyle2))
            {
                GUIEvent(1);
            }
        }
    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    /// <summary>
    /// Handles button events: 0 close, 1 open the planting screen, 2 confirm a speed-up, 3 harvest,
    /// 4 select the clicked plot, 5 one-key speed-up, 6 one-key harvest. The event number is
    /// recorded on the GUI manager before the focus and input check, so it is recorded even when
    /// the event is then ignored.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (guiData.isFocus == false || Control.inputManager.GetState() == false)
        {
            return;
        }

        switch (eventType)
        {
            case 0:
                Control.guiManager.CloseGUI();
                break;
            case 1:
                if (selectedLand != null)//打开播种界面
                {
                    Control.guiManager.OpenGUI(PlantCropGUI.Instance().InitAttribute(selectedLand.iCropGuid > 0, selectedLand.iLevel, selectedLand.iIndex));
                    // Setting isToClose makes the next ShowWindow call raise event 0 and close
                    // this window.
                    isToClose = true;
                }
                break;
            case 2:
                if (selectedLand != null)//加速
                {
                    // The speed-up request is handed to a confirmation dialog. The message warns
                    // that silver is topped up with gold, or it names a gold cost when
                    // isGoldenIngot is set.
                    AccHarvestQuestion accHarvest = new AccHarvestQuestion(0, selectedLand.iIndex, (byte)selectedLand.iLevel, selectedLand.iCropGuid, false);
                    string str = string.Format("确认消耗银元宝X{0}直接收获?\n\n<color=red>银元宝不足的部分，将用金元宝代替</color>", selectedLand.iAccIngot);
                    if (selectedLand.isGoldenIngot)
                    {
                        str = string.Format("确认消耗<color=yellow>金元宝X{0}</color>直接收获?", selectedLand.iAccIngot);
                    }
                    QuestionGUI questionGUI = new QuestionGUI(str, accHarvest, null);
                    Control.guiManager.OpenGUI(questionGUI);
                }
                break;
            case 3:
                if (selectedLand != null)
                {
                    Control.homelandManager.HandleHarvestCrop(true, (byte)selectedLand.iIndex, 0, (byte)selectedLand.iLevel, selectedLand.iCropGuid, null, false);
                }
                break;
            case 4:
                // Selection changes only for a different, in-range plot. Clicking the already
                // selected plot does nothing.
                if (iClickLand != iSelectedLand && currLandDatas != null && iClickLand >= 0 && iClickLand < currLandDatas.Length)
                {
                    selectedLand = currLandDatas[iClickLand];
                    iSelectedLand = iClickLand;
                }
                break;
            case 5:
                // The one-key actions run only when the VIP manager grants PlantingOnKey. They
                // pass the selected plot's values with the final flag set to true.
                if (Control.vipManager.CheckPermisssion(EnumPermission.PlantingOnKey) == true)//一键加速
                {
                    AccHarvestQuestion accHarvest = new AccHarvestQuestion(0, selectedLand.iIndex, (byte)selectedLand.iLevel, selectedLand.iCropGuid, true);
                    string str = "确认对所有作物进行加速?\n加速消耗按单个作物加速消耗叠加!\n<color=red>银元宝不足的部分，将用金元宝代替</color>";
                    QuestionGUI questionGUI = new QuestionGUI(str, accHarvest, null);
                    Control.guiManager.OpenGUI(questionGUI);
                }
                break;
            case 6:
                if (Control.vipManager.CheckPermisssion(EnumPermission.PlantingOnKey) == true)//一键收获
                {
                    Control.homelandManager.HandleHarvestCrop(true, (byte)selectedLand.iIndex, 0, (byte)selectedLand.iLevel, selectedLand.iCropGuid, null, true);
                }
                break;
        }
    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    /// <summary>
    /// Per-frame countdown of every growing plot's remaining time, clamped at 0. The clamp is what
    /// moves the panel from speed-up to harvest buttons. Plots already at 0 or without a crop are
    /// left alone.
    /// </summary>
    public void Action()
    {
        if (guiData == null)
        {
            return;
        }

        if (currLandDatas != null)
        {
            foreach (LandData landdata in currLandDatas)
            {
                if (landdata.iCropGuid > 0 && landdata.fSurTime > 0)
                {
                    landdata.fSurTime -= Time.deltaTime;
                    if (landdata.fSurTime < 0)
                    {
                        landdata.fSurTime = 0;
                    }
                }
            }
        }
    }

    public int CurrentClickButton()
    {
        return -1;
    }
    public void DrawHintBox(Rect targetposition, bool showme, HintType type) { }
    /// <summary>
    /// Turns the blinking progress label on or off. Type 0 shows the one-key harvest text and any
    /// other value shows the one-key speed-up text.
    /// </summary>
    public void SetOnekeyInfo(bool onekey, int type)
    {
        isOnekey = onekey;
        if (type == 0)
        {
            strCurrOnekey = "一键收获中";
        }
        else
        {
            strCurrOnekey = "一键加速中";
        }
    }
    #region define
    private GuiData guiData;
    private GUIResource guiRes;

    /// <summary>
    /// selectedLand is always currLandDatas[iSelectedLand] when set. Both are updated together in
    /// SetBaseData, Init and event 4.
    /// </summary>
    private LandData selectedLand;
    private int iSelectedLand;
    /// <summary>
    /// Land-array position of the last clicked plot, read by event 4.
    /// </summary>
    private int iClickLand;
    private Rect[] landRects;

    /// <summary>
    /// Shared LandData objects from the homeland manager. Remaining times and icons are written
    /// straight into them.
    /// </summary>
    private LandData[] currLandDatas;

    /// <summary>
    /// Once set, this stays set for this instance, which is discarded on Close.
    /// </summary>
    private bool isToClose;

    private static CropLandGUI croplandGUI;
    private Rect rectAutoRun1, rectAutoRun2;
    /// <summary>
    /// Drives the blinking one-key label in Draw, independent of whether the window is shown.
    /// </summary>
    private bool isOnekey = false;
    private string strCurrOnekey = string.Empty;
    #endregion
}

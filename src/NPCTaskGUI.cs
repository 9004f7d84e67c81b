/*
 * Shows an NPC's dialog window in two views. The first is a scrollable list of the NPC's tasks,
 * function entries and travel destinations, with a visit button on top. The second is a task
 * detail view with objectives, rewards and one action button. Init builds the row text with
 * ProcessTaskList, loads styles and sizes the scroll area; Action passes that size to the slider
 * each frame, and Draw renders through Window. Every click goes through GUIEvent, which decodes
 * either a row index or one of the codes 101–108. Picking a task turns showType off and primes the
 * height cache that the detail view fills on its first draw, and Close releases what Init loaded.
 */
using UnityEngine;

public class NPCTaskGUI : IGUI
{
    private GuiData gdata;
    private GUIResource guiRes;

    private NPC npc;

    /// <summary>
    /// Number of function rows, read from npc.functionNumber in Init before ProcessTaskList,
    /// because it sizes the row array and offsets the travel rows.
    /// </summary>
    private int menuCount;

    private Texture2D texPhoto;
    private Rect texPhotoRect;
    private Rect texPhotoBGRect;
    /// <summary>
    /// Display text for every row: task rows first, then function rows, then travel rows. A row's
    /// index doubles as the event code that GUIEvent decodes.
    /// </summary>
    private string[] taskNameList;

    private GUIStyle grayBtnStyle;
    private GUIStyle taskListBtnStyle;
    private GUIStyle taskListBtnStyle2;
    private GUIStyle taskListBtnStyle3;
    private GUIStyle textInfoStyle;
    private GUIStyle segmentTitleStyle;
    private GUIStyle downNumberStyle;
    private GUIStyle propBtnStyle;

    /// <summary>
    /// Task shown in the detail view. GUIEvent sets it by TryGetValue when a task row is clicked;
    /// the detail branches and events 103 and 105 read it.
    /// </summary>
    private Task task;
    /// <summary>
    /// Selects the detail layout: 1 for a task not yet taken (accept, event 103), 2 for a completed
    /// task (submit, event 105), 3 for an accepted task (button raising event 102).
    /// </summary>
    private int guiType;

    private int currentclientbtnIndex = -1;

    private float X_10 = 10 * Utils.scaleX;
    private float X_5 = 5 * Utils.scaleX;
    private float X_13 = 13 * Utils.scaleX;
    private float X_55 = 55 * Utils.scaleX;

    private float X_4 = 4 * Utils.scaleX;
    private float X_8 = 8 * Utils.scaleX;
    private float X_37 = 37 * Utils.scaleX;

    /// <summary>
    /// itemX is the button x inside the scroll group, taken as the offset of rects[8] from the
    /// group rect rects[12].
    /// </summary>
    private float itemX;
    private float itemWidth;
    private float itemHeight;
    /// <summary>
    /// Row pitch of the list view: row i is drawn at (i + 1) * itemHeightWithGap, which leaves slot
    /// 0 for the visit button.
    /// </summary>
    private float itemHeightWithGap;

    /// <summary>
    /// Cached label heights of the detail view: the first title, one per subtask, the second title,
    /// and one per numeric reward. They are measured only while flagCalc is true and reused on
    /// later frames.
    /// </summary>
    private float height_1;
    private float[] height_2;
    private float height_3;
    private float[] height_4;
    private float contWidth;

    private SliderControl sliderControl;
    /// <summary>
    /// Vertical scroll offset, applied as the y of the inner group; reset to 0 when the list is
    /// sized and when a task is opened.
    /// </summary>
    private float slider;
    /// <summary>
    /// Content height handed to SliderUpDown. It is never below rects[12].height, so short content
    /// gives an area the same size as the view.
    /// </summary>
    private float sideHeight;

    /// <summary>
    /// true shows the list view, false the task detail view.
    /// </summary>
    private bool showType = true;
    /// <summary>
    /// While true, the next detail-view draw measures every label and then fixes sideHeight.
    /// GUIEvent sets it back to true, with fresh arrays, whenever a task is opened.
    /// </summary>
    private bool flagCalc = true;

    /// <summary>
    /// Id of the reward item last clicked, stored before event 107 opens its info window.
    /// </summary>
    private int propId;

    public NPCTaskGUI(NPC npc)
    {
        this.npc = npc;
    }

    public void Init()
    {
        // Order matters here: menuCount must be set before ProcessTaskList sizes the row array,
        // and guiRes must exist before its rects are read and before CalcTaskListHeight uses
        // rects[11] and rects[12].
        menuCount = npc.functionNumber;

        texPhoto = Resource.GetIcon(npc.strPhoto, 78, 78);

        ProcessTaskList();

        gdata = new GuiData();
        gdata.id = GUIDef.GUI_NPCTaskGUI;

        guiRes = new GUIResource("NPCTaskGUI", true);

        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        texPhotoRect = new Rect(guiRes.rects[14].x, guiRes.rects[14].y, 80 * Utils.scaleX, 80 * Utils.scaleX);
        texPhotoBGRect = new Rect(guiRes.rects[6].x, guiRes.rects[6].y, 78 * Utils.scaleX, 78 * Utils.scaleX);

        grayBtnStyle = new GUIStyle();
        grayBtnStyle.normal.textColor = Color.gray;
        grayBtnStyle.alignment = TextAnchor.MiddleCenter;
        grayBtnStyle.font = CommonFont.commonFont;
        grayBtnStyle.fontSize = CommonFont.bigSize;
        grayBtnStyle.normal.background = Resources.Load("UI3/sys1_qiandao_hengtiao", typeof(Texture2D)) as Texture2D;

        taskListBtnStyle = new GUIStyle();
        taskListBtnStyle.normal.textColor = Color.white;
        taskListBtnStyle.alignment = TextAnchor.MiddleCenter;
        taskListBtnStyle.font = CommonFont.commonFont;
        taskListBtnStyle.fontSize = CommonFont.bigSize;
        taskListBtnStyle.normal.background = Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D)) as Texture2D;
        taskListBtnStyle.active.background = Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D)) as Texture2D;

        taskListBtnStyle2 = new GUIStyle();
        taskListBtnStyle2.normal.textColor = Color.white;
        taskListBtnStyle2.alignment = TextAnchor.MiddleCenter;
        taskListBtnStyle2.font = CommonFont.commonFont;
        taskListBtnStyle2.fontSize = CommonFont.bigSize;
        // Shares taskListBtnStyle's normal background and has no active one, so the visited button
        // does not change look when pressed. For the same reason Close does not unload it
        // separately.
        taskListBtnStyle2.normal.background = taskListBtnStyle.normal.background;

        taskListBtnStyle3 = new GUIStyle();
        taskListBtnStyle3.normal.textColor = CommonText.textColors[0];
        taskListBtnStyle3.active.textColor = CommonText.textColors[0];
        taskListBtnStyle3.alignment = TextAnchor.MiddleCenter;
        taskListBtnStyle3.font = CommonFont.commonFont;
        taskListBtnStyle3.fontSize = CommonFont.normalSize;
        taskListBtnStyle3.normal.background = Resources.Load("UI3/sys1_qirang_02btn_up", typeof(Texture2D)) as Texture2D;
        taskListBtnStyle3.active.background = Resources.Load("UI3/sys1_qirang_02btn_down", typeof(Texture2D)) as Texture2D;

        textInfoStyle = new GUIStyle();
        textInfoStyle.richText = true;
        textInfoStyle.normal.textColor = Color.white;
        textInfoStyle.alignment = TextAnchor.MiddleLeft;
        textInfoStyle.font = CommonFont.commonFont;
        textInfoStyle.fontSize = CommonFont.normalSize;
        textInfoStyle.wordWrap = true;
        textInfoStyle.padding = new RectOffset((int)X_8, (int)X_4, (int)X_4, (int)X_4);

        segmentTitleStyle = new GUIStyle();
        segmentTitleStyle.normal.textColor = CommonText.textColors[14];
        segmentTitleStyle.font = CommonFont.commonFont;
        segmentTitleStyle.fontSize = CommonFont.bigSize;
        segmentTitleStyle.alignment = TextAnchor.MiddleLeft;
        segmentTitleStyle.fixedHeight = X_37;
        segmentTitleStyle.margin = new RectOffset(0, 0, (int)X_10, (int)X_5);

        downNumberStyle = new GUIStyle();
        downNumberStyle.font = CommonFont.commonFont;
        downNumberStyle.fontSize = CommonFont.normalSize;
        downNumberStyle.alignment = TextAnchor.LowerRight;
        downNumberStyle.normal.textColor = Color.yellow;
        downNumberStyle.padding = new RectOffset(0, (int)X_4, 0, (int)X_4);

        propBtnStyle = new GUIStyle();
        propBtnStyle.active.background = Resources.Load("UI3/sys1_wupinkuang_xuanze", typeof(Texture2D)) as Texture2D;

        itemX = guiRes.rects[8].x - guiRes.rects[12].x;
        itemWidth = guiRes.rects[8].width;
        itemHeight = guiRes.rects[8].height;
        itemHeightWithGap = guiRes.rects[11].height;

        // Reads taskNameList, so it must run after ProcessTaskList.
        CalcTaskListHeight();

        sliderControl = new SliderControl(guiRes.rects[12], Control.inputManager, 12, 0);

        contWidth = guiRes.rects[12].width;

        // Paired with LoadPropsBGSquare(false) in Close; the detail view draws
        // CommonTexture2.PropsBGSquare behind each reward icon.
        CommonTexture2.LoadPropsBGSquare(true);
    }

    public void ProcessTaskList()
    {
        // Without an NPC no rows are built and taskNameList is left as it was.
        if (npc == null) return;

        // Example: 2 tasks, 3 functions and 1 travel point give 6 rows, with the functions at
        // indices 2–4 and the travel point at 5.
        taskNameList = new string[npc.taskInfos.Count + menuCount + npc.chuansong.Count];

        for (int i = 0; i < npc.taskInfos.Count; ++i)
        {
            Task task;
            // A task row is filled only when its id is in the task manager and its type is one of
            // the four handled; otherwise the slot stays null. The type chooses the coloured
            // prefix, and the state text follows after the colour tag.
            if (Control.taskManager.tasks.TryGetValue(npc.taskInfos[i], out task))
            {
                byte type = task.type;
                if (type == Task.TYPE_MAIN)
                {
                    taskNameList[i] = "<color=#ffffff>[主] " + Control.taskManager.tasks[npc.taskInfos[i]].name + "</color> " + Control.taskManager.tasks[npc.taskInfos[i]].stateString;
                }
                else if (type == Task.TYPE_BRANCH)
                {
                    taskNameList[i] = "<color=#289cff>[支] " + Control.taskManager.tasks[npc.taskInfos[i]].name + "</color> " + Control.taskManager.tasks[npc.taskInfos[i]].stateString;
                }
                else if (type == Task.TYPE_EVERY_DAY)
                {
                    taskNameList[i] = "<color=#34f08f>[每日] " + Control.taskManager.tasks[npc.taskInfos[i]].name + "</color> " + Control.taskManager.tasks[npc.taskInfos[i]].stateString;
                }
                else if (type == Task.TYPE_ACTION)
                {
                    taskNameList[i] = "<color=#ff6400>[活动] " + Control.taskManager.tasks[npc.taskInfos[i]].name + "</color> " + Control.taskManager.tasks[npc.taskInfos[i]].stateString;
                }
            }
        }

        for (int i = 0; i < menuCount; ++i)
        {
            taskNameList[i + npc.taskInfos.Count] = npc.functionName[i];
        }

        for (int i = 0; i < npc.chuansong.Count; ++i)
        {
            MigrateData migrateData;
            // Travel rows show the destination name; an id with no migrate data leaves its slot
            // null.
            if (Control.sceneManager.migrateData.TryGetValue(npc.chuansong[i], out migrateData))
            {
                taskNameList[i + menuCount + npc.taskInfos.Count] = migrateData.name;
            }
        }
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        gdata = null;
        taskNameList = null;
        segmentTitleStyle = null;
        downNumberStyle = null;

        // The icon is freed by npc.strPhoto, so this must run before npc is cleared below.
        if (texPhoto)
        {
            Resource.FreeIcon(npc.strPhoto);
        }
        npc = null;

        // Each texture that Init loaded with Resources.Load is unloaded once here before its style
        // is dropped.
        Resources.UnloadAsset(grayBtnStyle.normal.background);
        grayBtnStyle = null;

        Resources.UnloadAsset(taskListBtnStyle.normal.background);
        Resources.UnloadAsset(taskListBtnStyle.active.background);
        taskListBtnStyle = null;

        taskListBtnStyle2 = null;

        Resources.UnloadAsset(taskListBtnStyle3.normal.background);
        Resources.UnloadAsset(taskListBtnStyle3.active.background);
        taskListBtnStyle3 = null;

        Resources.UnloadAsset(propBtnStyle.active.background);
        propBtnStyle = null;

        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }

        textInfoStyle = null;

        CommonTexture2.LoadPropsBGSquare(false);
    }

    public void Action()
    {
        if (gdata != null && gdata.isShow)
        {
            // The slider reads input and returns the new offset for the current content height.
            // This has to run every frame while the window shows, or the list will not scroll.
            slider = sliderControl.SliderUpDown(sideHeight);
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
        }
    }

    private void Window(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);

        GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
        GUI.DrawTexture(guiRes.rects[43], guiRes.images[43]);

        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        // Returns right away so nothing more is drawn after GUIEvent(101) has closed the window.
        if (GUI.Button(guiRes.rects[47], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(101);
            return;
        }

        GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
        GUI.DrawTexture(guiRes.rects[5], guiRes.images[5]);
        GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);

        GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
        GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);

        GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
        GUI.DrawTexture(texPhotoBGRect, guiRes.images[6]);

        if (texPhoto)
        {
            GUI.DrawTexture(texPhotoRect, texPhoto);
        }
        GUI.Label(guiRes.rects[45], npc.name, CommonText.str22middleStyles[2]);

        GUI.DrawTexture(guiRes.rects[7], guiRes.images[10]);

        if (showType)
        {
            GUI.Label(guiRes.rects[2], "<color=#9fa5c7>" + npc.talk + "</Color>", textInfoStyle);

            GUI.BeginGroup(guiRes.rects[12]);
            // The inner group is shifted by slider and made sideHeight taller than the view. The
            // outer group clips whatever lies outside, and scrolling brings it into view.
            GUI.BeginGroup(new Rect(0, slider, guiRes.rects[12].width, guiRes.rects[12].height + sideHeight));

            // Below the required level the visit button is gray and only raises event 108, which
            // shows the unlock level. Otherwise it reads as visited, or raises 106 when the slider
            // counts the press as a click.
            if (Control.fightGUI.mols[5].open_level > PlayerManager.player.iLevel)
            {
                if (GUI.Button(new Rect(itemX, 0, itemWidth, itemHeight), "拜访", grayBtnStyle))
                {
                    GUIEvent(108);
                }
            }
            else
            {
                if (npc.isSignIn == true)
                {
                    GUI.Button(new Rect(itemX, 0, itemWidth, itemHeight), "已拜访", taskListBtnStyle2);
                }
                else if (GUI.Button(new Rect(itemX, 0, itemWidth, itemHeight), "拜访", taskListBtnStyle) && sliderControl.IsClick)
                {
                    GUIEvent(106);
                }
            }

            for (int i = 0; i < taskNameList.Length; ++i)
            {
                // Rows equal to NPC.NAME[6] are hidden outside the CHANNEL_ANZHUOYI channel.
                // Because y is computed from i, a hidden row leaves an empty slot.
                if (taskNameList[i] == NPC.NAME[6] && Config.CHANNEL_PAY != Config.CHANNEL_ANZHUOYI)
                {
                    continue;
                }
                if (GUI.Button(new Rect(itemX, (i + 1) * itemHeightWithGap, itemWidth, itemHeight), taskNameList[i], taskListBtnStyle))
                {
                    // The row index i is passed as the event code, which GUIEvent maps back to a
                    // task, function or travel entry.
                    if (!Control.inputManager.GetState() || sliderControl.IsClick)
                    {
                        GUIEvent(i);
                        // The groups are closed before returning. This happens after GUIEvent has
                        // switched the view or closed the window.
                        GUI.EndGroup();
                        GUI.EndGroup();
                        return;
                    }
                }
            }

            GUI.EndGroup();
            GUI.EndGroup();
        }
        else
        {
            // The text and button come from the task fields that match guiType. Each button
            // returns right after its event, because the event closes or changes the window.
            if (guiType == 1)
            {
                GUI.Label(guiRes.rects[2], "<color=#9fa5c7>" + task.des + "</color>", textInfoStyle);

                if (GUI.Button(guiRes.rects[24], task.jie_duibai, taskListBtnStyle3))
                {
                    GUIEvent(103);
                    return;
                }
            }
            else if (guiType == 2)
            {
                GUI.Label(guiRes.rects[2], "<color=#9fa5c7>" + task.jiao_talk + "</color>", textInfoStyle);

                if (GUI.Button(guiRes.rects[24], task.jiao_duibai, taskListBtnStyle3))
                {
                    GUIEvent(105);
                    return;
                }
            }
            else if (guiType == 3)
            {
                GUI.Label(guiRes.rects[2], "<color=#9fa5c7>" + task.middle_talk + "</color>", textInfoStyle);

                if (GUI.Button(guiRes.rects[24], task.weiwancheng_duibai, taskListBtnStyle3))
                {
                    GUIEvent(102);
                    return;
                }
            }

            GUI.BeginGroup(guiRes.rects[12]);
            GUI.BeginGroup(new Rect(0, slider, guiRes.rects[12].width, guiRes.rects[12].height + sideHeight));

            // resultY collects the y of each block down the content, so at the end it is the full
            // content height.
            float resultY = 0;
            string regionname1 = "任务目标";
            if (flagCalc)
            {
                height_1 = segmentTitleStyle.CalcHeight(new GUIContent(regionname1), contWidth);
            }
            GUI.Label(new Rect(0, resultY, contWidth, height_1), regionname1, segmentTitleStyle);
            resultY += height_1;

            for (int k = 0; k < task.subTasks.Length; ++k)
            {
                string tasktext = string.Empty;
                // When max_count is 0 only the text shows; otherwise progress is appended, e.g.
                // current_count 3 and max_count 10 give "content (3/10)".
                if (task.subTasks[k].max_count == 0)
                {
                    tasktext = task.subTasks[k].content;
                }
                else
                {
                    tasktext = task.subTasks[k].content + " (" + task.subTasks[k].current_count + "/" + task.subTasks[k].max_count + ")";
                }
                if (flagCalc)
                {
                    height_2[k] = textInfoStyle.CalcHeight(new GUIContent(tasktext), contWidth);
                }
                GUI.Label(new Rect(0, resultY, contWidth, height_2[k]), tasktext, textInfoStyle);
                resultY += height_2[k];
            }

            string regionname2 = "任务奖励";
            if (flagCalc)
            {
                height_3 = segmentTitleStyle.CalcHeight(new GUIContent(regionname2), contWidth);
            }
            GUI.Label(new Rect(0, resultY, contWidth, height_3), regionname2, segmentTitleStyle);
            resultY += height_3;

            for (int k = 0; k < task.jiangli_shuzhi.Length; ++k)
            {
                // The reward type indexes PackageManager.strEnumReward to get its label, followed
                // by the amount.
                string jiangli_count = "<color=#9fa5c7>" + PackageManager.strEnumReward[(int)(task.jiangli_shuzhi[k].type)] + "：</color> " + task.jiangli_shuzhi[k].count;
                if (flagCalc)
                {
                    height_4[k] = textInfoStyle.CalcHeight(new GUIContent(jiangli_count), contWidth);
                }
                GUI.Label(new Rect(0, resultY, contWidth, height_4[k]), jiangli_count, textInfoStyle);
                resultY += height_4[k];
            }

            if (task.jiangli_wupin.Length > 0)
            {
                float x = 0;
                resultY += X_8;
                // Icons sit in one row: each follows an X_13 gap and is X_55 wide, so at scale 1
                // the first starts at x 13 and the second at 81.
                for (int k = 0; k < task.jiangli_wupin.Length; ++k)
                {
                    x += X_13;
                    Rect iconRect = new Rect(x, resultY, X_55, X_55);

                    GUI.DrawTexture(iconRect, CommonTexture2.PropsBGSquare);

                    if (GUI.Button(iconRect, string.Empty, propBtnStyle))
                    {
                        // The reward opens only when the slider counts the press as a click.
                        if (sliderControl.IsClick)
                        {
                            propId = task.jiangli_wupin[k].id;
                            GUIEvent(107);
                        }
                    }

                    GUI.DrawTexture(iconRect, task.jiangli_wupin[k].propsTexture);
                    GUI.Label(iconRect, task.jiangli_wupin[k].count.ToString(), downNumberStyle);

                    x += X_55;
                }
                resultY += X_55;
            }

            // After one full measuring pass the cache is frozen and sideHeight becomes the larger
            // of resultY and the view height; e.g. 300 of content in a 400 view gives 400.
            if (flagCalc)
            {
                flagCalc = false;
                if (resultY < guiRes.rects[12].height)
                {
                    sideHeight = guiRes.rects[12].height;
                }
                else
                {
                    sideHeight = resultY;
                }
            }

            GUI.EndGroup();
            GUI.EndGroup();
        }

        // The scroll bar is drawn in both views, outside the scroll groups.
        if (sliderControl.IsNeedDrawBar)
        {
            GUI.Label(sliderControl.SliderBarRect(), string.Empty, CommonStyle.sliderBarStyle2);
        }
    }

    private void CalcTaskListHeight()
    {
        slider = 0;
        // One pitch per row plus one for the visit button. For example, 5 rows at pitch 60 give
        // 360, which a 400-high view raises to 400.
        float height = guiRes.rects[11].height * (taskNameList.Length + 1);

        if (height < guiRes.rects[12].height)
        {
            sideHeight = guiRes.rects[12].height;
        }
        else
        {
            sideHeight = height;
        }
    }

    public int CurrentClickButton()
    {
        // Reports currentclientbtnIndex, which starts at -1.
        return currentclientbtnIndex;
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
        // A filterEvent of -1 lets every event through; any other value lets only that one event
        // through.
        if (gdata.filterEvent != -1 && gdata.filterEvent != eventType)
        {
            return;
        }

        // The status and CloseGUI(GUIDef.GUI_TipsInfoGUI) are applied before the focus and input checks, so they take
        // effect even when the click is dropped below.
        Control.guiManager.currentGUIStatusType = eventType;
        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);

        // While the guide manager is active, focus alone is enough. Otherwise the input manager
        // must also report true, or the event is dropped before the sound and the action.
        if (Control.guideManager.GetState())
        {
            if (!gdata.isFocus)
            {
                return;
            }
        }
        else
        {
            if (!gdata.isFocus || !Control.inputManager.GetState())
            {
                return;
            }
        }

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        if (eventType == 101)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_NPCTaskGUI);
        }
        else if (eventType == 102)
        {
            Control.guiManager.CloseGUI();
        }
        else if (eventType == 103)
        {
            // An accept is sent only for a task still in STATE_NONE; in any other state a notice
            // is shown and the window stays open.
            if (task.state != Task.STATE_NONE)
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(false, "此任务已经接受！", string.Empty));
                return;
            }
            Control.guiManager.CloseGUI(GUIDef.GUI_NPCTaskGUI);
            Control.taskManager.RegisterTask(true, task.id);
        }
        else if (eventType == 105)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_NPCTaskGUI);
            Control.taskManager.SubmitTask(true, task.id, 0);
        }
        else if (eventType == 106)
        {
            // A visit is sent only when the NPC is not yet visited and the sign-in manager still
            // has count left; every other case shows a red tip.
            if (npc.isSignIn == true)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "已拜访该NPC！", Color.red, false));
            }
            else
            {
                if (!Control.signInManager.IsUseUpMaxCount())
                {
                    Control.signInManager.SignIn(true, (int)npc.id);
                }
                else
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "今天的拜访次数已用完！", Color.red, false));
                }
            }
        }
        else if (eventType == 107)
        {
            Control.guiManager.OpenGUI(new PropsInfoGUI(propId, false));
        }
        else if (eventType == 108)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, Control.fightGUI.mols[5].open_level + "级开放！", Color.red, false));
        }
        else
        {
            int eventtype = eventType;
            int index = 0;

            // Indices are decoded from the top down: at or above tasks plus functions is a travel
            // row, at or above tasks is a function row, and below that is a task row. With 2 tasks
            // and 3 functions, 4 is function 2 and 6 is travel point 1.
            if (eventtype >= (npc.taskInfos.Count + menuCount))
            {
                index = eventtype - npc.taskInfos.Count - menuCount;
                Control.sceneManager.JumpOpinion(npc.chuansong[index], 3);
                return;
            }
            else if (eventtype >= npc.taskInfos.Count)
            {
                int functionIndex = eventtype - npc.taskInfos.Count;

                // The function's index is stored in npc.indecator before the current GUI closes
                // and the function's UI id opens.
                npc.indecator = npc.functionIndexs[functionIndex];
                index = npc.functionUIID[functionIndex];
                Control.guiManager.CloseGUI();
                Control.guiManager.OpenGUI(index);
            }
            else if (0 <= eventtype && eventtype < npc.taskInfos.Count)
            {
                // The clicked task replaces the task field. The height arrays are sized to its
                // subtasks and numeric rewards, so the detail view can cache one height for each.
                if (Control.taskManager.tasks.TryGetValue(npc.taskInfos[eventtype], out task))
                {
                    height_1 = 0;
                    height_2 = new float[task.subTasks.Length];
                    height_3 = 0;
                    height_4 = new float[task.jiangli_shuzhi.Length];
                    flagCalc = true;

                    if (task.state == Task.STATE_ACCEPTED)
                    {
                        guiType = 3;
                    }
                    else if (task.state == Task.STATE_NONE)
                    {
                        guiType = 1;
                    }
                    else if (task.state == Task.STATE_COMPLETED)
                    {
                        guiType = 2;
                    }
                    else if (task.state == Task.STATE_CANT_ACCEPTE)
                    {
                        // A task the player cannot yet accept only shows the required level. The
                        // view stays on the list because showType and slider are left unchanged.
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, string.Format("当等级达到{0}级时，才可接受该任务！", task.juese_dengji), Color.red, false));
                        return;
                    }
                    slider = 0;
                    showType = false;
                }
            }
        }
    }

    public void SetFoucs(bool ok)
    {
        // Focus is passed to both the window data and the slider, so clicks and scrolling stop
        // together.
        gdata.isFocus = ok;
        sliderControl.SetFoucs(ok);
    }
}

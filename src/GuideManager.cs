//------------------------------------------------------------------------------
// GuideManager.cs 
// 增加了 引导系统  --新手引导，任务引导 等。
//------------------------------------------------------------------------------
using UnityEngine;

/// <summary>
/// Runs a step-by-step tutorial read from a file. It filters GUI events to each step's target,
/// draws an arrow, a moving hand or opens a GUI, and advances on matching server messages or GUI
/// events.
/// </summary>
public class GuideManager {

    /// <summary>
    /// The window id used by both GUI.Window and BringWindowToFront in Draw.
    /// </summary>
    private int id = 888;

    private bool isShowSkipBtn = false;
    private GUIStyle skipBtnStyle = null;

    /// <summary>
    /// The values of GuideData.aniType: an arrow with a text window, a moving hand animation, or
    /// opening a GUI.
    /// </summary>
    private static int ANI_TYPE_ARROW =1;
    private static int ANI_TYPE_ANI = 2;
    private static int ANI_TYPE_UI = 3;
    /// <summary>
    /// The value of activeType that makes Draw compare the current GUI status type with the step's
    /// event type.
    /// </summary>
    private static int ACTIVE_BUTTON = 1;

    public static int OFFSET_GAP_X = 10;
    public static int OFFSET_GAP_Y = 10;
    /// <summary>
    /// Seconds after a step starts before the skip button appears. Until then a countdown is
    /// appended to the step text.
    /// </summary>
    private static int SKIP_GUIDE_TIME = 10;

    /// <summary>
    /// The blink offset, set each frame in Draw and read by Window.
    /// </summary>
    private int offsetx;
    private int offsety;
    /// <summary>
    /// The window size computed in Draw for the current arrow direction.
    /// </summary>
    private float w;
    private float h;

    private int dir;


    /// <summary>
    /// Loaded by StartGuide and indexed by statusStep. Disable sets it back to null.
    /// </summary>
    private GuideData[] guideData;
    private int size;
    private int guideType = 0;

    private int statusStep = 0;

    /// <summary>
    /// isPause and isStop hold the guide on a step whose own flag is set. The next call to
    /// NextGuide clears the held state and moves on, so such a step needs two advance calls.
    /// </summary>
    private bool isEnable = false;

    private bool isPause = false;

    private bool isStop = false;

    /// <summary>
    /// The realtimeSinceStartup value at the start of the step, used for the step's delay and the
    /// skip countdown.
    /// </summary>
    private float startTime = 0f;

    private int timeShow = 0;

    /// <summary>
    /// State 0 jumps to step 2, held, and clears isOpenGUI on every entry except the last so their
    /// GUIs can open again. State 1 jumps to step size-4, held. In both cases the next NextGuide
    /// call lifts the hold and moves on.
    /// </summary>
    public void ChangeStatusStep(int state)
    {
        if (state == 0)
        {
            statusStep = 2;
            isPause = true;
            isStop = false;
            for (int i = 0; i < size - 1; i++)
            {
                guideData[i].isOpenGUI = false;
            }
        }
        else if (state == 1)
        {
            statusStep = size - 4;
            isPause = true;
            isStop = false;
        }
    }

    /// <summary>
    /// 开启引导，读取文件内容
    /// </summary>
    /// <param name="name">要开启的文件名</param>
    public void StartGuide(string name, byte taskState,short type2)
    {
        // Reset before reading, so a missing file leaves no guide data loaded and size 0.
        size = 0;
        guideData = null;
        FileIO file = new FileIO("d", name, true);
        if (!file.CheckFile())
        {
            return;
        }

        if (file.CheckFile())
        {
            // File layout: the guide type, the step count, then for each step the fields in
            // exactly the order read below.
            guideType = file.GetInt();
            size = file.GetInt();
            guideData = new GuideData[size];
            for (int i = 0; i < size; i++)
            {
                guideData[i] = new GuideData();
                guideData[i].guiType = file.GetShort();
                guideData[i].guiEventType = file.GetShort();
                guideData[i].needOpenMenu = file.GetByte();
                guideData[i].aniType = file.GetByte();
                string str1 = file.GetString();
                // The first coordinate pair accepts a ',' or '$' separator, so "120,45" gives x1
                // 120 and y1 45. float.Parse throws on a malformed number.
                if (str1.Contains(","))
                {
                    string[] tmpstr = str1.Split(',');
                    guideData[i].x1 = float.Parse(tmpstr[0]);
                    guideData[i].y1 = float.Parse(tmpstr[1]);
                    tmpstr = null;
                }
                if (str1.Contains("$"))
                {
                    string[] tmpstr = str1.Split('$');
                    guideData[i].x1 = float.Parse(tmpstr[0]);
                    guideData[i].y1 = float.Parse(tmpstr[1]);
                    tmpstr = null;
                }
                // The second pair accepts only ','.
                string str2 = file.GetString();
                if (str2.Contains(","))
                {
                    string[] tmpstr2 = str2.Split(',');
                    guideData[i].x2 = float.Parse(tmpstr2[0]);
                    guideData[i].y2 = float.Parse(tmpstr2[1]);
                    tmpstr2 = null;
                }
                guideData[i].info = file.GetString();
                if (guideData[i].info.Contains("@"))
                {
                    // '@' in the step text stands for a line break.
                    guideData[i].info = guideData[i].info.Replace("@", "\n");
                }
                guideData[i].dir = file.GetByte();
                guideData[i].delayTime = file.GetByte();
                guideData[i].activeType = file.GetByte();
                guideData[i].isPlayerControl = (file.GetByte() == 1) ? true : false;
                guideData[i].isPause = (file.GetByte() == 1) ? true : false;
                guideData[i].isStop = (file.GetByte() == 1) ? true : false;
                guideData[i].isOpenGUI = false;
            }
        }
        file.Close();
        file = null;
        Resource.LoadGuideImage();

        // Skip button textures are loaded here and unloaded again in Disable.
        skipBtnStyle = new GUIStyle();
        skipBtnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys_xinshouyindao_tuichu_up", typeof(Texture2D));
        skipBtnStyle.active.background = (Texture2D)Resources.Load("UI3/sys_xinshouyindao_tuichu_down", typeof(Texture2D));
        skipBtnStyle.stretchHeight = true;
        skipBtnStyle.stretchWidth = true;
        skipBtnStyle.alignment = TextAnchor.MiddleCenter;

        // The start step depends on the task. Talk tasks start at step 0 only while not accepted.
        // Other tasks start at 0 when not accepted, at 3 when accepted, and at size-3 when
        // completed with guideType 0, so size 10 starts at step 7. In any other case the data is
        // loaded but the guide stays off.
        if (type2 == Task.TYPE2_TALK)
        {
            if (taskState == Task.STATE_NONE)
            {
                Enable(0);
            }
        }
        else
        {
            if (taskState == Task.STATE_NONE)
            {
                Enable(0);
            }
            else if (taskState == Task.STATE_ACCEPTED)
            {
                Enable(3);
            }
            else if (taskState == Task.STATE_COMPLETED && guideType == 0)
            {
                Enable(size - 3);
            }
        }
    }

    public bool GetState()
    {
        return isEnable;
    }

    public void Enable(int startStep)
    {
        isEnable = true;
        Control.guiManager.currentGUIStatusType = -1;
        statusStep = startStep;
        // A step that needs the menu toggles the menu button first, just as NextGuide does for
        // each new step.
        if (guideData[statusStep].needOpenMenu == 1)
        {
            Control.fightGUI.ToggleMenuBtn();
        }

        DoGuide(statusStep);
    }

    public void Disable()
    {
        // Only acts while enabled, so a second call does nothing. It restores input, event filters
        // and GUIs, then frees the guide images and skip textures.
        if (isEnable)
        {
            isEnable = false;
            isPause = false;
            isStop = false;
            isShowSkipBtn = false;
            statusStep = 0;
            Control.inputManager.SetEnable(true);
            GuiData fightData = Control.fightGUI.GetGUIData();
            fightData.filterEvent = -1;
            
            Control.guiManager.currentGUIFilterEventType = -1;

            Control.guiManager.RestoreAllGUI();

            guideData = null;
            Resource.LoadGuideImage(false);

            Resources.UnloadAsset(skipBtnStyle.normal.background);
            Resources.UnloadAsset(skipBtnStyle.active.background);
            skipBtnStyle = null;
        }
    }

    public void ResetGuide()
    {
        // Does nothing when no guide is loaded.
        if (guideData == null || guideData.Length == 0)
        {
            return;
        }

        Disable();
    }

    public void HandlerGuiderMessage(int message)
    {
        if (!isEnable)
        {
            return;
        }
        // Only the server message ids listed here advance the guide; every other message is
        // ignored.
        if (message != 11401 && message != 11402
            && message != 11100 && message != 11003
            && message != 11002 && message != 11102
            && message != 14303 && message != 14701
            && message != 14601 && message != 14301
            && message != 14802)
        {
            return;
        }
        ProcessGuide();
    }

    private void DoGuide(int step)
    {
        // A step whose GUI type or event type is -1 is passed over at once. NextGuide may then
        // recurse through several such steps in a row.
        if (guideData[step].guiType == -1 || guideData[step].guiEventType == -1)
        {
            NextGuide();
            return;
        }

        if (guideData[step].guiType == 103)
        {
            SetShow();
        }

        // Limits GUI events to the step's target GUI and event, and lets the player move only if
        // the step allows it.
        Control.guiManager.SetFilterEvent(guideData[step].guiType, guideData[step].guiEventType);
        Control.inputManager.SetEnable(guideData[step].isPlayerControl);

        startTime = Time.realtimeSinceStartup;
        isShowSkipBtn = false;

        // Reads statusStep rather than step; both callers pass statusStep, so the two are equal.
        if (guideData[statusStep].aniType == ANI_TYPE_ANI)
        {
            Graphics.InitMoveData(guideData[statusStep].x1, guideData[statusStep].y1, guideData[statusStep].x2, guideData[statusStep].y2);
        }
    }

    private void NextGuide()
    {
        if (!isStop)
        {
            // A stop step gives control back to the player, clears the fight GUI filter, and holds
            // until the next advance.
            if (guideData[statusStep].isStop)
            {
                Control.inputManager.SetEnable(true);
                GuiData fightData = Control.fightGUI.GetGUIData();
                fightData.filterEvent = -1;
                isStop = true;
                return;
            }
        }
        else
        {
            isStop = false;
        }
        if (!isPause)
        {
            if (guideData[statusStep].isPause)
            {
                isPause = true;
                return;
            }
        }
        else
        {
            isPause = false;
        }

        statusStep++;

        // Moving past the last step switches the guide off.
        if (statusStep >= guideData.Length)
        {
            Disable();
        }
        else
        {
            if (guideData[statusStep].needOpenMenu == 1)
            {
                Control.fightGUI.ToggleMenuBtn();
            }
            DoGuide(statusStep);
        }

    }


    public void ProcessGuide()
    {
        if (isEnable)
        {
            NextGuide();
        }
    }


    public void Draw()
    {
        if (!isEnable || guideData == null)
        {
            return;
        }
        if (isPause)
        {
            return;
        }

        // Nothing is drawn until the step's delayTime seconds have passed. After SKIP_GUIDE_TIME
        // seconds the skip button shows; before that, 3.4 seconds in gives timeShow 10-3=7.
        if (Time.realtimeSinceStartup - startTime < guideData[statusStep].delayTime)
        {
            return;
        }
        if (isStop)
        {
            return;
        }
        if (Time.realtimeSinceStartup - startTime >= SKIP_GUIDE_TIME)
        {
            isShowSkipBtn = true;
            timeShow = 0;
        }
        else
        {
            timeShow = SKIP_GUIDE_TIME - (int)(Time.realtimeSinceStartup - startTime);
        }

        if (guideData[statusStep].aniType == ANI_TYPE_ARROW)
        {
            // The arrow alternates between the gap offset and no offset every 250 ms of each 500
            // ms cycle.
            if ((Utils.GetSystemMillisecond() % 500) < 250)
            {
                offsetx = OFFSET_GAP_X;
                offsety = OFFSET_GAP_Y;
            }
            else
            {
                offsetx = 0;
                offsety = 0;
            }
            dir = guideData[statusStep].dir;


            int x = 0;
            int y = 0;
            float scalex = Utils.scaleX;
            float scaley = Utils.scaleY;
            // If the current GUI is the step's target or the game menu, positions are relative to
            // that GUI's origin and use the UI scale. Otherwise they use the screen origin and the
            // global scale.
            if (Control.guiManager.GetCurrentGUI() != null)
            {
                GuiData guiData = Control.guiManager.GetCurrentGUI().GetGUIData();
                if (guiData.id == guideData[statusStep].guiType || guiData.id == GUIDef.GUI_GameMenuGUI)
                {
                    x = guiData.x;
                    y = guiData.y;
                    scalex = GUIManager.scaleUIX;
                    scaley = GUIManager.scaleUIY;
                }
            }

            // Horizontal arrows are as wide as body, arrow and gap together. The skip button adds
            // a square of side h, and for dir 2 the window moves left by h to make room.
            if (dir == 1 || dir == 2)
            {
                w = (Resource.guideTexture[0].width + Resource.guideTexture[1].width + OFFSET_GAP_X) * Utils.imageScaleX;
                h = Resource.guideTexture[0].height * Utils.imageScaleY;

                if (isShowSkipBtn)
                {
                    if (dir == 1)
                    {
                        GUI.Window(id, new Rect(x + guideData[statusStep].x1 * scalex, y + guideData[statusStep].y1 * scaley, w + h, h), Window, "", GUIStyle.none);
                    }
                    else
                    {
                        GUI.Window(id, new Rect(x + guideData[statusStep].x1 * scalex - h, y + guideData[statusStep].y1 * scaley, w + h, h), Window, "", GUIStyle.none);
                    }
                }
                else
                {
                    GUI.Window(id, new Rect(x + guideData[statusStep].x1 * scalex, y + guideData[statusStep].y1 * scaley, w, h), Window, "", GUIStyle.none);
                }
            }
            else if (dir == 3 || dir == 4)
            {
                // Vertical arrows are as tall as body, arrow and gap together. The skip button
                // adds one body height, and for dir 4 the window moves up by that height.
                w = Resource.guideTexture[0].width * Utils.imageScaleX;
                h = (Resource.guideTexture[0].height + Resource.guideTexture[3].height + OFFSET_GAP_Y) * Utils.imageScaleY;

                if (isShowSkipBtn)
                {
                    if (dir == 3)
                    {
                        GUI.Window(id, new Rect(x + guideData[statusStep].x1 * scalex, y + guideData[statusStep].y1 * scaley, w, h + Resource.guideTexture[0].height * Utils.imageScaleY), Window, "", GUIStyle.none);
                    }
                    else
                    {
                        GUI.Window(id, new Rect(x + guideData[statusStep].x1 * scalex, y + guideData[statusStep].y1 * scaley - Resource.guideTexture[0].height * Utils.imageScaleY, w, h + Resource.guideTexture[0].height * Utils.imageScaleY), Window, "", GUIStyle.none);
                    }
                }
                else
                {
                    GUI.Window(id, new Rect(x + guideData[statusStep].x1 * scalex, y + guideData[statusStep].y1 * scaley, w, h), Window, "", GUIStyle.none);
                }
            }
            GUI.BringWindowToFront(id);
        }
        else if (guideData[statusStep].aniType == ANI_TYPE_ANI)
        {
            Graphics.DrawMoveHand(Resource.moveHandTexture);
        }
        else if (guideData[statusStep].aniType == ANI_TYPE_UI)
        {
            if (!guideData[statusStep].isOpenGUI)
            {
                guideData[statusStep].isOpenGUI = true;
                // GUI steps keep the GUI type and open type in x1 and y1. isOpenGUI makes the GUI
                // open only once per step.
                int guiType = (int)guideData[statusStep].x1;
                int openType = (int)guideData[statusStep].y1;
                Control.guiManager.OpenGUI(guiType, openType);
            }
        }

        // Button steps advance when the GUI manager's current status type equals the step's event
        // type.
        if (guideData[statusStep].activeType == ACTIVE_BUTTON)
        {
            CheckEventActive(Control.guiManager.currentGUIStatusType);
        }

    }

    private void Window(int windowID)
    {
        if (statusStep >= size || Resource.guideTexture == null)
        {
            return;
        }
        // The countdown suffix is added only while timeShow is nonzero.
        string strTime = (timeShow == 0) ? string.Empty : "(" + timeShow + ")";
        if (dir == 1 || dir == 2)
        {
            // guideTexture[dir] is drawn as the arrow for that direction, and the blink offset
            // moves along the arrow's axis.
            Graphics.DrawGuideArraw(offsetx, 0, dir, guideData[statusStep].info + strTime, Resource.guideTexture[0],
                Resource.guideTexture[dir], CommonText.str18middleStyles[11], skipBtnStyle, isShowSkipBtn);
        }
        else
        {
            Graphics.DrawGuideArraw(0, offsety, dir, guideData[statusStep].info + strTime, Resource.guideTexture[0],
                Resource.guideTexture[dir], CommonText.str18middleStyles[11], skipBtnStyle, isShowSkipBtn);
        }
    }

    public void SetShow()
    {
        if (!isEnable)
        {
            return;
        }
    }

    public void CheckEventActive(int eventtype)
    {
        if (guideData == null || isPause || isStop)
        {
            return;
        }

        // On a match, the GUI manager's tracking fields are reset to -1 and the guide moves to the
        // next step.
        if (guideData[statusStep].guiEventType == eventtype)
        {
            Control.guiManager.currentGUIStatusType = -1;
            Control.guiManager.currentGUIType = -1;
            Control.guiManager.currentEventType = -1;
            Control.guiManager.currentGUIFilterEventType = -1;
            NextGuide();
        }
    }
}


/// <summary>
/// One guide step as read by StartGuide. delayTime is in seconds, and isOpenGUI is runtime state
/// that is not read from the file.
/// </summary>
public class GuideData {
    public int guiType;
    public int guiEventType;
    public int needOpenMenu;
    public int aniType;
    public float x1;
    public float y1;
    public float x2;
    public float y2;
    public string info;
    public int dir;
    public float delayTime;
    public int activeType;

    public bool isPlayerControl;
    public bool isPause;
    public bool isStop;
    public bool isOpenGUI;
}

/*
 * Shows a helper window with four tabs, where each tab is a child panel drawn inside the area at
 * guiRes.rects[10]. Init loads the layout and the tab style, then opens the starting panel.
 * MainWindow turns a tab click into GUIEvent(1), which commits the choice and creates that panel
 * if it does not exist yet. Action and Draw reach only the committed panel, but focus changes
 * reach every panel created so far. Panels stay alive across tab switches and are all closed
 * together by Close.
 */
using UnityEngine;

public class HelperMainGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;
    private GUIStyle titleBtnStyle;
    private string[] strTitles = new string[] { "助我成长", "每日登录", "公告栏", "日程助手" };
    /// <summary>
    /// iSelectTitle is the value the SelectionGrid edits each frame, while iStoreSelectTitle is the
    /// committed tab used by Action, Draw and OpenSonGUI. They differ only between a click and its
    /// acceptance or rollback in MainWindow.
    /// </summary>
    private int iSelectTitle;
    private int iStoreSelectTitle;

    public HelperGrowGUI helperGrowGUI = null;
    public HelperDailySignGUI helperDailySignGUI = null;
    public HelperPostGUI helperPostGUI = null;
    public HelperScheduleGUI helperScheduleGUI = null;

    /// <summary>
    /// Makes Action request closure only once after the guide manager reports true, instead of
    /// calling CloseGUI on every frame that state holds.
    /// </summary>
    private bool isDoOnece = false;

    /// <summary>
    /// Both indices start equal, so no change is detected on the first frame. Values outside 0 to 3
    /// open and drive no panel, since every switch here ignores them.
    /// </summary>
    public HelperMainGUI(int iOpenSonGUI = 0)
    {
        iSelectTitle = iOpenSonGUI;
        iStoreSelectTitle = iOpenSonGUI;
    }

    /// <summary>
    /// A panel is created only when its field is null, so returning to a tab reuses the same
    /// instance and its state. The schedule tab needs schedule types first: when that list is null
    /// or empty, it asks the schedule manager to initialise and opens nothing here.
    /// </summary>
    public void OpenSonGUI(int iIndex)
    {
        switch (iIndex)
        {
            case 0:
                if (helperGrowGUI == null)
                {
                    helperGrowGUI = new HelperGrowGUI(this);
                    helperGrowGUI.Init();
                    helperGrowGUI.Open();
                    helperGrowGUI.SetFoucs(true);
                }
                break;
            case 1:
                if (helperDailySignGUI == null)
                {
                    helperDailySignGUI = new HelperDailySignGUI(this);
                    helperDailySignGUI.Init();
                    helperDailySignGUI.Open();
                    helperDailySignGUI.SetFoucs(true);
                }
                break;
            case 2:
                if (helperPostGUI == null)
                {
                    helperPostGUI = new HelperPostGUI(this);
                    helperPostGUI.Init();
                    helperPostGUI.Open();
                    helperPostGUI.SetFoucs(true);
                }
                break;
            case 3:
                if (helperScheduleGUI == null)
                {
                    if (Control.scheduleHelperManager.scheduleTypes == null || Control.scheduleHelperManager.scheduleTypes.Count == 0)
                    {
                        Control.scheduleHelperManager.Init(true, null);
                    }
                    else
                    {
                        OpenHelperScheduleGUI();
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Builds the schedule panel unconditionally; unlike OpenSonGUI, it does not check whether one
    /// already exists.
    /// </summary>
    public void OpenHelperScheduleGUI()
    {
        helperScheduleGUI = new HelperScheduleGUI(this);
        helperScheduleGUI.Init();
        helperScheduleGUI.Open();
        helperScheduleGUI.SetFoucs(true);
    }

    /// <summary>
    /// Called only from Free, so switching tabs never releases a panel.
    /// </summary>
    private void FreeSonGUI()
    {
        if (helperGrowGUI != null)
        {
            helperGrowGUI.Close();
            helperGrowGUI = null;
        }
        if (helperDailySignGUI != null)
        {
            helperDailySignGUI.Close();
            helperDailySignGUI = null;
        }
        if (helperPostGUI != null)
        {
            helperPostGUI.Close();
            helperPostGUI = null;
        }
        if (helperScheduleGUI != null)
        {
            helperScheduleGUI.Close();
            helperScheduleGUI = null;
        }
    }

    private void ActionSonGUI(int index)
    {
        switch (index)
        {
            case 0:
                if (helperGrowGUI != null)
                {
                    helperGrowGUI.Action();
                }
                break;
            case 1:
                if (helperDailySignGUI != null)
                {
                    helperDailySignGUI.Action();
                }
                break;
            case 2:
                if (helperPostGUI != null)
                {
                    helperPostGUI.Action();
                }
                break;
            case 3:
                if (helperScheduleGUI != null)
                {
                    helperScheduleGUI.Action();
                }
                break;
        }
    }

    private void DrawSonGUI(int index)
    {
        switch (index)
        {
            case 0:
                if (helperGrowGUI != null)
                {
                    helperGrowGUI.Draw();
                }
                break;
            case 1:
                if (helperDailySignGUI != null)
                {
                    helperDailySignGUI.Draw();
                }
                break;
            case 2:
                if (helperPostGUI != null)
                {
                    helperPostGUI.Draw();
                }
                break;
            case 3:
                if (helperScheduleGUI != null)
                {
                    helperScheduleGUI.Draw();
                }
                break;
        }
    }

    /// <summary>
    /// Reaches every created panel, not only the visible one.
    /// </summary>
    private void SetSonGUIFoucs(bool ok)
    {
        if (helperDailySignGUI != null)
        {
            helperDailySignGUI.SetFoucs(ok);
        }
        if (helperGrowGUI != null)
        {
            helperGrowGUI.SetFoucs(ok);
        }
        if (helperPostGUI != null)
        {
            helperPostGUI.SetFoucs(ok);
        }
        if (helperScheduleGUI != null)
        {
            helperScheduleGUI.SetFoucs(ok);
        }
    }

    /// <summary>
    /// Child panels read this to turn their local layout into screen positions, and MainWindow
    /// draws the active panel in a group at the same rect.
    /// </summary>
    public Rect SonGUIRect
    {
        get
        {
            return guiRes.rects[10];
        }
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_HelperMainGUI;

        guiRes = new GUIResource("HelperMainGUI", true, -1, -1);

        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        titleBtnStyle = new GUIStyle();
        titleBtnStyle.normal.background = Resources.Load("UI3/sys1_biaoqian_up", typeof(Texture2D)) as Texture2D;
        titleBtnStyle.onNormal.background = Resources.Load("UI3/sys1_biaoqian_down", typeof(Texture2D)) as Texture2D;
        titleBtnStyle.font = CommonFont.commonFont;
        titleBtnStyle.fontSize = CommonFont.normalSize;
        titleBtnStyle.normal.textColor = CommonText.textColors[0];
        titleBtnStyle.active.textColor = CommonText.textColors[2];
        titleBtnStyle.onNormal.textColor = CommonText.textColors[2];
        titleBtnStyle.alignment = TextAnchor.MiddleCenter;

        // Must run after gdata's position is set, because a child Init such as the post panel's
        // reads GetGUIData and SonGUIRect.
        OpenSonGUI(iStoreSelectTitle);
    }

    private void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;

        Resources.UnloadAsset(titleBtnStyle.normal.background);
        Resources.UnloadAsset(titleBtnStyle.onNormal.background);
        titleBtnStyle = null;

        FreeSonGUI();
    }

    public void Open()
    {
        gdata.isShow = true;
    }

    public void Close()
    {
        Free();
    }

    public void Action()
    {
        if (gdata != null && gdata.isFocus)
        {
            ActionSonGUI(iStoreSelectTitle);
        }

        // On the first frame the guide manager reports true, the window asks the GUI manager to
        // close it and sets the flag so later frames skip the call.
        if (Control.guideManager.GetState() && !isDoOnece)
        {
            isDoOnece = true;
            Control.guiManager.CloseGUI(GUIDef.GUI_HelperMainGUI);
        }
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id,
                      new Rect(gdata.x, gdata.y, gdata.width, gdata.height),
                      MainWindow, "",
                      GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void MainWindow(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);

        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        // With one column, the titles form a vertical tab strip. The grid returns a click at once,
        // so the change is checked below before it takes effect.
        iSelectTitle = GUI.SelectionGrid(guiRes.rects[5], iSelectTitle, strTitles, 1, titleBtnStyle);
        if (iSelectTitle != iStoreSelectTitle)
        {
            // A click made while unfocused or with input disabled is rolled back. Example:
            // committed tab is 0 and tab 2 is clicked with focus and input, so GUIEvent(1) commits
            // 2 and creates the post panel; panel 0 stays alive but is no longer drawn.
            if (!gdata.isFocus || !Control.inputManager.GetState())
            {
                iSelectTitle = iStoreSelectTitle;
            }
            else
            {
                GUIEvent(1);
            }
        }

        if (GUI.Button(guiRes.rects[9], "", CommonStyle.closeButtonStyle2))
        {
            GUIEvent(0);
            // Returning here skips drawing the child panel in the frame the close was requested.
            return;
        }

        GUI.BeginGroup(guiRes.rects[10]);
        DrawSonGUI(iStoreSelectTitle);
        GUI.EndGroup();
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
        // The status type is recorded even when the focus and input check then ignores the event.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
        if (eventType == 0)
        {
            // An existing daily sign panel can refuse to let the whole window close.
            if (helperDailySignGUI == null || helperDailySignGUI.CanCloseThisUI())
            {
                Control.guiManager.CloseGUI(GUIDef.GUI_HelperMainGUI);
            }
        }
        else if (eventType == 1)
        {
            // OpenSonGUI does nothing further if the panel for this tab already exists.
            iStoreSelectTitle = iSelectTitle;
            OpenSonGUI(iStoreSelectTitle);
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        SetSonGUIFoucs(ok);
    }
}

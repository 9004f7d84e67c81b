/*
 * Shows a scrollable four-column grid of game servers plus a last-login shortcut, and connects to
 * the server the player picks. Init loads the layout resource, copies the server list from
 * MessageHandler.serverList, sizes the scroll content and builds the slider. Action then reads the
 * slider's scroll offset each update, and Draw lays the grid out at that offset inside a clipped
 * group. A click on a cell or on the last-login box stores selectServer and goes through GUIEvent,
 * which opens a connecting tip and calls the network manager. Close releases the resource and
 * nulls gdata, after which Draw and Action do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ServerSelectGUI : IGUI
{
    private GUIResource guiRes;

    private GuiData gdata;

    /// <summary>
    /// Holds the non-null servers in the order received; each entry's index in this list fixes its
    /// grid cell.
    /// </summary>
    private List<ServerInfo> lAllServers;
    /// <summary>
    /// Holds the entry whose id matched the last-login id; it stays null when nothing matches or
    /// the id is -1.
    /// </summary>
    private ServerInfo lastLoginServer;
    /// <summary>
    /// Target of the next connect request, set by either kind of click just before GUIEvent runs.
    /// </summary>
    private ServerInfo selectServer;

    //slider控件
    private SliderControl sliderControl_ALL;
    /// <summary>
    /// Vertical offset of the scrolled content, written by Action and used as the inner group's y
    /// in ServerMainWindow.
    /// </summary>
    private float fSliderY_ALL;
    /// <summary>
    /// Height of all grid rows together; the slider scrolls within this height.
    /// </summary>
    private float fTotalHeight_ALL;

    public ServerSelectGUI()
    {
    }

    public void Open()
    {
        gdata.isShow = true;
        // Besides showing the window, this switches the global game status to server selection.
        Control.gameStatus = Control.STATUS_SELECT_SERVER;
    }

    public void Close()
    {
        // gdata is nulled here, so Draw and Action stop; the object needs Init again before it can
        // be reused.
        Free();
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.id = GUIDef.GUI_ServerSelectGUI;
        gdata.isShow = false;

        guiRes = new GUIResource("ServerSelectGUI");
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        // Must run before the height computation below, since it builds lAllServers.
        SetServerList(MessageHandler.serverList.GetAllServer(), MessageHandler.serverList.LastServerID());

        if (lAllServers != null)
        {
            // A float count keeps the division below from truncating: 9 servers give 9 / 4 = 2.25,
            // which rounds up to 3 rows of rects[47].height, and an empty list gives a height of
            // 0.
            float count = lAllServers.Count;
            fTotalHeight_ALL = Mathf.Ceil(count / 4) * guiRes.rects[47].height;
        }
        // The slider area is rects[39] moved from window to screen coordinates by adding the
        // window origin.
        sliderControl_ALL = new SliderControl(new Rect(gdata.x + guiRes.rects[39].x, gdata.y + guiRes.rects[39].y, guiRes.rects[39].width, guiRes.rects[39].height), Control.inputManager);
    }
    private void Free()
    {
        gdata = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        sliderControl_ALL = null;
    }
    public void Action()
    {
        if (gdata != null && gdata.isFocus)
        {
            // Passes the total content height and one row's height, and stores the returned
            // offset; this runs only while the window has focus.
            fSliderY_ALL = sliderControl_ALL.SliderUpDown(fTotalHeight_ALL, guiRes.rects[47].height);
        }
    }
    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ServerMainWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }
    private void ServerMainWindow(int windowID)
    {
        //大背景
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);

        //中图片
        GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);

        //label
        GUI.Label(guiRes.rects[6], "服务器列表", CommonText.str18middleStyles[0x0]);

        //滑条
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[36]);

        //按钮图片
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]); //进入游戏
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
        GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);
        GUI.DrawTexture(guiRes.rects[20], guiRes.images[4]);
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
        GUI.DrawTexture(guiRes.rects[23], guiRes.images[23]);

        //滑条区域
        GUI.BeginGroup(guiRes.rects[39]);

        // The inner group is as tall as all rows and is shifted by the scroll offset, while the
        // outer group at rects[39] clips it to the visible area.
        GUI.BeginGroup(new Rect(0, fSliderY_ALL, guiRes.rects[39].width, fTotalHeight_ALL));

        if (lAllServers != null)
        {
            for (int i = 0; i < lAllServers.Count; i++)
            {
                if (lAllServers[i] == null) continue;
                // Layout rects are in window coordinates, so the group origin rects[39] is
                // subtracted. Cell i sits in column i % 4 and row i / 4: for i = 6 that is column
                // 2, row 1, so x is 2 cell widths and y is 1 cell height, each less the group
                // origin.
                float xoffset = (i % 4) * guiRes.rects[47].width - guiRes.rects[39].x;
                float yoffset = ((i - (i % 4)) / 4) * guiRes.rects[47].height - guiRes.rects[39].y;
                //服务器选择框背景
                GUI.DrawTexture(
                    new Rect(guiRes.rects[21].x + xoffset,
                        guiRes.rects[21].y + yoffset,
                        guiRes.rects[21].width,
                        guiRes.rects[21].height), guiRes.images[21]);

                GUI.Label(
                    new Rect(guiRes.rects[16].x + xoffset,
                        guiRes.rects[16].y + yoffset,
                        guiRes.rects[16].width,
                        guiRes.rects[16].height), lAllServers[i].name, CommonText.str18leftStyles[0]);

                // Status 10, 0, 1 and 2 each get their own label and style; any other status shows
                // no label.
                if (lAllServers[i].status == 10)
                {
                    GUI.Label(
                        new Rect(guiRes.rects[9].x + xoffset,
                             guiRes.rects[9].y + yoffset,
                             guiRes.rects[9].width,
                             guiRes.rects[9].height), "(维护)", CommonText.str18rightStyles[9]);
                }

                //服务器状态
                else if (lAllServers[i].status == 0)
                {
                    GUI.Label(
                        new Rect(guiRes.rects[9].x + xoffset,
                            guiRes.rects[9].y + yoffset,
                            guiRes.rects[9].width,
                            guiRes.rects[9].height), "(良好)", CommonText.str18rightStyles[10]);
                }
                else if (lAllServers[i].status == 1)
                {
                    GUI.Label(
                        new Rect(guiRes.rects[9].x + xoffset,
                           guiRes.rects[9].y + yoffset,
                           guiRes.rects[9].width,
                           guiRes.rects[9].height), "(正常)", CommonText.str18rightStyles[7]);
                }
                else if (lAllServers[i].status == 2)
                {
                    GUI.Label(
                        new Rect(guiRes.rects[9].x + xoffset,
                           guiRes.rects[9].y + yoffset,
                           guiRes.rects[9].width,
                           guiRes.rects[9].height), "(爆满)", CommonText.str18rightStyles[9]);
                }

                //服务器选择按钮
                if (GUI.Button(new Rect(guiRes.rects[21].x + xoffset,
                     guiRes.rects[21].y + yoffset,
                     guiRes.rects[21].width,
                     guiRes.rects[21].height),
                     string.Empty, CommonStyle.rectEmptyButtonStyle))
                {
                    // A press on a cell selects a server only when the slider reports IsClick.
                    if (sliderControl_ALL.IsClick)
                    {
                        selectServer = lAllServers[i];
                        GUIEvent((int)SERVERSELECT_BUTTON.ENTER_BUTTON);
                    }
                }

                //新服务器标打示
                if (lAllServers[i].type == 0)
                {
                    // Type 0 and type 1 draw different badge images in the same slot; other types
                    // draw no badge.
                    GUI.DrawTexture(new Rect(guiRes.rects[33].x + xoffset, guiRes.rects[33].y + yoffset, guiRes.rects[33].width, guiRes.rects[33].height), guiRes.images[33]);
                }
                else if (lAllServers[i].type == 1)
                {
                    GUI.DrawTexture(new Rect(guiRes.rects[33].x + xoffset, guiRes.rects[33].y + yoffset, guiRes.rects[33].width, guiRes.rects[33].height), guiRes.images[73]);
                }

            }
        }
        GUI.EndGroup();
        // Drawn in the outer group after the inner one ends, so the arrow does not move with the
        // scrolled content.
        if (sliderControl_ALL != null) sliderControl_ALL.DrawFlashingArrow(false);
        GUI.EndGroup();

        //版本号
        GUI.DrawTexture(guiRes.rects[90], guiRes.images[90]);
        GUI.Label(guiRes.rects[30], "程序版本：" + Control.updateManager.clientVer, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[38], "资源版本：" + Control.updateManager.dataPackageVer, CommonText.str18leftStyles[2]);

        //上次登陆
        GUI.Label(guiRes.rects[8], "上次登录：", CommonText.str18leftStyles[10]);
        // The box background is drawn even when there is no last-login server; the name and button
        // appear only when one was found.
        GUI.DrawTexture(guiRes.rects[7], guiRes.images[21]);
        if (lastLoginServer != null)
        {
            GUI.Label(guiRes.rects[14], lastLoginServer.name, CommonText.str18middleStyles[0x0]);
            if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                // Unlike the grid cells, this button does not check the slider's IsClick.
                selectServer = lastLoginServer;
                GUIEvent((int)SERVERSELECT_BUTTON.ENTER_BUTTON);
            }
        }
        if (GUI.Button(guiRes.rects[1], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent((int)SERVERSELECT_BUTTON.QUIT_BUTTON);
        }
    }


    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }
    public GuiData GetGUIData()
    {
        return gdata;
    }
    public int CurrentClickButton()
    {
        return 0;
    }
    public void GUIEvent(int eventType)
    {
        // The event type is recorded before the focus and input checks, so it is stored even when
        // the click is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
        {
            return;
        }

        // While the GUI manager holds a tips window, a click does nothing beyond the recorded
        // status.
        if (Control.guiManager.tipsInfoGUI != null) return;
        Control.audioManager.PlayUISound("ui/sg_yx_dianji");

        Control.sceneManager.GetCamera();
        // Event 0 closes every GUI and returns to ServerFirstChoiceGUI.
        if (eventType == 0)
        {
            Control.guiManager.CloseAllGUI();
            ServerFirstChoiceGUI fgui = new ServerFirstChoiceGUI(false);
            Control.guiManager.OpenGUI(fgui);
        }
        else if (eventType == 1)
        {
            // Event 1 needs a selected server: it shows a connecting tip and then asks the network
            // manager to connect to that server's ip and port. With no server selected, nothing
            // happens.
            if (selectServer != null)
            {
                TipsInfoGUI tips = new TipsInfoGUI(1, 20, "正在连接服务器...", true);
                Control.guiManager.OpenGUI(tips);
                Control.netManager.ConnectServer(selectServer.ip, (int)selectServer.port);
            }
        }
    }
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
        // Focus is passed on to the slider as well.
        sliderControl_ALL.SetFoucs(ok);
    }
    private void SetServerList(ServerInfo[] allServer, int lastLoginID)
    {
        // Builds a fresh list on each call; a null array leaves it empty and skips the last-login
        // lookup.
        lAllServers = new List<ServerInfo>();
        if (allServer == null) return;
        for (int i = 0; i < allServer.Length; i++)
        {
            // Null entries are dropped, so list indices can differ from array indices.
            if (allServer[i] == null) continue;
            lAllServers.Add(allServer[i]);
        }
        // -1 means there is no last login; otherwise the first server with that id wins.
        if (lastLoginID == -1) return;
        for (int i = 0; i < allServer.Length; i++)
        {
            if (allServer[i] != null && allServer[i].id == lastLoginID)
            {
                lastLoginServer = allServer[i];
                break;
            }
        }
    }
}

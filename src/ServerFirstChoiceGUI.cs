/*
 * Shows the server that login will connect to, with buttons to enter the game, change server, open
 * the notice window, go back, and on one pay channel open a policy page. Init picks a default
 * server through SetServerList. Open saves the login account, saves or clears the password
 * depending on the remember flag, and can also open the notice window. Each click goes through
 * GUIEvent, which ignores input while unfocused, while input is off, or while a tips window is
 * showing.
 */
using System;
using UnityEngine;

public class ServerFirstChoiceGUI : IGUI
{
    private GUIResource guiRes;
    private GuiData gdata;

    ServerInfo selectServer = null;

    /// <summary>
    /// Set from the constructor argument, which defaults to true. It decides whether Open also
    /// opens the server notice window.
    /// </summary>
    bool isNeedOpenPostGUI;
    public ServerFirstChoiceGUI(bool isNeedPost = true)
    {
        isNeedOpenPostGUI = isNeedPost;
    }

    public void Open()
    {
        gdata.isShow = true;

        // The password is kept only when the remember-password flag is set. Otherwise any stored
        // password is removed.
        Config.SaveUsername(PlayerManager.strLoginAccount);

        if (Config.GetRememberPwdFlag())
        {
            Config.SavePassword(PlayerManager.strLoginPwd);
        }
        else
        {
            Config.UnSavePassword();
        }
        Control.gameStatus = Control.STATUS_LOGIN;

        if (isNeedOpenPostGUI)
            Control.guiManager.OpenGUI(new ServerSelectPostGUI());
    }

    public void Close()
    {
        Free();
    }

    public void Init()
    {
        gdata = new GuiData();
        gdata.id = GUIDef.GUI_ServerFirstChoiceGUI;
        gdata.isShow = false;

        guiRes = new GUIResource("ServerFirstChoiceGUI", true, -1, -1);
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        SetServerList(MessageHandler.serverList.GetAllServer(), MessageHandler.serverList.LastServerID());
    }

    void Free()
    {
        gdata = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
    }

    public void Action()
    {

    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ServerMainWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    void ServerMainWindow(int windowID)
    {
        GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);

        // With no server chosen, a message replaces the server name, and a gray "enter game"
        // button is drawn whose click result is ignored, so entering is impossible.
        if (selectServer != null)
        {
            GUI.Label(guiRes.rects[16], selectServer.name, CommonText.str18leftStyles[0]);
            // Server type 0 and type 1 each show their own badge, and other types show none.
            if (selectServer.type == 0)
                GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
            else if (selectServer.type == 1)
                GUI.DrawTexture(guiRes.rects[73], guiRes.images[73]);
            GUI.Label(guiRes.rects[3], "点击换区", CommonText.str18middleStyles[2]);
            // A transparent button sits on the same rect as the "change server" label, so the
            // label itself acts as the click target.
            if (GUI.Button(guiRes.rects[3], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                GUIEvent(3);
                return;
            }
            if (GUI.Button(guiRes.rects[53], "进入游戏", CommonStyle.buttonGreenStyle2))
            {
                GUIEvent(1);
                return;
            }
        }
        else
        {
            GUI.Label(guiRes.rects[16], "当前无可用服务器，请留意系统公告", CommonText.str14middleStyles[9]);
            GUI.Button(guiRes.rects[53], "进入游戏", CommonStyle.buttonGrayStyle2);
        }
        GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);

        GUI.Label(guiRes.rects[30], "程序版本：" + Control.updateManager.clientVer, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[38], "资源版本：" + Control.updateManager.dataPackageVer, CommonText.str18leftStyles[2]);

        Graphics.DrawFlashTexture(guiRes.rects[11], guiRes.images[11]);
        if (GUI.Button(guiRes.rects[11], string.Empty, CommonStyle.rectEmptyButtonStyle))
        {
            GUIEvent(2);
            return;
        }

        if (GUI.Button(guiRes.rects[15], string.Empty, CommonStyle.returnButtonStyle2))
        {
            GUIEvent(0);
            return;
        }

        // The policy link is drawn and clickable only when the pay channel equals this one channel
        // constant, so event 4 cannot happen on other channels.
        if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA)
        {
            GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
            GUI.Label(guiRes.rects[4], "운영정책", CommonText.str18middleStyles[0]);
            if (GUI.Button(guiRes.rects[4], string.Empty, CommonStyle.rectEmptyButtonStyle))
            {
                GUIEvent(4);
            }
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
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus || !Control.inputManager.GetState())
            return;
        // A tips window such as the "connecting" message blocks all clicks, which stops repeated
        // connection attempts.
        if (Control.guiManager.tipsInfoGUI != null)
            return;

        Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);

        Control.sceneManager.GetCamera();
        if (eventType == 0)//返回
        {
            Control.guiManager.CloseAllGUI();
            // Going back closes every window. It then either reopens the account login window or,
            // when that login mode is enabled, hands control to the logo status.
            if (!Config.enableUCLogin)
            {
                Control.gameStatus = Control.STATUS_LOGIN;
                Control.guiManager.OpenGUI(new UserLoginGUI());
            }
            else
            {
                Control.gameStatus = Control.STATUS_LOGO;
            }

        }
        else if (eventType == 1)//登录游戏
        {
            if (selectServer != null)
            {
                // Shows the connecting tips window before starting the connection. While that
                // window is open, the check above blocks further clicks.
                TipsInfoGUI tipsInfoGUI = new TipsInfoGUI(1, 20, "正在连接服务器...", true);
                Control.guiManager.OpenGUI(tipsInfoGUI);
                Control.netManager.ConnectServer(selectServer.ip, selectServer.port);
            }
        }
        else if (eventType == 2)//公告
        {
            Control.guiManager.OpenGUI(new ServerSelectPostGUI());
        }
        else if (eventType == 3)//换区
        {
            Control.guiManager.CloseAllGUI();
            ServerSelectGUI serverSelectGUI = new ServerSelectGUI();
            Control.guiManager.OpenGUI(serverSelectGUI);
        }
        else if (eventType == 4)//运营政策
        {
            Control.guiManager.OpenGUI(new YunYingZhengCeGUI(false));
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }

    /// <summary>
    /// Chooses the default server in priority order: the last-logged-in id, then the first type 0
    /// server, then the first type 1 server, then the first entry. For example, with last id 5
    /// absent and types [2, 1, 0], the third server is picked. A null or empty list leaves
    /// selectServer null.
    /// </summary>
    void SetServerList(ServerInfo[] allServer, int lastLoginID)
    {
        selectServer = null;

        //默认取最后登录的服务器，如果没有，则按优先级选取。
        if (lastLoginID != -1 && allServer != null && allServer.Length > 0)
        {
            foreach (ServerInfo item in allServer)
            {
                if (item.id == lastLoginID)
                {
                    selectServer = item;
                    break;
                }
            }
        }

        //按优先级取服务器(火爆和新服)
        if (selectServer == null && allServer != null && allServer.Length > 0)
        {
            //火爆服务器
            foreach (ServerInfo item in allServer)
            {
                if (item.type == 0)
                {
                    selectServer = item;
                    break;
                }
            }

            //新服
            if (selectServer == null)
            {
                foreach (ServerInfo item in allServer)
                {
                    if (item.type == 1)
                    {
                        selectServer = item;
                        break;
                    }
                }
            }

            //第一个服务器
            if (selectServer == null)
                selectServer = allServer[0];
        }
    }
}

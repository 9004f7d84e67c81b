/*
 * A scene component that polls MessageHandler each frame for the state of the pending network
 * request and reacts to it. While a request is pending it disables input and draws a full-screen
 * overlay with a busy animation. When none is pending it enables input again, unless the guide
 * manager is active. On failure, ProcessReqFail resets state tied to the failed protocol and picks
 * a message code, and Update opens the matching notice; Show lets other code put up the overlay
 * with a line of text.
 */
using UnityEngine;

public class NetworkReqGUI : MonoBehaviour
{
    /// <summary>
    /// -2 matches none of the states that Update handles, so OnGUI draws no overlay before the
    /// first poll.
    /// </summary>
    private int req = -2;
    private GUIStyle string22Style1;
    private GUIStyle string22Style2;

    /// <summary>
    /// Set by Show; keeps the overlay up even when no request is pending.
    /// </summary>
    public static bool isShow;
    public static string showInfo;

    public NetworkReqGUI()
    {

    }

    void Start()
    {
        string22Style1 = new GUIStyle();
        string22Style1.font = CommonFont.commonFont;
        string22Style1.fontSize = CommonFont.bigSize;
        string22Style1.normal.textColor = Color.yellow;
        string22Style1.alignment = TextAnchor.MiddleCenter;

        string22Style2 = new GUIStyle();
        string22Style2.font = CommonFont.commonFont;
        string22Style2.fontSize = CommonFont.bigSize;
        string22Style2.normal.textColor = Color.black;
        string22Style2.alignment = TextAnchor.MiddleCenter;
    }

    void Update()
    {
        req = MessageHandler.isHaveReq();
        if (req == 1)
        {
            Control.inputManager.SetEnable(false);
        }
        else if (req == 0)
        {
            if (Control.guideManager.GetState() == false)
                Control.inputManager.SetEnable(true);
        }
        else if (req == -1)
        {
            // Code 11 picks its dialog by pay channel, 12 gets its own notice, and 10 gets a plain
            // retry notice.
            int eventtype = ProcessReqFail(MessageHandler.GetReqProtocol());
            if (eventtype == 11)
            {
                if (Config.CHANNEL_PAY == Config.CHANNEL_ANZHUOYI)
                {
                    Control.guiManager.OpenGUI(new ShowPayInfoGUI("网络出现延时，请再试一次！"));
                }
                else
                {
                    Control.guiManager.OpenGUI(new ShowInfoGUI(false, "网络出现延时，请再试一次！"));
                }
            }
            else if (eventtype == 12)
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(false, "网络出现延时，请稍后等待充值结果，或者重新登录刷新充值数据！"));
            }
            else if (eventtype == 10)
            {
                Control.guiManager.OpenGUI(new ShowInfoGUI(false, "网络出现延时，请再试一次！"));
            }

            // The overlay text is cleared after every failure.
            showInfo = null;
        }
    }

    void OnGUI()
    {
        if (req == 1 || isShow)
        {
            // A very low depth together with BringWindowToFront keeps this full-screen window
            // above the others while it is drawn.
            GUI.depth = -1000000;
            GUI.Window(999999, new Rect(0, 0, Screen.width, Screen.height), Draw, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(999999);
        }
    }

    private void Draw(int id)
    {
        if (Resource.delayAniTexture != null)
        {
            Graphics.DrawRotateAni(-1, -1, Resource.delayAniTexture);
        }

        if (showInfo != null)
        {
            // Width is estimated at 22 pixels per character; 10 characters give 220, centred and
            // raised 44 above the vertical middle. The black copy, offset by one pixel, is drawn
            // first as a shadow under the yellow text.
            int resultWidth = showInfo.Length * 22;
            int resultX = (Screen.width - resultWidth) / 2;
            int resultY = (Screen.height - 22) / 2 - 44;

            GUI.Label(new Rect(resultX + 1, resultY + 1, resultWidth, 22), showInfo, string22Style2);
            GUI.Label(new Rect(resultX, resultY, resultWidth, 22), showInfo, string22Style1);
        }
    }

    private int ProcessReqFail(int id)
    {
        // 10 is the default. 14106 maps to 11 and 11020 to 12, while the other listed ids only
        // reset related state.
        int ret = 10;
        if (id == MessageHandler.S2C_LOGIN)
        {
            Control.gameStatus = Control.STATUS_LOGO;
            Control.isLoginReturn = false;
        }
        else if (id == 11200)
        {
            Control.guiManager.CloseGUI(GUIDef.GUI_PropsInfoGUI);
            Control.guiManager.CloseGUI(GUIDef.GUI_GameMenuGUI);
        }
        else if (id == 10600)
        {
            Control.actorManager.BackToSelectServer();
        }
        else if (id == 15613 || id == 15614)
        {
            AlphardSystemManager.isPracticeWuXingOneKey = false;
            AlphardSystemManager.iPracticeWuXingTimes = 0;
        }
        else if (id == 14106)
        {
            ret = 11;
        }
        else if (id == 11020)
        {
            ret = 12;
        }
        else if (id == 14304 || id == 14303)
        {
            Control.spiritManager.isStrengthBtnEnable = true;
        }
        else if (id == 14301 || id == 14302)
        {
            Control.spiritManager.isTrainBtnEnable = true;
        }
        // The guide manager is disabled on every failure, whatever the id.
        Control.guideManager.Disable();
        return ret;
    }

    public static void Show(string info, bool isshow)
    {
        isShow = isshow;
        showInfo = info;
    }
}

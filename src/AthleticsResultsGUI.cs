/*
 * Shows the results window after each round of an arena match and applies its rewards.
 * InitAttribute parses a server message into static state: round counts, per-player stats for both
 * teams and reward values. Draw opens a Unity IMGUI window whose callback lays out headers and
 * then one row per team member. Closing happens through the close button or, via Action, when a
 * ten-second timer runs out. Both paths either hand off to the end-of-match flow or start the
 * countdown to the next round. Clear resets the shared static state once the match is over.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class AthleticsResultsGUI : IGUI
{
    /// <summary>
    /// One player's line in the stats table, filled in the order the fields are read from the
    /// message; script stays null when the actor manager does not know the role id.
    /// </summary>
    private class Member
    {
        public long lRoleId;
        public string strName;
        public string generalName;
        public int iLevel;
        public int iKill;
        public int iDeath;
        public int iSurHp;
        public int iExport;
        public MilitaryState script;
    }

    private GuiData guiData;
    private GUIResource guiRes;
    private bool isWeWin;
    private int iBureauWinFlag;
    private bool isAutoOpen;
    /// <summary>
    /// Seconds left before the window closes itself; InitAttribute sets it to 10, Action counts it
    /// down, and -1 means no timer is running.
    /// </summary>
    private float fAutoClose = -1.0f;

    private AthleticsResultsGUI() { }

    //竞技每场时间间隔
    public static float ATHLETICS_INTER = 30f;

    /// <summary>
    /// These statics outlive any one window instance and keep the last round's data until Clear
    /// runs or the next message overwrites them.
    /// </summary>
    private static bool isAthleticsEnd;
    private static Member[] myTeam;
    private static Member[] otherTeam;
    private static string myResult;
    private static string otherResult;
    private static int iAllBureau;
    private static int iWinBureau;
    private static string strShengwang;
    private static string strGold;

    private static AthleticsResultsGUI athleticsResults;

    /// <summary>
    /// Lazily created singleton; InitAttribute returns this same stored instance.
    /// </summary>
    public static AthleticsResultsGUI Instance()
    {
        if (athleticsResults == null)
        {
            athleticsResults = new AthleticsResultsGUI();
        }
        return athleticsResults;
    }

    /// <summary>
    /// Reads the message in a fixed order: four bytes for round count, our wins, round-win flag and
    /// end flag, then two short-prefixed member lists, then a short-prefixed list of
    /// byte-key/int-value rewards. Any change to the server layout must be mirrored here step for
    /// step.
    /// </summary>
    public AthleticsResultsGUI InitAttribute(Message msg)
    {
        // Cancels any pending round countdown; ReadyNextBureauAthletics may set a new one when the
        // window closes.
        PvpPromptGUI.fCountDown = -1;
        isAutoOpen = true;
        iAllBureau = msg.GetByte();      //几场
        iWinBureau = msg.GetByte();      //我方赢场数

        iBureauWinFlag = msg.GetByte();  //当局胜利标记 1我胜 0敌胜

        isAthleticsEnd = msg.GetByte() == 1;  //竞技是否结束  

        // Restarts the auto-close timer each time a result message arrives.
        fAutoClose = 10f;

        if (isAthleticsEnd)
        {
            // A tie counts as a loss: with 4 rounds and 2 wins, 2 > 2 is false.
            isWeWin = iWinBureau > iAllBureau - iWinBureau ? true : false;         //我方胜利

            PvpPromptGUI.iStatus = EPvpState.Ending;
            Control.actorManager.PvpReady(false, true);
        } 

        // Losses are derived, not sent. With 3 rounds and 2 wins, ours reads "2胜1负" and theirs
        // "1胜2负"; the clamp keeps a negative count out of the text.
        int iLose = iAllBureau - iWinBureau;
        if (iLose < 0)
        {
            iLose = 0;
        }
        myResult = string.Format("{0}胜{1}负", iWinBureau, iLose);
        otherResult = string.Format("{0}胜{1}负", iLose, iWinBureau);

        //自己战绩
        myTeam = new Member[msg.GetShort()];
        for (int i = 0; i < myTeam.Length; i++)
        {
            myTeam[i] = new Member();
            myTeam[i].lRoleId = msg.GetLong();
            myTeam[i].strName = msg.GetString();
            myTeam[i].generalName = msg.GetString();
            myTeam[i].iLevel = msg.GetByte();
            myTeam[i].iKill = msg.GetByte();
            myTeam[i].iDeath = msg.GetByte();
            myTeam[i].iSurHp = msg.GetInt();
            myTeam[i].iExport = msg.GetInt();

            // Links the row to the live actor script when that role is present in the scene.
            if (Control.actorManager.allActorScript.ContainsKey(myTeam[i].lRoleId))
            {
                myTeam[i].script = (MilitaryState)Control.actorManager.allActorScript[myTeam[i].lRoleId];
            }
            
        }


        //敌方战绩
        otherTeam = new Member[msg.GetShort()];
        for (int i = 0; i < otherTeam.Length; i++)
        {
            otherTeam[i] = new Member();
            otherTeam[i].lRoleId = msg.GetLong();
            otherTeam[i].strName = msg.GetString();
            otherTeam[i].generalName = msg.GetString();
            otherTeam[i].iLevel = msg.GetByte();
            otherTeam[i].iKill = msg.GetByte();
            otherTeam[i].iDeath = msg.GetByte();
            otherTeam[i].iSurHp = msg.GetInt();
            otherTeam[i].iExport = msg.GetInt();

            if (Control.actorManager.allActorScript.ContainsKey(otherTeam[i].lRoleId))
            {
                otherTeam[i].script = (MilitaryState)Control.actorManager.allActorScript[otherTeam[i].lRoleId];
            }
        }


        // Defaults so the reward labels still show zero when the message carries no such reward.
        strShengwang = "声望:0";
        strGold = "黄金:0";
        //奖励
        int iNum = msg.GetShort();
        // Every reward entry is applied to the player, whatever its key; only the two known keys
        // also update a label and the statistics. If a key repeats, each value is applied and the
        // last one sets the label.
        for (int i = 0; i < iNum; i++)
        {
            int key = msg.GetByte();
            int val = msg.GetInt();

            if (key == (int)PlayerManager.EnumPlayerValue.ShengWang)
            {
                strShengwang = string.Format("声望:{0}", val);
                Statistics.OnReward(val, "竞技>声望");
            }
            else if (key == (int)PlayerManager.EnumPlayerValue.Huangjin)
            {
                strGold = string.Format("黄金:{0}", val);
                Statistics.OnReward(val, "竞技>黄金");
            }
            

            Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)key, val, 1);
        }

        return athleticsResults;
    }


    /// <summary>
    /// Builds the hidden, single-instance window and sizes it two pixels smaller than the resource.
    /// Open depends on the guiData created here.
    /// </summary>
    public void Init()
    {
        guiData = new GuiData();
        guiData.isShow = false;
        guiData.id = GUIDef.GUI_AthleticsResultsGUI;
        guiData.isSingleUI = true;
        guiRes = new GUIResource("AthleticsResultsGUI", true, 1, 1);
        guiData.width = guiRes.width - 2;
        guiData.height = guiRes.height - 2;
        iBureauWinFlag = -1;
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    /// <summary>
    /// Frees the texture resource and drops guiData, so Draw stops at once; Init has to run again
    /// before the next Open.
    /// </summary>
    public void Close()
    {
        guiData.isShow = false;
        guiData = null;
        guiRes.Free();
    }

    /// <summary>
    /// Per-frame timer. Once it reaches zero it resets itself to -1, then clears isAutoOpen so a
    /// later close-button press cannot run the hand-off a second time.
    /// </summary>
    public void Action()
    {
        if (fAutoClose > 0f)
        {
            fAutoClose -= Time.deltaTime;
            if (fAutoClose <= 0f)
            {
                fAutoClose = -1f;
                isAutoOpen = false;

                // At the end of the match, spectator info is reset and the fight view gets a
                // 10-second countdown. Between rounds, the next round's countdown is prepared
                // instead.
                if (isAthleticsEnd)
                {
                    //在结算界面十秒自己关闭  防止玩家不点确定；
                    Control.fightGUI.SpectatorInfoReset();

                    Control.fightGUI.fFubenCountDownTime = 10f;
                    Control.actorManager.PvpReady(false, true);
                }
                else
                {
                    ReadyNextBureauAthletics();
                }

                // Closes by id, unlike the close button, which closes the current GUI.
                Control.guiManager.CloseGUI(GUIDef.GUI_AthleticsResultsGUI);
            }
        }
    }

    //画战绩
    private void AthleticsEnding(int windowId)
    {
        //背景
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        //我方战绩
        GUI.DrawTexture(guiRes.rects[104], guiRes.images[104]);
        GUI.Label(guiRes.rects[105], "我方战况：", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[106], myResult, CommonText.str18leftStyles[2]);

        //画门把的胜利或失败
        if (isAthleticsEnd)
        {
            if (isWeWin)
            {
                GUI.DrawTexture(guiRes.rects[114], guiRes.images[114]);
            }
            else
            {
                GUI.DrawTexture(guiRes.rects[112], guiRes.images[114]);
            }
        }

        //对方战绩
        GUI.DrawTexture(guiRes.rects[130], guiRes.images[104]);
        GUI.Label(guiRes.rects[107], "敌方战况：", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[108], otherResult, CommonText.str18leftStyles[2]);

        GUI.DrawTexture(guiRes.rects[109], guiRes.images[104]);
        GUI.Label(guiRes.rects[122], "我方", CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[115], "角色名", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[116], "武将类型", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[117], "等级", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[118], "击杀人数", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[119], "死亡次数", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[120], "剩余血量", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[121], "总输出", CommonText.str18leftStyles[0]);

        DrawMyTeam();

        GUI.DrawTexture(guiRes.rects[124], guiRes.images[104]);
        GUI.Label(guiRes.rects[179], "敌方", CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[126], "角色名", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[127], "武将类型", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[128], "等级", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[125], "击杀人数", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[129], "死亡次数", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[154], "剩余血量", CommonText.str18leftStyles[0]);
        GUI.Label(guiRes.rects[155], "总输出", CommonText.str18leftStyles[0]);

        DrawOtherTeam();

        // A click passes the event on and returns at once, so the reward labels and footer are not
        // drawn in that frame.
        if (GUI.Button(guiRes.rects[3], "", CommonStyle.closeButtonStyle2))
        {
           GUIEvent((int)ButtonTypes.Close); 
           return;
        }
        GUI.DrawTexture(guiRes.rects[4], guiRes.images[104]);
        GUI.Label(guiRes.rects[5], "竞技奖励", CommonText.str18middleStyles[12]);
        GUI.Label(guiRes.rects[6], strShengwang, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[7], strGold, CommonText.str18leftStyles[2]);

        //本局竞技
        GUI.DrawTexture(guiRes.rects[113], guiRes.images[113]);
        GUI.Label(guiRes.rects[180], "战绩表", CommonText.str18middleStyles[12]);
    }

    //画我方战绩
    private void DrawMyTeam()
    {
        // Nothing is drawn before the first result message or after Clear.
        if (myTeam == null)
        {
            return;
        }

        int iCount = 0;
        for (int i = 0; i < myTeam.Length; i++)
        {
            // A null entry stops the loop, so no later rows are drawn.
            if (myTeam[i] == null )
            {
                return;
            }
            // Each row shifts down by one row height per row drawn so far: the third member
            // (iCount 2) sits at base y plus twice the tp_03 height.
            float height = guiRes.rects[(int)ERect.tp_03].height * iCount;

            GUI.DrawTexture(new Rect(guiRes.rects[111].x, guiRes.rects[111].y + height, guiRes.rects[111].width, guiRes.rects[111].height), guiRes.images[111]);
            GUI.Label(new Rect(guiRes.rects[133].x, guiRes.rects[133].y + height, guiRes.rects[133].width, guiRes.rects[133].height), myTeam[i].strName , CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[134].x, guiRes.rects[134].y + height, guiRes.rects[134].width, guiRes.rects[134].height), myTeam[i].generalName, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[135].x, guiRes.rects[135].y + height, guiRes.rects[135].width, guiRes.rects[135].height), "LV" + myTeam[i].iLevel, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[136].x, guiRes.rects[136].y + height, guiRes.rects[136].width, guiRes.rects[136].height), "" + myTeam[i].iKill, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[137].x, guiRes.rects[137].y + height, guiRes.rects[137].width, guiRes.rects[137].height), "" + myTeam[i].iDeath, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[138].x, guiRes.rects[138].y + height, guiRes.rects[138].width, guiRes.rects[138].height), "" + myTeam[i].iSurHp, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[139].x, guiRes.rects[139].y + height, guiRes.rects[139].width, guiRes.rects[139].height), "" + myTeam[i].iExport, CommonText.str18leftStyles[2]);
            iCount++;
        }


    }

    //画敌方战绩
    private void DrawOtherTeam()
    {

        if (otherTeam == null)
        {
            return;
        }
        
        int iCount = 0;
        for (int i = 0; i < otherTeam.Length; i++)
        {
            if (otherTeam[i] == null)
            {
                return;
            }
            // Same row layout as our team, but spaced by the tp_04 height and placed from a
            // separate set of rects.
            float height = guiRes.rects[(int)ERect.tp_04].height * iCount;
            GUI.DrawTexture(new Rect(guiRes.rects[123].x, guiRes.rects[123].y + height, guiRes.rects[123].width, guiRes.rects[123].height), guiRes.images[123]);
            GUI.Label(new Rect(guiRes.rects[156].x, guiRes.rects[156].y + height, guiRes.rects[156].width, guiRes.rects[156].height), otherTeam[i].strName, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[157].x, guiRes.rects[157].y + height, guiRes.rects[157].width, guiRes.rects[157].height), otherTeam[i].generalName, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[158].x, guiRes.rects[158].y + height, guiRes.rects[158].width, guiRes.rects[158].height), "LV" + otherTeam[i].iLevel, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[159].x, guiRes.rects[159].y + height, guiRes.rects[159].width, guiRes.rects[159].height), "" + otherTeam[i].iKill, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[160].x, guiRes.rects[160].y + height, guiRes.rects[160].width, guiRes.rects[160].height), "" + otherTeam[i].iDeath, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[161].x, guiRes.rects[161].y + height, guiRes.rects[161].width, guiRes.rects[161].height), "" + otherTeam[i].iSurHp, CommonText.str18leftStyles[2]);
            GUI.Label(new Rect(guiRes.rects[162].x, guiRes.rects[162].y + height, guiRes.rects[162].width, guiRes.rects[162].height), "" + otherTeam[i].iExport, CommonText.str18leftStyles[2]);
            iCount++;
        }

    }


    /// <summary>
    /// Fixed value; this window reports no clicked button this way.
    /// </summary>
    public int CurrentClickButton()
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
    }


    /// <summary>
    /// Dims the whole screen at 65% opacity behind the window, then puts the window back on top
    /// every frame so other windows cannot cover it.
    /// </summary>
    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            //清除掉上次事件响应
            guiData.OnStatus();

            //判断控制层是否让鼠标有效
            GUI.enabled = Control.inputManager.GetState();

            //画半透明框
            FadeInOut.DrawAlpha(new Rect(0f, 0f, Screen.width, Screen.height), 0.65f);

            // AthleticsEnding runs as the window callback, so all rects it uses are relative to
            // this window's origin.
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), AthleticsEnding, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(guiData.id);

        }
    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    /// <summary>
    /// The event type is stored on the GUI manager even when the window is not focused; only the
    /// close handling below needs focus.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;

        if (!guiData.isFocus)
        {
            return;
        }

        //关闭
        if (eventType == (int)ButtonTypes.Close)
        {
            // isAutoOpen is still true only if the timer has not fired, so this branch and the one
            // in Action run at most once for each result message.
            if (isAutoOpen)
            {
                isAutoOpen = false;
                if (isAthleticsEnd)
                {//在结算界面十秒自己关闭  防止玩家不点确定；
                    Control.fightGUI.SpectatorInfoReset();

                    Control.fightGUI.fFubenCountDownTime = 10f;
                    Control.actorManager.PvpReady(false, true);
                }
                else
                {
                    ReadyNextBureauAthletics();
                }
            }
            
            Control.guiManager.CloseGUI();
        }
    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    /// <summary>
    /// 准备下场竞技
    /// </summary>
    private void ReadyNextBureauAthletics()
    {
        if (PvpPromptGUI.iStatus == EPvpState.Readying)
        {
            // 10 is the starting value of fAutoClose, so (10 - fAutoClose) is the time the window
            // has been open. Closing with 6 s left gives 30 - 4 = 26 s; the clamp stops the result
            // from going below zero.
            float countDown = ATHLETICS_INTER - (10f - fAutoClose);
            if (countDown < 0f)
            {
                countDown = 0f;
            }
            PvpPromptGUI.fCountDown = countDown;
            // The round shown is one past the rounds played so far: after 2 rounds it announces
            // round 3.
            PvpPromptGUI.strAthleticsInfo = string.Format("第{0}轮竞技开始倒计时 :", iAllBureau + 1);
        }
    }

    //竞技结束清空信息
    public static void Clear()
    {
        // Reward labels are left as they are; InitAttribute resets them when the next message
        // arrives.
        isAthleticsEnd = false;
        myTeam = null;
        otherTeam = null;
        myResult = string.Empty;
        otherResult = string.Empty;
        iAllBureau = 0;
        iWinBureau = 0;
    }

    //重置自动关闭时间
    public void ResetAutoClose()
    {
        // Caps the remaining time at three quarters of ATHLETICS_INTER, and only when at least 5 s
        // remain. With the default 30 the cap is 22.5, above the 10 s InitAttribute sets, so that
        // value is left unchanged. If ATHLETICS_INTER were 8, a remaining 10 would drop to 6.
        float max = ATHLETICS_INTER * 0.75f;
        if (fAutoClose > max && fAutoClose >= 5f)
        {
            fAutoClose = max;
        }
    }

}

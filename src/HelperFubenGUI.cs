/*
 * Builds a centered helper window of in-scene options. It has an exit button labelled by scene
 * type, toggles for camera lock, names, other players' and monsters' skill effects and safe-zone
 * hiding, and shortcuts to pets, the store, unstuck and a screenshot panel. Init reads each
 * setting from Config into a cached bool and a label. Window, the callback GUI.Window runs from
 * Draw, picks which buttons are live from the scene type, scene limits, guide state and the
 * new-guide flag. Every click goes through GUIEvent. It either toggles a setting by writing the
 * negated cached bool to Config and re-reading it, or closes this window before opening another.
 */
using System;
using UnityEngine;

public class HelperFubenGUI : IGUI
{
    GuiData gdata;

    private GUIResource guiRes;

    /// <summary>
    /// Each bool and string pair below caches a Config value and the button label chosen from it;
    /// the matching Set method refreshes both together, so they never drift apart.
    /// </summary>
    private bool isVisualAngle;
    private string visualStr;

    private bool isOtherPlayerEffect;
    private string otherPlayerStr;

    private bool isMonsterEffect;
    private string monsterStr;

    /// <summary>
    /// Set to true only by SetExitStr for the NewGuide scene type; Window uses it to gray out or
    /// hide most buttons.
    /// </summary>
    private bool isNewGuideScene;

    /// <summary>
    /// Computed once in Init; when true, the exit slot becomes a gray countdown for as long as
    /// ExitBattleTime is above zero.
    /// </summary>
    private bool showExitDown;

    private bool isHideOtherPlayersInSafezone;
    private string isHideOtherPlayersInSafezoneStr;

    private bool isShowNames;
    private string showNamesStr;

    /// <summary>
    /// exitStr is the bare scene word, used in the leave confirmation; exitStr2 is the button text
    /// built from it.
    /// </summary>
    private string exitStr;
    private string exitStr2;

    private int currentclientbtnIndex = -1;

    public void Init()
    {
        {
        gdata = new GuiData();
        gdata.id = GUIDef.GUI_HelperFubenGUI;
        guiRes = new GUIResource("HelperFubenGUI", true, -1, -1);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
        // Centers the window with the size taken from the resource layout, using integer division:
        // a 1280-wide screen and a 600-wide window give x = 340.
        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;

        // These Set calls must run before the first Draw, because Window reads their labels and
        // SetExitStr is the only place isNewGuideScene becomes true.
        SetVisualConf();

        SetOtherPlayerEffect();

        SetMonsterEffect();

        SetExitStr();
        SetIsShowNames();
        SetIsHideOtherPlayersInSafezone();
        // Evaluated only here, so moving in or out of the safe zone while the window stays open
        // does not change whether the countdown can appear.
        if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.NotExitFubenInBattle) && !PlayerManager.player.isInSafeZone)
        {
            showExitDown = true;
        }
    }
    }

    private void SetIsShowNames()
    {
        // Same pattern as every Set method: cache the Config value so GUIEvent can toggle from it,
        // then pick the label describing the current state.
        isShowNames = Config.GetIsShowNames();
        if (isShowNames)
        {
            showNamesStr = "显示名称";
        }
        else
        {
            showNamesStr = "隐藏名称";
        }
    }

    private void SetVisualConf()
    {
        isVisualAngle = Config.GetIsLockedVisualAngle();
        if (isVisualAngle)
        {
            visualStr = "锁定视角";
        }
        else
        {
            visualStr = "自由视角";
        }
    }

    private void SetOtherPlayerEffect()
    {
        isOtherPlayerEffect = Config.ShowOtherPlayerSkillEffect;
        if (isOtherPlayerEffect)
        {
            otherPlayerStr = "他人特效显示";
        }
        else
        {
            otherPlayerStr = "他人特效关闭";
        }
    }

    private void SetIsHideOtherPlayersInSafezone()
    {
        isHideOtherPlayersInSafezone = Config.IsHideOtherPlayerInSafeZone;
        if (isHideOtherPlayersInSafezone)
        {
            isHideOtherPlayersInSafezoneStr = "安全区无人";
        }
        else
        {
            isHideOtherPlayersInSafezoneStr = "安全区有人";
        }
    }

    private void SetMonsterEffect()
    {
        isMonsterEffect = Config.ShowMonsterSkillEffect;
        if (isMonsterEffect)
        {
            monsterStr = "怪物特效显示";
        }
        else
        {
            monsterStr = "怪物特效关闭";
        }
    }
    // 设置脱离副本按钮文字
    private void SetExitStr()
    {
        // 根据场景类型修改脱离按钮文字
        if (Control.sceneManager.bigType == (int)Pb.SceneType.Field)
        {
            exitStr = "野外";
        }
        else if (Control.sceneManager.bigType == (int)Pb.SceneType.HomeLand)
        {
            exitStr = "领地";
        }
        else if (Control.sceneManager.bigType == (int)Pb.SceneType.Dungeon)
        {
            exitStr = "秘道";
        }
        else if (Control.sceneManager.bigType == (int)Pb.SceneType.Home)
        {
            exitStr = "家园";
        }
        else if (Control.sceneManager.bigType == (int)Pb.SceneType.NewGuide)
        {
            exitStr = "引导";
            // Choosing the label also marks the scene as new-guide, which Window uses for its
            // gating.
            isNewGuideScene = true;
        }
        else if (Control.sceneManager.bigType == (int)Pb.SceneType.MyriadTower)
        {
            exitStr = "极限塔";
        }
        else
        {
            exitStr = "副本";
        }
        // Example: in a HomeLand scene exitStr is 领地 and the button reads 离开领地; scene types not
        // listed fall back to 副本.
        exitStr2 = string.Format("离开{0}", exitStr);
    }

    public void Open()
    {
        gdata.isShow = true;

    }

    /// <summary>
    /// Drops the layout and labels. Afterwards Draw does nothing because gdata is null, and Init
    /// must run again before the window can be shown.
    /// </summary>
    public void Close()
    {
        gdata = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
	
        visualStr = null;
        otherPlayerStr = null;
        isHideOtherPlayersInSafezoneStr = null;
        monsterStr = null;
        exitStr = null;
        exitStr2 = null;
    }

    public void Action()
    {

    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            // Draws a window with no title or style; the contents drawn by Window use rects
            // relative to the window origin.
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
        }
    }

    private void Window(int windowID)
    {
        // Background and decoration layers from the resource layout, drawn first so the buttons
        // appear on top of them.
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
        GUI.DrawTexture(guiRes.rects[40], guiRes.images[40]);

        GUI.Label(guiRes.rects[11], "小助手", CommonText.str22middleStyles[0]);
        // Handlers whose event closes or replaces this window return right away, which skips the
        // rest of this frame's drawing.
        if (GUI.Button(guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
            return;
        }
        // During the countdown the exit slot is a gray button whose click result is ignored; the
        // int cast truncates, so 4.8 seconds shows as 4.
        if(showExitDown && PlayerManager.playerState.ExitBattleTime > 0)
        {
            GUI.Button(guiRes.rects[3], "战斗倒计时:" + (int)PlayerManager.playerState.ExitBattleTime, CommonStyle.buttonGrayStyle2);
        }
        else if (GUI.Button(guiRes.rects[3], exitStr2, CommonStyle.buttonStyle2))
        {
            GUIEvent(2);
            return;
        }
        // The rects[6] slot shows unstuck where the ShowDivorceStuck limit allows it, the names
        // toggle elsewhere, and a gray unstuck button in the new-guide scene.
        if ((Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.ShowDivorceStuck)) && !isNewGuideScene)
        {
            {
                if (GUI.Button(guiRes.rects[6], "脱离卡死", CommonStyle.buttonStyle2))
                {
                    GUIEvent(3);
                    return;
                }
            }
        }
        else
        { 
            if(!isNewGuideScene)
            {
                // Toggle handlers do not return, since the window stays open and only a label
                // changes.
                if(GUI.Button(guiRes.rects[6], showNamesStr, CommonStyle.buttonStyle2))
                    GUIEvent(10);
            }
            else
                GUI.Button(guiRes.rects[6], "脱离卡死", CommonStyle.buttonGrayStyle2);
        }	
        if (!isNewGuideScene)
        {
            if (GUI.Button(guiRes.rects[28], visualStr, CommonStyle.buttonStyle2))
            {
                GUIEvent(4);
            }
        }
        else
        {
            GUI.Button(guiRes.rects[28], visualStr, CommonStyle.buttonGrayStyle2);
        }

        // The rects[2] slot is the monster effect toggle in Field, HomeLand, Dungeon and Home, and
        // the pet shortcut in other scenes. It is a gray pet button while the guide runs, in the
        // new-guide scene or in MyriadTower.
        if ((!Control.guideManager.GetState()) && (!isNewGuideScene) && Control.sceneManager.bigType != (int)Pb.SceneType.MyriadTower)
        {
            if (Control.sceneManager.bigType == (int)Pb.SceneType.Field || Control.sceneManager.bigType == (int)(int)Pb.SceneType.HomeLand || Control.sceneManager.bigType == (int)Pb.SceneType.Dungeon || Control.sceneManager.bigType == (int)Pb.SceneType.Home)
            {
                if (GUI.Button(guiRes.rects[2], monsterStr, CommonStyle.buttonStyle2))
                {
                    GUIEvent(9);
                }
            }
            else
            {
                if (GUI.Button(guiRes.rects[2], "打开宠物", CommonStyle.buttonStyle2))
                {
                    GUIEvent(5);
                    return;
                }
            }
        }
        else
        {
            GUI.Button(guiRes.rects[2], "打开宠物", CommonStyle.buttonGrayStyle2);
        }

        // Same gating for rects[9], but HomeLand is missing from the toggle list, so there this
        // slot is the store shortcut and the other-player toggle moves to rects[5] below.
        if ((!Control.guideManager.GetState()) && (!isNewGuideScene) && Control.sceneManager.bigType != (int)Pb.SceneType.MyriadTower)
        {
            if (Control.sceneManager.bigType == (int)Pb.SceneType.Field || Control.sceneManager.bigType == (int)Pb.SceneType.Dungeon || Control.sceneManager.bigType == (int)(int)Pb.SceneType.Home)
            {
                if (GUI.Button(guiRes.rects[9], otherPlayerStr, CommonStyle.buttonStyle2))
                {
                    GUIEvent(8);
                }
            }
            else
            {
                if (GUI.Button(guiRes.rects[9], "打开商城", CommonStyle.buttonStyle2))
                {
                    GUIEvent(6);
                    return;
                }
            }
        }
        else
        {

            GUI.Button(guiRes.rects[9], "打开商城", CommonStyle.buttonGrayStyle2);
        }

        // rects[5] holds an extra toggle only in HomeLand (other players' effects) and Field
        // (safe-zone hiding); nothing is drawn there in other scenes or while the guide runs.
        if ((!Control.guideManager.GetState()) && (Control.sceneManager.bigType == (int)Pb.SceneType.HomeLand))
        {
            if (GUI.Button(guiRes.rects[5], otherPlayerStr, CommonStyle.buttonStyle2))
            {
                GUIEvent(8);
            }
        }
        else if ((!Control.guideManager.GetState()) && (Control.sceneManager.bigType == (int)Pb.SceneType.Field))
        {
            if (GUI.Button(guiRes.rects[5], isHideOtherPlayersInSafezoneStr, CommonStyle.buttonStyle2))
            {
                GUIEvent(11);
            }
        }

        // The texture sits under a transparent circle button with the same rect, which only reacts
        // while the guide is not running; in the new-guide scene a click does nothing.
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
        if ((!Control.guideManager.GetState()) && GUI.Button(guiRes.rects[16], string.Empty, CommonStyle.circleEmptyButtonStyle))
        {
            if (!isNewGuideScene)
            {
                // open print screen gui
                GUIEvent(99);
                return;
            }
        }
    }

    public int CurrentClickButton()
    {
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
        // A filterEvent other than -1 lets through only the one matching event type.
        if (gdata.filterEvent != -1 && gdata.filterEvent != eventType)
        {
            return;
        }
        // The status is recorded before the focus check, so it changes even when an unfocused
        // click is then ignored.
        Control.guiManager.currentGUIStatusType = eventType;
        if (!this.gdata.isFocus)
        {
            return;
        }
        Control.audioManager.PlayUISound("ui/sg_yx_dianji");

        if (eventType == 1)
        {
            Control.guiManager.CloseGUI();
        }
        else if (eventType == 2)
        {
            string tipstr = string.Format("是否离开{0}?", exitStr);
            Control.guiManager.CloseGUI();
            // The cross-server flag for the current server scene is passed into ExitFubenQuestion
            // along with the confirmation text.
            bool crossServer = FubenMapGUI.IsCrossingFinish(SceneManager.serverSceneID);
            Control.guiManager.OpenGUI(new QuestionGUI(tipstr, new ExitFubenQuestion(crossServer)));
        }
        // 脱离卡死
        else if (eventType == 3)
        {
            Control.guiManager.CloseGUI();
            // Waypoint movement is stopped before the player manager handles the stuck case.
            PlayerManager.playerState.StopDoWaypoint();
            Control.playerManager.HandleDivorceStuck(true);
        }
        else if (eventType == 4)
        {
            // 设置锁定视角
            Config.SetIsLockedVisualAngle(!isVisualAngle);
            // Applies the new setting, then SetVisualConf re-reads Config so the cached bool and
            // label match it.
            Config.setVisualAngle();
            SetVisualConf();
        }
        else if (eventType == 5)
        {
            Control.guiManager.CloseGUI();
            Control.guiManager.OpenGUI(PetGUI.Instance());
        }
        else if (eventType == 6)
        {
            Control.guiManager.CloseGUI();
            Control.guiManager.OpenGUI(new StoreBusinessGUI(false));
        }
        else if (eventType == 7)
        {
            // Closes this window and then the network connection.
            Control.guiManager.CloseGUI();
            Control.netManager.CloseConnect();
        }

        // 屏蔽别人技能
        else if (eventType == 8)
        {
            // Writes the negation of the cached value, which therefore must be current;
            // SetOtherPlayerEffect then re-reads Config to refresh both the bool and the label.
            Config.ShowOtherPlayerSkillEffect = !isOtherPlayerEffect;
            SetOtherPlayerEffect();
        }

        // 屏蔽怪物技能
        else if (eventType == 9)
        {
            Config.ShowMonsterSkillEffect = !isMonsterEffect;
            SetMonsterEffect();
        }
        // 名称显示开关
        else if (eventType == 10)
        {
            Config.SetIsShowNames(!isShowNames);
            // Actors already in the scene are told to reset their name display: each MilitaryState
            // in the actor table is updated and other script types are skipped.
            if (Control.actorManager.allActorScript != null)
            {
                foreach (IMonoBehaviour script in Control.actorManager.allActorScript.Values)
                {
                    if (script is MilitaryState && script != null)
                    {
                        (script as MilitaryState).ResetIsShowName();
                    }
                }
            }

            SetIsShowNames();
        }
        // 显示其他玩家开关
        else if (eventType == 11)
        {
            Config.IsHideOtherPlayerInSafeZone = !isHideOtherPlayersInSafezone;
            SetIsHideOtherPlayersInSafezone(); 
        }

        // 打印屏幕
        else if (99 == eventType)
        {
            // Replaces this window with the print screen panel.
            Control.guiManager.CloseGUI();
            Control.guiManager.OpenGUI(PrintScreenGUI.Instance());
        }
    }

    public void SetFoucs(bool ok)
    {
        this.gdata.isFocus = ok;
    }
}

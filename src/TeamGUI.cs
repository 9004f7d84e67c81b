/*
 * Draws a Unity IMGUI window for forming a party of up to three before entering a scene, and turns
 * its button clicks into requests to the player, group, chat and scene managers. One shared
 * instance comes from Instance, gets its scene from InitAttribute, is built by Init, shown by Open
 * and painted each frame by Draw, whose Window callback raises numbered events handled in
 * GUIEvent. Inviting takes two steps: events 4 and 10 set the inviting flags and open a contact
 * picker, whose choice comes back through OnSelectPlayer. Close frees the loaded textures and
 * drops the shared instance, so the next Instance call yields a fresh object that needs Init
 * again.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TeamGUI : IGUI
{
    /// <summary>
    /// Shown as the window title and put, coloured, into the recruit chat message of event 9.
    /// </summary>
    private string strSceneName;

    private GuiData guiData;
    private GUIResource guiRes;
    private GUIStyle buttonStyle;
    /// <summary>
    /// Window-local anchor for the contact picker, stored by an invite button before event 4; event
    /// 10 reuses whatever value was stored last, which is the zero vector before any invite click.
    /// </summary>
    private Vector2 clickPos;
    /// <summary>
    /// Scene id passed to every create, quick-join, invite and enter request made here.
    /// </summary>
    private Int32 iSceneId;
    private Texture2D icon;
    private string iconId;
    /// <summary>
    /// Role id of the member chosen for kicking, set just before event 3; zero means none, and
    /// event 3 resets it to zero after sending.
    /// </summary>
    private Int32 iSelectedMember;
    private Int32 iSelectedFriend;

    private static TeamGUI teamGUI;
    /// <summary>
    /// Set by events 4 and 10 and cleared by OnSelectPlayer; while it is false a picker callback
    /// sends no invite.
    /// </summary>
    private bool isInviting = false;
	private bool isInvitingAi = false;

    /// <summary>
    /// Vertical step between two stacked row panels, computed once in Init and used to place the
    /// contact picker.
    /// </summary>
    private float fHeight;
    /// <summary>
    /// Set when a party is created through the mentor-mode button; while true the quick-join button
    /// is grayed, and ExitTeam clears it.
    /// </summary>
    private bool isTeacher;
    private bool isCanTeacher;

    /// <summary>
    /// One Rect per party slot 0 to 2, built in Init from a base rect shifted down per row;
    /// DrawMemebers indexes them by member position.
    /// </summary>
    private Rect[] teamNamesRect;
    private Rect[] teamLvelRect;
    private Rect[] teamLvelTagRect;
    private Rect[] teamAiTagRect;
    private Rect[] teamActionRect;
    private Rect[] teamLineRect;
    private GUIStyle btBFZM; //本服招募
    private GUIStyle btKFZM; //跨服招募
  
    private TeamGUI()
    {
    }

    /// <summary>
    /// Lazily creates the shared instance; after Close has nulled it, the next call builds a new,
    /// uninitialised object.
    /// </summary>
    public static TeamGUI Instance()
    {
        if (teamGUI == null)
        {
            teamGUI = new TeamGUI();
        }
        return teamGUI;
    }

    /// <summary>
    /// Stores the scene shown by the window, decides per scene whether mentor mode is offered, and
    /// loads its icon at 60 by 60 for the header.
    /// </summary>
    public TeamGUI InitAttribute(string name, Int32 sceneId, string pic)
    {
        strSceneName = name;
        iSceneId = sceneId;
        iconId = pic;
        isCanTeacher = FubenMapGUI.HadMentorshipMode(sceneId);
        icon = Resource.GetIcon(iconId, 60, 60, false, false);
        return teamGUI;
    }

	/// <summary>
	/// Copies the scene id set by InitAttribute into GameMenuItem.targetFubenId, so InitAttribute
	/// must run first.
	/// </summary>
	public void SetTargetFubenID() {
		GameMenuItem.targetFubenId = iSceneId;
	}

    /// <summary>
    /// Must run before Open or Draw, since guiData, guiRes, the row rects and the button styles are
    /// all created here.
    /// </summary>
    public void Init()
    {
        guiData = new GuiData();

        guiData.isShow = false;
        guiData.id = GUIDef.GUI_TeamGUI;

		guiRes = new GUIResource ("TeamGUI",true);
		guiData.width = guiRes.width;
        guiData.height = guiRes.height;
        guiData.isSingleUI = true;

        // Centers the window; a 1280-wide screen with an 800-wide layout gives x = 240.
        guiData.x = (Screen.width - guiData.width) / 2;
        guiData.y = (Screen.height - guiData.height) / 2;

        teamNamesRect = new Rect[3];
        teamLvelRect = new Rect[3];
        teamLvelTagRect = new Rect[3];
        teamAiTagRect = new Rect[3];
        teamActionRect = new Rect[3];
        teamLineRect = new Rect[3];

        // Each row copies a base rect and moves its y by row times the gap between that base rect
        // and a second rect of the layout; a base y of 100 and a second y of 140 put rows at 100,
        // 140 and 180.
        for (Int32 row = 0; row < 3; row++)
        {
            teamNamesRect[row] = guiRes.rects[19];
            teamNamesRect[row].y = guiRes.rects[19].y + row * (guiRes.rects[50].y - guiRes.rects[19].y);

            teamLvelRect[row] = guiRes.rects[21];
            teamLvelRect[row].y = guiRes.rects[21].y + row * (guiRes.rects[58].y - guiRes.rects[21].y);

            teamLvelTagRect[row] = guiRes.rects[20];
            teamLvelTagRect[row].y = guiRes.rects[20].y + row * (guiRes.rects[56].y - guiRes.rects[20].y);

            teamAiTagRect[row] = guiRes.rects[97];
            teamAiTagRect[row].y = guiRes.rects[97].y + row  * (guiRes.rects[61].y - guiRes.rects[97].y);

            teamActionRect[row] = guiRes.rects[63];
            // Uses row - 1, so row 1 sits on rects[63] and row 2 on rects[81]; row 0 lies one step
            // above, but slot 0 never gets an action button.
            teamActionRect[row].y = guiRes.rects[63].y + (row - 1) * (guiRes.rects[81].y - guiRes.rects[63].y);


            teamLineRect[row] = guiRes.rects[23];
            teamLineRect[row].y = guiRes.rects[23].y + row * (guiRes.rects[59].y - guiRes.rects[23].y);
        }

        buttonStyle = new GUIStyle();
        buttonStyle.font = CommonFont.commonFont;
        buttonStyle.fontSize = CommonFont.normalSize;
        buttonStyle.alignment = TextAnchor.MiddleCenter;
        buttonStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_fuben_zuduibtn_up", typeof(Texture2D));
        buttonStyle.normal.textColor = new Color(209f / 255, 163f / 255, 86f / 255);
        buttonStyle.active.textColor = new Color(209f / 255, 163f / 255, 86f / 255);
        buttonStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_fuben_zuduibtn_down", typeof(Texture2D));
        btBFZM = new GUIStyle();
        btBFZM.normal.background = (Texture2D)Resources.Load("UI3/sys1_liaotian_benfu_up", typeof(Texture2D));
        btBFZM.active.background = (Texture2D)Resources.Load("UI3/sys1_liaotian_benfu_down", typeof(Texture2D));

        btKFZM = new GUIStyle();
        btKFZM.normal.background = (Texture2D)Resources.Load("UI3/sys1_liaotian_kuafu_up", typeof(Texture2D));
        btKFZM.active.background = (Texture2D)Resources.Load("UI3/sys1_liaotian_kuafu_down", typeof(Texture2D));
        // Gap between the first two stacked panels drawn in Window at rects[22] and rects[27].
        fHeight = guiRes.rects[27].y - guiRes.rects[22].y;

        // Asks FriendsManager for AI team information each time the window is built.
        FriendsManager.HandleGetAiTeamInfo(true);
    }

    public void Open()
    {
        guiData.isShow = true;
    }

    /// <summary>
    /// Hides the window, unloads its textures and clears the singleton, so the next Instance call
    /// starts over.
    /// </summary>
    public void Close()
    {
        guiData.isShow = false;
        // Runs before buttonStyle is set to null below, since FreeIcons reads buttonStyle's
        // backgrounds.
        FreeIcons();
        teamGUI = null;
        guiData = null;

        if (null != buttonStyle)
        {
            Resources.UnloadAsset(buttonStyle.normal.background);
            Resources.UnloadAsset(buttonStyle.active.background);
            buttonStyle = null;
        }

        if (null != btBFZM)
        {
            Resources.UnloadAsset(btBFZM.normal.background);
            Resources.UnloadAsset(btBFZM.active.background);
            btBFZM = null;
        }
        if (null != btKFZM)
        {
            Resources.UnloadAsset(btKFZM.normal.background);
            Resources.UnloadAsset(btKFZM.active.background);
            btKFZM = null;
        }

		guiRes.Free ();
    }

    public void Action()
    {
        // Only returns early when hidden or closed; it has no per-frame work beyond that check.
        if (guiData == null || !guiData.isShow)
        {
            return;
        }
    }

    public void Draw()
    {
        if (guiData != null && guiData.isShow)
        {
            guiData.OnStatus();
            // When the input manager reports its state as off, every control drawn in this window
            // is disabled for this frame.
            GUI.enabled = Control.inputManager.GetState();
            GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), Window, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(guiData.id);
        }
        // guiData is checked again here, since Close sets it to null.
        if (guiData != null && !guiData.isFocus)
        {
            // Dims the whole screen while the window lacks focus.
            FadeInOut.DrawAlpha(new Rect(0, 0, Screen.width, Screen.height));
        }
    }
    /// <summary>
    /// Window callback: draws the frame, header, three row panels, member slots and the action
    /// buttons, mapping each click to a GUIEvent number.
    /// </summary>
    void Window(int windowId)
    {
        GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);

        GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
        GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
        GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
        GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
        GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
        GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
        GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
        GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);

        // Event 2 opens the chat window.
        if (GUI.Button(guiRes.rects[3], string.Empty, ChatSystemGUI.hideButtonStyle))
        {
            GUIEvent(2);
        }

        if (icon != null)
        {
            GUI.DrawTexture(guiRes.rects[89], icon);
        }

        GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
        GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
        GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
        GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);

        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.Label(guiRes.rects[46], strSceneName, CommonText.str18middleStyles[2]);

        GUI.Label(guiRes.rects[10], "房间：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[4], "人数：", CommonText.str18leftStyles[14]);
        GUI.Label(guiRes.rects[5], GroupManager.strLeader, CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[8], "/3", CommonText.str18leftStyles[3]);
        GUI.Label(guiRes.rects[15], string.Empty + GroupManager.iCount, CommonText.str18leftStyles[2]);
        GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);

        // The same nine-image group first drawn at rects 31 and 47 to 57 is reused at three more
        // rect sets, one per panel stacked from rects[22], rects[27] and rects[65].
        GUI.DrawTexture(guiRes.rects[22], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[7], guiRes.images[47]);
        GUI.DrawTexture(guiRes.rects[11], guiRes.images[49]);
        GUI.DrawTexture(guiRes.rects[12], guiRes.images[51]);
        GUI.DrawTexture(guiRes.rects[13], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[16], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[17], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[18], guiRes.images[57]);

        GUI.DrawTexture(guiRes.rects[24], guiRes.images[24]);

        GUI.DrawTexture(guiRes.rects[60], guiRes.images[60]);
        GUI.DrawTexture(guiRes.rects[78], guiRes.images[60]);
        GUI.Label(guiRes.rects[26], "房主", CommonText.str18middleStyles[6]);
        GUI.Label(guiRes.rects[62], "成员", CommonText.str18middleStyles[2]);
        GUI.Label(guiRes.rects[80], "成员", CommonText.str18middleStyles[2]);

        GUI.DrawTexture(guiRes.rects[27], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[28], guiRes.images[47]);
        GUI.DrawTexture(guiRes.rects[30], guiRes.images[49]);
        GUI.DrawTexture(guiRes.rects[41], guiRes.images[51]);
        GUI.DrawTexture(guiRes.rects[42], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[43], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[44], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[45], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[48], guiRes.images[57]);

        GUI.DrawTexture(guiRes.rects[65], guiRes.images[31]);
        GUI.DrawTexture(guiRes.rects[66], guiRes.images[47]);
        GUI.DrawTexture(guiRes.rects[67], guiRes.images[49]);
        GUI.DrawTexture(guiRes.rects[68], guiRes.images[51]);
        GUI.DrawTexture(guiRes.rects[69], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[70], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[71], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[72], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[73], guiRes.images[57]);

        // In a party the bottom button leaves it (event 8) and both recruit buttons work; outside
        // one it creates a party (event 7) and the recruit buttons are drawn disabled.
        if (GroupManager.isInATeam)
        {
            DrawMemebers(Control.groupManager.Members);

            if (GUI.Button(guiRes.rects[83], "离开队伍", CommonStyle.buttonStyle2))
            {
                GUIEvent(8);
            }

            GUI.DrawTexture(guiRes.rects[85], guiRes.images[85]);

            // Drawn grayed with its result ignored, so mentor mode can't be chosen while in a
            // party.
            GUI.Button(guiRes.rects[91], "师徒模式", CommonStyle.buttonGrayStyle2);
            if (GUI.Button(guiRes.rects[94], string.Empty, btKFZM))
            {
                GUIEvent(10); // 跨服征募
            }

            // Flashes the notification texture over the button while the guide manager reports the
            // team guide as showing.
            if (Control.tipsGuildManager.IsShowTeamGuild())
                Graphics.DrawFlashTexture(guiRes.rects[94], CommonTexture2.BtnClickNotification);

            if (GUI.Button(guiRes.rects[90], string.Empty, btBFZM))
            {
                GUIEvent(9);// 本服征募
            }

            if (Control.tipsGuildManager.IsShowTeamGuild())
                Graphics.DrawFlashTexture(guiRes.rects[90], CommonTexture2.BtnClickNotification);
        }
        else
        {
            if (GUI.Button(guiRes.rects[83], "创建组队", CommonStyle.buttonStyle2))
            {
                GUIEvent(7);
            }

            if (Control.tipsGuildManager.IsShowTeamGuild())
                Graphics.DrawFlashTexture(guiRes.rects[83], CommonTexture2.BtnClickNotification);

            GUI.DrawTexture(guiRes.rects[86], guiRes.images[86]);
            // Mentor mode is a party creation through event 7 with isTeacher set first, offered
            // only where InitAttribute found the scene supports it.
            if (isCanTeacher)
            {
                if (GUI.Button(guiRes.rects[91], "师徒模式", CommonStyle.buttonStyle2))
                {
                    isTeacher = true;
                    GUIEvent(7);
                }
            }
            else
            {
                GUI.Button(guiRes.rects[91], "师徒模式", CommonStyle.buttonGrayStyle2);
            }

            // Draws both recruit buttons inert, then restores GUI.enabled so later controls stay
            // clickable.
            GUI.enabled = false;
            GUI.Button(guiRes.rects[94], string.Empty, btKFZM);
            GUI.Button(guiRes.rects[90], string.Empty, btBFZM);
            GUI.enabled = true;
        }

        // Quick join (event 6) is offered only while isTeacher is false.
        if (!isTeacher)
        {
            if (GUI.Button(guiRes.rects[95], "快速加入", CommonStyle.buttonStyle2))
            {
                GUIEvent(6);
            }
        }
        else
        {
            GUI.Button(guiRes.rects[95], "快速加入", CommonStyle.buttonGrayStyle2);
        }

        GUI.DrawTexture(guiRes.rects[87], guiRes.images[87]);
        GUI.DrawTexture(guiRes.rects[93], guiRes.images[86]);

        // Entering the scene (event 5) is allowed to the party leader or to a player with no
        // party.
        GUI.enabled = Control.groupManager.IsLocalPlayerLeader() || !GroupManager.isInATeam;
        if (GUI.Button(guiRes.rects[29], "开始副本", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent(5);
        }
        GUI.DrawTexture(guiRes.rects[88], guiRes.images[88]);
        GUI.enabled = true;

        if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(1);
        }
    }

    /// <summary>
    /// Draws one slot per member entry; the array may hold nulls for empty slots but must have at
    /// most three entries, since the row rect arrays are sized three.
    /// </summary>
    private void DrawMemebers(TargetData[] members)
    {
        if (members == null)
        {
            return;
        }

        // Both branches draw the same member details; only the leader gets kick buttons (event 3),
        // and the level caption uses style 2 for the leader and style 14 otherwise.
        if (Control.groupManager.IsLocalPlayerLeader())
        {
            for (Int32 index = 0; index < members.Length; index++)
            {
                if (members[index] != null)
                {
                    if (members[index].isAiPlayer)
                    {
                        GUI.DrawTexture(teamAiTagRect[index], guiRes.images[61]);
                    }
                    else
                    {
                        GUI.DrawTexture(teamAiTagRect[index], guiRes.images[25]);
                    }

                    GUI.Label(teamNamesRect[index], members[index].strName, CommonText.str18leftStyles[2]);
                    GUI.DrawTexture(teamLineRect[index], guiRes.images[6]);
                    GUI.Label(teamLvelRect[index], string.Empty + members[index].iLevel, CommonText.str18leftStyles[2]);
                    GUI.Label(teamLvelTagRect[index], "等级：", CommonText.str18leftStyles[2]);

                    // index != 0 is checked first, so no kick button is created for slot 0 at all.
                    if (index != 0 && GUI.Button(teamActionRect[index], "踢出", buttonStyle))
                    {
                        iSelectedMember = (Int32)members[index].lRoleId;
                        GUIEvent(3);
                    }
                }
                else
                {
                    if (index != 0)
                    {
                        if (GUI.Button(teamActionRect[index], "邀请", buttonStyle))
                        {
                            // Anchors the picker at the slot's row: slot 1 gives y = rects[63].y
                            // and slot 2 adds one fHeight.
                            clickPos = new Vector2(guiRes.rects[63].x, (index - 1) * fHeight + guiRes.rects[63].y);
                            GUIEvent(4);
                        }
                    }
                }
            }
        }
        else
        {
            for (Int32 index = 0; index < members.Length; index++)
            {
                if (members[index] != null)
                {
                    if (members[index].isAiPlayer)
                    {
                        GUI.DrawTexture(teamAiTagRect[index], guiRes.images[61]);
                    }
                    else
                    {
                        GUI.DrawTexture(teamAiTagRect[index], guiRes.images[25]);
                    }

                    GUI.Label(teamNamesRect[index], members[index].strName, CommonText.str18leftStyles[2]);
                    GUI.DrawTexture(teamLineRect[index], guiRes.images[6]);
                    GUI.Label(teamLvelRect[index], string.Empty + members[index].iLevel, CommonText.str18leftStyles[2]);
                    GUI.Label(teamLvelTagRect[index], "等级：", CommonText.str18leftStyles[14]);
                }
                else
                {
                    if (index != 0)
                    {
                        if (GUI.Button(teamActionRect[index], "邀请", buttonStyle))
                        {
                            clickPos = new Vector2(guiRes.rects[63].x, (index - 1) * fHeight + guiRes.rects[63].y);
                            GUIEvent(4);
                        }
                    }
                }
            }
        }
    }

    public int CurrentClickButton()
    {
        return -1;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    public GuiData GetGUIData()
    {
        return this.guiData;
    }

    /// <summary>
    /// Records the event type and the touch flag on every call, even when the event is then ignored
    /// for lack of focus or input.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;

        SceneManager.isTouchGUIButton = true;

        // Events are dropped while the window is unfocused or input is off.
        if (!guiData.isFocus || !Control.inputManager.GetState())
        {
            return;
        }
        switch (eventType)
        {
            case 1:
                {
                    // Closing while in a party also sends an exit-team request.
                    if (GroupManager.isInATeam)
                    {
                        Control.playerManager.HandleExitTeam(true);
                    }
                    Control.guiManager.CloseGUI(guiData.id);
                }
                break;
            case 2:
                {
                    ChatSystemGUI.ShowMainWindow = true;
                }
                break;
            case 3:
                {
                    if (iSelectedMember != 0)
                    {
                        Control.playerManager.HandleEnforceExitTeam(true, iSelectedMember);
                        iSelectedMember = 0;
                    }
                }
                break;
            case 4:
                {
                    isInviting = true;

                    // When the current GUI isn't this window, that GUI is closed before the picker
                    // opens.
                    if (Control.guiManager.GetCurrentGUI().GetGUIData().id != guiData.id)
                    {
                        Control.guiManager.CloseGUI();
                    }

                    // The picker opens to the right of clickPos, shifted by the width of
                    // rects[43], and hands its choice to OnSelectPlayer.
                    Control.guiManager.OpenGUI(new MailContactGUI((Int32)(clickPos.x + guiRes.rects[43].width), (Int32)clickPos.y, OnSelectPlayer));
                }
                break;
            case 5:
                {
                    // Before the enter request, each non-null member other than the local player
                    // is passed to FriendsManager.AddSociality; with no members the request goes
                    // out alone.
                    if (Control.groupManager.Members != null && Control.groupManager.Members.Length > 0)
                    {
                        foreach (TargetData member in Control.groupManager.Members)
                        {
                            if (member == null)
                            {
                                continue;
                            }
                            if (member.lRoleId != PlayerManager.player.id)
                            {
                                FriendsManager.AddSociality(true, member.strName, (Int32)member.lRoleId, 4);
                                
                            }
                        }
                    }

                    Control.sceneManager.HandleLoginFuben(true, iSceneId);
                }
                break;
            case 6:
                {
                    Control.playerManager.HandleQucikJoinTeam(true, iSceneId);
                }
                break;
            case 7:
                {
                    Control.playerManager.HandleCreateTeam(true, iSceneId);
                    Control.tipsGuildManager.CreatTeamTips();
                }
                break;
            case 8:
                {
                    Control.playerManager.HandleExitTeam(true);
                }
                break;
            case 9:
                {
                    // With a team id below 1 a tip is shown, and the break leaves the switch
                    // without sending.
                    if (GroupManager.iTeamId < 1)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您当前没有队伍",false));
                        break;
                    }
                    // Sends a world-channel message with the coloured scene name and a team link
                    // for this team and scene, switches the chat channel to world and opens the
                    // chat window.
                    string strMessage = string.Format("{0}寻求队友!{1}",ChatMessage.ColorString(0xffdf6fff, strSceneName), ChatMessage.TeamString(GroupManager.iTeamId, iSceneId, "点击加入"));
                    ChatSystemGUI.SetTalkChannel(ChatMessageChannel.EMSGTYPE_WORLD);
                    ChatSystemManager.SendChatMessage(true, strMessage, ChatMessageChannel.EMSGTYPE_WORLD);
                    ChatSystemGUI.ShowMainWindow = true;
                }
                break;
            case 10:
                {
                    isInviting = true;
					isInvitingAi = true;

                    if (Control.guiManager.GetCurrentGUI().GetGUIData().id != guiData.id)
                    {
                        Control.guiManager.CloseGUI();
                    }

                    // Same as event 4, but also sets isInvitingAi and opens the picker limited to
                    // CONTACT_SUBSTITUTE contacts.
                    List<ECONTACT_TYPE> types = new List<ECONTACT_TYPE>();
                    types.Add(ECONTACT_TYPE.CONTACT_SUBSTITUTE);
                    Control.guiManager.OpenGUI(new MailContactGUI((Int32)(clickPos.x + guiRes.rects[43].width), (Int32)clickPos.y, OnSelectPlayer, true, types.ToArray()));
                }
                break;
			default:
				break;
        }
    }

    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

	/// <summary>
	/// Picker callback; iInviteNeedType and iInviteNeedValue describe the cost of an AI invite and
	/// are read only when isInvitingAi is set.
	/// </summary>
	private void OnSelectPlayer(string strPlayerName, Int32 iPlayerID,int iInviteNeedType, int iInviteNeedValue)
    {
		// A player already in the party is rejected before any invite is sent. On this path
		// isInviting and isInvitingAi are cleared as well.
		if (Control.groupManager.IsInTeam (iPlayerID)) {
			isInviting = false;
			isInvitingAi = false;
			Control.guiManager.OpenGUI (new TipsInfoGUI (1, 2, "邀请对象已经在队伍中了",false));
			return;
		}

        iSelectedFriend = iPlayerID;
        // An id of zero sends nothing; the flags are still cleared below.
        if (isInviting && iSelectedFriend != 0)
        {
			if (isInvitingAi)
			{
				// A positive cost opens a confirmation naming the reward type and amount, and
				// TeamInvitationAiQuestion carries the friend and scene; zero or less invites at
				// once with 0.
				if (iInviteNeedValue > 0)
				{
					string msg = string.Format ("邀请好友助战将消耗<color=yellow>{0}X{1}</color>,确定邀请?", PackageManager.strEnumReward [iInviteNeedType], iInviteNeedValue);
					if (iInviteNeedType == 4)
						msg += "\n<color=red>银元宝不足,将用金元宝替代</color>";
                    QuestionGUI infoItem = new QuestionGUI(msg, new TeamInvitationAiQuestion(iSelectedFriend, iSceneId));
					Control.guiManager.OpenGUI (infoItem);
				}
				else
				{
					Control.playerManager.HandleTeamAIInvite (true, iSelectedFriend, iSceneId, 0);
				}
			}
			else
			{
				Control.playerManager.HandleTeamInvite (true, iSelectedFriend, iSceneId);
			}

        }
        // Cleared on every path, so each picker opening allows at most one invite.
        isInviting = false;
		isInvitingAi = false;
    }

    /// <summary>
    /// Clears the mentor flag so quick join becomes available again.
    /// </summary>
    public void ExitTeam()
    {
        if (isTeacher)
        {
            isTeacher = false;
        }

    }

	public void SetTarget(Int32 id,int iInviteNeedType, int iInviteNeedValue)
	{
		
	}

    /// <summary>
    /// Unloads the button textures and releases the scene icon by its id.
    /// </summary>
    private void FreeIcons()
    {
        Resources.UnloadAsset(buttonStyle.normal.background);
        Resources.UnloadAsset(buttonStyle.active.background);

        // Unity's bool conversion is false for a null or destroyed texture, so no release happens
        // when the icon failed to load.
        if (icon)
        {
            Resource.FreeIcon(iconId);
        }
    }
}

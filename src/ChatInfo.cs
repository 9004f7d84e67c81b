/*
 * Holds a family of chat link handlers, each giving its own tag pair, a cross-server flag, a
 * display colour and optional click and data-setup reactions, all reading the same ChatHyperlink
 * fields (lFirst, sSecond, iThird, iFourth, iFive) in their own way. Alongside them sit plain
 * records for chat message views, timed chat activities, pets built from spawn data, floating
 * combat numbers, drops, scene events, and the homeland facility, farm and fish-pond system. The
 * facility side shares one requirement type that is deep-copied with its prop list, checked
 * against the player's money, ingots, level and packed items to set colour codes and a satisfied
 * flag, and then deducted. A static field-boss ranking requests its board from the server,
 * rebuilds its list and GUI resource from each reply, draws it every frame and clears itself once
 * the data is over a minute old.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for each chat link kind; subclasses supply a tag pair and a colour, while OnClick and
/// OnSetData default to empty bodies, so a kind overrides only the reactions it needs.
/// </summary>
public abstract class ChatHyperlinkEvent
{
    public abstract string TAG_HEAD
    {
        get;
    }

    public abstract string TAG_END
    {
        get;
    }

    /// <summary>
    /// Each kind reports whether its links may cross servers; only the team link and the
    /// cross-server room link in this file return true.
    /// </summary>
    public abstract bool CAN_CROSS_SERVER
    {
        get;
    }

    /// <summary>
    /// Must return a colour code string for the link; several subclasses index
    /// CommonText.textColors with iFourth, so that field has to hold a valid index for them.
    /// </summary>
    public abstract string TextColor(ChatHyperlink hyperlink_data);

    protected ChatHyperlinkEvent() : base()
    {
        return;
    }

    public virtual void OnClick(ChatHyperlink hyperlink_data)
    {
        return;
    }

    public virtual void OnSetData(ChatHyperlink hyperlink_data)
    {
        return;
    }
}

public class PlayerHyperlinkEvent : ChatHyperlinkEvent
{
    public PlayerHyperlinkEvent() : base()
    {
        return;
    }

    public override string TAG_HEAD
    {
        get
        {
            return "<wanj>";
        }
    }

    public override string TAG_END
    {
        get
        {
            return "</wanj>";
        }
    }

    public override bool CAN_CROSS_SERVER
    {
        get
        {
            return false;
        }
    }

    public override void OnClick(ChatHyperlink hyperlink_data)
    {
        Vector3 v;
        List<string> v_0;
        List<int> v_1;
        TeamGUI v_2;
        // The menu opens only when the game menu is closed, the link is not the player's own id
        // and lFirst is non-negative; any other click is ignored.
        if (Control.guiManager.FindGUI(GUIDef.GUI_GameMenuGUI) == null && hyperlink_data.lFirst != PlayerManager.player.id && hyperlink_data.lFirst >= 0L)
        {
            // An iThird of -1 names no server; any other value must equal the last server in the
            // server list, otherwise the click does nothing.
            if (hyperlink_data.iThird != -1 && hyperlink_data.iThird != MessageHandler.serverList.LastServerID())
            {
                return;
            }

            // Input.mousePosition counts y up from the bottom of the screen, while GUI placement
            // counts down from the top, so y is flipped; e.g. on a 720-high screen a mouse y of
            // 700 becomes 20.
            v = Input.mousePosition;
            v.y = ((float)Screen.height) - v.y;
            // Copies are edited so removals do not change the shared static menu arrays; each
            // label and its type code are removed as a pair to keep both lists aligned by index.
            v_0 = new List<string>(ChatSystemGUI.menuInfoAll);
            v_1 = new List<int>(ChatSystemGUI.menuTypeAll);
            // The entry with code 107 is dropped when GuildManager.IsManager is false.
            if (!GuildManager.IsManager)
            {
                v_0.Remove("邀请军团");
                v_1.Remove(107);
            }
            
            // Without a team the entry with code 201 is dropped; with one, an open team window is
            // told to SetTargetFubenID before the menu appears.
            if (!GroupManager.isInATeam)
            {
                v_0.Remove("邀请入队");
                v_1.Remove(201);
            }
            else
            {
                v_2 = (TeamGUI)Control.guiManager.FindGUI(GUIDef.GUI_TeamGUI);
                if (v_2 != null)
                {
                    v_2.SetTargetFubenID();
                }
            }

            // The trimmed arrays go to the menu with the flipped mouse position, the target id
            // lFirst and sSecond.
            Control.guiManager.OpenGUI(new PlayerMenuGUI(((int)v.x), ((int)v.y), hyperlink_data.lFirst, hyperlink_data.sSecond, v_0.ToArray(), v_1.ToArray(), null));
        }

        return;
    }

    public override string TextColor(ChatHyperlink hyperlink_data)
    {
        // Links to the player's own id use the self colour; every other id uses the general player
        // colour.
        if (hyperlink_data.lFirst != PlayerManager.player.id)
        {
            return ChatSystemGUI.PlayerNameColorCode;
        }

        return ChatSystemGUI.SelfNameColorCode;
    }
}

public class PropHyperlinkEvent : ChatHyperlinkEvent
{
    public PropHyperlinkEvent() : base()
    {
        return;
    }

    public override string TAG_HEAD
    {
        get
        {
            return "<dju>";
        }
    }

    public override string TAG_END
    {
        get
        {
            return "</dju>";
        }
    }

    public override bool CAN_CROSS_SERVER
    {
        get
        {
            return false;
        }
    }

    public override void OnClick(ChatHyperlink hyperlink_data)
    {
        // Nothing happens while a props info window is already open, so repeated clicks do not
        // stack windows.
        if (Control.guiManager.FindGUI(GUIDef.GUI_PropsInfoGUI) == null)
        {
            // A negative lFirst opens the window from iThird alone; otherwise lFirst and iFive are
            // passed to the other constructor.
            if (hyperlink_data.lFirst <= -1L)
            {
                Control.guiManager.OpenGUI(new PropsInfoGUI(hyperlink_data.iThird, false));
            }
            else
            {
                Control.guiManager.OpenGUI(new PropsInfoGUI(hyperlink_data.lFirst, hyperlink_data.iFive, false));
            }
        }

        return;
    }

    public override string TextColor(ChatHyperlink hyperlink_data)
    {
        return ViewBlock.ColorCode(CommonText.textColors[hyperlink_data.iFourth]);
    }
}

public class PetHyperlinkEvent : ChatHyperlinkEvent
{
    public PetHyperlinkEvent() : base()
    {
        return;
    }

    public override string TAG_HEAD
    {
        get
        {
            return "<chw>";
        }
    }

    public override string TAG_END
    {
        get
        {
            return "</chw>";
        }
    }

    public override bool CAN_CROSS_SERVER
    {
        get
        {
            return false;
        }
    }

    public override void OnClick(ChatHyperlink hyperlink_data)
    {
        // lFirst is narrowed to short for this call, keeping only its low 16 bits, and iThird is
        // passed alongside it.
        PlayerManager.petManager.HandleCheckPet(true, hyperlink_data.iThird, ((short)hyperlink_data.lFirst), null);

        return;
    }

    public override string TextColor(ChatHyperlink hyperlink_data)
    {
        return ViewBlock.ColorCode(CommonText.textColors[hyperlink_data.iFourth]);
    }

}

public class NPCHyperlinkEvent : ChatHyperlinkEvent
{
    public NPCHyperlinkEvent() : base()
    {
        return;
    }

    public override string TAG_HEAD
    {
        get
        {
            return "<npc>";
        }
    }

    public override string TAG_END
    {
        get
        {
            return "</npc>";
        }
    }

    public override bool CAN_CROSS_SERVER
    {
        get
        {
            return false;
        }
    }

    public override void OnClick(ChatHyperlink hyperlink_data)
    {
        Control.npcManager.TrackNPC((int)hyperlink_data.lFirst);
    }

    public override string TextColor(ChatHyperlink hyperlink_data)
    {
        // NPC links ignore the link data for colour and use textColors[10] in every case.
        return ViewBlock.ColorCode(CommonText.textColors[10]);
    }
}

/// <summary>
/// Monster links only colour their text; with no OnClick override a click reaches the empty base
/// method.
/// </summary>
public class MonsterHyperlinkEvent : ChatHyperlinkEvent
{
    public MonsterHyperlinkEvent() : base()
    {
        return;
    }

    public override string TAG_HEAD
    {
        get
        {
            return "<gwu>";
        }
    }

    public override string TAG_END
    {
        get
        {
            return "</gwu>";
        }
    }

    public override bool CAN_CROSS_SERVER
    {
        get
        {
            return false;
        }
    }

    public override string TextColor(ChatHyperlink hyperlink_data)
    {
        return ViewBlock.ColorCode(CommonText.textColors[hyperlink_data.iFourth]);
    }
}

public class ColorHyperlinkEvent : ChatHyperlinkEvent
{
    public ColorHyperlinkEvent() : base()
    {
        return;
    }

    public override string TAG_HEAD
    {
        get
        {
            return "<clr>";
        }
    }

    public override string TAG_END
    {
        get
        {
            return "</clr>";
        }
    }

    public override bool CAN_CROSS_SERVER
    {
        get
        {
            return false;
        }
    }

    public override string TextColor(ChatHyperlink hyperlink_data)
    {
        // lFirst holds four bytes packed as 0xRRGGBBAA in its low 32 bits, each masked and shifted
        // down into Color32; e.g. 0xFF8000FF gives r 255, g 128, b 0 and a 255.
        return ViewBlock.ColorCode(new Color32(((byte)((((long)0xFF000000) & hyperlink_data.lFirst) >> 24)), ((byte)((((long)0xFF0000) & hyperlink_data.lFirst) >> 16)), ((byte)((((long)0xFF00) & hyperlink_data.lFirst) >> 8)), ((byte)(((long)0xFF) & hyperlink_data.lFirst))));
    }
}

public class TeamHyeperlinkEvent : ChatHyperlinkEvent
{
    public TeamHyeperlinkEvent() : base()
    {
        return;
    }

    public override string TAG_HEAD
    {
        get
        {
            return "<bfzd>";
        }
    }

    public override string TAG_END
    {
        get
        {
            return "</bfzd>";
        }
    }

    public override bool CAN_CROSS_SERVER
    {
        get
        {
            return true;
        }
    }

    public override void OnClick(ChatHyperlink hyperlink_data)
    {
        // Acts only for a positive team id that differs from the player's current team; lFirst is
        // compared after narrowing to int.
        if ((int)hyperlink_data.lFirst > 0 && (int)hyperlink_data.lFirst != GroupManager.iTeamId)
        {
            // CanEnterCrossing judges iThird and a false result stops the join before any request
            // is sent.
            if (!FubenMapGUI.CanEnterCrossing(hyperlink_data.iThird, true))
            {
                return;
            }
                        
            Control.playerManager.HandleJoinTeam(true, hyperlink_data.iThird, (int)hyperlink_data.lFirst, null);
        }
    }

    public override string TextColor(ChatHyperlink hyperlink_data)
    {
        return ViewBlock.ColorCode(Color.green);
    }
}

public class CSRoomHyperlinkEvent : ChatHyperlinkEvent
{
    public CSRoomHyperlinkEvent() : base()
    {
        return;
    }

    public override string TAG_HEAD
    {
        get
        {
            return "<kfyz>";
        }
    }

    public override string TAG_END
    {
        get
        {
            return "</kfyz>";
        }
    }

    public override bool CAN_CROSS_SERVER
    {get
        {
            return true;
        }
    }

    public override void OnClick(ChatHyperlink hyperlink_data) {
        short openLevel;
        // With no cross-server battle activity listed, the click is ignored without any tip.
        if (CSBattleManager.CSBattleActivities.Count >= 1)
        {
            // Module 66 supplies the opening level; if fightGUI has no entry for it the click is
            // ignored.
            if (!Control.fightGUI.mols.ContainsKey(66))
            {
                return;
            }
            openLevel = Control.fightGUI.mols[66].open_level;
            // E.g. an open level of 40 against a player level of 35 shows the level tip formatted
            // with 40 and goes no further.
            if (openLevel > PlayerManager.player.iLevel)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, String.Format("需要{0}级方能参与", openLevel), false));
            }
            else
            {
                if (!PlayerManager.isInScene)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "当前场景不可操作", false));
                }
                else
                {
                    // An iThird of 1 marks a team room, which needs a team mode other than 0 and
                    // captaincy; any other value requires the player not to be in team mode 1.
                    if (hyperlink_data.iThird == 1)
                    {
                        if ((sbyte)CSBattleManager.PlayerTeamMode == 0)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "您需要创建一个队伍方能参加组队战", false));
                            return;
                        }
                        if (!CSBattleManager.PlayerIsTeamCaptain)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "权限不足,只有队长才能操作加入战斗", false));
                            return;
                        }
                    }
                    else
                    {
                        if ((sbyte)CSBattleManager.PlayerTeamMode == 1)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "必须以个人方式进入该房间", false));
                            return;
                        }
                    }
                    // A PlayerTeamID of -1 makes the code send CreateTeam first; the room join
                    // then follows only when lFirst gives a positive room id.
                    if (CSBattleManager.PlayerTeamID == -1)
                    {
                        CSBattleManager.CreateTeam(true, 0, null);
                    }
                    if (hyperlink_data.lFirst > 0L)
                    {
                        CSBattleManager.JoinInvitationRoom(true, ((int)hyperlink_data.lFirst), null);
                    }
                }
            }
        }
        return;
    }

    public override string TextColor(ChatHyperlink hyperlink_data)
    {
        return ViewBlock.ColorCode(Color.green);
    }
}

public class ServerHyperlinkEvent : ChatHyperlinkEvent
{
    public ServerHyperlinkEvent() : base()
    {
        return;
    }

    public override string TAG_HEAD
    {
        get
        {
            return "<fwq>";
        }
    }

    public override string TAG_END
    {
        get
        {
            return "</fwq>";
        }
    }

    public override bool CAN_CROSS_SERVER
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// For a positive server id, fills sSecond with the server's name and sets iThird to 1 when the
    /// list knows it, or to 0 with a fixed placeholder name when it does not; a zero or negative
    /// lFirst leaves the link untouched.
    /// </summary>
    public override void OnSetData(ChatHyperlink hyperlink_data)
    {
        ServerInfo info;

        if (hyperlink_data.lFirst > 0L)
        {
            info = MessageHandler.serverList.GetServerByID((int)hyperlink_data.lFirst);
            if (info != null)
            {
                hyperlink_data.sSecond = info.name;
                hyperlink_data.iThird = 1;
            }
            else
            {
                hyperlink_data.iThird = 0;
                hyperlink_data.sSecond = "未知服务器";
            }
        }

        return;
    }

    public override string TextColor(ChatHyperlink hyperlink_data)
    {
        // An iThird of 0, set by OnSetData for an unknown server, shows red; any other value,
        // including one OnSetData never set, shows yellow.
        if (hyperlink_data.iThird == 0)
        {
            return ViewBlock.ColorCode(Color.red);
        }

        return ViewBlock.ColorCode(Color.yellow);
    }
}

/// <summary>
/// Layout record for one ChatMessage: the blocks and links built for it plus two size values that
/// both start at -1.
/// </summary>
public class MessageView
{
    public List<ViewBlock> viewBlocks;
    public float maxHeight = -1f;
    public float maxWidth = -1f;
    public int ref_count;
    public float delay;
    public List<ChatHyperlink> hyperlinks;
    public ChatMessage message;

    public MessageView() : base()
    {
        this.message = null;
        this.maxHeight = -1f;
        this.maxWidth = -1f;
        this.ref_count = 0;
        this.viewBlocks = new List<ViewBlock>();
        this.hyperlinks = new List<ChatHyperlink>();
        return;
    }

    /// <summary>
    /// Returns the view to its constructor values except that both lists are emptied and then left
    /// null, so anything touching viewBlocks or hyperlinks after Free needs new lists assigned
    /// first.
    /// </summary>
    public void Free()
    {
        this.viewBlocks.Clear();
        this.hyperlinks.Clear();
        this.viewBlocks = null;
        this.hyperlinks = null;
        this.message = null;
        this.maxHeight = -1f;
        this.maxWidth = -1f;
        this.ref_count = 0;
        return;
    }
}

public class OperationActivity
{
    public int id;
    public byte type;                                     // 活动类型[ 1: 踩楼, 2: 抢答 ]
    public int start_time;                                // 活动开始时间(单位秒)
    public int duration_time;                             // 活动持续时间
    public string cost_prop_name;                         // 消耗物品名称
    public byte cost_prop_quality;                        // 消耗物品品质
    public string start_tip;                              // 活动开始提示信息
    public string end_tip;                                // 活动结束提示信息
    public int[] msg_content_id;                          // 活动消息数组
    public string[] msg_content;                          // 活动消息内容
    public int cost_prop_id;                               // 消耗物品id
    public short[] cost_prop_count;                       // 消耗物品id对应数量

    public OperationActivity()
        : base()
    {
        this.start_tip = string.Empty;
        this.end_tip = string.Empty;
        this.cost_prop_id = -1;
        return;
    }

    /// <summary>
    /// Types 1 and 2 have fixed display names; any other type yields an empty string.
    /// </summary>
    public string name
    {
        get
        {
            switch (this.type)
            {
                case 1:
                    return "踩楼活动";
                case 2:
                    return "抢答";
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// True strictly after start_time up to and including start_time plus duration_time; e.g. start
    /// 100 and duration 60 give false at 100, true from 101 to 160 and false at 161.
    /// </summary>
    public bool IsActing
    {
        get
        {
            long v = Utils.GetSystemSecond();
            return ((v <= ((long)this.start_time)) ? false : !(v > ((long)(this.start_time + this.duration_time))));
        }
    }

    /// <summary>
    /// Turns true only once the clock passes start_time plus duration_time, so with the same
    /// numbers it is false at 160 and true at 161; before the start both IsActing and IsEnd are
    /// false.
    /// </summary>
    public bool IsEnd
    {
        get
        {
            return Utils.GetSystemSecond() > (((long)(this.start_time + this.duration_time)));
        }
    }
}

public class CSChatEvent : IGUIEvent
{
    private string content;

    public CSChatEvent(string content)
    {
        this.content = content;
        return;
    }

    /// <summary>
    /// The input box is cleared only when SendCSMessage reports success, so the text stays in the
    /// box after a failed send; the dialog closes either way.
    /// </summary>
    public void ProcessOK()
    {
        if (ChatSystemManager.SendCSMessage(true, this.content, null))
        {
            ChatSystemGUI.InputContent = string.Empty;
        }

        Control.guiManager.CloseGUI();

        return;
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}

public class SendOAMessageEvent : IGUIEvent
{
    private int id;

    public SendOAMessageEvent(int id)
    {
        this.id = -1;
        this.id = id;
        return;
    }

    /// <summary>
    /// Sends the activity message for the stored id and closes the dialog without checking the send
    /// result.
    /// </summary>
    public void ProcessOK()
    {
        ChatSystemManager.SendActivityMsg(true, this.id, null);
        Control.guiManager.CloseGUI();
        return;
    }

    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI();
    }
}

public class Collection
{
    public int id;
    public int xuhao;
    public long guid;
    public string str_name;
	public string picture;
    public string model;
    public string str_des;
    public float caiji_time;
	public byte caiji_switch;
    public float pos_x;
    public float pos_y;
    public float pos_z;

    public Collection() : base()
    {
        return;
    }
}

public class CombatPet : Military
{
    public int iCurrExp;
    public int iUpdateExp;
    public EPetAiType aiType;
    public int iQuality;
    
	/// <summary>
	/// The base Military constructor runs first with the same BornSync, then experience, AI type
	/// and quality are copied from it.
	/// </summary>
	public CombatPet(BornSync state) : base(state)
	{
        iCurrExp = state.exp;
        iUpdateExp = state.updateExp;
        aiType = (EPetAiType)state.petAi;
        iQuality = state.petQuality;
	}
}

public class CombatPromptMsg : PromptMsg
{
    private int iValue;
    private bool isCrit;
    private ECombatColor msgColor;
    
	/// <summary>
	/// Starts in state 1 so the number shows at once for 0.5 seconds; a critical hit replaces the
	/// given colour with yellow.
	/// </summary>
	public CombatPromptMsg(int value, bool crit, ECombatColor color)
	{
        fStartTime = Time.time;
        msgColor = color;
        iValue = value;
        isCrit = crit;
        state = 1;
        fDuration = 0.5f;
        msgType = EMsgType.ECombat;
        if (isCrit)
        {
            msgColor = ECombatColor.EYELLOW;
        }
	}
	
    
	/// <summary>
	/// Small state machine run once per call: 0 counts fDelay down and moves to 3, 3 restarts the
	/// timer and enters 1, 1 animates the scale until fDuration passes and then moves to 2, which
	/// this method leaves alone; the current state is returned.
	/// </summary>
	public override int Action()
	{
        switch (state)
        {
            case 0:
                fDelay -= Time.deltaTime;
                // The switch happens once the remaining delay is no more than one frame's time.
                if (fDelay <= Time.deltaTime)
                {
                    state = 3;
                }
                break;
            case 3:
                fStartTime = Time.time;
                state = 1;
                break;
            case 1:
                float holdTime = Time.time - fStartTime;
                if (holdTime <= fDuration)
                {
                    // Scale rises from 1 to 1.5 over the first half and falls from 1.5 to 0.5 over
                    // the second, with 0.25 being half of the 0.5 duration set in the constructor;
                    // e.g. holdTime 0.1 gives 1.2 and holdTime 0.375 gives 1.0.
                    if (holdTime < fDuration * 0.5f)
                    {
                        iScaleSize = Mathf.Lerp(1f, 1.5f, holdTime / 0.25f);
                    }
                    else
                    {
                        iScaleSize = Mathf.Lerp(1.5f, 0.5f, (holdTime / 0.25f) - 1f);
                    }
                }
                else
                {
                    state = 2;
                }
                break;
        }
		
        return state;
	}
	
    
	public override void Draw()
	{
	    // Only state 1 draws, with the number centred on the middle of rPos horizontally at its
	    // top edge.
	    if (state != 1)
	    {
	        return;
	    }
	    Graphics.DrawBattleNumber(msgColor, iValue, rPos.x + rPos.width * 0.5f, rPos.y, iScaleSize);
	}
	
    
	/// <summary>
	/// Lifts nameRect by height, sizes rPos from the value and centres it just above that rect; a
	/// non-negative value is its digit count times battleNumberTexWidth wide, e.g. 1234 gives four
	/// digit widths, while a negative value takes the special texture size.
	/// </summary>
	public override Rect CalculatePos(Rect nameRect, float height = 0)
	{
        nameRect.y -= height;
        if (iValue >= 0)
        {
            string value = string.Empty + Mathf.Abs(iValue);
            float width = value.Length * Resource.battleNumberTexWidth;
            rPos.width = width;
            rPos.height = Resource.battleNumberTexHeight;
        }
        else
        {
            rPos.width = Resource.specialNumberTexWidth;
            rPos.height = Resource.specialNumberTexHeight;
        }
        rPos.x = nameRect.x + (nameRect.width - rPos.width) * 0.5f;
        rPos.y = nameRect.y - rPos.height;
        fStartY = rPos.y;
        // A box at or beyond the top or left edge, or with zero width or height, ends the message
        // at once by setting state 2.
        if (rPos.y <= 0f || rPos.x <= 0f || rPos.width == 0f || rPos.height == 0f)
        {
            state = 2;
        }
		
        return rPos;
	}
	
    
	/// <summary>
	/// Only current HP changes get green, white or red: a cure is green, a skillType below 2 is
	/// white and any other skillType is red; every other attribute is blue.
	/// </summary>
	public static ECombatColor GetColor(bool isCure, byte skillType, bool isMonster, EMiliAttr attr)
	{
		if (attr == EMiliAttr.ECurHP)
        {
            if (isCure)
            {
                return ECombatColor.EGREEN;
            }
            if (skillType < 2)
            {
                return ECombatColor.EWHITE;
            }

            return ECombatColor.ERED;
        }

        return ECombatColor.EBLUE;
	}
}

public class DropData : BaseObject
{
    public long lDropId;
    public string strName;
    public long lMonsterId;
    public string strModel;
    public string strEffect;
    public float fDuration;
    public Vector3 bornPos;
    public byte quality;

    public DropData() : base()
    {
        return;
    }
}

public class SceneEvent
{
    public int id;
    public int type;
    public string name;
    public GameObject obj;
    public int serialNumber;
    public static int NOT_SHOW = 1;
    public static int SHOW = 2;

    public SceneEvent() : base()
    {
        return;
    }
}

public class EventData
{
    public int id;
    public Vector3 pos;

    public EventData() : base()
    {
        return;
    }
}

public class Facility : BaseObject
{
    public int iGuid;                     // 设施实例id
    public int iTemplate;                 // 设施模板id
    public string strName;                // 设施名
    public string strModel;               // 设施基础模型
    public string strIcon;                // 设施图标
    public string strSkinTex;             // 设施皮肤名
    public string strOldTex;              // 耕地最初模型用到的贴图名
    public int iMaxCount;                 // 设施最大数量
    int iHadCount;                        // 已拥有设施数量
    public EFacilityType iType;           // 设施类型
    public FacilityNeed buyNeed;          // 购买需求
    public FacilityNeed levelUpNeed;      // 升级需求
    public bool canLevelUp;               // 是否可升级
    public bool canChangePos;             // 是否可移动
    public string strFuction;             // 功能介绍
    public string strDes;                 // 设施介绍
    public float width;                   // 宽度                           
    public float length;                  // 长度
    public Vector3 position;              // 位置
    public Vector3 dir;                   // 方向
    public string strNewModel;            // 成熟后的模型
    public int iIndex;                    // 位置
    public byte iState;                   // 状态
    public int iLevel;                    // 模板等级
    public bool isOpen;                   // 是否开启（黑土地）
    public int iSumTime;                  // 总生产时间（农场）
    public int iPlantTime;                // 种植时间（农场）
    public float fLastTime;               // 剩余时间（农场）
    public bool hadExtraFacility;         // 是否有额外的设施
    public Texture2D tex;                 // 需求以及出售的图标
    public int iQuality;                  // 品质
    public int iAccIngot;                 // 加速消耗的元宝
    public bool isGoldenIngot;            // 是否是金元宝（钱庄）
    public string strExtraModel;          // 额外建筑名字
    public Vector3 extraPos;              // 额外建筑位置
    public Vector3 extraDir;              // 额外建筑方向
    public int iBlindEvent;
    public GameObject modelShow;          // 购买面板上模型
    public bool isload = true;
    public float fSize = 1f;
    public int iHadColor = 3;

    /// <summary>
    /// Setting a count at or above iMaxCount switches iHadColor to 9; a lower count leaves
    /// iHadColor at whatever it already held.
    /// </summary>
    public int HadCount
    {
        get
        {
            return iHadCount;
        }
        set
        {
            iHadCount = value;
            if (iHadCount >= iMaxCount)
            {
                iHadColor = 9;
            }
        }
    }

    public Facility()
        : base()
    {
        return;
    }

    /// <summary>
    /// Returns null for null; otherwise a new Facility with the listed fields copied and both needs
    /// deep-copied through FacilityNeed.Clone, so editing the copy's needs leaves the source's
    /// untouched; fields not assigned here, such as tex, modelShow and iQuality, keep their
    /// defaults in the copy.
    /// </summary>
    public static Facility Clone(Facility f)
    {
        Facility a;
        if (f == null)
        {
            return null;
        }
        a = new Facility();
        a.iTemplate = f.iTemplate;
        a.strNewModel = f.strNewModel;
        a.strName = f.strName;
        a.strModel = f.strModel;
        a.strIcon = f.strIcon;
        a.strSkinTex = f.strSkinTex;
        a.iType = f.iType;
        a.canChangePos = f.canChangePos;
        a.canLevelUp = f.canLevelUp;
        a.strFuction = f.strFuction;
        a.strDes = f.strDes;
        a.width = f.width;
        a.length = f.length;
        a.position = f.position;
        a.dir = f.dir;
        a.buyNeed = FacilityNeed.Clone(f.buyNeed);
        a.levelUpNeed = FacilityNeed.Clone(f.levelUpNeed);
        a.fSize = f.fSize;
        a.iIndex = f.iIndex;
        a.iState = f.iState;
        a.iLevel = f.iLevel;
        a.isOpen = f.isOpen;
        a.iSumTime = f.iSumTime;
        a.iPlantTime = f.iPlantTime;
        a.fLastTime = f.fLastTime;
        a.hadExtraFacility = f.hadExtraFacility;
        // The backing field is copied directly so the HadCount colour rule does not run, and
        // iHadColor is copied right after it.
        a.iHadCount = f.iHadCount;
        a.iMaxCount = f.iMaxCount;
        a.iHadColor = f.iHadColor;
        a.iGuid = f.iGuid;

        a.iAccIngot = f.iAccIngot;
        a.isGoldenIngot = f.isGoldenIngot;

        a.strExtraModel = f.strExtraModel;
        a.extraPos = f.extraPos;
        a.extraDir = f.extraDir;

        return a;
    }
}

public class LandData
{
    public int iCropGuid;                 // 服务器给的此篇土地上种植的农作物的id
    public string strCropName;            // 农作物的名称
    public string strIcon;                // 图标
    public int iIndex;                    // 地块编号
    public int iLevel;                    // 等级（表现为提升作物的品质）
    public bool isOpen;                   // 是否开启
    public int iSumTime;                  // 总时长
    public int iPlantTime;                // 种植时间
    public float fLastTime;               // 已经生产时间
    public int iQuality;                  // 品质
    public int iAccIngot;                 // 加速消耗的元宝
    public bool isGoldenIngot;            // 是否消耗金元宝
    public float fSurTime;                // 剩余时间
    public long recordTime;               // 刷新时间
    public bool canOpen;                  // 是否可以开启
    public string strCropIcon;            // 农作物图标
    public Texture2D cropIcon;            // 农作物的图标

    public LandData()
        : base()
    {
        return;
    }
}

public class FacilityNeed
{
    public int iIndex;                    // 设施所处地块
    public int iLevel;                    // 等级
    public int iMoney;                    // 铜钱
    int iIngot;                   // 元宝
    bool isGoldenIngot;           // 金元宝
    public HouseProp[] props;             // 所需道具
    public bool isSatisfy;                // 是否满足条件
    string strDes;                // 描述
    /// <summary>
    /// ComputeNeed sets these codes to 3 when a part of the requirement is met and to 9 when it
    /// falls short.
    /// </summary>
    public int iLevelColor = 3;
    public int iMoneyColor = 3;
    public int iIngotColor = 3;

    public int Ingot
    {
        get
        {
            return iIngot;
        }
    }

    public bool IsGoldenIngot
    {
        get
        {
            return isGoldenIngot;
        }
    }

    public FacilityNeed()
        : base()
    {
        return;
    }

    public FacilityNeed(string des)
    {
        this.strDes = des;
        return;
    }

    /// <summary>
    /// Chooses whether the ingot cost is charged against the golden or the silver balance in
    /// DeductConsume and ComputeNeed, and sets its amount.
    /// </summary>
    public void SetIngotConsume(bool type, int value)
    {
        this.isGoldenIngot = type;
        this.iIngot = value;
    }

    /// <summary>
    /// Subtracts the money cost unconditionally, then the ingot cost from the balance chosen by
    /// isGoldenIngot; statistics are recorded only for non-zero amounts, labelled with strDes, and
    /// props are not deducted here.
    /// </summary>
    public void DeductConsume()
    {
        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -this.iMoney, 1);
        if (this.iMoney > 0)
        {
            Statistics.UseCoins(strDes, 1, "黄金", iMoney);
        }

        if (this.iIngot > 0)
        {
            if (this.isGoldenIngot)
            {
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao, -this.iIngot, 1);
                Statistics.UseCoins(strDes, 1, "金元宝", iIngot);
            }
            else
            {
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -this.iIngot, 1);
                Statistics.UseCoins(strDes, 1, "银元宝", iIngot);
            }
        }
        
        return;
    }

    /// <summary>
    /// Deep copy: each HouseProp is cloned so the props array is not shared; iIndex is not copied
    /// and keeps its default of 0.
    /// </summary>
    public static FacilityNeed Clone(FacilityNeed need)
    {
        FacilityNeed temp;
        int i;

        if (need == null)
        {
            return null;
        }

        temp = new FacilityNeed();
        temp.iLevel = need.iLevel;
        temp.iMoney = need.iMoney;
        // The source's private fields are read through their getters, while the copy's are written
        // directly since both are the same class.
        temp.iIngot = need.Ingot;
        temp.isGoldenIngot = need.IsGoldenIngot;
        if (need.props != null)
        {
            temp.props = new HouseProp[need.props.Length];
            for (i = 0; i < need.props.Length; i++)
            {
                temp.props[i] = HouseProp.Clone(need.props[i]);
            }
        }
        temp.strDes = need.strDes;
        temp.iIngotColor = need.iIngotColor;
        temp.iMoneyColor = need.iMoneyColor;
        temp.iLevelColor = need.iLevelColor;
        temp.isSatisfy = need.isSatisfy;

        return temp;
    }

    /// <summary>
    /// Checks every part and keeps going after a shortfall so each colour code is refreshed;
    /// isSatisfy ends true only if money, ingots, level and every non-null prop pass. The ref
    /// parameter is never reassigned, only the object it points to changes.
    /// </summary>
    public static void ComputeNeed(ref FacilityNeed need, int curlevel = -1)
    {
        bool v;

        if (need == null)
        {
            return;
        }

        v = true;
        if (PlayerManager.player.iGold < need.iMoney)
        {
            v = false;
            need.iMoneyColor = 9;
        }
        else
        {
            need.iMoneyColor = 3;
        }

        // A golden cost must be covered by iIngot alone, while a silver cost may be covered by
        // iIngot plus iYinPiao together; e.g. a cost of 100 with 60 and 50 passes as silver but
        // fails as golden.
        if (need.IsGoldenIngot)
        {
            if (PlayerManager.player.iIngot < need.iIngot)
            {
                v = false;
                need.iIngotColor = 9;
            }
            else
            {
                need.iIngotColor = 3;
            }
        }
        else
        {
            if (PlayerManager.player.iIngot + PlayerManager.player.iYinPiao < need.iIngot)
            {
                v = false;
                need.iIngotColor = 9;
            }
            else
            {
                need.iIngotColor = 3;
            }
        }

        // A curlevel below 0, such as the default -1, skips the level test; e.g. a need level of 5
        // fails at curlevel 3 and passes at 5 or -1.
        if (need.iLevel > curlevel && curlevel >= 0)
        {
            v = false;
            need.iLevelColor = 9;
        }
        else
        {
            need.iLevelColor = 3;
        }
        if (need.props != null)
        {
            foreach (HouseProp p in need.props)
            {
                if (p == null)
                {
                    continue;
                }

                // Held items are counted by iProp with 1 as the second argument, and the prop is
                // marked 9 when fewer than iNeedCount are held.
                if (Control.packageManager.GetPropsNumByID(p.iProp, 1) < p.iNeedCount)
                {
                    p.iColor = 9;
                    v = false;
                }
                else
                {
                    p.iColor = 3;
                }
            }
        }

        need.isSatisfy = v;

        return;
    }

    /// <summary>
    /// With isFree true, releases each loaded prop icon by name and clears its texture; with false,
    /// loads each prop icon at 60 by 60, replacing any texture already held.
    /// </summary>
    public static void LoadIcon(ref FacilityNeed need, bool isFree)
    {
        if (need == null)
        {
            return;
        }

        if (need.props == null)
        {
            return;
        }

        if (isFree)
        {
            foreach (HouseProp p in need.props)
            {
                if (p.icon != null)
                {
                    Resource.FreeIcon(p.strIcon);
                    p.icon = null;
                }
            }
        }
        else
        {
            foreach (HouseProp p in need.props)
            {
                p.icon = Resource.GetIcon(p.strIcon, 60, 60, false, false);
            }
        }

        return;
    }
}

public class HouseProp
{
    public string strName;                // 名称
    public string strIcon;                // 图片名称
    public Texture2D icon;                // 道具缩略图
    public int iProp;                     // 道具id
    public int iNeedCount;                // 需要的数量
    public int iQuality;                  // 品质
    public bool isEnough;                 // 是否足够
    public string needAndHad;             // 需要以及拥有的量叠加显示
    public int iHadCount;                 // 拥有道具的数量
    public int iColor = 3;

    public HouseProp()
        : base()
    {
        return;
    }

    /// <summary>
    /// Copies the values but not the icon texture, so a cloned prop starts with a null icon until
    /// LoadIcon loads one.
    /// </summary>
    public static HouseProp Clone(HouseProp p)
    {
        HouseProp temp;

        if (p == null)
        {
            return null;
        }

        temp = new HouseProp();
        temp.strName = p.strName;
        temp.strIcon = p.strIcon;
        temp.iProp = p.iProp;
        temp.iNeedCount = p.iNeedCount;
        temp.iColor = p.iColor;
        temp.iQuality = p.iQuality;

        temp.isEnough = p.isEnough;
        temp.needAndHad = p.needAndHad;
        temp.iHadCount = p.iHadCount;

        return temp;
    }
}

public class CropInfo
{
    public int iId;                       // 模板id
    public string strName;                // 名称
    public string strModel;               // 模型
    public string strIcon;                // Icon 图标
    public string strSkinIcon;            // 皮肤Icon
    public FacilityNeed plantNeed;        // 种植需求
    public string strDes;                 // 描述
    public ECropType type;                // 类型
    public int iQuality;                  // 品质
    public Output[] outPut;               // 输出
    public float fSumTime;                // 生产总时长
    public int iAccelerateIngot;          // 加速消耗元宝
    public bool isGoldenIngot;            // 为真消耗金元宝
    public Texture2D icon;                // 农作物图标
    public int iRoleLevel = 1;            // 种植等级

    public CropInfo() : base()
    {
        return;
    }

    public class Output
    {
        public int iTemplate;             // 产出道具模板Id
        public string strName;            // 名称
        public string strIcon;            // 图片
        public int iCount;                // 产出数量
        public Texture2D icon;            // 产出缩略图
    }
}
/// <summary>
/// Inherits the Facility fields, the HadCount rule and Clone, but Facility.Clone builds a plain
/// Facility, so iCrop and the crop strings are not carried through it.
/// </summary>
public class Crop : Facility
{
    public int iCrop;                     // 当前种植农作物ID
    public string strCropModel;           // 农作物成熟统一模型地址
    public string strCropSkinIcon;        // 农作物皮肤

    public Crop()
        : base()
    {
        return;
    }
}

public class CroplandLevelInfo
{
    public int iLevel;                    // 等级
    public int iCurrAddition;             // 加成
    public int iNextAddition;             // 下一级未知加成
    public FacilityNeed levelUpNeed;      // 升级消耗
    public string strDes;                 // 描述
    public string strModel;              
    public string strSkinIcon;            // 农田皮肤   
    public bool isFullLevel;

    public CroplandLevelInfo()
        : base()
    {
        return;
    }
}

public class Homeland
{
    public int iHomeland;                   // 家园id
    public string strName;                // 家园名称
    public Texture2D icon;                // 家园图片
    public string strIcon;                // 家园图片名称
    public bool isOpen;                   // 是否激活
    public string strDes;                 // 家园描述
    public FacilityNeed buyNeed;          // 开启需求
    public int iFishpondLevel;            // 鱼塘等级
    public float fCropSurTime;            // 农田剩余时间
    public float fFishSurTime;            // 鱼塘剩余时间
    public long cropRecordTime;           // 农田刷新时间  
    public long fishRecordTime;           // 鱼塘刷新时间

    public Homeland()
        : base()
    {
        return;
    }
}

public class Fry
{
    public int iTemplate;                 // 模板Id
    public string strName;                // 名称
    public string strIcon;                // 图标
    public FacilityNeed plantNeed;        // 养殖需求
    public string strDes;                 // 描述
    public int iFishTime;                 // 可钓取时间   
    public int iMatureTime;               // 需要成熟时间    
    public int iQuality;                  // 品质
    public int iAccIngot;                 // 鱼苗是加速消耗的元宝
    public Texture2D icon;                // 鱼的图标
    public int iMaxWeight;                // 最大重量
    public int iMinWeight;                // 最小重量
    public int iGetExp;                   // 获取经验
    public int iSellMoney;                // 出售价格
    public float fLastTime;               // 已经过去的时间
    public bool isGoldenIngot;            // 消耗金元宝
    public int iMaxFramCount;             // 最大鱼池数量
    int iCurrFramCount;                    // 当前鱼池中鱼的数量
    public bool isFullFramCount;          // 鱼池已满
    public string strFramCount;           // 当前鱼池数量 + / + 最大数量

    public Fry()
        : base()
    {
        return;
    }

    /// <summary>
    /// Negative values clamp to 0; reaching iMaxFramCount sets the full flag and builds the label
    /// in red, otherwise green, e.g. 5 of 5 gives a red 5 followed by /5 and 3 of 5 a green 3;
    /// iMaxFramCount has to be set before this setter for the flag and label to be right.
    /// </summary>
    public int CurrFramCount
    {
        get
        {
            return this.iCurrFramCount;
        }
        set
        {
            this.iCurrFramCount = value;
            if (this.iCurrFramCount < 0)
            {
                this.iCurrFramCount = 0;
            }
            if (this.iCurrFramCount >= this.iMaxFramCount)
            {
                this.isFullFramCount = true;
                this.strFramCount = string.Format("<color=red>{0}</color>/{1}", this.iCurrFramCount, this.iMaxFramCount);
            }
            else
            {
                this.isFullFramCount = false;
                this.strFramCount = string.Format("<color=green>{0}</color>/{1}", this.iCurrFramCount, this.iMaxFramCount);
            }
        }
    }

    /// <summary>
    /// The amount comes first and the golden flag second, the reverse of
    /// FacilityNeed.SetIngotConsume.
    /// </summary>
    public void SetIngotConsume(int value, bool type)
    {
        this.isGoldenIngot = type;
        this.iAccIngot = value;
    }
}

public class FishLandData
{
    public int iFryId;
    public string strFryName;             // 钓位上鱼的名称
    public string strFryIcon;             // 鱼的图标
    public int iMatureTime;               // 钓鱼时间
    public int iFishTime;                 // 可钓时间
    public float fSurFishTime;
    public float fSurMatureTime;
    public int iQuality;                  // 品质
    public int iAccIngot;                 // 鱼产可以消耗的元宝
    public bool isGoldenIngot;            // 消耗金元宝
    public Texture2D fryIcon;             // 鱼的图标
    public int iMaxWeight;                // 鱼的最大重量
    public int iMinWeight;                // 鱼的最小重量
    public int iGetExp;                   // 获得的经验
    public int iSellMoney;                // 售出的价格
    public long recordTime;               // 记录刷新时间
    public float fLastTime;               // 已经过去的时间

    public bool isOpen;                   // 已经开启
    public int iOpenLevel;                // 开启钓位所需的等级
    public byte iIndex;                   // 钓位索引，编号

    public FishLandData()
        : base()
    {
        return;
    }
}

public static class FieldBossRank
{
    private static Comparison<FieldBossPlayer> lm;
    public static List<FieldBossPlayer> rank_list = new List<FieldBossPlayer>();
    public static Int16 self_rank = -1;
    public static float self_damage = -1.0f;
    public static float last_syn_time = 0.0f;
    public static string rank_title = String.Empty;
    public static GUIResource guiRes = null;
    
	/// <summary>
	/// With isReq true, sends request 12246 and ignores msg; otherwise reads the reply in order:
	/// title string, entry count as short, then for each entry a short rank, a name string and a
	/// float damage.
	/// </summary>
	public static void HandleFieldBossRank(bool isReq, Message msg)
	{
        if (isReq)
        {
            msg = new Message(12246);
            msg.Send();
        }
        else
        {
            // Clear runs first and also frees and drops guiRes, so each reply rebuilds the list,
            // the self values and the GUI resource from scratch.
            Clear();
            bool isSelf = false;
            string t = msg.GetString();
            rank_title = t;
            Int16 num = msg.GetShort();
            for (int i = 0; i < num; i++)
            {
                FieldBossPlayer _player;
                _player = new FieldBossPlayer();
                _player.rank = msg.GetShort();
                _player.name = msg.GetString();
                _player.damage = msg.GetFloat();
                // The first entry matching the player's name sets self_rank and self_damage; later
                // entries with that name are skipped entirely, and if the name is absent the self
                // values stay at -1.
                if (_player.name == PlayerManager.player.strName)
                {
                    if (isSelf)
                    {
                        continue;
                    }
                    self_rank = _player.rank;
                    self_damage = _player.damage;
                    isSelf = true;
                }
                rank_list.Add(_player);
            }
            // Sorted by ascending rank, so draw order follows rank whatever order the entries
            // arrived in.
            rank_list.Sort((FieldBossPlayer player1, FieldBossPlayer player2) => {
                return player1.rank.CompareTo(player2.rank);
            });
            if (guiRes == null)
            {
                guiRes = new GUIResource("FieldBossRankGUI", true, 0, 0);
            }
            // Timestamp that DrawRank compares against to age out the board.
            last_syn_time = Time.time;
        }
	}
	
	
    /// <summary>
    /// Does nothing until a reply has created guiRes; rows start at rects[3] and rects[23] and move
    /// down by rects[23].height each, and damage is a fraction shown as a percent with two
    /// decimals, e.g. 0.1234 shows 12.34%.
    /// </summary>
    public static void DrawRank()
    {
        if (guiRes == null)
        {
            return;
        }
        GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
        GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
        GUI.Label(guiRes.rects[11], rank_title, CommonText.str18middleStyles[12]);
        float _top = 0;
        for (int i = 0; i < rank_list.Count; i++)
        {
            Rect _rect = new Rect(guiRes.rects[3]);
            _rect.y += _top;
            GUI.DrawTexture(_rect, guiRes.images[3]);
            _rect = new Rect(guiRes.rects[23]);
            _rect.y += _top;
            Rect _rect2 = _rect;
            GUI.Label(_rect2, rank_list[i].rank + "." + rank_list[i].name, CommonText.str14leftStyles[2]);
            GUI.Label(_rect, (rank_list[i].damage * 100).ToString("#0.00") + "%", CommonText.str14rightStyles[3]);
            _top += guiRes.rects[23].height;
        }
        // The self line draws in every call that passes the guiRes check, showing -1 as the rank
        // and -100.00% when the player was not found in the reply.
        GUI.Label(guiRes.rects[10], self_rank + "." + PlayerManager.player.strName, CommonText.str14leftStyles[3]);
        GUI.Label(guiRes.rects[10], (self_damage * 100).ToString("#0.00") + "%", CommonText.str14rightStyles[3]);
        // After more than 60 seconds without a reply, Clear frees guiRes, so drawing stops from
        // the next call until HandleFieldBossRank processes new data.
        if (Time.time - last_syn_time > 60)
        {
            Clear();
        }
    }
	
    
	/// <summary>
	/// Resets the title, list and self values to their start state, and frees guiRes before setting
	/// it to null.
	/// </summary>
	public static void Clear()
	{
        rank_title = String.Empty;
        rank_list.Clear();
        self_rank = -1;
        self_damage = -1.0f;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
	}
}

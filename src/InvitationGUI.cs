using UnityEngine;

/// <summary>
/// The dialog for an invitation from another player (team, clan, apprentice, recruit). PlayerManager
/// keeps the open ones and updates one through Modify instead of stacking a second dialog for the
/// same inviter. The answer goes out through the invitation question of the type, which also
/// removes the entry and closes this dialog; apprentice requests have no question class and are
/// answered here. Closing the dialog refuses.
/// </summary>
public class InvitationGUI : IGUI, IGUIEvent
{
    private GUIResource guiRes;
    private GuiData gdata;

    private int iRole;                      //邀请者ID
    private string strRoleName;             //邀请者名称
    private string strTarget;               //邀请的目标（场景名、战队名）
    private int iSceneID;
    private EInvitationType type;
    private string strProfession;           //邀请者职业
    private int iLevel;                     //邀请者等级

    private string question;
    private GUIStyle strQuestionStyle;

    public InvitationGUI(int role, string roleName, string target, int sceneID, EInvitationType type, string profession, int level)
    {
        this.iRole = role;
        this.strRoleName = roleName;
        this.type = type;
        SetData(target, sceneID, profession, level);
    }

    /// <summary>
    /// Takes the new data when the invitation is from the same player and of the same type.
    /// </summary>
    public bool Modify(int role, string target, int sceneID, EInvitationType type, string profession, int level)
    {
        if (iRole != role || this.type != type)
        {
            return false;
        }
        SetData(target, sceneID, profession, level);
        return true;
    }

    /// <summary>
    /// Answers whether this is the invitation of that player and type; PlayerManager then drops it
    /// from its list.
    /// </summary>
    public bool Remove(int role, EInvitationType type)
    {
        return iRole == role && this.type == type;
    }

    private void SetData(string target, int sceneID, string profession, int level)
    {
        strTarget = target;
        iSceneID = sceneID;
        strProfession = profession;
        iLevel = level;

        string name = ViewBlock.ColorText(strRoleName, CommonText.textColors[3]);
        switch (type)
        {
            case EInvitationType.Team:
                question = string.Format("{0}邀请您加入队伍\n目标：{1}", name, strTarget);
                break;
            case EInvitationType.Clan:
                question = string.Format("{0}邀请您加入战队【{1}】", name, strTarget);
                break;
            case EInvitationType.Apprentice:
                question = string.Format("{0}（{1} {2}级）请求拜您为师", name, strProfession, iLevel);
                break;
            case EInvitationType.Recruit:
                question = string.Format("{0}（{1} {2}级）想收您为徒", name, strProfession, iLevel);
                break;
        }
    }

    /// <summary>
    /// The question is made at answer time, so it carries the data of the latest Modify.
    /// </summary>
    private IGUIEvent GetEvent()
    {
        switch (type)
        {
            case EInvitationType.Team:
                return new TeamInvitationQuestion(iRole, iSceneID);
            case EInvitationType.Clan:
                return new ClanInvitationQuestion(iRole);
            case EInvitationType.Recruit:
                return new RecruitInvitationQuestion(iRole);
            default:
                return this;
        }
    }

    #region IGUIEvent 拜师请求的回复
    public void ProcessOK()
    {
        PlayerManager.mentorshipManager.HandleReplyApprentice(true, iRole, 1, null);
        Control.playerManager.RemoveInviteGUI(iRole, EInvitationType.Apprentice);
        Control.guiManager.CloseGUI();
    }

    public void ProcessCancel()
    {
        PlayerManager.mentorshipManager.HandleReplyApprentice(true, iRole, 0, null);
        Control.playerManager.RemoveInviteGUI(iRole, EInvitationType.Apprentice);
        Control.guiManager.CloseGUI();
    }
    #endregion

    #region IGUI 成员
    public void Init()
    {
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_InvitationGUI;

        guiRes = new GUIResource("QuestionGUI", true, 0, 0);
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;

        gdata.x = (Screen.width - gdata.width) / 2;
        gdata.y = (Screen.height - gdata.height) / 2;
        strQuestionStyle = CommonText.str18middleStyles[2];
    }

    void Free()
    {
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
        strQuestionStyle = null;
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
    }

    public void Draw()
    {
        if (gdata != null && gdata.isShow)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), InvitationWindow, string.Empty, GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    void InvitationWindow(int windowId)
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
        GUI.Label(guiRes.rects[22], question, strQuestionStyle);
        if (GUI.Button(guiRes.rects[52], "拒绝", CommonStyle.buttonStyle2))
        {
            GUIEvent(2);
        }
        else if (GUI.Button(guiRes.rects[5], "同意", CommonStyle.buttonGreenStyle2))
        {
            GUIEvent(1);
        }
        else if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
        {
            GUIEvent(2);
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
        return gdata;
    }

    /// <summary>
    /// 1 accepts, 2 refuses.
    /// </summary>
    public void GUIEvent(int eventType)
    {
        Control.guiManager.currentGUIStatusType = eventType;
        if (!gdata.isFocus)
        {
            return;
        }
        if (eventType == 1)
        {
            GetEvent().ProcessOK();
        }
        else if (eventType == 2)
        {
            GetEvent().ProcessCancel();
        }
    }

    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
    #endregion
}

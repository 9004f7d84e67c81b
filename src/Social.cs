/*
 * Client-side friend data, two confirm-dialog handlers and tiered invite-cost entries.
 * Friend.ComputeInviteNeed decides whether inviting this friend is free or picks a cost from the
 * AiInviteNeed entries, storing the value, the currency type and a colored display string.
 * SocialDelEvent and SocialAddEvent pass the confirmed player id and type to FriendsManager and
 * close the question dialog; cancelling only closes it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 好友对象（客户端用）
/// </summary>
public class Friend
{
    public bool isOnline;               
    public int playerID;                //玩家ID
    public int playerLevel;             //玩家等级
    public string playerName;           //玩家名字
    public string ScenceName;           //玩家所在场景
    public string playerIcon;           //玩家头像路径
    public Texture iconTexture;         //玩家头像纹理
    public int blessPoint;              //祝福点

    public int iInviteNeedValue;        //邀请需要数量
    public int iInviteNeedType;         //邀请需要货币类型
    public string strInviteNeed = "";   //邀请需要
    public byte occupation;

    public bool isFeedBack;             //由于反馈的原因，不添加该好友
    public Friend()
    {
        this.isOnline = false;                                 
        this.playerID = -1;
        this.playerLevel = 0;             
        this.playerName = "";          
        this.ScenceName = "";           
        this.playerIcon = "";
        this.occupation = 0;
    }
    /// <summary>
    /// Built from a mentorship entry and marked online. Fields this constructor does not set keep
    /// their type defaults, so ScenceName and playerIcon are null rather than empty.
    /// </summary>
    public Friend(Mentorship ship)
    {
        this.playerID = ship.Role;
        this.isOnline = true;
        this.playerLevel = ship.iLevel;
        this.playerName = ship.strName;
        this.occupation = (byte)ship.Profession;
    }
    /// <summary>
    /// 计算邀请需求
    /// </summary>
    /// <param name="hadInviteFriendTime">已经邀请好友次数</param>
    /// <param name="freeInviteTime">当日免费邀请次数</param>
    public void ComputeInviteNeed(Dictionary<int, int> hadInviteFriendTime, AiInviteNeed[] inviteNeed, int freeInviteTime)
    {
        if (hadInviteFriendTime.ContainsKey(playerID))
        {
            // With earlier invites, the count for this invite is the previous count plus 1. Counts
            // within freeInviteTime are free; beyond that, the excess is matched against
            // inviteNeed. For example, 4 earlier invites with 2 free gives count 5 and an excess
            // of 3.
            int curInviteTime = hadInviteFriendTime[playerID] + 1;
            if (curInviteTime <= freeInviteTime)
            {
                strInviteNeed = string.Format("<color={0}>免费</color>", CommonText.strTextColors[3]);
                return;
            }
            else
            {
                curInviteTime -= freeInviteTime;
                foreach (AiInviteNeed need in inviteNeed)
                {
                    // The first entry in array order whose iTime the excess reaches wins. If none
                    // matches, strInviteNeed and the cost fields keep their previous values.
                    if (curInviteTime >= need.iTime)
                    {
                        iInviteNeedValue = need.iNeed;
                        iInviteNeedType = need.iType;
                        strInviteNeed = string.Format("<color={0}>{1}{2}</color>", CommonText.strTextColors[9], need.iNeed, PackageManager.strEnumReward[need.iType]);
                        break;
                    }
                }
            }
        }
        else if (freeInviteTime > 0)
        {
            // The friend has never been invited and free invites remain, so this invite is free.
            strInviteNeed = string.Format("<color={0}>免费</color>", CommonText.strTextColors[3]);
            return;
        }
        else
        {
            // With no free invites, the first invite uses the first entry with iTime of 1 or less,
            // and it is free if no entry qualifies.
            bool isComputed = false;
            foreach (AiInviteNeed need in inviteNeed)
            {
                if (1 >= need.iTime)
                {
                    iInviteNeedValue = need.iNeed;
                    iInviteNeedType = need.iType;
                    strInviteNeed = string.Format("<color={0}>{1}{2}</color>", CommonText.strTextColors[9], need.iNeed, PackageManager.strEnumReward[need.iType]);
                    isComputed = true;
                    break;
                }
            }
            if (!isComputed)
            {
                strInviteNeed = string.Format("<color={0}>免费</color>", CommonText.strTextColors[3]);
                return;
            }
        }

    }
}
/// <summary>
/// 删除好友确认框
/// </summary>
public class SocialDelEvent : IGUIEvent
{
    long playerID = -1;
    byte type = 1;
    public SocialDelEvent(long playerID, byte type)
    {
        this.playerID = playerID;
        this.type = type;
    }
    public void ProcessOK()
    {
        // The player id is narrowed to int for the request.
        FriendsManager.DeleteSociality(true, (int)playerID, type, null);
        Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
    }
    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
    }

}

/// <summary>
/// 邀请好友确认框
/// </summary>
public class SocialAddEvent : IGUIEvent
{
    long playerID = -1;
    string playerName = "";
    byte type = 1;
    public SocialAddEvent(long playerID, string playerName, byte type)
    {
        this.playerID = playerID;
        this.playerName = playerName;
        this.type = type;
    }
    public void ProcessOK()
    {
        // Both the name and the id, narrowed to int, are passed along with the relation type.
        FriendsManager.AddSociality(true, playerName, (int)playerID, type, null);
        Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
    }
    public void ProcessCancel()
    {
        Control.guiManager.CloseGUI(GUIDef.GUI_QuestionGUI);
    }

}

public class AiInviteNeed : System.IComparable
{
    public int iTime;
    public int iType;
    public int iNeed;

    /// <summary>
    /// Orders entries by iTime ascending, so after sorting, ComputeInviteNeed's first match is the
    /// smallest qualifying threshold. An argument that is not an AiInviteNeed compares as equal.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj is AiInviteNeed)
        {
            AiInviteNeed need = (AiInviteNeed)obj;
            return this.iTime.CompareTo(need.iTime);
        }
        return 0;
    }
}

/// <summary>
/// Keeps the local player's clan state. Clan-wide values live in static fields, while the member
/// roster is an instance array sized by Config.CLAN_SIZE. InitClan builds the roster from a server
/// message, with the leader in slot 0 and every other member packed after it. JoinClan, ExitClan
/// and ShiftLeader then work on the assumption that occupied slots run contiguously from 0 to
/// iCount - 1. When a stored member's id equals the local player's, that member's wins, losses and
/// points are copied into the static counters and PlayerManager.player. Clear resets everything and
/// leaves the roster null until InitClan runs again.
/// </summary>
public class ClanManager
{
    public static bool isInAClan;
    public static bool isHadGetClanInfo;
    public static int iCount;
    public static int iClanId;
    /// <summary>
    /// -1 means no leader is known; Clear restores it, and IsLeader(int) compares against it.
    /// </summary>
    public static int iLeader = -1;
    public static string strLeader = string.Empty;
    public static int iLeaderLevel;
    public static string strClanName = string.Empty;
    public static int iWinCount = 0;
    public static int iLoseCount = 0;
    /// <summary>
    /// Display text produced by the ClanLevel setter; it is reset together with the level.
    /// </summary>
    public static string strClanLevel = "未报名";
    /// <summary>
    /// Backing value for ClanLevel; 0 or below shows the unregistered label.
    /// </summary>
    private static int iClanLevel = -1;
    public static int iCreatClanLevel;
    public static int iFirJoinLevelNeed;
    public static int iThiJoinLevelNeed;
    public static float fRadito;
    public static int iClanWinCount;
    public static int iClanLoseCount;
    /// <summary>
    /// Null before InitClan and after Clear; IsClanFull and JoinClan read its Length, so InitClan
    /// must have run before they are called.
    /// </summary>
    private Member[] members;

    public ClanManager(Control control)
    {
    }

    public void InitClan(Message msg)
    {
        // A fresh array on each call throws away any earlier roster, and iCount restarts at 0 to
        // match.
        this.members = new Member[Config.CLAN_SIZE];
        iCount = 0;
        isInAClan = true;
        iClanId = msg.GetInt();
        strClanName = msg.GetString();
        // Assigning through the property also rebuilds strClanLevel.
        ClanLevel = msg.GetByte();
        iClanWinCount = msg.GetInt();
        iClanLoseCount = msg.GetInt();
        iLeader = msg.GetInt();
        // Number of member records that follow; the leader's own record, if sent, is one of them
        // and is routed to slot 0.
        int num = msg.GetShort();
        // Slot 0 is reserved before the loop, so the leader stays first wherever its record
        // appears; if no record matches iLeader, this entry keeps only its id.
        this.members[0] = new Member(iLeader);
        // Next free slot for non-leaders, starting right after the leader.
        int num2 = 1;
        for (int i = 0; i < num; i++)
        {
            int role = msg.GetInt();
            string name = msg.GetString();
            int level = msg.GetByte();
            string strGeneralName = msg.GetString();
            int iIntegral = msg.GetInt();
            int winCount = msg.GetInt();
            int loseCount = msg.GetInt();
            // Counts every record, the leader included; for example, 5 records give iCount 5 and
            // fill slots 0 to 4.
            iCount++;
            if (role == iLeader)
            {
                this.members[0].strName = name;
                this.members[0].generalName = strGeneralName;
                this.members[0].iLevel = level;
                this.members[0].iIntegral = iIntegral;
                this.members[0].iWinCount = winCount;
                this.members[0].iLoseCount = loseCount;
                strLeader = name;
                iLeaderLevel = level;
                // For the local player, the leader's record feeds the static win/loss counters and
                // the player's athletics points.
                if (this.members[0].iRoleId == PlayerManager.player.id)
                {
                    iWinCount = this.members[0].iWinCount;
                    iLoseCount = this.members[0].iLoseCount;
                    PlayerManager.player.iAthleticsPoints = this.members[0].iIntegral;
                }
            }
            else
            {
                this.members[num2] = new Member(role);
                this.members[num2].strName = name;
                this.members[num2].generalName = strGeneralName;
                this.members[num2].iLevel = level;
                this.members[num2].iIntegral = iIntegral;
                this.members[num2].iWinCount = winCount;
                this.members[num2].iLoseCount = loseCount;
                if (this.members[num2].iRoleId == PlayerManager.player.id)
                {
                    PlayerManager.player.iAthleticsPoints = this.members[num2].iIntegral;
                    iWinCount = this.members[num2].iWinCount;
                    iLoseCount = this.members[num2].iLoseCount;
                }
                num2++;
            }
        }
    }

    public bool IsLeader(int role)
    {
        return (role == iLeader);
    }

    public bool IsLeader(string name)
    {
        return (name == strLeader);
    }

    public bool IsLocalPlayerLeader()
    {
        return this.IsLeader((int) PlayerManager.player.id);
    }

    public bool IsClanFull()
    {
        // Full once the count reaches the array size; the count includes the leader.
        return (iCount >= this.members.Length);
    }

    public bool IsInClan(int role)
    {
        // The local player is answered from the isInAClan flag without scanning; anyone else is
        // found by scanning non-null slots.
        if (role == PlayerManager.player.id)
        {
            return isInAClan;
        }
        if (this.members == null)
        {
            return false;
        }
        for (int i = 0; i < this.members.Length; i++)
        {
            if (this.members[i] != null)
            {
                if (this.members[i].iRoleId == role)
                {
                    return true;
                }
            }
            else
            {
                continue;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns -1 if the role is already present or the roster is full; otherwise it appends at
    /// index iCount and returns the new count, so with iCount 3 the member goes into slot 3 and the
    /// call returns 4.
    /// </summary>
    public int JoinClan(int role, string name, int level, string general, int intergal, int winCount, int loseCount)
    {
        if (this.IsInClan(role))
        {
            return -1;
        }
        if (iCount >= this.members.Length)
        {
            return -1;
        }
        this.members[iCount] = new Member(role);
        this.members[iCount].strName = name;
        this.members[iCount].iLevel = level;
        this.members[iCount].generalName = general;
        this.members[iCount].iIntegral = intergal;
        this.members[iCount].iWinCount = winCount;
        this.members[iCount].iLoseCount = loseCount;
        iCount++;
        return iCount;
    }

    public void ExitClan(int role)
    {
        if (this.IsInClan(role))
        {
            // When the local player leaves, the whole clan state is cleared rather than one slot
            // being removed.
            if (role == PlayerManager.player.id)
            {
                this.DissolveGroup();
            }
            else
            {
                for (int i = 0; i < this.members.Length; i++)
                {
                    if ((this.members[i] != null) && (this.members[i].iRoleId == role))
                    {
                        // Removing the last occupied slot only needs nulling it.
                        if (i == (iCount - 1))
                        {
                            this.members[i] = null;
                        }
                        else
                        {
                            // Shifts later members left by one. With iCount 4 and removal at index
                            // 1, slot 1 takes a copy of 2 and slot 2 a copy of 3, then slot 3 is
                            // nulled and iCount drops to 3.
                            for (int j = i; j < (iCount - 1); j++)
                            {
                                this.members[j] = Member.Clone(this.members[j + 1]);
                                if ((j + 1) == (iCount - 1))
                                {
                                    this.members[j + 1] = null;
                                }
                            }
                        }
                        iCount--;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the new leader into slot 0 by swapping it with the old leader's slot, so slot 0 stays
    /// the leader's.
    /// </summary>
    public void ShiftLeader(int role, string name)
    {
        if (this.IsInClan(role))
        {
            for (int i = 0; i < this.members.Length; i++)
            {
                if ((this.members[i] != null) && (this.members[i].iRoleId == role))
                {
                    iLeaderLevel = this.members[i].iLevel;
                    // The swap goes through copies, so slot 0 and slot i each end up with their
                    // own Member object.
                    Member member = Member.Clone(this.members[0]);
                    this.members[0] = Member.Clone(this.members[i]);
                    this.members[i] = Member.Clone(member);
                    break;
                }
            }
            // Leader id and name are set once the loop finishes, whether or not a matching slot
            // was found.
            iLeader = role;
            strLeader = name;
        }
    }

    private void DissolveGroup()
    {
        this.Clear();
    }

    /// <summary>
    /// Overwrites one member's points and win/loss record, and mirrors them to the static counters
    /// and the player when that member is the local player.
    /// </summary>
    public void ModifyMateIntergal(int role, int intergel, int win, int lose)
    {
        if (this.members != null)
        {
            for (int i = 0; i < this.members.Length; i++)
            {
                if (this.members[i] != null)
                {
                    if (this.members[i].iRoleId == role)
                    {
                        this.members[i].iIntegral = intergel;
                        this.members[i].iWinCount = win;
                        this.members[i].iLoseCount = lose;
                        if (this.members[i].iRoleId == PlayerManager.player.id)
                        {
                            PlayerManager.player.iAthleticsPoints = this.members[i].iIntegral;
                            iWinCount = this.members[i].iWinCount;
                            iLoseCount = this.members[i].iLoseCount;
                        }
                        break;
                    }
                }
                else
                {
                    continue;
                }
            }
        }
    }

    public void ModifyName(string name)
    {
        strClanName = name;
    }

    public static int ClanLevel
    {
        get
        {
            return iClanLevel;
        }
        set
        {
            iClanLevel = value;
            // A positive level shows as the number, " V ", and the number again; for example, 3
            // becomes "3 V 3".
            if (iClanLevel > 0)
            {
                strClanLevel = iClanLevel + " V " + iClanLevel;
            }
            else
            {
                strClanLevel = "未报名";
            }
        }
    }

    public void ReqClanInfo()
    {
        // Requests clan info only when the player meets the clan creation level and info has not
        // already been fetched.
        if ((PlayerManager.player.iLevel >= iCreatClanLevel) && !isHadGetClanInfo)
        {
            Control.playerManager.HandleGetClanInfo(true, null);
        }
    }

    public Member[] Members
    {
        get
        {
            return this.members;
        }
    }

    public void Clear()
    {
        strLeader = string.Empty;
        iCount = 0;
        iClanId = -1;
        // Goes through the property, so the label is also reset by the setter before the next line
        // sets it again.
        ClanLevel = -1;
        strClanLevel = "未报名";
        iLeader = -1;
        isInAClan = false;
        this.members = null;
        strLeader = null;
        iLeaderLevel = 0;
        isHadGetClanInfo = false;
        strClanName = string.Empty;
        iWinCount = 0;
        iLoseCount = 0;
        iClanWinCount = 0;
        iClanLoseCount = 0;
    }

    public class Member
    {
        public int iRoleId;
        public string strName;
        public string generalName;
        public int iLevel;
        public int iIntegral;
        public int iWinCount;
        public int iLoseCount;

        public Member(int role)
        {
            this.iRoleId = role;
        }

        /// <summary>
        /// Null in gives null out; otherwise every field is copied into a new Member, and the
        /// string fields refer to the same immutable strings.
        /// </summary>
        public static ClanManager.Member Clone(ClanManager.Member m)
        {
            if (m == null)
            {
                return null;
            }
            return new ClanManager.Member(m.iRoleId) { strName = m.strName, generalName = m.generalName, iLevel = m.iLevel, iIntegral = m.iIntegral, iWinCount = m.iWinCount, iLoseCount = m.iLoseCount };
        }
    }
}

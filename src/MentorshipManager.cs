/*
 * Keeps the client's view of the local player's mentorship (master and apprentice) state and
 * exchanges it with the server. Rule data from the server (level thresholds, per-officer-rank
 * apprentice and inherit limits, inherit cost) is held in static fields, while the player's
 * master, apprentices and former apprentices live in instance lists. Each Handle method has two
 * directions: with isReq true it builds and sends a request, and with isReq false it parses a
 * reply that starts with a short status code, where 0 means success and other codes pick a tip
 * text. Loading runs through InitSelfMentorship: the rule request's success reply calls it again,
 * which then requests self data, and that reply calls ModifySelfData to work out the registration
 * flags and remaining slot counts. After any change, the open SocialGUI is refreshed through
 * ModifySelfMentorship.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MentorshipManager
{
    /// <summary>
    /// Set only by a successful init reply. Once true, HandleInitData sends no more requests and
    /// InitSelfMentorship moves on to self data. FreeData does not reset it, so the rule fields
    /// stay loaded across a reset.
    /// </summary>
    private static bool hadInitData;
    /// <summary>
    /// Minimum player level for master registration, checked in ModifySelfData.
    /// </summary>
    public static int iMasterLevelNeed;
    /// <summary>
    /// Lower end of the inclusive level range in which ModifySelfData marks the player as able to
    /// register as an apprentice.
    /// </summary>
    public static int iPrenticeMinLevelNeed;
    /// <summary>
    /// Upper end of the same inclusive range; a level equal to this value still qualifies.
    /// </summary>
    public static int iPrenticeMaxLevelNeed;
    /// <summary>
    /// An ungraduated player or apprentice at or above this level is flagged as able to graduate.
    /// </summary>
    public static int iGraduateLevelNeed;
    /// <summary>
    /// Read from the init reply and handed to FubenMapGUI.AddMentorshipData each time
    /// ModifySelfData runs.
    /// </summary>
    private static int iMaxFubenId;
    /// <summary>
    /// Ingot amount deducted locally and logged when an inherit succeeds.
    /// </summary>
    public static int iInheritNeedIngot;
    /// <summary>
    /// One entry per officer rank, each holding the apprentice and inherit limits for that rank. It
    /// is assigned only when the init reply's count is above zero.
    /// </summary>
    private static MasterNeed[] allMasterNeed;

    public static bool canRegisterMaster;
    public static bool canRegisterPrentice;
    /// <summary>
    /// True after a successful self-data reply. FreeData clears it, and so does a successful
    /// apprentice or recruit reply, so the next InitSelfMentorship call fetches self data again.
    /// </summary>
    public static bool hadLoadSelfData;
    /// <summary>
    /// Taken from the MasterNeed entry that matches the player's officer rank.
    /// </summary>
    public static int iMaxPrentice;
    public static int iMaxInherit;
    /// <summary>
    /// Number of ungraduated apprentices, counted while the self-data reply is parsed.
    /// </summary>
    private static int iHadPrentice;
    /// <summary>
    /// Inherits already used. It is read from self data and raised locally after a successful
    /// inherit.
    /// </summary>
    private static int iHadInherit;
    /// <summary>
    /// Backing field for SurplusPrentice. Write it through the property so the clamp to zero
    /// applies.
    /// </summary>
    private static int iSurplusPrentice;
    /// <summary>
    /// Backing field for SurplusInherit. Write it through the property so the clamp to zero
    /// applies.
    /// </summary>
    private static int iSurplusInherit;

    /// <summary>
    /// Recomputed only while the player's master record is not marked graduated. A successful own
    /// graduation clears it.
    /// </summary>
    public static bool canGraduate;

    /// <summary>
    /// Starts with no master and empty lists, so the list readers and handlers can iterate without
    /// null checks before any self data arrives.
    /// </summary>
    public MentorshipManager()
    {
        myMaster = null;
        myPrentice = new List<Mentorship>();
        myRebellionl = new List<Mentorship>();
    }

    private Mentorship myMaster;
    private List<Mentorship> myRebellionl;
    private List<Mentorship> myPrentice;

    /// <summary>
    /// Written only by the MentorshipList getter and not read anywhere else in this class.
    /// </summary>
    private List<Friend> allMentorShip;

    /// <summary>
    /// Null while the player has no master. It is set by the self-data reply and cleared by
    /// FreeData or by EndMentorship on the player's own role.
    /// </summary>
    public Mentorship MyMaster
    {
        get { return myMaster; }
    }

    /// <summary>
    /// Former apprentices, rebuilt on each self-data reply. Any record carrying the player's own id
    /// is left out.
    /// </summary>
    public List<Mentorship> Rebellionl
    {
        get
        {
            return myRebellionl;
        }
    }

    /// <summary>
    /// Current apprentices, graduated ones included. Only ungraduated apprentices count toward
    /// iHadPrentice.
    /// </summary>
    public List<Mentorship> Prentice
    {
        get
        {
            return myPrentice;
        }
    }

    /// <summary>
    /// The combined list is built afresh on each read, so it follows the current master and
    /// apprentices: the master first, then apprentices, then former apprentices.
    /// </summary>
    public List<Friend> MentorshipList
    {
        get
        {
            // For example, a master, two apprentices and one former apprentice give four Friend
            // entries in that order.
            allMentorShip = new List<Friend>();

            if (myMaster != null)
            {
                Friend master = new Friend(myMaster);
                allMentorShip.Add(master);
            }

            foreach (Mentorship prentice in myPrentice)
            {
                Friend m = new Friend(prentice);
                allMentorShip.Add(m);
            }

            foreach (Mentorship rebellion in myRebellionl)
            {
                Friend m = new Friend(rebellion);
                allMentorShip.Add(m);
            }

            return allMentorShip;
        }
    }

    /// <summary>
    /// Resets only per-player state. Rule fields, allMasterNeed, hadInitData and canGraduate are
    /// kept, so a later InitSelfMentorship skips the init request and asks straight for self data.
    /// </summary>
    public void FreeData()
    {
        myPrentice.Clear();
        myRebellionl.Clear();
        myMaster = null;
        iMaxInherit = 0;
        iMaxPrentice = 0;
        // Goes through the properties, where zero passes the clamp unchanged.
        SurplusPrentice = 0;
        SurplusInherit = 0;

        canRegisterMaster = false;
        canRegisterPrentice = false;
        hadLoadSelfData = false;

        iHadInherit = 0;
        iHadPrentice = 0;
    }

    /// <summary>
    /// Negative writes are stored as zero. For example, with a limit of 2 and 3 ungraduated
    /// apprentices, 2 - 3 = -1 is stored as 0. The increments and decrements in the handlers also
    /// pass through this setter.
    /// </summary>
    public static int SurplusPrentice
    {
        get { return iSurplusPrentice; }
        set
        {
            iSurplusPrentice = value;
            if (iSurplusPrentice < 0)
            {
                iSurplusPrentice = 0;
            }
        }
    }

    /// <summary>
    /// Same clamp as SurplusPrentice. For example, SurplusInherit-- when the value is 0 stores -1,
    /// which becomes 0.
    /// </summary>
    public static int SurplusInherit
    {
        get { return iSurplusInherit; }
        set
        {
            iSurplusInherit = value;
            if (iSurplusInherit < 0)
            {
                iSurplusInherit = 0;
            }
        }
    }

    /// <summary>
    /// 断绝师徒关系
    /// </summary>
    /// <param name="role">对象角色ID</param>
    /// <param name="name">为空表示自己发起,反之反</param>
    /// <param name="isEnforce">是否为逐出师门</param>
    private void EndMentorship(long role, string name, bool isEnforce)
    {
        // A role equal to the player's own id means the player was the apprentice, so the player's
        // master link is dropped. Any other role is looked up among the player's apprentices.
        if (role == PlayerManager.player.id)
        {
            if (isEnforce)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "你被逐出了师门!", false));
            }
            else
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "解除师徒关系成功!", false));
            }

            if (myMaster != null)
            {
                myMaster = null;
            }
        }
        else
        {
            // The matching apprentice is removed and its slot returned. The Remove call is
            // followed at once by return or break, so the foreach never advances over the changed
            // list.
            foreach (Mentorship prentice in myPrentice)
            {
                if (prentice.Role == role)
                {
                    SurplusPrentice++;
                    myPrentice.Remove(prentice);
                    // The enforce path passes an empty name, so the tip uses the stored apprentice
                    // name and the method returns. When a name is passed, the loop breaks and the
                    // tips below use that name instead.
                    if (name == string.Empty)
                    {
                        if (isEnforce)
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2,
                                string.Format("成功将{0}逐出师门!", prentice.strName), false));
                        }
                        else
                        {
                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2,
                                string.Format("{0}主动解除了与您的师徒关系!", prentice.strName), false));
                        }
                        return;
                    }
                    break;
                }
            }

            // Reached when a name was passed or no apprentice matched the role. In the no-match
            // case the tip shows whatever name was passed, even an empty one.
            if (isEnforce)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("成功将{0}逐出师门!", name), false));
            }
            else
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("{0}主动解除了与您的师徒关系!", name), false));
            }
        }
    }

    /// <summary>
    /// 查看自己数据
    /// </summary>
    private void ModifySelfData()
    {
        // Recomputes the flags and limits from the loaded rules, the player's level and officer
        // rank, and the counts from the last self-data reply.
        int level = PlayerManager.player.iLevel;
        bool canPrentice = false;
        // Meeting the master level only sets a local flag here; canRegisterMaster takes it inside
        // the rank loop. Because of the else-if, a player at or above the master level is never
        // marked apprentice-eligible here, even when the ranges overlap. This method only raises
        // canRegisterPrentice, and lowers it only when a master exists.
        if (level >= iMasterLevelNeed)
        {
            canPrentice = true;
        }
        else if (level >= iPrenticeMinLevelNeed && level <= iPrenticeMaxLevelNeed)
        {
            canRegisterPrentice = true;
        }

        int officer = OfficerManager.iOFCLevel;
        // Every entry whose rank matches overwrites the limits, so the last match wins. If no
        // entry matches, canRegisterMaster and the limits keep their previous values. For example,
        // a limit of 3 with 1 ungraduated apprentice gives SurplusPrentice 2.
        for (int index = 0; index < allMasterNeed.Length; index++)
        {
            if (allMasterNeed[index] == null) continue;
            if (allMasterNeed[index].iOfficer == officer)
            {
                canRegisterMaster = canPrentice;
                iMaxPrentice = allMasterNeed[index].iMaxPrentice;
                iMaxInherit = allMasterNeed[index].iMaxInherit;
                SurplusPrentice = iMaxPrentice - iHadPrentice;
                SurplusInherit = iMaxInherit - iHadInherit;
            }
        }

        // Having a master blocks apprentice registration. For a graduated master record,
        // canGraduate keeps whatever value it had before.
        if (myMaster != null)
        {
            if (!myMaster.isGraduate)
            {
                canGraduate = PlayerManager.player.iLevel >= iGraduateLevelNeed;
            }
            canRegisterPrentice = false;
        }

        FubenMapGUI.AddMentorshipData(iMaxFubenId);
    }

    /// <summary>
    /// With rules missing, it requests them. With rules loaded but no self data, it requests self
    /// data. With both loaded, it only recomputes locally and sends nothing.
    /// </summary>
    public void InitSelfMentorship()
    {
        if (hadInitData)
        {
            if (!hadLoadSelfData)
            {
                HandleGetSelfData(true, null);
            }
            else
            {
                ModifySelfData();
            }
        }
        else
        {
            HandleInitData(true, null);
        }
    }

    /// <summary>
    /// The request branch returns early once rules are loaded, so repeated calls send nothing.
    /// </summary>
    public void HandleInitData(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            if (hadInitData)
            {
                return;
            }

            Message msg = new Message(MessageID.MentorshipInitReq);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            // Every reply starts with this status short. The fields that follow exist only when
            // the status is 0.
            int tip = reMsg.GetShort();
            string des = string.Empty;
            switch (tip)
            {
                case 0:

                    // The reads must follow the server's field order exactly. The calls whose
                    // results are discarded still consume their fields so that later reads stay
                    // aligned.
                    iMasterLevelNeed = reMsg.GetShort();
                    iPrenticeMinLevelNeed = reMsg.GetShort();
                    iPrenticeMaxLevelNeed = reMsg.GetShort();
                    iGraduateLevelNeed = reMsg.GetShort();
                    reMsg.GetInt();
                    iMaxFubenId = reMsg.GetInt();
                    reMsg.GetString();
                    iInheritNeedIngot = reMsg.GetShort();
                    reMsg.GetString();

                    // Each entry takes three bytes: officer rank, apprentice limit, inherit limit.
                    // A count of zero or less leaves allMasterNeed as it was.
                    int needCount = reMsg.GetShort();
                    if (needCount > 0)
                    {
                        allMasterNeed = new MasterNeed[needCount];
                        for (int index = 0; index < needCount; index++)
                        {
                            allMasterNeed[index] = new MasterNeed();
                            allMasterNeed[index].iOfficer = reMsg.GetByte();
                            allMasterNeed[index].iMaxPrentice = reMsg.GetByte();
                            allMasterNeed[index].iMaxInherit = reMsg.GetByte();
                        }
                    }
                    // The flag must be set before InitSelfMentorship is called, so that call takes
                    // the loaded branch and requests self data instead of sending the init request
                    // again.
                    hadInitData = true;

                    InitSelfMentorship();
                    break;
                case -1: des = "失败"; break;
                case -2: des = "服务器错误"; break;
                // Status -3 closes the NPC task window without a tip, and -4 is silent. Unlisted
                // codes also leave des empty, so they show nothing.
                case -3:
                    des = string.Empty;
                    Control.guiManager.CloseGUI(GUIDef.GUI_NPCTaskGUI);
                    break;
                case -4: des = string.Empty; break;
            }

            if (des != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }

    /// <summary>
    /// Unlike the init request, this request has no guard and is sent on every call.
    /// </summary>
    public void HandleGetSelfData(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipGetSelfDataReq);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();
            string des = string.Empty;
            switch (tip)
            {
                case 0:
                    // At this point iMaxInherit may still be 0 before the first ModifySelfData, in
                    // which case the clamp stores 0. ModifySelfData below recomputes the value
                    // when an officer rank matches.
                    iHadInherit = reMsg.GetByte();
                    SurplusInherit = iMaxInherit - iHadInherit;

                    // Only the first master record is kept. Any further records are read and
                    // discarded to keep the stream aligned. A count of 0 leaves myMaster unchanged
                    // rather than clearing it.
                    int masterCount = reMsg.GetShort();
                    if (masterCount > 0)
                    {
                        myMaster = new Mentorship();
                    }

                    for (int index = 0; index < masterCount; index++)
                    {
                        if (index == 0)
                        {
                            myMaster.Role = reMsg.GetInt();
                            myMaster.strName = reMsg.GetString();
                            myMaster.isGraduate = reMsg.GetByte() == 1;
                            myMaster.iLevel = reMsg.GetInt();
                            myMaster.Profession = reMsg.GetByte();
                            myMaster.iMentorship = reMsg.GetInt();
                            myMaster.iInheritValue = reMsg.GetInt();
                            myMaster.isOnline = true;//师父默认在线

                            if (!myMaster.isGraduate)
                            {
                                canGraduate = PlayerManager.player.iLevel >= iGraduateLevelNeed;
                            }
                        }
                        else
                        {
                            reMsg.GetInt();
                            reMsg.GetString();
                            reMsg.GetByte();
                            reMsg.GetInt();
                            reMsg.GetByte();
                            reMsg.GetInt();
                            reMsg.GetInt();
                        }
                    }

                    // The list is cleared before filling. The player's own record is skipped only
                    // after all four of its fields are read, so the read position stays correct.
                    int rebellionCount = reMsg.GetShort();
                    myRebellionl.Clear();
                    if (rebellionCount > 0)
                    {
                        for (int index = 0; index < rebellionCount; index++)
                        {
                            Mentorship rebellion = new Mentorship();
                            rebellion.Role = reMsg.GetInt();
                            rebellion.strName = reMsg.GetString();
                            rebellion.iLevel = reMsg.GetInt();
                            rebellion.Profession = reMsg.GetInt();
                            if (rebellion.Role == PlayerManager.player.id) continue;
                            myRebellionl.Add(rebellion);
                        }
                    }

                    // The list and the ungraduated count are both reset here, so the reply fully
                    // replaces the earlier apprentice data.
                    int prenticeCount = reMsg.GetShort();
                    myPrentice.Clear();
                    iHadPrentice = 0;
                    if (prenticeCount > 0)
                    {
                        for (int index = 0; index < prenticeCount; index++)
                        {
                            Mentorship prentice = new Mentorship();
                            prentice.Role = reMsg.GetInt();
                            prentice.strName = reMsg.GetString();
                            prentice.isGraduate = reMsg.GetByte() == 1;
                            prentice.iLevel = reMsg.GetInt();
                            prentice.Profession = reMsg.GetByte();
                            prentice.iMentorship = reMsg.GetInt();
                            prentice.strApprenticeTime = reMsg.GetString();
                            prentice.LastLogin = reMsg.GetByte();
                            // Only apprentices who have not graduated count toward iHadPrentice,
                            // so graduated ones do not use up a slot.
                            if (!prentice.isGraduate)
                            {
                                // Graduation eligibility is computed only for ungraduated
                                // apprentices, using the same level threshold as the player's own
                                // check.
                                prentice.canGradute = prentice.iLevel >= iGraduateLevelNeed;
                                iHadPrentice++;
                            }
                            myPrentice.Add(prentice);
                        }
                    }

                    // Must run after iHadPrentice and iHadInherit are updated, because it derives
                    // the remaining slot counts from them.
                    ModifySelfData();

                    SocialGUI socialGui = (SocialGUI)Control.guiManager.FindGUI(GUIDef.GUI_SocialGUI);
                    if (socialGui != null)
                    {
                        socialGui.ModifySelfMentorship();
                    }

                    // Set after the GUI refresh, so ModifySelfMentorship runs while the flag still
                    // holds its earlier value.
                    hadLoadSelfData = true;
                    break;
                case -1: des = "失败"; break;
                case -2: des = "服务器错误"; break;
                case -3:
                    des = string.Empty;
                    Control.guiManager.CloseGUI(GUIDef.GUI_NPCTaskGUI);
                    break;
                case -4: des = string.Empty; break;
            }

            if (des != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }

    /// <summary>
    /// The request carries the target id. The reply's status 0 means the player's inherit went
    /// through, while status 1 carries an amount of inherit value received from the master side.
    /// </summary>
    public void HandleInherit(bool isReq, int guid, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipInheritReq);
            msg.PutInt(guid);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();
            string des = string.Empty;
            switch (tip)
            {
                case 0:
                    // Updates the counters and the ingot balance locally on success, without
                    // waiting for a fresh self-data reply.
                    SurplusInherit--;
                    iHadInherit++;
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao,
                        -iInheritNeedIngot, 1);
                    Statistics.UseCoins("传功", 1, "银元宝", iInheritNeedIngot);
                    des = "传功成功";
                    break;
                case 1:
                    // With no master, the amount is left unread and only the refresh runs.
                    if (myMaster != null)
                    {
                        myMaster.iInheritValue += reMsg.GetInt();//Inherit
                    }

                    SocialGUI socialGui = (SocialGUI)Control.guiManager.FindGUI(GUIDef.GUI_SocialGUI);
                    if (socialGui != null)
                    {
                        socialGui.ModifySelfMentorship();
                    }
                    break;
                // Status -1 shows no tip. Any unlisted code, -2 included, falls to the default
                // server-error tip.
                case -1: //failure
                    break;
                case -3: des = "元宝不足"; break;
                case -4: des = "传功次数不足"; break;
                default: des = "服务器错误"; break;
            }

            if (des != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }

    public void HandleExercise(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipExerciseReq);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();
            string des = string.Empty;
            switch (tip)
            {
                case 0:
                    // The gained amount is read first, then a byte flag. When the flag is not 1,
                    // the experience is added locally and shown in the tip. When it is 1, only the
                    // level-up tip appears and no experience is added here.
                    int value = reMsg.GetInt();
                    if (reMsg.GetByte() != 1)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JingYan, value,
                                                                     1);
                        des = string.Format("练功成功获得经验{0}", value);
                    }
                    else
                    {
                        des = "练功成功,角色已升级!";
                    }

                    // The master's accumulated inherit value has been used up by the exercise, so
                    // it is reset to 0.
                    myMaster.iInheritValue = 0;
                    SocialGUI socialGui = (SocialGUI)Control.guiManager.FindGUI(GUIDef.GUI_SocialGUI);
                    if (socialGui != null)
                    {
                        socialGui.ModifySelfMentorship();
                    }
                    break;
                case -1: des = "失败"; break;
                case -4: des = "没有传功经验"; break;
                case -3: des = "角色已满级"; break;
                default: des = "服务器错误"; break;
            }

            if (des != String.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }

    public void HandleInitiativeExit(bool isReq, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipInitiativeExitReq);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();

            switch (tip)
            {
                case 0:
                    //0 成功 角色ID 角色名
                    EndMentorship(reMsg.GetInt(), reMsg.GetString(), false);

                    SocialGUI socialGui = (SocialGUI)Control.guiManager.FindGUI(GUIDef.GUI_SocialGUI);
                    if (socialGui != null)
                    {
                        socialGui.ModifySelfMentorship();
                    }
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "失败", false));
                    break;
                case -2:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器错误", false));
                    break;
                default:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器错误", false));
                    break;
            }
        }
    }

    /// <summary>
    /// Sends the id of the apprentice to expel. The success reply carries only a role id.
    /// </summary>
    public void HandleEnforceExit(bool isReq, int role, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipEnforceExitReq);
            msg.PutInt(role);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();

            switch (tip)
            {
                case 0:
                    //0 成功 角色ID
                    EndMentorship(reMsg.GetInt(), string.Empty, true);

                    SocialGUI socialGui = (SocialGUI)Control.guiManager.FindGUI(GUIDef.GUI_SocialGUI);
                    if (socialGui != null)
                    {
                        socialGui.ModifySelfMentorship();
                    }
                    break;
                case -1:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "失败", false));
                    break;
                case -3:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "没有此徒弟", false));
                    break;
                default:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "服务器错误", false));
                    break;
            }
        }
    }

    public void HandleGraduate(bool isReq, int guid, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipGraduationReq);
            msg.PutInt(guid);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();
            string des = string.Empty;
            switch (tip)
            {
                case 0:
                    // The int id is widened to long so it can be compared with the player's id.
                    long role = reMsg.GetInt();
                    string name = reMsg.GetString();
                    // A match means the player graduated; otherwise the id names one of the
                    // player's apprentices.
                    if (role == PlayerManager.player.id)
                    {
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "你已成功出师!请留意邮箱奖励!", false));
                        if (myMaster != null)
                        {
                            myMaster.isGraduate = true;
                        }
                        canGraduate = false;
                        canRegisterPrentice = false;
                    }
                    else
                    {
                        foreach (Mentorship prentice in myPrentice)
                        {
                            if (prentice.Role == role)
                            {
                                prentice.isGraduate = true;
                                // A graduated apprentice stays in the list but gives its slot
                                // back.
                                SurplusPrentice++;
                                break;
                            }
                        }
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2,
                            string.Format("徒弟{0}已成功出师!请留意邮箱奖励!", name), false));
                    }

                    SocialGUI socialGui = (SocialGUI)Control.guiManager.FindGUI(GUIDef.GUI_SocialGUI);
                    if (socialGui != null)
                    {
                        socialGui.ModifySelfMentorship();
                    }
                    break;
                case -1: des = "失败"; break;
                case -2: des = "服务器错误"; break;
                // Unlisted codes leave des empty and show no tip.
                case -3: des = "徒弟等级未达到要求"; break;
            }

            if (des != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }

    public void HandleGetRoundupData(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipGetRoundupDataReq);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();
            string des = string.Empty;
            switch (tip)
            {
                case 0:
                    MentorshipRegisterGUI window_R =
                        (MentorshipRegisterGUI)Control.guiManager.FindGUI(GUIDef.GUI_MentorshipRegisterGUI);
                    if (window_R != null)
                    {
                        // The register window parses the rest of the reply itself. If the window
                        // is closed, the payload is left unread.
                        window_R.InitData(reMsg);
                    }
                    break;
                case -1: des = "失败"; break;
                case -2: des = "服务器错误"; break;
                case -3: des = string.Empty; break;
            }

            if (des != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }

    public void HandleRegisterMaster(bool isReq, string des, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipRegisterMasterReq);
            // des here is the registration text sent to the server, not a tip.
            msg.PutString(des);
            msg.Send();
            msg = null;
        }
        else
        {
            int tip = reMsg.GetShort();
            string msgDes = string.Empty;
            switch (tip)
            {
                case 0:
                    MentorshipRegisterGUI window_R =
                        (MentorshipRegisterGUI)Control.guiManager.FindGUI(GUIDef.GUI_MentorshipRegisterGUI);
                    if (window_R != null)
                    {
                        // The second argument true marks this as a master registration; the
                        // prentice handler passes false.
                        window_R.FinishRegister(reMsg.GetString(), true);
                    }
                    break;
                case -1: msgDes = "失败"; break;
                case -2: msgDes = "服务器错误"; break;
                case -3: msgDes = "已登记"; break;
                case -4: msgDes = "等级不足"; break;
                case -5: msgDes = "您尚未出师!"; break;
                case -6: msgDes = "官职不足!"; break;
            }
            if (msgDes != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, msgDes, false));
            }
        }
    }

    public void HandleRegisterPrentice(bool isReq, string des, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipRegisterPrenticeReq);
            msg.PutString(des);
            msg.Send();
            msg = null;
        }
        else
        {
            int tip = reMsg.GetShort();
            string msgDes = string.Empty;
            switch (tip)
            {
                case 0:
                    MentorshipRegisterGUI window_R =
                        (MentorshipRegisterGUI)Control.guiManager.FindGUI(GUIDef.GUI_MentorshipRegisterGUI);
                    if (window_R != null)
                    {
                        window_R.FinishRegister(reMsg.GetString(), false);
                    }
                    break;
                case -1: msgDes = "失败"; break;
                case -2: msgDes = "服务器错误"; break;
                case -3: msgDes = "已登记"; break;
                case -4: msgDes = "等级不满足"; break;
                case -5: msgDes = "已拜师!"; break;
                case -6: msgDes = "已是师父!"; break;
                case -7: msgDes = "已出师!"; break;
            }
            if (msgDes != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, msgDes, false));
            }
        }
    }

    public void HandleCancelRegisterPrentice(bool isReq, byte type, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipCancelRegisterReq);
            // The type byte is sent as given. This class does not read or interpret it.
            msg.PutByte(type);
            msg.Send();
            msg = null;
        }
        else
        {
            int tip = reMsg.GetShort();
            string des = string.Empty;
            switch (tip)
            {
                case 0:
                    MentorshipRegisterGUI window_R =
                   (MentorshipRegisterGUI)Control.guiManager.FindGUI(GUIDef.GUI_MentorshipRegisterGUI);
                    if (window_R != null)
                    {
                        window_R.CancelRegister();
                    }
                    break;
                case -1: des = "失败"; break;
                case -2: des = "服务器错误"; break;
                case -3: des = "未登记"; break;
            }

            if (des != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }

    public void HandleApprentice(bool isReq, int guid, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipApprenticeReq);
            msg.PutInt(guid);
            msg.Send();
            msg = null;

            // The waiting tip is shown as soon as the request is sent, before any reply arrives.
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "拜师请求已经发送,请耐心等待对方回复!", false));
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();

            // A success reply is an invitation carrying the sender's id, name, profession and
            // level, which is forwarded to PlayerManager.HandleInvite as an apprentice invitation.
            if (tip == 0)
            {
                int playerID = reMsg.GetInt();
                string name = reMsg.GetString();
                int professionID = reMsg.GetInt();
                int iLevel = reMsg.GetInt();
                // Keeps the index within strEnumGeneral. For example, with 5 names a value of 9
                // becomes 4 and -1 becomes 0.
                professionID = Mathf.Clamp(professionID, 0, PackageManager.strEnumGeneral.Length - 1);
                Control.playerManager.HandleInvite(playerID, name, string.Empty, 1,
                                                   EInvitationType.Apprentice,
                                                   PackageManager.strEnumGeneral[professionID], iLevel);
            }
            else
            {
                string des = string.Empty;
                switch (tip)
                {
                    case -1: des = "失败"; break;
                    case -3: des = "你已经是师父了"; break;
                    case -4: des = "您已经有师父了"; break;
                    case -5: des = "您已出师!"; break;
                    case -6: des = "您的等级不满足要求!"; break;
                    case -7: des = "目标对象不在线!"; break;
                    case -8: des = "目标对象还不能当师父!"; break;
                    case -9: des = "目标对象徒弟数量达到上限!"; break;
                    default: des = "服务器错误"; break;
                }
                // Every non-zero status shows a tip, and unlisted codes get the server-error text.
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }

    public void HandleReplyApprentice(bool isReq, int guid, byte reply, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipReplyApprenticeReq);
            msg.PutInt(guid);
            msg.PutByte(reply);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();
            string des = string.Empty;
            switch (tip)
            {
                case 0:
                    // The reply byte from the server replaces the reply parameter. 0 means the
                    // request was refused.
                    reply = reMsg.GetByte();
                    int role = reMsg.GetInt();
                    string name = reMsg.GetString();
                    int roleMaster = reMsg.GetInt();
                    string nameMaster = reMsg.GetString();

                    if (reply == 0)
                    {
                        des = string.Format("{0}拒绝了您的拜师请求!", name);
                    }
                    else
                    {
                        // A role equal to the player's id selects the branch that takes a slot
                        // away; any other role marks the player as no longer able to register as
                        // an apprentice.
                        if (role == PlayerManager.player.id)
                        {
                            des = string.Format("你成功收{0}为徒!", nameMaster);
                            SurplusPrentice--;
                            iHadInherit++;
                        }
                        else
                        {
                            des = string.Format("你成功拜{0}为师!", name);
                            canRegisterPrentice = false;
                        }
                        MentorshipRegisterGUI window_R =
                        (MentorshipRegisterGUI)Control.guiManager.FindGUI(GUIDef.GUI_MentorshipRegisterGUI);
                        if (window_R != null)
                        {
                            window_R.FinsishApprentice();
                        }
                        // Clearing the flag makes InitSelfMentorship request self data again. That
                        // reload happens here only when the social window is open; otherwise it
                        // waits for the next InitSelfMentorship call.
                        hadLoadSelfData = false;
                        SocialGUI socialGui = (SocialGUI)Control.guiManager.FindGUI(GUIDef.GUI_SocialGUI);
                        if (socialGui != null)
                        {
                            InitSelfMentorship();
                        }
                    }
                    break;
                case -1: des = "失败"; break;
                default: des = "服务器错误"; break;
            }

            if (des != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }

    public void HandleRecruit(bool isReq, int guid, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipRecruitReq);
            msg.PutInt(guid);
            msg.Send();
            msg = null;

            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "收徒请求已经发送,请耐心等待对方回复!", false));
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();
            if (tip == 0)
            {
                int playerID = reMsg.GetInt();
                string name = reMsg.GetString();
                // Same layout and clamp as the apprentice invitation, but forwarded as a recruit
                // invitation.
                int professionID = reMsg.GetInt();
                int iLevel = reMsg.GetInt();
                professionID = Mathf.Clamp(professionID, 0, PackageManager.strEnumGeneral.Length - 1);
                Control.playerManager.HandleInvite(playerID, name, string.Empty, 1, EInvitationType.Recruit,
                                                   PackageManager.strEnumGeneral[professionID], iLevel);
            }
            else
            {
                string des = string.Empty;
                switch (tip)
                {
                    case -1: des = "失败"; break;
                    case -3: des = "目标对象不在线"; break;
                    case -4: des = "目标对象已经拜师了"; break;
                    case -5: des = "目标对象已经出师了!"; break;
                    case -6: des = "目标对象已是师父了!"; break;
                    case -7: des = "目标对象等级不满足要求!"; break;
                    case -8: des = "您的徒弟数量已达上限!"; break;
                    default: des = "服务器错误"; break;
                }
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }

    public void HandleReplyRecruit(bool isReq, int guid, byte reply, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageID.MentorshipReplyRecruitReq);
            msg.PutInt(guid);
            msg.PutByte(reply);
            msg.Send();
            msg = null;
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            int tip = reMsg.GetShort();
            string des = string.Empty;
            switch (tip)
            {
                case 0:
                    reply = reMsg.GetByte();
                    int role = reMsg.GetInt();
                    string name = reMsg.GetString();
                    int roleMaster = reMsg.GetInt();
                    string nameMaster = reMsg.GetString();
                    if (reply == 0)
                    {
                        des = string.Format("{0}拒绝了您的收徒请求!", nameMaster);
                    }
                    else
                    {
                        if (role == PlayerManager.player.id)
                        {
                            des = string.Format("你成功收{0}为徒!", nameMaster);
                            SurplusPrentice--;
                            iHadInherit++;

                            // A partial record holding only id and name is added at once, so the
                            // list shows the new apprentice until the self-data reload rebuilds
                            // it.
                            Mentorship prentice = new Mentorship();
                            prentice.Role = roleMaster;
                            prentice.strName = nameMaster;
                            myPrentice.Add(prentice);
                        }
                        else
                        {
                            des = string.Format("你成功拜{0}为师!", name);
                            canRegisterPrentice = false;
                        }
                        MentorshipRegisterGUI window_R =
                        (MentorshipRegisterGUI)Control.guiManager.FindGUI(GUIDef.GUI_MentorshipRegisterGUI);
                        if (window_R != null)
                        {
                            window_R.FinsishApprentice();
                        }
                        hadLoadSelfData = false;
                        SocialGUI socialGui = (SocialGUI)Control.guiManager.FindGUI(GUIDef.GUI_SocialGUI);
                        if (socialGui != null)
                        {
                            InitSelfMentorship();
                        }
                    }
                    break;
                case -1: des = "失败"; break;
                // Statuses -3 to -5 set an empty text and so show no tip.
                case -3: des = ""; break;
                case -4: des = ""; break;
                case -5: des = ""; break;
                default: des = "服务器错误"; break;
            }

            if (des != string.Empty)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, des, false));
            }
        }
    }
}

/*
 * Tracks the player's official rank on the client: static level, rank names, required reputation
 * and a claimable salary reward, all filled from server replies. InitOfficerData, GetOfficerReward
 * and UpgradeOfficial each send a request when isReq is true and parse the reply otherwise, and
 * they share officerReward and the rank fields. LoadOfficerData reads the rank table from a data
 * file and computes a combat score for each row. ReadOfficerAttr then points curOfficerAttr and
 * nextOfficerAttr at the rows for the current level and the level above. The upgrade reply charges
 * costs from curOfficerAttr before ReadOfficerAttr moves it, and Reset clears the static state for
 * a new game.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class OfficerManager
{
    /// <summary>
    /// Set only by the first constructor or through the Control property; the parameterless
    /// constructor leaves it null.
    /// </summary>
    Control control;

    /// <summary>
    /// The static fields below are shared by all instances and stay until Reset.
    /// </summary>
    public static List<string> listOFCNames; //全部官职名称
    public static int iOFCLevel = 0; //当前官职等级
    public static string strOFCName = string.Empty; //当前官职名称
    public static string strNextOFCName = string.Empty; //下一级官职名称
    public static int iNeedShengWang = 0; //下一级官职所需声望
    /// <summary>
    /// Rebuilt only when a reply carries attachment data; a reply with attach length 0 leaves the
    /// previous reward in place.
    /// </summary>
    public static Reward officerReward = null; //官职奖励

    /// <summary>
    /// Rows for the current and next level, set by ReadOfficerAttr. They are null until the table
    /// is loaded, and nextOfficerAttr stays null at the top level.
    /// </summary>
    public static OfficerAttr curOfficerAttr = null;
    public static OfficerAttr nextOfficerAttr = null;
    public static Dictionary<int, OfficerAttr> dicOfficerData = null;

    public OfficerManager(Control control)
    {
        this.control = control;
    }

    public OfficerManager() { }

    public Control Control
    {
        get
        {
            return control;
        }
        set
        {
            control = value;
        }
    }

    //请求初始化官职数据
    public void InitOfficerData(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            // Empty request 1700, with sending status 11700 enabled through MessageHandler.
            Message reqMsg = new Message((short)1700);
            reqMsg.Send();
            MessageHandler.EnableSendingStatus(11700);
        }
        else
        {
            // A null reply is ignored without a tip.
            if (reMsg == null)
            {
                return;
            }

            string strOFC = null; //操作错误的描述
            short result = reMsg.GetShort();
            switch (result)
            {
                case 0: //成功
                    // The level is read as a byte, so it ranges from 0 to 255.
                    iOFCLevel = reMsg.GetByte(); //当前官职等级
                    strOFCName = reMsg.GetString(); //当前官职名称
                    strNextOFCName = reMsg.GetString(); //下一级官职名称
                    iNeedShengWang = reMsg.GetInt(); //下一级官职所需声望

                    // iFlag 0 means unclaimed and becomes officerReward.iFlag 1 (claimable), so
                    // the wire flag and the stored flag use opposite meanings.
                    int iFlag = reMsg.GetByte(); //标识：0=未领取，非0=已领取
                    // iAttachLen only gates the block below. When it is positive the reward data
                    // that follows is read; otherwise the stored reward is kept.
                    int iAttachLen = reMsg.GetShort();
                    //===附带俸禄
                    if (iAttachLen > 0)
                    {
                        officerReward = new Reward();

                        if (iFlag == 0)
                        {
                            officerReward.iFlag = 1; //可以领取官职俸禄

                            Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, true, 1);
                        }
                        else
                        {
                            officerReward.iFlag = 0; //不可以领取官职俸禄
                        }

                        // Pairs of type and amount, stored through Reward.SetValue.
                        int iCount = reMsg.GetShort();
                        for (int i = 0; i < iCount; i++)
                        {
                            byte type = reMsg.GetByte();
                            int value = reMsg.GetInt();
                            officerReward.SetValue(type, value);
                        }

                        // aAwardProps is allocated only when the count is positive; otherwise it
                        // keeps whatever Reward starts with. Each prop is five fields in a fixed
                        // order, and its icon texture is loaded at 1 by 1.
                        int iPropsNum = reMsg.GetShort();
                        if (iPropsNum > 0)
                        {
                            officerReward.aAwardProps = new Reward.Prop[iPropsNum];
                        }

                        for (int j = 0; j < iPropsNum; j++)
                        {
                            officerReward.aAwardProps[j] = new Reward.Prop();

                            officerReward.aAwardProps[j].iPropsId = reMsg.GetInt();
                            officerReward.aAwardProps[j].strName = reMsg.GetString();
                            officerReward.aAwardProps[j].iQuality = reMsg.GetByte();
                            officerReward.aAwardProps[j].strIcon = reMsg.GetString();
                            officerReward.aAwardProps[j].texIcon = Resource.GetIcon(officerReward.aAwardProps[j].strIcon, 1, 1);
                            officerReward.aAwardProps[j].iNum = reMsg.GetShort();
                        }
                    }

                    // The rank table is loaded only on a successful reply, then curOfficerAttr and
                    // nextOfficerAttr are pointed at the rows for the loaded level.
                    LoadOfficerData(true);
                    ReadOfficerAttr();
                    break;
                case -1: //操作失败
                    strOFC = "初始化官职数据，操作失败！";
                    break;
                case -2: //服务端错误
                    strOFC = "初始化官职数据，服务器出错！";
                    break;
            }

            // Only the failure codes set strOFC, so success and unknown codes show no tip.
            if (strOFC != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strOFC, CommonText.textColors[9]));
            }
        }
    }

    //请求领取俸禄
    public void GetOfficerReward(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message reqMsg = new Message((short)1701);
            reqMsg.Send();
            MessageHandler.EnableSendingStatus(11701);
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            string strOFC = null; //操作错误的描述
            short result = reMsg.GetShort();
            switch (result)
            {
                case 0: //成功
                    {
                        // Without a stored reward, the success reply returns early with no grant
                        // and no tip.
                        if (officerReward == null)
                        {
                            return;
                        }

                        // Marked claimed before granting, so the flag already reads 0 while the
                        // reward is added and announced.
                        officerReward.iFlag = 0; //已经领取

                        //奖励数据和道具添加到玩家身上
                        officerReward.AddValueToPlayer(0, "官职奖励");

                        // The one-line summary is posted to the system chat channel as a local
                        // message.
                        string strReward = officerReward.TipsForOneLine();
                        ChatSystemManager.HandleLoaclMessage("获得官职奖励：" + strReward, ChatMessageChannel.EMSGTYPE_SYSTEM, false);

                        RewardMainGUI gui = (RewardMainGUI)Control.guiManager.FindGUI(GUIDef.GUI_RewardMainGUI);
                        if (gui != null)
                        {
                            gui.FlyGetReward();
                        }

                        // Turns off the reward twinkler that InitOfficerData or UpgradeOfficial
                        // switched on.
                        Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, false, 1);
                        Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
                    }
                    break;
                case -1: //操作失败
                    strOFC = "领取俸禄，操作失败！";
                    break;
                case -2: //服务端错误
                    strOFC = "领取俸禄，服务器出错！";
                    break;
                case -3: //背包已满
                    strOFC = "背包已满！";
                    break;
                case -4: //未到达领取时间
                    strOFC = "今日俸禄已领取！";

                    // -4 also clears the flag, so the client stops treating the salary as
                    // claimable even though this claim failed.
                    if (officerReward != null)
                    {
                        officerReward.iFlag = 0;
                    }
                    break;
            }

            if (strOFC != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strOFC, CommonText.textColors[9]));
            }
        }
    }

    //请求升职
    public void UpgradeOfficial(bool isReq, Message reMsg)
    {
        if (isReq)
        {
            Message reqMsg = new Message((short)1702);
            reqMsg.Send();
            MessageHandler.EnableSendingStatus(11702);
        }
        else
        {
            if (reMsg == null)
            {
                return;
            }

            string strOFC = null; //操作错误的描述
            short result = reMsg.GetShort();
            switch (result)
            {
                case 0: //成功
                    // Reads the new rank in the same order as InitOfficerData.
                    iOFCLevel = reMsg.GetByte(); //当前官职等级
                    strOFCName = reMsg.GetString(); //当前官职名称
                    strNextOFCName = reMsg.GetString(); //下一级官职名称
                    iNeedShengWang = reMsg.GetInt(); //下一级官职所需声望

                    // curOfficerAttr still holds the row for the level held before this reply,
                    // because ReadOfficerAttr runs only further down; that row's gold and
                    // reputation needs are deducted locally and logged. For example, going from
                    // level 2 to 3 charges row 2. Calling ReadOfficerAttr earlier would charge the
                    // new level's row instead. With no table loaded, nothing is deducted.
                    if (curOfficerAttr != null)
                    {
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.Huangjin, -curOfficerAttr.iNeedGold, 1);
                        Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.ShengWang, -curOfficerAttr.iNeedShengWang, 1);

                        Statistics.UseCoins("提升官职", 1, "黄金", curOfficerAttr.iNeedGold);
                        Statistics.UseCoins("提升官职", 1, "声望", curOfficerAttr.iNeedShengWang);
                    }

                    // Same reward layout as in InitOfficerData; the two parsing blocks have to
                    // change together.
                    int iFlag = reMsg.GetByte(); //标识：0=未领取，非0=已领取
                    int iAttachLen = reMsg.GetShort();
                    //===附带俸禄
                    if (iAttachLen > 0)
                    {
                        officerReward = new Reward();

                        if (iFlag == 0)
                        {
                            officerReward.iFlag = 1; //可以领取官职俸禄

                            Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.jiangli, true, 1);
                        }
                        else
                        {
                            officerReward.iFlag = 0; //不可以领取官职俸禄
                        }

                        int iCount = reMsg.GetShort();
                        for (int i = 0; i < iCount; i++)
                        {
                            byte type = reMsg.GetByte();
                            int value = reMsg.GetInt();
                            officerReward.SetValue(type, value);
                        }

                        int iPropsNum = reMsg.GetShort();
                        if (iPropsNum > 0)
                        {
                            officerReward.aAwardProps = new Reward.Prop[iPropsNum];
                        }

                        for (int j = 0; j < iPropsNum; j++)
                        {
                            officerReward.aAwardProps[j] = new Reward.Prop();

                            officerReward.aAwardProps[j].iPropsId = reMsg.GetInt();
                            officerReward.aAwardProps[j].strName = reMsg.GetString();
                            officerReward.aAwardProps[j].iQuality = reMsg.GetByte();
                            officerReward.aAwardProps[j].strIcon = reMsg.GetString();
                            officerReward.aAwardProps[j].texIcon = Resource.GetIcon(officerReward.aAwardProps[j].strIcon, 1, 1);
                            officerReward.aAwardProps[j].iNum = reMsg.GetShort();
                        }
                    }

                    // The tip uses the new rank name read above.
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, string.Format("恭喜您，官衔提升至【{0}】!", strOFCName), false));
                    Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);

                    // Re-points both rows at the new level; unlike InitOfficerData, this path
                    // doesn't reload the table.
                    ReadOfficerAttr();

                    PlayerManager.mentorshipManager.InitSelfMentorship(); //特殊需求：缓存当前用户师徒会数据

                    Control.taskManager.UpdateTasksStates(1); //刷新任务状态
                    break;
                case -1: //操作失败
                    strOFC = "提升官职，操作失败！";
                    break;
                case -2: //服务端错误
                    strOFC = "提升官职，服务器出错！";
                    break;
                case -3: //到达最高
                    strOFC = "已达最高官职！";
                    break;
                case -4: //声望不足
                    strOFC = "声望不足，无法提升官职！";
                    break;
                case -5: //黄金不足
                    strOFC = "黄金不足，无法提升官职！";
                    break;
            }

            // Failure tips also play the failure sound; codes outside the switch do neither.
            if (strOFC != null)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strOFC, CommonText.textColors[9]));
                Control.audioManager.PlayUISound("ui/sg_yx_shibai", false);
            }
        }
    }

    public void LoadOfficerData(bool isInit)
    {
        // isInit true builds a fresh dictionary and name list from the data file; false only drops
        // the dictionary and leaves listOFCNames as it is.
        if (isInit)
        {
            dicOfficerData = new Dictionary<int, OfficerAttr>();
            listOFCNames = new List<string>();

            FileIO f = new FileIO("d", "ti_guanzhi.dat", true);
            // A missing file leaves both collections empty but non-null, so ReadOfficerAttr then
            // finds no rows.
            if (f.CheckFile())
            {
                int iCount = f.GetShort();
                for (int i = 0; i < iCount; i++)
                {
                    OfficerAttr attr = new OfficerAttr();
                    
                    // Each record is fifteen fields in this order, and a change to the file layout
                    // needs the same change to these reads.
                    attr.iLevel = f.GetInt();
                    attr.strName = f.GetString();
                    attr.iNeedGold = f.GetInt();
                    attr.iNeedShengWang = f.GetInt();
                    attr.iJiangLiId = f.GetInt();

                    attr.iMaxHP = f.GetInt();
                    attr.iMaxMP = f.GetInt();
                    attr.iRecoveryHP = f.GetInt();
                    attr.iRecoveryMP = f.GetInt();
                    attr.iAttack = f.GetInt();
                    attr.iDefense = f.GetInt();
                    attr.iPoFang = f.GetInt();
                    attr.iHit = f.GetInt();
                    attr.iDodge = f.GetInt();
                    attr.iCrit = f.GetInt();

                    attr.iOfficerZhanLi = CalculateZhanLi(attr);

                    // Add throws on a repeated level, and nothing here catches it. Names are
                    // appended in file order, whatever their levels.
                    dicOfficerData.Add(attr.iLevel, attr);
                    listOFCNames.Add(attr.strName);
                }
            }
            f.Close();
        }
        else
        {
            if (dicOfficerData != null)
            {
                dicOfficerData.Clear();
                dicOfficerData = null;
            }
        }
    }

    public void ReadOfficerAttr()
    {
        // Example: at level 3 it picks rows 3 and 4, and at the highest level in the table
        // nextOfficerAttr stays null. If the table isn't loaded, both fields keep their previous
        // values.
        if (dicOfficerData != null)
        {
            curOfficerAttr = null;
            nextOfficerAttr = null;

            if (dicOfficerData.ContainsKey(OfficerManager.iOFCLevel))
            {
                curOfficerAttr = dicOfficerData[OfficerManager.iOFCLevel];
            }

            if (dicOfficerData.ContainsKey(OfficerManager.iOFCLevel + 1))
            {
                nextOfficerAttr = dicOfficerData[OfficerManager.iOFCLevel + 1];
            }
        }
    }

    int CalculateZhanLi(OfficerAttr officer)
    {
        // The score factors are initialised on demand; if they are still null afterwards, every
        // row scores 0.
        if (EquipmentManager.dicEquipScoreFactor == null || EquipmentManager.dicEquipScoreFactor.Count <= 0)
        {
            Control.equipmentManager.InitEquipScoreFactor();
        }

        if (EquipmentManager.dicEquipScoreFactor == null)
        {
            return 0;
        }

        int iZhanli = 0;

        // Each stat is multiplied by the factor keyed by a fixed entry of PackageManager.iEnumAttr
        // and floored on its own before summing, and a stat without a factor adds nothing. For
        // example, an attack of 100 with factor 1.5 adds 150, while two stats that each give 0.6
        // add 0 together rather than 1.
        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[3]))
        {
            iZhanli += (int)Mathf.Floor(officer.iMaxHP * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[3]]);
        }

        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[5]))
        {
            iZhanli += (int)Mathf.Floor(officer.iRecoveryHP * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[5]]);
        }

        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[4]))
        {
            iZhanli += (int)Mathf.Floor(officer.iMaxMP * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[4]]);
        }

        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[6]))
        {
            iZhanli += (int)Mathf.Floor(officer.iRecoveryMP * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[6]]);
        }

        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[7]))
        {
            iZhanli += (int)Mathf.Floor(officer.iAttack * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[7]]);
        }

        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[8]))
        {
            iZhanli += (int)Mathf.Floor(officer.iDefense * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[8]]);
        }

        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[14]))
        {
            iZhanli += (int)Mathf.Floor(officer.iCrit * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[14]]);
        }

        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[13]))
        {
            iZhanli += (int)Mathf.Floor(officer.iDodge * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[13]]);
        }

        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[11]))
        {
            iZhanli += (int)Mathf.Floor(officer.iPoFang * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[11]]);
        }

        if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[12]))
        {
            iZhanli += (int)Mathf.Floor(officer.iHit * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[12]]);
        }

        return iZhanli;
    }

    //重置游戏的时候，数据也必须重置
    public void Reset()
    {
        // Clears the reward and rank values, then drops both tables; curOfficerAttr and
        // nextOfficerAttr keep their old rows until ReadOfficerAttr runs on a reloaded table.
        OfficerManager.officerReward = null; //官职奖励

        OfficerManager.iOFCLevel = 0; //当前官职等级
        OfficerManager.strOFCName = string.Empty; //当前官职名称
        OfficerManager.strNextOFCName = string.Empty; //下一级官职名称
        OfficerManager.iNeedShengWang = 0; //下一级官职所需声望

        if (dicOfficerData != null)
        {
            dicOfficerData.Clear();
            dicOfficerData = null;
        }

        if (listOFCNames != null)
        {
            listOFCNames.Clear();
            listOFCNames = null;
        }
    }

    /// <summary>
    /// One row of the rank table as read by LoadOfficerData; iOfficerZhanLi is computed from the
    /// stat fields rather than read from the file.
    /// </summary>
    public class OfficerAttr
    {
        public int iOfficerZhanLi;
        public int iLevel;
        public string strName;
        public int iNeedGold;
        public int iNeedShengWang;
        public int iJiangLiId;
        public int iMaxHP;
        public int iMaxMP;
        public int iRecoveryHP;
        public int iRecoveryMP;
        public int iAttack;
        public int iDefense;
        public int iPoFang;
        public int iHit;
        public int iDodge;
        public int iCrit;
    }
}

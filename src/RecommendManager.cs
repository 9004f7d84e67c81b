/*
 * Keeps the client state of the recommend feature in static fields and turns each server exchange
 * into changes to that state and to the RecommendGUI. Most public methods are paired handlers.
 * Called with isReq true, they build and send a request message. Called with isReq false and the
 * reply Message, they read a status short first, then on success read the fields in a fixed order
 * and update the NPC array, the fence props list, the call counters and the button flags. The
 * reply path of InitRecommendData must succeed first, because it creates recommendNPC and
 * recommendProps, which later reply paths index into. LightRecommendNPC and CheckIfBtnEnable are
 * shared helpers that recompute the lit NPCs and the button flags after each change.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecommendManager
{
    /// <summary>
    /// NPC背面光
    /// </summary>
    public static bool isLightOtherNPC = false;

    /// <summary>
    /// 是否已出现的普通NPC，iCountry:0-4
    /// 已经置亮的NPC的iCountry字段，因为从初始化就是置亮状态
    /// 所以要判断当置亮的NPC不在此List里面时才添加
    /// </summary>
    public static List<RecommendNPC> appearedPTNPC = new List<RecommendNPC>();
    /// <summary>
    /// 已经出现的起凶NPC
    /// </summary>
    public static RecommendNPC appearedQXNPC;
    
    /// <summary>
    /// 触发补间动画的引荐NPC数据类
    /// </summary>
    public static RecommendNPC[] recommendNPC;
    /// <summary>
    /// 拾取按钮使能状态
    /// </summary>
    public static bool isPickBtnEnable = false;
    /// <summary>
    /// 出售按钮使能状态
    /// </summary>
    public static bool isSellBtnEnable = false;
    /// <summary>
    /// 引荐按钮使能状态
    /// </summary>
    public static bool isRecommBtnEnable = false;
    /// <summary>
    /// 引荐栏最大数量
    /// </summary>
    public static int maxFence;
    /// <summary>
    /// 当前引荐栏开启数量
    /// </summary>
    public static int curFence;

    /// <summary>
    /// 当前引荐栏中的物品
    /// </summary>
    public static List<Props> recommendProps;
    /// <summary>
    /// 扩充物品栏的花费<当前格子，金钱数>
    /// </summary>
    public static Dictionary<byte, int> expandCost = null;

    /// <summary>
    /// 当前对话的NPC
    /// </summary>
    public static RecommendNPC curTalkNPC;
    /// <summary>
    /// 当前呼叫的NPC
    /// </summary>
    public static RecommendNPC curCallNPC;
    /// <summary>
    /// Backing field of the Control property; the parameterless constructor leaves it null.
    /// </summary>
    private Control control;
    /// <summary>
    /// 每日最大呼叫次数
    /// </summary>
    public static int iMaxCallTimes;
    /// <summary>
    /// 剩余呼叫次数
    /// </summary>
    public static int iLeftCallTimes;
    /// <summary>
    /// 当前物品栏栏位
    /// </summary>
    public static int curSelectFence;


    public RecommendManager()
    {

    }
    public RecommendManager(Control control)
    {
        this.control = control;
    }
    public Control Control
    {
        get { return control; }
        set { control = value; }
    }

    /// <summary>
    /// The request path sends the init request, marks the matching reply as awaited, and reloads
    /// the fence expansion cost table from the local data file. The reply path rebuilds all NPC and
    /// fence state from the server message and opens the recommend window.
    /// </summary>
    public void InitRecommendData(bool isReq = true, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageInfo1.C2S_INIT_RECOMMEND_DATA);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageInfo1.S2C_INIT_RECOMMEND_DATA);

            // The file holds a short count followed by that many pairs of a byte fence number and
            // an int cost. If the file check fails, expandCost keeps its previous contents, but
            // the reader is still closed.
            FileIO dataReader = new FileIO("d", "ti_yinjian_wupinlan.dat", true);
            if (dataReader.CheckFile())
            {
                int fenceCount = dataReader.GetShort();
                // Clearing and then replacing the dictionary stops stale entries from surviving a
                // reread. Dictionary.Add throws if the file repeats a fence number.
                if (expandCost != null)
                {
                    expandCost.Clear();
                }
                expandCost = new Dictionary<byte, int>();
                for (int i = 0; i < fenceCount; i++)
                {
                    byte fenceNum = dataReader.GetByte();
                    int cost = dataReader.GetInt();
                    expandCost.Add(fenceNum, cost);
                }
            }
            dataReader.Close();
        }
        else
        {
            if (reMsg != null)
            {
                string strTip = null;

                // Every reply starts with the status short. The remaining fields are read only on
                // success, so the read order below must match the server layout exactly.
                short success = reMsg.GetShort();
                switch (success)
                {
                    case CommonData.SUCCEED:
                        {
                            // This is only a default; LightRecommendNPC below sets the flag again
                            // from the lit NPC's iCountry.
                            isLightOtherNPC = false;
                            iMaxCallTimes = reMsg.GetByte();
                            iLeftCallTimes = reMsg.GetByte();

                            // Despite its name, this value is passed to LightRecommendNPC as the
                            // id of the NPC to light.
                            int playerID = reMsg.GetInt();

                            int iLen = reMsg.GetShort();
                            recommendNPC = new RecommendNPC[iLen];

                            for (int i = 0; i < iLen; i++)
                            {
                                RecommendNPC npc = new RecommendNPC();

                                npc.id = reMsg.GetInt();
                                npc.iCountry = reMsg.GetByte();
                                npc.iLevel = reMsg.GetByte();
                                npc.strName = reMsg.GetString();
                                npc.strPictureName = reMsg.GetString();
                                npc.strTalk = reMsg.GetString();
                                npc.iGoldCost = reMsg.GetInt();
                                npc.iCallCost = reMsg.GetInt();

                                // The slot is picked by npc.id, not by the loop index, so the
                                // server ids must cover 0 to iLen-1. An id outside that range
                                // throws, and a slot no id fills stays null, which the loops over
                                // recommendNPC elsewhere do not expect.
                                recommendNPC[npc.id] = new RecommendNPC();
                                recommendNPC[npc.id] = npc;
                                // The lit texture is loaded by icon name and the gray one is
                                // derived from it. FreeRecommendData later frees the icon by the
                                // same name and destroys the gray copy.
                                recommendNPC[npc.id].texLightPicture = Resource.GetIcon(npc.strPictureName, 1, 1, false, false);
                                recommendNPC[npc.id].texGrayPicture = Utils.Color2Gray(npc.texLightPicture);
                                npc = null;
                            }
                            // Lights the reported NPC, which also sets curTalkNPC, isLightOtherNPC
                            // and the appeared NPC lists.
                            LightRecommendNPC(-1, playerID);

                            maxFence = reMsg.GetByte();
                            curFence = reMsg.GetByte();
                            recommendProps = new List<Props>();
                            // Adds one empty Props per open slot, with a 1-based iWeiZhi. For
                            // example, curFence 3 gives iWeiZhi 1, 2 and 3 at indices 0, 1 and 2.
                            for (int i = 0; i < curFence; i++)
                            {
                                Props props = new Props();
                                props.iWeiZhi = i + 1;
                                props.iFromWhere = EnumFromWhere.RecommendFrame;
                                recommendProps.Add(props);
                                props = null;

                            }
                            // Only occupied slots are sent, each with its 1-based position, so
                            // position p fills index p-1 (position 2 fills recommendProps[1]). A
                            // position of 0 or above curFence throws.
                            int propCount = reMsg.GetShort();


                            for (int i = 0; i < propCount; i++)
                            {
                                int iPosition = reMsg.GetByte();

                                recommendProps[iPosition - 1].iWeiZhi = iPosition;
                                recommendProps[iPosition - 1].id = reMsg.GetLong();
                                recommendProps[iPosition - 1].iPropsId = reMsg.GetInt();
                                recommendProps[iPosition - 1].strName = reMsg.GetString();
                                recommendProps[iPosition - 1].strPictureName = reMsg.GetString();
                                recommendProps[iPosition - 1].texPicture =
                                    Resource.GetIcon(recommendProps[iPosition - 1].strPictureName, 1, 1, false, false);
                                recommendProps[iPosition - 1].iBigType = reMsg.GetShort();
                                recommendProps[iPosition - 1].iQuality = reMsg.GetByte();
                                recommendProps[iPosition - 1].iCurStack = reMsg.GetShort();
                                recommendProps[iPosition - 1].iGold = reMsg.GetInt();
                            }

                            // Closes the open windows first, then opens a fresh RecommendGUI.
                            Control.guiManager.CloseAllGUI();

                            Control.guiManager.OpenGUI(new RecommendGUI());

                            break;
                        }
                    // Failure codes only set a tip. State built by an earlier successful init
                    // stays as it was.
                    case -1:
                        strTip = "初始化引荐数据，操作失败！";
                        break;
                    case -2:
                        strTip = "初始化引荐数据，服务器出错！";
                        break;
                    case -3:
                        strTip = "引荐系统尚未开启！";
                        break;
                }
                // A status code not listed above leaves strTip null, so no tip is shown.
                if (strTip != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTip, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// Asks the server to recommend through npcID. Unlike the other requests here, it does not mark
    /// its reply as awaited. On success the reply lights the next NPC, charges Huangjin, logs
    /// statistics, refreshes the changed fence slots and drives the GUI float animation and guide.
    /// </summary>
    public void RequestRecommend(bool isReq, int npcID, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageInfo1.C2S_REQUEST_RECOMMEND);
            msg.PutInt(npcID);
            msg.Send();
        }
        else
        {
            if (reMsg != null)
            {
                string strTip = null;


                // These four fields come before the switch, so they are read on failure too, and
                // the server must send them in every reply.
                short success = reMsg.GetShort();
                int publicID = reMsg.GetInt();
                int consumeGold = reMsg.GetInt();
                int nextID = reMsg.GetInt();

                RecommendGUI recommGui = (RecommendGUI)Control.guiManager.FindGUI(GUIDef.GUI_RecommendGUI);

                switch (success)
                {

                    case CommonData.SUCCEED:
                        {
                            // publicID is the NPC that was just used and nextID is the one to
                            // light next. Only nextID affects the lit state; publicID is used only
                            // to find the float animation's source NPC.
                            LightRecommendNPC(publicID, nextID);

                            // The cost is subtracted by passing its negative.
                            Control.playerManager.AddOrReducePlayerValue(
                                PlayerManager.EnumPlayerValue.Huangjin, -consumeGold, 0);

                            string strPicKey = reMsg.GetString();
                            int iQuality = reMsg.GetByte();
                            int iCurStack = reMsg.GetShort();
                            int iJiangLing = reMsg.GetInt();
                            // A positive iJiangLing means the reward is that many JiangLing, not
                            // an item. The player's count grows, and the float data shows the
                            // fixed key with Gold quality and the amount as the stack, so 5
                            // JiangLing shows a stack of 5.
                            if (iJiangLing > 0)
                            {
                                PlayerManager.player.iJiangLing += iJiangLing;
                                Statistics.OnReward(iJiangLing, "引荐>将令");
                                strPicKey = "将令";
                                iQuality = PackageManager.iEnumQuality[(int)EnumStuffQuality.Gold];
                                iCurStack = iJiangLing;
                            }
                            else
                            {
                                // For an item reward, the quality only chooses which statistic to
                                // log; any other quality logs nothing.
                                if (iQuality == PackageManager.iEnumQuality[(int)EnumStuffQuality.Purple])
                                {
                                    Statistics.OnReward(1, "引荐>紫色武将");
                                }
                                else if (iQuality == PackageManager.iEnumQuality[(int)EnumStuffQuality.Orange])
                                {
                                    Statistics.OnReward(1, "引荐>橙色武将");
                                }
                                else if (iQuality == PackageManager.iEnumQuality[(int)EnumStuffQuality.Gold])
                                {
                                    Statistics.OnReward(1, "引荐>金色武将");
                                }
                            }
                            Statistics.UseCoins("[引荐]", 1, "黄金", consumeGold);

                            RecommendNPC cur = null;
                            RecommendNPC next = null;

                            // A single linear scan finds both NPC objects by id and stops once
                            // both are found. Either one stays null if its id is missing.
                            if (recommendNPC != null)
                            {
                                foreach (RecommendNPC re in recommendNPC)
                                {
                                    if (re.id == publicID)
                                    {
                                        cur = re;
                                    }
                                    if (re.id == nextID)
                                    {
                                        next = re;
                                    }
                                    if (cur != null && next != null)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (recommGui != null)
                            {
                                recommGui.SetFloatData(cur, next, strPicKey, iQuality, iCurStack, null);
                            }
                            cur = null;
                            next = null;

                            // Each changed slot is matched by its iWeiZhi, not by list index. Its
                            // fields are read only when a slot with that iWeiZhi exists.
                            int npropCount = reMsg.GetShort();

                            for (int i = 0; i < npropCount; i++)
                            {
                                byte Position = reMsg.GetByte();
                                if (recommendProps == null)
                                {
                                    continue;
                                }
                                for (int j = 0; j < recommendProps.Count; j++)
                                {
                                    if (recommendProps[j].iWeiZhi == Position)
                                    {
                                        recommendProps[j].iFromWhere = EnumFromWhere.RecommendFrame;
                                        recommendProps[j].id = reMsg.GetLong();
                                        recommendProps[j].iPropsId = reMsg.GetInt();
                                        recommendProps[j].strName = reMsg.GetString();
                                        recommendProps[j].strPictureName = reMsg.GetString();
                                        recommendProps[j].texPicture =
                                            Resource.GetIcon(recommendProps[j].strPictureName, 1, 1, false, false);
                                        recommendProps[j].iBigType = reMsg.GetShort();
                                        recommendProps[j].iQuality = reMsg.GetByte();
                                        recommendProps[j].iCurStack = reMsg.GetShort();
                                        recommendProps[j].iGold = reMsg.GetInt();
                                        break;
                                    }
                                }
                            }
                            // The button flags depend on which slots are occupied, so they are
                            // recomputed after the slot updates.
                            CheckIfBtnEnable();

                            //二次引导或快捷引荐、招募
                            if (recommGui != null)
                            {
                                // When the GUI is loop talking, TalkWithNPC(false) runs again, and
                                // the guide then moves on from the recommendNPC step.
                                if (recommGui.IsLoopTalking)
                                {
                                    recommGui.TalkWithNPC(false);
                                }
                                recommGui.NextGuildStep(RecommendGUI.EnumRecoGuidStep.recommendNPC);
                            }

                            break;
                        }

                    case -1:
                        strTip = "请求引荐，操作失败！";
                        break;
                    case -2:
                        strTip = "请求引荐,服务器出错！";
                        break;
                    case -3:
                        strTip = "黄金不足！";
                        break;
                    case -4:
                        strTip = "引荐栏已满！";
                        break;
                }
                // Any failure turns off loop talking and quick recommend before the tip opens, so
                // those modes stop after an error.
                if (strTip != null)
                {
                    if (recommGui != null)
                    {
                        recommGui.IsLoopTalking = false;
                        recommGui.IsQuickRecommend = false;
                    }
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTip, CommonText.textColors[9]));
                }
            }
        }
    }


    /// <summary>
    /// Spends one daily call to light a chosen NPC. On success it lowers the local call count,
    /// lights the called NPC, shows float data for a JiangLing reward and/or an item reward, and
    /// deducts JinYuanBao.
    /// </summary>
    public void CallRecommendNPC(bool isReq, int npcID, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageInfo1.C2S_CALL_RECOMMEND_NPC);
            msg.PutInt(npcID);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageInfo1.S2C_CALL_RECOMMEND_NPC);
        }
        else
        {
            if (reMsg != null)
            {
                string strTip = null;

                short success = reMsg.GetShort();
                switch (success)
                {

                    case CommonData.SUCCEED:
                        {
                            // LightRecommendNPC below sets this flag again from the called NPC's
                            // country, so it ends up false for a country-0 NPC.
                            isLightOtherNPC = true;
                            // The local counter is kept in step with the server's count by
                            // decrementing it here; the -6 case sets it to 0.
                            iLeftCallTimes -= 1;
                            int beCallID = reMsg.GetInt();

                            RecommendNPC npc = null;
                            // Needs recommendNPC from a successful init. npc stays null if the id
                            // is missing, and the float data then gets a null NPC.
                            for (int i = 0; i < recommendNPC.Length; i++)
                            {
                                if (recommendNPC[i].id == beCallID)
                                {
                                    npc = recommendNPC[i];
                                    break;
                                }
                            }
                            LightRecommendNPC(-1, beCallID);

                            // Despite its name, addJiangLing is used only as the JinYuanBao amount
                            // deducted at the end of this case.
                            int addJiangLing = reMsg.GetInt();

                            int jiangLing = reMsg.GetInt();
                            if (jiangLing > 0)
                            {
                                PlayerManager.player.iJiangLing += jiangLing;
                                Statistics.OnReward(jiangLing, "召唤>将令");
                                RecommendGUI recommGui = (RecommendGUI)Control.guiManager.FindGUI(GUIDef.GUI_RecommendGUI);
                                if (recommGui != null)
                                {
                                    recommGui.SetFloatData(null, null,
                                        "将令", PackageManager.iEnumQuality[(int)EnumStuffQuality.Gold], jiangLing, npc);
                                }
                            }

                            // These three item fields are always read, even when the guid shows
                            // that no item was given.
                            long propsGuid = reMsg.GetLong();
                            string iconKey = reMsg.GetString();
                            int quality = reMsg.GetByte();
                            // An item reward is shown only when its guid is positive and its
                            // quality is 1 to 7, the index range used here into
                            // PackageManager.iEnumQuality. For example, quality 3 shows
                            // iEnumQuality[3].
                            if (propsGuid>0)
                            {
                                RecommendGUI recommGui = (RecommendGUI)Control.guiManager.FindGUI(GUIDef.GUI_RecommendGUI);
                                if (recommGui != null && quality>=1
                                    && quality<=7)
                                {
                                    recommGui.SetFloatData(null, null,
                                        iconKey, PackageManager.iEnumQuality[quality], 1, npc);
                                }
                            }

                            CheckIfBtnEnable();

                            if (addJiangLing > 0)
                            {
                                Control.playerManager.AddOrReducePlayerValue(
                                PlayerManager.EnumPlayerValue.JinYuanBao, -addJiangLing, 1);
                                Statistics.UseCoins("召唤NPC",1, "金元宝", addJiangLing);
                            }
                            break;
                        }

                    case -1:
                        strTip = "请求召唤，操作失败！";
                        break;

                    case -2:
                        strTip = "请求召唤，服务器出错！";
                        break;

                    case -3:
                        // For -3, the player manager's ingot-shortage handler runs instead of a
                        // tip.
                        Control.playerManager.HandleIngotNotEnough();
                        break;

                    case -4:
                        strTip = "背包空间不足，请保证背包至少有一个空格！";
                        break;

                    case -5:
                        strTip = "该NPC已点亮，无需召唤！";
                        break;
                    case -6:
                        strTip = "今日召唤次数已用完！";
                        // Setting the counter to 0 makes the local count agree with the server.
                        iLeftCallTimes = 0;
                        break;
                }
                if (strTip != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTip, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// Picks up one fence item by guid; the reply echoes the guid. Success starts the icon fly for
    /// that slot (type 1). Code -3 means the item no longer exists, so the slot is emptied at once
    /// (type 3) as well as showing the tip.
    /// </summary>
    public void GetRecommendProps(bool isReq, long guid, Message reMsg)
    {
        if (isReq)
        {
            Message msg = new Message(MessageInfo1.C2S_GET_RECOMMEND_PROPS);
            msg.PutLong(guid);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageInfo1.S2C_GET_RECOMMEND_PROPS);
        }
        else
        {
            if (reMsg != null)
            {
                string strTip = null;

                short success = reMsg.GetShort();
                long tmpGuid = reMsg.GetLong();

                switch (success)
                {

                    case CommonData.SUCCEED:
                        {
                            RemovePropsBuyGuid(tmpGuid, 1);

                            break;
                        }

                    case -1:
                        strTip = "拾取，操作失败！";
                        break;

                    case -2:
                        strTip = "拾取，服务器出错！";
                        break;
                    case -3:
                        strTip = "物品不存在！";
                        RemovePropsBuyGuid(tmpGuid, 3);
                        break;
                    case -4:
                        strTip = "武将背包已满！";
                        break;
                }
                if (strTip != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTip, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// One-key pickup. The count byte is read before the switch. On success the GUI gets the picked
    /// count and the guide advances to the openGeneralGUI step. No local slot is changed here.
    /// </summary>
    public void GetRecommendPropsOnekey(bool isReq = true, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageInfo1.C2S_GET_RECOMMEND_ONEKEY);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageInfo1.S2C_GET_RECOMMEND_ONEKEY);
        }
        else
        {
            if (reMsg != null)
            {
                string strTip = null;

                short success = reMsg.GetShort();
                byte count = reMsg.GetByte();

                switch (success)
                {

                    case CommonData.SUCCEED:
                        {
                            RecommendGUI recommGui = (RecommendGUI)Control.guiManager.FindGUI(GUIDef.GUI_RecommendGUI);
                            if (recommGui != null)
                            {
                                recommGui.PickAllComplete(count);
                                recommGui.NextGuildStep(RecommendGUI.EnumRecoGuidStep.openGeneralGUI);
                            }
                            break;
                        }

                    case -1:
                        strTip = "一键拾取，操作失败！";
                        break;

                    case -2:
                        strTip = "一键拾取，服务器出错！";
                        break;

                    case -3:
                        strTip = "武将背包空间不足！";
                        break;
                    case -4:
                        strTip = "无可拾取武将！";
                        break;
                }
                if (strTip != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTip, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// Opens fence slots up to iWeiZhi, which is sent as a byte, so values above 255 wrap. The
    /// reply gives the new open count curWeiZhi and the silver and gold costs. Needs recommendProps
    /// from a successful init.
    /// </summary>
    public void ExtendRecommendFence(bool isReq, int iWeiZhi, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageInfo1.C2S_EXTEND_RECOMMEND_FENCE);
            msg.PutByte((byte)iWeiZhi);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageInfo1.S2C_EXTEND_RECOMMEND_FENCE);
        }
        else
        {
            if (reMsg != null)
            {
                string strTip = null;

                short success = reMsg.GetShort();
                int curWeiZhi = reMsg.GetByte();
                int consumeSilver = reMsg.GetInt();
                int consumeGold = reMsg.GetInt();

                switch (success)
                {

                    case CommonData.SUCCEED:
                        {
                            // Both costs are deducted as negatives; a cost of 0 deducts nothing.
                            Control.playerManager.AddOrReducePlayerValue(
                                PlayerManager.EnumPlayerValue.YinYuanBao, -consumeSilver, 1);
                            Control.playerManager.AddOrReducePlayerValue(
                                PlayerManager.EnumPlayerValue.JinYuanBao, -consumeGold, 1);

                            // Appends curWeiZhi - curFence empty slots numbered after the current
                            // ones. With curFence 4 and curWeiZhi 6, slots 5 and 6 are added. If
                            // curWeiZhi is not above curFence, nothing is added.
                            for (int i = 0; i < curWeiZhi - curFence; i++)
                            {
                                Props props = new Props();
                                props.iWeiZhi = curFence + 1 + i;
                                props.iFromWhere = EnumFromWhere.RecommendFrame;
                                recommendProps.Add(props);
                                props = null;
                            }
                            curFence = curWeiZhi;
                            CheckIfBtnEnable();

                            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "扩充成功！", false));

                            break;
                        }

                    case -1:
                        strTip = "扩充，操作失败！";
                        break;

                    case -2:
                        strTip = "扩充，服务器出错！";
                        break;

                    case -3:
                        Control.playerManager.HandleIngotNotEnough();
                        break;

                    // -4 means the server already has the slot open, so the same local expansion
                    // runs to catch up, alongside the tip.
                    case -4:
                        strTip = "该物品栏已开启！";
                        for (int i = 0; i < curWeiZhi - curFence; i++)
                        {
                            Props props = new Props();
                            props.iWeiZhi = curFence + 1 + i;
                            props.iFromWhere = EnumFromWhere.RecommendFrame;
                            recommendProps.Add(props);
                            props = null;
                        }
                        curFence = curWeiZhi;
                        CheckIfBtnEnable();
                        break;
                };
                if (strTip != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTip, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// Sells every sellable fence item. Success adds iGold to Huangjin, logs it and lets the GUI
    /// finish its sell display. Local fence slots are not changed here.
    /// </summary>
    public void SellRecommendPropsOnekey(bool isReq = true, Message reMsg = null)
    {
        if (isReq)
        {
            Message msg = new Message(MessageInfo1.C2S_SELL_RECOMMEND_ONEKEY);
            msg.Send();
            MessageHandler.EnableSendingStatus(MessageInfo1.S2C_SELL_RECOMMEND_ONEKEY);
        }
        else
        {
            if (reMsg != null)
            {
                string strTip = null;

                short success = reMsg.GetShort();
                int iGold = reMsg.GetInt();

                switch (success)
                {

                    case CommonData.SUCCEED:
                        {
                            Control.playerManager.AddOrReducePlayerValue(
                                   PlayerManager.EnumPlayerValue.Huangjin, iGold, 1);
                            Statistics.OnReward(iGold , "引荐卖出>黄金");
                            RecommendGUI recommGui = (RecommendGUI)Control.guiManager.FindGUI(GUIDef.GUI_RecommendGUI);
                            if (recommGui != null)
                            {
                                recommGui.SellAllComplete();
                            }
                            break;
                        }

                    case -1:
                        strTip = "一键卖出，操作失败！";
                        break;

                    case -2:
                        strTip = "一键卖出，服务器出错！";
                        break;

                    case -3:
                        strTip = "无可出售物品！";
                        break;
                };
                if (strTip != null)
                {
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, strTip, CommonText.textColors[9]));
                }
            }
        }
    }

    /// <summary>
    /// Lights the NPC with id iLightID, makes it curTalkNPC and unlights every other NPC whose
    /// iCountry is not 0, so country-0 NPCs keep their state. The appeared lists are then rebuilt
    /// from the lit NPC's iCountry. If no NPC has iLightID, iCountry stays 0 and both lists are
    /// cleared.
    /// </summary>
    private void LightRecommendNPC(int iCloseID, int iLightID)
    {
        if (recommendNPC == null)
        {
            return;
        }

        int iCountry = 0;
        int iCloseLv = 0;

        for (int i = 0; i < recommendNPC.Length; i++)
        {
            if (recommendNPC[i].id != iLightID && recommendNPC[i].iCountry != 0)
            {
                recommendNPC[i].isLight = false;

            }
            if (recommendNPC[i].id == iLightID)
            {
                iCountry = recommendNPC[i].iCountry;
                iCloseLv = recommendNPC[i].iLevel;
                recommendNPC[i].isLight = true;

                // A country-0 NPC leaves isLightOtherNPC false; any other country sets it true.
                if (recommendNPC[i].iCountry == 0)
                {
                    isLightOtherNPC = false;
                }
                else
                {
                    isLightOtherNPC = true;
                }

                curTalkNPC = recommendNPC[i];

            }
        }
        //设置已出现的NPC
        if (iCountry == 0)
        {
            appearedQXNPC = null;
            appearedPTNPC.Clear();
        }
        else if (iCountry == (int)EnumRecCountry.QiXiong)
        {
            // For QiXiong only appearedQXNPC is replaced, by the first QiXiong NPC with the lit
            // NPC's level, and appearedPTNPC is left as it was. The lit NPC itself always matches,
            // so the search never comes up empty.
            for (int i = 0; i < recommendNPC.Length; i++)
            {
                if (recommendNPC[i].iCountry == iCountry
                    && recommendNPC[i].iLevel == iCloseLv)
                {
                    appearedQXNPC = recommendNPC[i];
                    break;
                }
            }
        }
        else
        {
            // For any other country, both lists reset and appearedPTNPC is refilled with every NPC
            // of that country, lit or not.
            appearedQXNPC = null;
            appearedPTNPC.Clear();
            for (int i = 0; i < recommendNPC.Length; i++)
            {
                if (recommendNPC[i].iCountry == iCountry)
                {
                    appearedPTNPC.Add(recommendNPC[i]);
                }
            }
        }
    }

    /// <summary>
    /// 根据guid将拾取的武将从引荐物品栏里移除
    /// </summary>
    public void RemovePropsBuyGuid(long guid, int type)
    {
        // If the recommend window is not open, nothing happens, not even the button refresh. Type
        // 0 queues a text fly and type 1 an icon fly for the slot index. Any other type frees the
        // slot's icon and replaces the slot with an empty Props that keeps its 1-based iWeiZhi. A
        // guid of -1 never matches, and only the first matching slot is handled.
        RecommendGUI recommGui = (RecommendGUI)Control.guiManager.FindGUI(GUIDef.GUI_RecommendGUI);
        if (recommGui == null)
        {
            return;
        }
        for (int i = 0; i < recommendProps.Count; i++)
        {
            if (guid != -1 && recommendProps[i].id == guid)
            {
                if (type == 0)
                {
                    if (recommGui != null)
                    {
                        recommGui.AddStringReadyToFly(i);
                    }
                }
                else if (type == 1)
                {
                    if (recommGui != null)
                    {
                        recommGui.AddIconReadyToFly(i);
                    }
                }
                else
                {
                    Resource.FreeIcon(recommendProps[i].strPictureName);
                    recommendProps[i] = new Props();
                    recommendProps[i].iFromWhere = EnumFromWhere.RecommendFrame;
                    recommendProps[i].iWeiZhi = i + 1;
                }
                break;
            }
        }
        CheckIfBtnEnable();

    }

    /// <summary>
    /// 检查一下引荐物品栏里有无存在可用的按钮
    /// </summary>
    public void CheckIfBtnEnable()
    {
        // All three flags reset first, so they stay false when recommendProps is null. An empty
        // slot (id <= 0) enables recommend. An occupied slot enables sell when its iBigType equals
        // iEnumBigType[3] and pick when it equals iEnumBigType[7]. One slot of each kind is
        // enough.
        isSellBtnEnable = false;
        isPickBtnEnable = false;
        isRecommBtnEnable = false;
        if (recommendProps == null)
        {
            return;
        }
        foreach (Props props in recommendProps)
        {
            if (props.id <= 0)
            {
                isRecommBtnEnable = true;
            }
            else
            {
                if (props.iBigType == PackageManager.iEnumBigType[3])
                {
                    isSellBtnEnable = true;
                }
                if (props.iBigType == PackageManager.iEnumBigType[7])
                {
                    isPickBtnEnable = true;
                }
            }
        }
    }

    /// <summary>
    /// Frees icons by name for every slot and NPC that has a texture, destroys each gray texture,
    /// and drops the references, so InitRecommendData must run again before the other handlers are
    /// used. Counters, fence sizes and button flags are left as they are.
    /// </summary>
    public void FreeRecommendData()
    {
        //引荐道具
        if (recommendProps != null)
        {
            for (int i = 0; i < recommendProps.Count; i++)
            {
                if (recommendProps[i].texPicture != null)
                {
                    Resource.FreeIcon(recommendProps[i].strPictureName);
                }
                recommendProps[i] = null;
            }
            recommendProps = null;
        }

        //引荐NPC
        if (recommendNPC != null)
        {
            appearedQXNPC = null;
            appearedPTNPC.Clear();
            for (int i = 0; i < recommendNPC.Length; i++)
            {
                // The gray texture exists only when the lit one does, since it was derived from
                // it, so both are released under the same check.
                if (recommendNPC[i].texLightPicture != null)
                {
                    Resource.FreeIcon(recommendNPC[i].strPictureName);
                    Object.Destroy(recommendNPC[i].texGrayPicture);
                }
                recommendNPC[i] = null;
            }
            recommendNPC = null;
        }

        //扩充花费表
        if (expandCost != null)
        {
            expandCost.Clear();
            expandCost = null;
        }
    }

    /// <summary>
    /// Returns the statics to their start values without freeing icons or textures; call
    /// FreeRecommendData first to release them. appearedQXNPC and appearedPTNPC are not changed
    /// here.
    /// </summary>
    public void Reset()
    {
        recommendNPC = null;
        maxFence = 0;
        curFence = 0;
        if (recommendProps != null)
        {
            recommendProps.Clear();
            recommendProps = null;
        }
        if (expandCost != null)
        {
            expandCost.Clear();
            expandCost = null;
        }
        isLightOtherNPC = false;
        curTalkNPC = null;
        curCallNPC = null;
        iMaxCallTimes = 0;
        iLeftCallTimes = 0;
        curSelectFence = 0;
        isSellBtnEnable = false;
        isPickBtnEnable = false;
        isRecommBtnEnable = false;
    }
}

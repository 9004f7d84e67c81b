/*
 * Holds the weekly NPC visit state and the reward table that depends on it. The InitSignIn reply
 * loads the counters, visited NPC ids, level tiers and rewards, then derives the reward flags,
 * max_count and each NPC's isSignIn. SignIn and AllSignIn add newly visited ids and raise
 * week_count. GetAward clears all reward flags while a claim is pending and adds the claimed
 * amount to lingqu_count on reply. A reward counts as available when its iSignInQianDaoTimes does
 * not exceed week_count minus lingqu_count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class SignInManager
{
    public int week_count;
    public int lingqu_count;
    public int all_count;
    /// <summary>
    /// Visited NPC ids; appended to by every init and visit reply and emptied only by Reset.
    /// </summary>
    public List<long> npcIds = new List<long>();
    public Reward[] rewards;
    public int max_count;

    public float slider;

    /// <summary>
    /// Parallel arrays from the init reply: dengji[i] is a level threshold and cishu[i] is the
    /// value GetMaxCiShu copies into max_count for it.
    /// </summary>
    private short[] dengji;
    private int[] cishu;

    public SignInManager()
    {
    }
    public void InitSignIn(bool isReq, Message msg)
    {
        if (isReq)
        {
            Message newMsg = new Message(4500);
            newMsg.Send();
            newMsg = null;
        }
        else
        {
            short short_msg = msg.GetShort();
            if (short_msg == 0)
            {
                week_count = msg.GetInt();
                lingqu_count = msg.GetInt();
                all_count = msg.GetInt();

                string bfnpc_strings = msg.GetString();
                // An empty string means no NPCs; otherwise the ids are separated by '|'.
                if (bfnpc_strings != string.Empty)
                {
                    string[] bfnpcs = bfnpc_strings.Split(new char[] { '|' });

                    foreach (string s in bfnpcs)
                    {
                        npcIds.Add(long.Parse(s));
                    }
                }

                short dj_cs_count = msg.GetShort();
                dengji = new short[dj_cs_count];
                cishu = new int[dj_cs_count];
                for (int i = 0; i < dj_cs_count; i++)
                {
                    dengji[i] = msg.GetShort();
                    cishu[i] = msg.GetInt();
                }

                short re_counts = msg.GetShort();
                rewards = new Reward[re_counts];
                for (int i = 0; i < re_counts; i++)
                {
                    Reward re = new Reward();
                    re.iSignInQianDaoTimes = msg.GetInt();
                    re.sSignInQianDaoLevel = msg.GetShort();

                    // Each pair is a byte and an int handed to Reward.SetValue.
                    short item_count1 = msg.GetShort();
                    for (int j = 0; j < item_count1; j++)
                    {
                        byte b = msg.GetByte();
                        int item_id_q = msg.GetInt();

                        re.SetValue(b, item_id_q);
                    }

                    short item_count2 = msg.GetShort();
                    re.aAwardProps = new Reward.Prop[item_count2];
                    for (int j = 0; j < item_count2; j++)
                    {
                        Reward.Prop rp = new Reward.Prop();
                        rp.iPropsId = msg.GetInt();
                        rp.strName = msg.GetString();
                        rp.iQuality = msg.GetByte();
                        rp.strIcon = msg.GetString();
                        rp.iNum = msg.GetShort();

                        re.aAwardProps[j] = rp;
                    }

                    rewards[i] = re;
                }

                // These rely on the rewards and tier arrays just read, so they must follow the
                // whole parse.
                UpdateRewardsStatus(1);
                GetMaxCiShu();

                UpdateAllTaskListSignInBtnStatus();
            }
            else if (short_msg == -1)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "拜访初始化失败！", Color.red));
            }
            else if (short_msg == -2)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "拜访初始化服务器错误！", Color.red));
            }
        }
    }
    /// <summary>
    /// On success, appends the returned id and raises week_count by one. Status -3 is the server's
    /// answer for an NPC already visited.
    /// </summary>
    public void SignIn(bool isReq, int npcId, Message msg = null)
    {
        if (isReq)
        {
            Message newMsg = new Message(4501);
            newMsg.PutInt(npcId);
            newMsg.Send();
            newMsg = null;
        }
        else
        {
            short short_msg = msg.GetShort();
            switch (short_msg)
            {
                case 0://成功
                    int id = msg.GetInt();
                    npcIds.Add(id);
                    week_count++;

                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "拜访成功!", Color.green));
                    UpdateTaskListSignInBtnStatus(id);
                    UpdateRewardsStatus(1);
                    break;
                case -1://失败
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "拜访失败！", Color.red));
                    break;
                case -2://服务器错误
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "拜访服务器错误！", Color.red));
                    break;
                case -3://该NPC已拜访过！
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "该NPC处已拜访！", Color.red));
                    break;
            }
        }
    }
    /// <summary>
    /// Before sending, every reward flag is set false so nothing can be claimed again while
    /// waiting; the reply, whatever its status, ends by recomputing the flags. On success,
    /// lingqu_count grows by the claimed reward's iSignInQianDaoTimes. For example, with week_count
    /// 7 and lingqu_count 0, claiming the 5 reward leaves 2, so a 3 reward is no longer flagged.
    /// </summary>
    public void GetAward(bool isReq, int qianDaoTimes, Message msg)
    {
        if (isReq)
        {
            UpdateRewardsStatus(2);

            Message newMsg = new Message(4502);
            newMsg.PutInt(qianDaoTimes);
            newMsg.Send();
            newMsg = null;
        }
        else
        {
            short short_msg = msg.GetShort();
            switch (short_msg)
            {
                case 0://成功
                    int temp_cishu = msg.GetInt();
                    lingqu_count += temp_cishu;

                    // The reward is found by matching its visit count to the returned value; if
                    // none matches, only the success tip and sound play.
                    foreach (Reward re in rewards)
                    {
                        if (re.iSignInQianDaoTimes == temp_cishu)
                        {
                            re.AddValueToPlayer(0, string.Format("拜访{0}次奖励", temp_cishu));

                            string s = re.TipsForOneLine();
                            ChatSystemManager.HandleLoaclMessage("获得拜访奖励：" + s, ChatMessageChannel.EMSGTYPE_SYSTEM);

                            RewardSignInGUI gui = (RewardSignInGUI)Control.guiManager.FindGUI(GUIDef.GUI_RewardSignInGUI);
                            if (gui != null)
                            {
                                gui.FlyGetRewardString();
                            }
                            break;
                        }
                    }

                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "领取奖励成功!", Color.green));
                    Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
                    break;
                case -1://失败
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "领取拜访奖励失败！", Color.red));
                    break;
                case -2://服务器错误
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "领取奖励服务器错误！", Color.red));
                    break;
                case -3://背包已满
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "背包已满！", Color.red));
                    break;
            }

            UpdateRewardsStatus(1);
        }
    }
    public void AllSignIn(bool isReq, string npcList, Message msg)
    {
        if (isReq)
        {
            Message newMsg = new Message(4503);
            newMsg.PutString(npcList);
            newMsg.Send();
            newMsg = null;
        }
        else
        {
            short short_msg = msg.GetShort();
            switch (short_msg)
            {
                case 0://成功
                    string newStr = msg.GetString();
                    string[] ss = newStr.Split(new char[] { '|' });
                    foreach (string s in ss)
                    {
                        long l = long.Parse(s);
                        // Ids already recorded are skipped, so only new ones raise week_count and
                        // update their NPC.
                        if (!npcIds.Contains(l))
                        {
                            npcIds.Add(l);
                            week_count++;

                            UpdateTaskListSignInBtnStatus(l);
                        }
                    }
                    UpdateRewardsStatus(1);

                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "一键拜访成功!", Color.green));
                    break;
                case -1://失败
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求错误！", Color.red));
                    break;
                case -2://服务器错误
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "一键拜访服务器错误！", Color.red));
                    break;
                case -3://VIP等级不足
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "VIP等级不足！", Color.red));
                    break;
            }
        }
    }
    /// <summary>
    /// Collects NPCs that allow a visit and are not yet visited, in the dictionary's enumeration
    /// order, and sends at most max_count minus npcIds.Count of them. Example: 5 candidates,
    /// max_count 8 and 5 visited leave room for 3, so the first 3 ids are joined with '|'. Nothing
    /// is sent when there are no candidates or no room.
    /// </summary>
    public void HandleAllSignIn()
    {
        List<string> l = new List<string>();
        foreach (NPCState ns in Control.npcManager.allNS.Values)
        {
            if (ns.npc.isEnableSignIn && !ns.npc.isSignIn)
            {
                l.Add(ns.npc.id.ToString());
            }
        }

        int canSignInCount = max_count - npcIds.Count;
        if (l.Count > 0 && canSignInCount > 0)
        {
            if (l.Count <= canSignInCount)
            {
                string sss = string.Join("|", l.ToArray(), 0, l.Count);
                AllSignIn(true, sss, null);
            }
            else
            {
                string sss = string.Join("|", l.ToArray(), 0, canSignInCount);
                AllSignIn(true, sss, null);
            }
        }
    }

    /// <summary>
    /// Type 1 flags each reward whose iSignInQianDaoTimes is at most week_count - lingqu_count; 7
    /// and 3 leave 4, so a 3 reward is flagged and a 5 reward is not. Type 2 sets every flag to the
    /// flag argument. Other types do nothing.
    /// </summary>
    private void UpdateRewardsStatus(int type, bool flag = false)
    {
        if (type == 1)
        {
            int jin_bf_times = week_count - lingqu_count;
            foreach (Reward r in rewards)
            {
                if (r.iSignInQianDaoTimes <= jin_bf_times)
                {
                    r.isSignInFlag = true;
                }
                else
                {
                    r.isSignInFlag = false;
                }
            }
        }
        else if (type == 2)
        {
            foreach (Reward r in rewards)
            {
                r.isSignInFlag = flag;
            }
        }
    }
    /// <summary>
    /// NPCs not present in allNS are skipped.
    /// </summary>
    private void UpdateTaskListSignInBtnStatus(long npcId)
    {
        NPCState ns;
        if (Control.npcManager.allNS.TryGetValue(npcId, out ns))
        {
            NPC new_npc = ns.npc;
            if (npcIds.Contains(new_npc.id))
            {
                new_npc.isSignIn = true;
            }
            else
            {
                new_npc.isSignIn = false;
            }
        }
    }
    /// <summary>
    /// Only recorded ids are visited, so this can set isSignIn to true but never clears it for NPCs
    /// absent from npcIds.
    /// </summary>
    public void UpdateAllTaskListSignInBtnStatus()
    {
        foreach (int l in npcIds)
        {
            UpdateTaskListSignInBtnStatus(l);
        }
    }

    /// <summary>
    /// Returns to the empty state. rewards and the tier arrays become null, so UpdateRewardsStatus
    /// and GetMaxCiShu need a new init before use.
    /// </summary>
    public void Reset()
    {
        week_count = 0;
        lingqu_count = 0;
        all_count = 0;
        max_count = 0;
        npcIds.Clear();
        rewards = null;
        dengji = null;
        cishu = null;
    }
    /// <summary>
    /// Takes the first tier in array order whose threshold the player has reached, so order
    /// matters: with dengji [60,40,20] and cishu [10,8,5], level 45 gives 8. If no threshold is
    /// reached, max_count keeps its old value.
    /// </summary>
    public void GetMaxCiShu()
    {
        for (int i = 0; i < dengji.Length; i++)
        {
            if (PlayerManager.player.iLevel >= dengji[i])
            {
                max_count = cishu[i];
                break;
            }
        }
    }
    /// <summary>
    /// True once the visited count reaches max_count; with max_count 0, as after Reset, it is
    /// always true.
    /// </summary>
    public bool IsUseUpMaxCount()
    {
        if (max_count <= npcIds.Count)
        {
            return true;
        }
        return false;
    }
}

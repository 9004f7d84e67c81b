/*
 * Drives recharge and spending activities on the client: it sends requests to the server and
 * parses replies into the caches the activity screens read. Notify fills the activity button list,
 * sorted by sequence, together with per-type claim counts. Init then requests one activity, by
 * default the first button's type, and on reply rebuilds acts, allPacks and allSuits before
 * opening the matching screen. GetAwards looks claimed suits up in those caches by pack and suit
 * id to apply prizes and decrement counters, so it depends on Init having loaded the same
 * activity. Ranking and Consume store leaderboard and spending figures from their replies.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
/// <summary>
/// 充值领取奖励\消费优惠\充值排行\消费排行\首充等 相关 活动
/// </summary>
public class RechargeAwardsManager
{
    /// <summary>
    /// Request message ids. The two response ids passed to EnableSendingStatus are the matching
    /// request id plus 10000.
    /// </summary>
    private const short ReqGetRechargeActivityInfo = 4900;
    private const short ReqGetRechargeAward = 4901;
    private const short ReqNotifyRecharge = 4902;
    private const short ReqFetchRechargeRanking = 4903;
    private const short ReqAddIndent = 4905;
    private const int RespGetRechargeActivityInfo = 14900;
    private const int RespGetRechargeAward = 14901;

    /// <summary>
    /// 活动按钮列表
    /// </summary>
    public List<ActBtn> actBtnList = new List<ActBtn>();
    /// <summary>
    /// actBtnDic holds the same ActBtn objects as actBtnList, keyed by act_type, so a times change
    /// made through one is seen through the other.
    /// </summary>
    public Dictionary<int,ActBtn> actBtnDic = new Dictionary<int,ActBtn>();
    /// <summary>
    /// 活动
    /// </summary>
    public Dictionary<int, Activity> acts = new Dictionary<int, Activity>();
    /// <summary>
    /// acts is keyed by activity type and acts_2 by activity id. Both point at the same Activity
    /// objects and are cleared together by Reset.
    /// </summary>
    public Dictionary<int, Activity> acts_2 = new Dictionary<int, Activity>();
    /// <summary>
    /// 礼包
    /// </summary>
    public Dictionary<int, Pack> allPacks = new Dictionary<int, Pack>();
    /// <summary>
    /// 礼盒
    /// </summary>
    public Dictionary<string,Suit> allSuits = new Dictionary<string,Suit>();
    /// <summary>
    /// Button names in sorted order, rebuilt by Notify whenever its reply contains buttons.
    /// </summary>
    public string[] strTitles;

    public List<ConsumeRanking> xiaofei_ranking = new List<ConsumeRanking>();
    public List<ConsumeRanking> chongzhi_ranking = new List<ConsumeRanking>();

    public int xiaofei_ingots = 0;
    /// <summary>
    /// Both positions start at -1 until a Ranking reply overwrites them.
    /// </summary>
    public int xiaofei_position = -1;
    public int chongzhi_ingots = 0;
    public int chongzhi_position = -1;

    public int xiaofeiyouli_ingots = 0;
    public int xiaofeiyouli_next_award = 0;

    /// <summary>
    /// Carries Init's flag from the request to the reply; a value of 1 makes the reply open
    /// FirstChargeGUI instead of the activity screen.
    /// </summary>
    private int tempFlag;

    public RechargeAwardsManager() { }

    public void Reset(){
        // Frees the child screen of an open activity screen before the caches it displays are
        // emptied. Buttons and rankings are left alone; they have their own reset methods.
        IGUI gui = Control.guiManager.FindGUI(GUIDef.GUI_PayActivityMainGUI);
        if (gui!=null) {
            ((PayActivityMainGUI)gui).FreeSonGUI();
        }
        acts.Clear();
        acts_2.Clear();
        allPacks.Clear();
        allSuits.Clear();
    }

    public void ResetNotify(){
        Control.fightGUI.ResetMultiTwinkler(FightGUI.Func.chongzhijiangli);
    }

    public void ResetActBtns(){
        actBtnList.Clear();
        actBtnDic.Clear();
    }

    public void ResetRanking(){
        xiaofei_ranking.Clear();
        chongzhi_ranking.Clear();
    }
    /// <summary>
    /// 加载所有活动
    /// </summary>
    /// <param name="isReq">Is req.</param>
    /// <param name="act_type">Act_type.</param>
    /// <param name="msg">Message.</param>
    public void Init(bool isReq = true,int act_type = -1,int flag = 0, Message msg = null) {
        if (isReq) {
            // Type selection: flag 1 forces type 1. Otherwise a negative act_type takes the first
            // entry of actBtnList, which has the lowest act_sequ after Notify's sort. Types 9 and
            // 11 open the screen directly without a request, and an empty button list shows a tip
            // and sends nothing. A non-negative act_type is sent as given.
            int msg_act_type = act_type;

            tempFlag = flag;

            if (flag == 1) {
                msg_act_type = 1;
            }
            else{
                if (act_type<0) {
                    if (actBtnList.Count > 0) {
                        msg_act_type = actBtnList[0].act_type;
                        if (msg_act_type == 9 || msg_act_type == 11){
                            OpenPayActivityMainGUI(msg_act_type);
                            return;
                        }
                    }
                    else{
                        Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "暂时没有相关活动。", Color.red));
                        return;
                    }
                }
            }
            Message msg_send = new Message(ReqGetRechargeActivityInfo);
            // The type is cast to one byte, so only its low 8 bits are sent.
            msg_send.PutByte((byte)msg_act_type);
            msg_send.Send();
            msg_send = null;
            MessageHandler.EnableSendingStatus(RespGetRechargeActivityInfo);
        }
        else{
            // Reset runs before the status is checked, so even a failed reply leaves the activity
            // caches empty.
            Reset();

            short result = msg.GetShort();
            if(result == (short)ResultType.OK){
                // Activity header is int id, string name, byte type, string description, then
                // start and end time strings.
                Activity act = new Activity();
                act.id = msg.GetInt();
                act.name = msg.GetString();
                act.type = msg.GetByte();
                act.des = msg.GetString();
                act.start_time = msg.GetString();
                act.end_time = msg.GetString();

                // Packs follow as a short count. Each pack is int id, three strings, start and end
                // strings, int times and a string value. If an id repeats within a reply, allPacks
                // keeps the first object. A count of 0 leaves act.packs null, not empty.
                int packsCount = msg.GetShort();
                if (packsCount > 0) {
                    Pack[] packs = new Pack[packsCount];
                    for (int i = 0; i < packs.Length; ++i)
                    {
                        Pack pack = new Pack();
                        pack.id = msg.GetInt();
                        pack.name = msg.GetString();
                        pack.pic = msg.GetString();
                        pack.des = msg.GetString();
                        pack.start_time = msg.GetString();
                        pack.end_time = msg.GetString();
                        pack.times = msg.GetInt();
                        pack.pack_value = msg.GetString();
                        // Copying the activity type onto the pack lets GetAwards find the button
                        // counter to decrement from the pack alone.
                        pack.act_type = act.type;
                        packs[i] = pack;
                        if (!allPacks.ContainsKey(pack.id))
                            allPacks.Add(pack.id, pack);
                    }
                    act.packs = packs;
                }
                else {
                    act.packs = null;
                }

                if (!acts.ContainsKey(act.type))
                {
                    acts.Add(act.type, act);
                    acts_2.Add(act.id, act);
                }

                // Suits come as a separate list, each naming its pack. A suit is attached to that
                // pack's suits and indexed in allSuits under "packId_suitId" (pack 3, suit 7 gives
                // "3_7"). Suits whose pack id was not in this reply are read but dropped.
                int suitsCount = msg.GetShort();
                for (int i = 0; i < suitsCount; ++i) {
                    Suit suit = new Suit();
                    suit.pack_id = msg.GetInt();
                    suit.id = msg.GetInt();

                    // Item awards are a short count, then per item int id, short count, string
                    // icon, byte quality and string name. The 60x60 icon texture is loaded during
                    // parsing, and a count of 0 leaves the array null.
                    int pasCount = msg.GetShort();
                    PropAward[] pas = null;
                    if (pasCount > 0) {
                        pas = new PropAward[pasCount];
                        for (int j = 0; j < pasCount; j++)
                        {
                            PropAward pa = new PropAward();
                            pa.id = msg.GetInt();
                            pa.count = msg.GetShort();
                            pa.icon = msg.GetString();
                            pa.pinzhi = msg.GetByte();
                            pa.name = msg.GetString();
                            pa.propsTexture = Resource.GetIcon(pa.icon, 60, 60);
                            pas[j] = pa;
                        }
                    }

                    // Currency-style prizes are a short count of (byte type, int count) pairs; 0
                    // leaves the array null.
                    int prizeCount = msg.GetShort();
                    PrizeAward[] prizes = null;
                    if(prizeCount>0){
                        prizes = new PrizeAward[prizeCount];
                        for (int j = 0; j < prizeCount; j++) {
                            PrizeAward prize = new PrizeAward();
                            prize.type = msg.GetByte();
                            prize.count = msg.GetInt();
                            prizes[j] = prize;
                        }
                    }
                    
                    suit.pas = pas;
                    suit.prizes = prizes;

                    Pack pack1;
                    if (allPacks.TryGetValue(suit.pack_id, out pack1)) {
                        pack1.suits.Add(suit);
                        allSuits.Add(suit.pack_id.ToString() + "_" + suit.id.ToString(), suit);
                    }
                }

                // These fields come after every suit, so each suit loop must consume exactly its
                // own bytes for them to be read correctly.
                act.continue_days = msg.GetInt();
                act.image_1 = msg.GetString();
                act.image_2 = msg.GetString();

                // The caches are filled regardless, but a screen is only opened while the player
                // is in a scene.
                if (PlayerManager.isInScene) {
                    if (tempFlag == 1) {
                        Control.guiManager.OpenGUI(new FirstChargeGUI());
                    }
                    else{
                        // An open activity screen just switches its child to this type; otherwise
                        // a new screen is created.
                        IGUI gui = Control.guiManager.FindGUI(GUIDef.GUI_PayActivityMainGUI);
                        if (gui!=null) {
                            ((PayActivityMainGUI)gui).OpenSonGUI(act.type);
                        }
                        else{
                            OpenPayActivityMainGUI(act.type);
                        }
                    }
                }
            }
            else if(result == (short)ResultType.NO){
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            }
            else if(result == (short)ResultType.SERVER_ERROR){
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            }
            else if(result==-3){
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 3, "活动已过期。", Color.red));
            }
        }
    }

    /// <summary>
    /// The child is selected on the new screen before the screen is handed to the GUI manager.
    /// </summary>
    void OpenPayActivityMainGUI(int index){
        
        PayActivityMainGUI payActivityMainGUI = new PayActivityMainGUI();
        payActivityMainGUI.OpenSonGUI(index);
        Control.guiManager.OpenGUI(payActivityMainGUI);
    }

    /// <summary>
    /// 领取排行活动
    /// </summary>
    /// <param name="isReq">If set to <c>true</c> is req.</param>
    /// <param name="act_id">Act_id.</param>
    /// <param name="set_id">套装id</param>
    /// <param name="msg">Message.</param>
    public void GetAwards(bool isReq, int act_id, int pack_id, int set_id, Message msg = null){
        if (isReq) {
            Message msg_send = new Message(ReqGetRechargeAward);
            msg_send.PutInt(act_id);
            msg_send.PutInt(pack_id);
            msg_send.PutInt(set_id);
            msg_send.Send();
            msg_send = null;
            MessageHandler.EnableSendingStatus(RespGetRechargeAward);
        }
        else{
            short errno = msg.GetShort();
            switch (errno) {
                case (short)ResultType.OK:
                    // A successful reply echoes the activity, pack and suit ids. If the activity
                    // id is not in acts_2, nothing else happens.
                    int getted_act_id = msg.GetInt();
                    int geted_pack_id = msg.GetInt();
                    int geted_set_id = msg.GetInt();

                    Activity act;
                    if (acts_2.TryGetValue(getted_act_id, out act)) {
                        // For type 8, the type-8 button counter drops by one (floored at 0) and
                        // the twinkler drops by 1 before the suit lookup, so these change even
                        // when the suit is not cached. Other types decrement only after the suit
                        // and pack are found, using the pack's act_type.
                        if (act.type == 8) {
                            ActBtn actBtn;
                            if (actBtnDic.TryGetValue(act.type, out actBtn)) {
                                if (actBtn.times > 0) actBtn.times--;
                                else actBtn.times = 0;
                            }
                            Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.chongzhijiangli, false, 1);
                            Suit suit1;
                            Pack pack1;
                            if (allSuits.TryGetValue(geted_pack_id.ToString() + "_" + geted_set_id.ToString(), out suit1) && allPacks.TryGetValue(suit1.pack_id, out pack1)) {
                                if (suit1.prizes != null) {
                                    for (int i = 0; i < suit1.prizes.Length; i++)
                                    {
                                        // Each prize type is cast to EnumPlayerValue to add its
                                        // count locally and indexes strEnumReward for the
                                        // statistics label. Item awards in pas are only shown in
                                        // the reward text, not applied here.
                                        Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)suit1.prizes[i].type, suit1.prizes[i].count, 1);
                                        Statistics.OnReward(suit1.prizes[i].count, "充值奖励>"+PackageManager.strEnumReward[suit1.prizes[i].type]);
                                    }
                                }
                                IGUI gui = Control.guiManager.FindGUI(GUIDef.GUI_PayActivityMainGUI);
                                if (gui!=null) {
                                    ((PayActivityMainGUI)gui).FlyGetRewardString(GetRewardStr(suit1.prizes, suit1.pas));
                                }
                                if (pack1 != null) {
                                    // Lowers the pack's remaining claim count to match the server.
                                    pack1.times -= 1;

                                }
                            }
                        }
                        else {
                            Suit suit1;
                            Pack pack1;
                            if (allSuits.TryGetValue(geted_pack_id.ToString() + "_" + geted_set_id.ToString(), out suit1) && allPacks.TryGetValue(suit1.pack_id, out pack1)) {
                                if (suit1.prizes != null) {
                                    for (int i = 0; i < suit1.prizes.Length; i++)
                                    {
                                        Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)suit1.prizes[i].type, suit1.prizes[i].count, 1);
                                        Statistics.OnReward(suit1.prizes[i].count, "充值奖励>" + PackageManager.strEnumReward[suit1.prizes[i].type]);
                                    }
                                }
                                IGUI gui = Control.guiManager.FindGUI(GUIDef.GUI_PayActivityMainGUI);
                                if (gui != null) {
                                    ((PayActivityMainGUI)gui).FlyGetRewardString(GetRewardStr(suit1.prizes, suit1.pas));
                                }
                                if (pack1 != null) {
                                    pack1.times -= 1;
                                    ActBtn actBtn;
                                    if (actBtnDic.TryGetValue(pack1.act_type, out actBtn)) {
                                        if (actBtn.times > 0) actBtn.times--;
                                        else actBtn.times = 0;
                                    }
                                    Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.chongzhijiangli, false, 1);
                                }
                            }
                        }
                    }
					break;
                case (short)ResultType.NO:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求错误。", Color.red));
                    break;
                case (short)ResultType.SERVER_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
                    break;
                case -3:
                    // Codes -3 to -6 report a full bag, unmet conditions, an ended activity and an
                    // already claimed reward. Unknown codes are ignored silently.
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "背包已满。", Color.red));
                    break;
                case -4:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "领取条件不满足。", Color.red));
                    break;
                case -5:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "活动已结束。", Color.red));
                    break;
                case -6:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "奖励已领取。", Color.red));
                    break;
                default:
                    break;
            }
        }
    }

    private string GetRewardStr(PrizeAward[] prizes, PropAward[] wupins)
    {
        // Builds one line per prize and then one per item, each "获得：" plus a name, " x" and the
        // count, joined by newlines with none trailing. For example, 2 prizes and 1 item give
        // three lines: the second prize gets a newline only because items follow. Prize names come
        // from strEnumReward and item names from the award itself.
        string str = string.Empty;

        if (prizes != null) {
            for (int i = 0; i < prizes.Length; i++)
            {
                str += "获得：" + PackageManager.strEnumReward[prizes[i].type] + " x" + prizes[i].count;

                if (i + 1 < prizes.Length) {
                    str += "\n";
                }
                else if (wupins!=null && wupins.Length>0) {
                    str += "\n";
                }
            }
        }
        if (wupins != null) {
            for (int i = 0; i < wupins.Length; i++)
            {
                str += "获得：" + wupins[i].name + " x" + wupins[i].count;

                if (i + 1 < wupins.Length) {
                    str += "\n";
                }
            }
        }

        return str;
    }

    /// <summary>
    /// 通知是否有活动可以参加activity
    /// </summary>
    /// <param name="isReq">If set to <c>true</c> is req.</param>
    /// <param name="msg">Message.</param>
    public void Notify(bool isReq, Message msg) {
        if (isReq) {
            Message msg_send = new Message(ReqNotifyRecharge);
            msg_send.Send();
            msg_send = null;
        }else{
            short errno = msg.GetShort();
            switch (errno) {
                case (short)ResultType.OK:
                    // Clears the twinkler before it is recounted from this reply.
                    ResetNotify();
                    short actBtnCount = msg.GetShort();
                    // Each button is a byte type, a string name and a byte sequence. Types already
                    // in actBtnDic are skipped and keep their old name and sequence. The list is
                    // not cleared here, so a full rebuild needs ResetActBtns first.
                    for (int i = 0; i < actBtnCount; i++) {
                        ActBtn actBtn = new ActBtn();
                        actBtn.act_type = msg.GetByte();
                        actBtn.act_name = msg.GetString();
                        actBtn.act_sequ = msg.GetByte();
                        if (!actBtnDic.ContainsKey(actBtn.act_type)) {
                            actBtnList.Add(actBtn);
                            actBtnDic.Add(actBtn.act_type, actBtn);
                        }
                    }
                    if (actBtnCount > 0) {
                        // Sort uses ActBtn.CompareTo, giving ascending act_sequ. Titles are
                        // rebuilt only when this reply contained buttons.
                        actBtnList.Sort();

                        strTitles = new string[actBtnList.Count];
                        for (int i = 0; i < actBtnList.Count; ++i) {
                            strTitles[i] = actBtnList[i].act_name;
                        }
                        Control.fightGUI.HandleSingleTwinkler(FightGUI.Func.chongzhijiangli);
                    }

                    //处理消费折扣礼包
                    short count = msg.GetShort();
                    // A second list of (short type, short times) pairs sets each button's claim
                    // count. Types without a button are ignored and not summed. For example, times
                    // 2 and 1 give a sum of 3, which becomes the twinkler count.
                    int sum = 0;
                    for (int i = 0; i < count; i++) {
                        int act_type = msg.GetShort();
                        int times = msg.GetShort();
                        ActBtn actBtn;
                        if (actBtnDic.TryGetValue(act_type, out actBtn)) {
                            actBtn.times = times;
                            sum += times;
                        }
                    }

                    Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.chongzhijiangli, true, sum);
                    break;
                case (short)ResultType.NO:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求错误。", Color.red));
                    break;
                case (short)ResultType.SERVER_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 消费和充值排行榜
    /// </summary>
    /// <param name="isReq">If set to <c>true</c> is req.</param>
    /// <param name="act_type">8：活动充值排行榜，10：活动消费排行榜.</param>
    /// <param name="msg">Message.</param>
    public void Ranking(bool isReq, int act_type, Message msg) { 
        if (isReq) {
            Message msg_send = new Message(ReqFetchRechargeRanking);
            msg_send.PutByte((byte)act_type);
            msg_send.Send();
            msg_send = null;
        }else{
            short errno = msg.GetShort();
            switch (errno)
            {
                case (short)ResultType.OK:
                    // Type 8 writes into the xiaofei_ fields and type 10 into the chongzhi_
                    // fields. Each carries int ingots, int position, a short count, then (int num,
                    // int ingots) rows. Any other type reads nothing further.
                    int type = msg.GetByte(); //8：活动充值排行榜，10：活动消费排行榜            
                    if (type == 8)//充值
                    {
                        // The list is cleared before refilling, so it holds only the latest
                        // reply's rows.
                        xiaofei_ranking.Clear();
                        xiaofei_ingots = msg.GetInt();
                        xiaofei_position = msg.GetInt();
                        short rankCount = msg.GetShort();
                        for (int i = 0; i < rankCount; i++)
                        {
                            ConsumeRanking cr = new ConsumeRanking();
                            cr.num = msg.GetInt();
                            cr.ingots = msg.GetInt();
                            xiaofei_ranking.Add(cr);//排行榜消费钻石数量
                        }
                    }
                    else if (type == 10)//消费
                    {
                        chongzhi_ranking.Clear();
                        chongzhi_ingots = msg.GetInt();
                        chongzhi_position = msg.GetInt();
                        short rankCount = msg.GetShort();
                        for (int i = 0; i < rankCount; i++)
                        {
                            ConsumeRanking cr = new ConsumeRanking();
                            cr.num = msg.GetInt();
                            cr.ingots = msg.GetInt();
                            chongzhi_ranking.Add(cr);//排行榜消费钻石数量
                        }
                    }
                    break;
                case (short)ResultType.NO:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求错误。", Color.red));
                    break;
                case (short)ResultType.SERVER_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 消费优惠
    /// </summary>
    /// <param name="isReq">If set to <c>true</c> is req.</param>
    /// <param name="msg">Message.</param>
    public void Consume(bool isReq, Message msg){
        if (isReq) {
            // The request has no payload. A successful reply carries two ints: the spent ingots
            // and the next award value.
            Message msg_send = new Message(ReqAddIndent);
            msg_send.Send();
            msg_send = null;
        }else{
            short errno = msg.GetShort();
            switch (errno) {
                case (short)ResultType.OK:
                    xiaofeiyouli_ingots = msg.GetInt();
                    xiaofeiyouli_next_award = msg.GetInt();
                    break;
                case (short)ResultType.NO:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求错误。", Color.red));
                    break;
                case (short)ResultType.SERVER_ERROR:
                    Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
                    break;
                default:
                    break;
            }
        }
    }
}

/// <summary>
/// One leaderboard row, read from the wire as int num followed by int ingots.
/// </summary>
public class ConsumeRanking {
    public int num;
    public int ingots;
}

/// <summary>
/// One activity parsed by Init. packs is null when the reply listed no packs, and the trailing
/// fields are read after all suits.
/// </summary>
public class Activity {
    public int id;
    public string name;
    public byte type;
    public string des;
    public string start_time;
    public string end_time;
    public Pack[] packs;
    public int continue_days;
    public string image_1;
    public string image_2;
}

/// <summary>
/// A claimable pack. times is decremented locally by GetAwards. suits is filled by Init from the
/// suit list in the same reply, and act_type is copied from the owning activity.
/// </summary>
public class Pack {
    public int id;
    public int act_type;
    public string name;
    public string pic;
    public string des;
    public string start_time;
    public string end_time;
    public int times;
    public string pack_value;

    public List<Suit> suits = new List<Suit>();
}


/// <summary>
/// An item award inside a suit. propsTexture is loaded from icon at parse time and count is read as
/// a short.
/// </summary>
public class PropAward
{
    public int id;
    public string name;
    public short count;
    public string icon;
    public byte pinzhi;
    public Texture2D propsTexture;
}

/// <summary>
/// A currency-style prize. type is cast to PlayerManager.EnumPlayerValue and also indexes
/// PackageManager.strEnumReward.
/// </summary>
public class PrizeAward {
    public byte type;
    public int count;
}

/// <summary>
/// A reward set inside a pack, cached in allSuits under pack_id and id joined by "_". Either array
/// may be null when the reply listed none.
/// </summary>
public class Suit {
    public int pack_id;
    public int id;
    public PropAward[] pas;
    public PrizeAward[] prizes;
}

/// <summary>
/// Activity button data. Ordering is by act_sequ only, and times holds the claim count that Notify
/// sets and GetAwards decrements.
/// </summary>
public class ActBtn : IComparer<ActBtn>, IComparable<ActBtn>
{
    public int act_type;
    public string act_name;
    public int act_sequ;
    public int times;

    /// <summary>
    /// Ascending by act_sequ: sequences 3 and 5 give -1, so 3 sorts first. Equal sequences give 0,
    /// and List.Sort does not promise to keep such entries in their original order.
    /// </summary>
    public int Compare(ActBtn a1, ActBtn a2) {
        if (a1.act_sequ>a2.act_sequ) {
            return 1;
        }
        if (a1.act_sequ<a2.act_sequ) {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Delegates to Compare with this as the first operand, which is what List.Sort uses through
    /// IComparable.
    /// </summary>
    public int CompareTo(ActBtn a) {
        return this.Compare(this, a);
    }
}

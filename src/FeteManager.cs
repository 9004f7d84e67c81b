/*
 * Keeps client-side state for festival events and the fete activity, filled from server replies.
 * Every network method has two modes. With isReq true, it sends a request and calls
 * EnableSendingStatus for the matching message type. With isReq false, it reads a reply whose
 * first short is a state: 0 means success, and the negative values it knows open a red
 * TipsInfoGUI. FeteManager keeps most of its data in static fields. GetLibaoInfo and GrabLibao
 * index libaos by id, so Init's reply must have filled that dictionary first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the festival list from the last successful reply plus one shared icon, which Reset frees
/// through Resource by name before dropping the reference.
/// </summary>
public class FestEventsManager {
    public string icon_name; public Texture2D icon;
    public Dictionary<int, Festival> fests = new Dictionary<int, Festival>();
    public void Reset() {
        fests.Clear();
        // The icon is freed only when a texture was loaded, so a reply with zero festivals leaves
        // nothing to free.
        if (icon != null)
            Resource.FreeIcon(icon_name);
        icon = null;
        icon_name = null;
    }
    /// <summary>
    /// Request mode ignores msg, which may then be null. Reply mode calls Reset before reading the
    /// state, so a failure state still leaves fests empty.
    /// </summary>
    public void Init(bool isReq, Message msg) {
        if (isReq) {
            Message msgs = new Message((short) 6200);
            msgs.Send();
            msgs = null;

            MessageHandler.EnableSendingStatus(MessageType.TYPE_16200);
        } else {
            Reset();

            short state = msg.GetShort();
            if(state == 0) {
                icon_name = msg.GetString();
                // A count of zero or less skips the loop, leaving fests empty and no icon loaded.
                int nums = msg.GetShort();
                if(nums > 0) {
                    // Each festival is keyed by its position in the reply (0, 1, 2...) rather than
                    // by fest.id, so Add never meets a duplicate key after the Clear in Reset.
                    for (int i = 0; i < nums; i++) {
                        Festival fest = new Festival();
                        fest.id = msg.GetInt();
                        fest.tiaozhuan = msg.GetInt();
                        fest.name = msg.GetString();
                        fest.image = msg.GetString();
                        fest.title = msg.GetString();
                        fest.content = msg.GetString();
                        // Consecutive separators keep empty entries: "a||b" gives three items with
                        // an empty middle one. Empty content leaves listPostContents null.
                        if(fest.content.Length > 0) {
                            fest.listPostContents = new List<string>();
                            string[] str = fest.content.Split('|');
                            for (int j = 0; j < str.Length; j++) {
                                fest.listPostContents.Add(str[j]);
                            }
                        }

                        // Goods and then value awards must be read in this order. When either
                        // count is zero, the matching array stays null rather than empty.
                        int goodNum = msg.GetShort();
                        if(goodNum > 0) {
                            GoosAward[] Goods = new GoosAward[goodNum];
                            for (int j = 0; j < goodNum; j++) {
                                GoosAward goodAward = new GoosAward();
                                goodAward.id = msg.GetInt();
                                goodAward.count = msg.GetShort();
                                goodAward.icon = msg.GetString();
                                goodAward.pinzhi = msg.GetShort();
                                goodAward.name = msg.GetString();
                                Goods[j] = goodAward;
                            }
                            fest.goods = Goods;
                        }

                        int shuzhiNum = msg.GetShort();
                        if (shuzhiNum > 0) {
                            ShuzhiAward[] shuzhi = new ShuzhiAward[shuzhiNum];
                            for (int j = 0; j < shuzhiNum; j++) {
                                ShuzhiAward sa = new ShuzhiAward();
                                sa.type = msg.GetShort();
                                sa.count = msg.GetInt();
                                shuzhi[j] = sa;
                            }
                            fest.shuzhi = shuzhi;
                        }
                        fests.Add(i, fest);
                    }
                    // Loaded at 60 by 60 once, after all festivals are parsed, and only when at
                    // least one festival arrived.
                    icon = Resource.GetIcon(icon_name, 60, 60);
                }
            } else if(state == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            } else if(state == -2) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            }
        }
    }
}

/// <summary>
/// One festival as parsed by FestEventsManager.Init; goods, shuzhi and listPostContents stay null
/// when the reply carries none.
/// </summary>
public class Festival {
    public int id;
    public int tiaozhuan;
    public string name;
    public string image;
    public string title;
    public string content;
    public GoosAward[] goods;
    public ShuzhiAward[] shuzhi;
    public List<string> listPostContents;
}

/// <summary>
/// Init fills every field except propsTexture, which starts null.
/// </summary>
public class GoosAward {
    public int id;
    public string name;
    public short count;
    public string icon;
    public short pinzhi;
    public Texture2D propsTexture;
}

public class ShuzhiAward {
    public short type;
    public int count;
}

/// <summary>
/// Fete activity state lives in static fields, while the two timers belong to the instance. Each
/// method pairs sending a request with handling its reply.
/// </summary>
public class FeteManager {
    /// <summary>
    /// Set by Init's reply. JiaoTask subtracts it from YinYuanBao when the submit was sent with
    /// yuanbao_flag 1.
    /// </summary>
    public static byte wanchengXuqiuYuanbao;
    public static int gongxianXuqiu;
    //祭祀总次数
    public static short jie_zong_cishu;
    //祭祀剩余次数
    public static short jie_shengyu_cishu;
    //是否已接任务
    public static byte has_jie;
    //是否消耗元宝提交
    public static byte yuanbao_flag;
    //圣坛总等级
    public static short zongdengji;
    //圣坛当前等级
    public static short shengdan_dengji;
    //圣坛当前升级所需盛香
    public static int dangqian_shengxiang;
    //圣坛升级所需盛香
    public static int shengji_shengxiang;
    //祭和節NPC ID
    public static int[] JIE_NPC = { 1610010001, 1610020002 };
    /// <summary>
    /// TrackFeteNPC uses flag 0 for JIE_NPC and flag 1 for this array.
    /// </summary>
    public static int[] JIAO_NPC = { 1610010018, 1610020012 };
    //礼包
    public static Dictionary<int, LiBao> libaos = new Dictionary<int, LiBao>();

    /// <summary>
    /// isInit turns true after a successful Init reply and Reset does not clear it. Reset clears
    /// the other three flags, and each is set when its own reply succeeds.
    /// </summary>
    public static bool isInit = false;
    public static bool isCheckShengtanInfo = false;
    public static bool isGetActiviteInfo = false;
    public static bool isGetTili = false;

    public FeteActiviteTimer faTimer;
    public FeteGrabTiliTimer fgtTimer;

    /// <summary>
    /// Checks each NPC of the chosen pair in order and tracks the first whose scene matches
    /// SceneManager.serverSceneID. If neither matches, or flag is neither 0 nor 1, nothing is
    /// tracked.
    /// </summary>
    public static void TrackFeteNPC(int flag) {
        if (flag == 0) {
            if (SceneManager.serverSceneID == NPCManager.GetSceneIDFromNPC(JIE_NPC[0])) {
                Control.npcManager.TrackNPC(JIE_NPC[0]);
            } else if (SceneManager.serverSceneID == NPCManager.GetSceneIDFromNPC(JIE_NPC[1])) {
                Control.npcManager.TrackNPC(JIE_NPC[1]);
            }
        } else if (flag == 1) {
            if (SceneManager.serverSceneID == NPCManager.GetSceneIDFromNPC(JIAO_NPC[0])) {
                Control.npcManager.TrackNPC(JIAO_NPC[0]);
            } else if (SceneManager.serverSceneID == NPCManager.GetSceneIDFromNPC(JIAO_NPC[1])) {
                Control.npcManager.TrackNPC(JIAO_NPC[1]);
            }
        }
    }

    /// <summary>
    /// Only the three query flags are cleared; libaos, counts, levels and isInit keep their last
    /// values.
    /// </summary>
    public void Reset() {
        isCheckShengtanInfo = false;
        isGetActiviteInfo = false;
        isGetTili = false;
    }

    /// <summary>
    /// Reply mode clears libaos only on state 0. It then reads zongdengji, wanchengXuqiuYuanbao and
    /// gongxianXuqiu, followed by libaoNum LiBao records keyed by id. A repeated id within one
    /// reply makes Add throw.
    /// </summary>
    public void Init(bool isReq = true, Message msg = null) {
        if (isReq) {
            Message ms = new Message(MessageInfo4.C2S_FETE_INIT);
            ms.Send();
            ms = null;

            MessageHandler.EnableSendingStatus(MessageType.TYPE_15200);
        } else {
            short state = msg.GetShort();
            if (state == 0) {
                libaos.Clear();
                zongdengji = msg.GetShort();
                wanchengXuqiuYuanbao = msg.GetByte();
                gongxianXuqiu = msg.GetInt();
                short libaoNum = msg.GetShort();
                for (int i = 0; i < libaoNum; i++) {
                    LiBao libao = new LiBao();
                    libao.id = msg.GetInt();
                    libao.tili = msg.GetByte();
                    libao.xiaohao_gongxian = msg.GetInt();
                    libao.cd_time = msg.GetShort();
                    libao.xiaochu_huafei = msg.GetByte();
                    libaos.Add(libao.id, libao);
                }
                isInit = true;
            } else if (state == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            } else if (state == -2) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            }
        }
    }

    /// <summary>
    /// The end time comes before the counters. A value of zero or less creates no FeteActiviteTimer
    /// and leaves isGetActiviteInfo unchanged, but the counts and has_jie are still read.
    /// </summary>
    public void GetActiviteInfo(bool isReq = true, Message msg = null) {
        if (isReq) {
            Message ms = new Message(MessageInfo4.C2S_FETE_GET_ACTIVITE_INFO);
            ms.Send();
            ms = null;

            MessageHandler.EnableSendingStatus(MessageType.TYPE_15201);
        } else {
            short state = msg.GetShort();
            if (state == 0) {
                int endtime = msg.GetInt();
                if(endtime > 0) {
                    faTimer = new FeteActiviteTimer(endtime, true);
                    Control.eventTimerManager.Add(faTimer);
                    isGetActiviteInfo = true;
                }
                jie_zong_cishu = msg.GetShort();
                jie_shengyu_cishu = msg.GetShort();
                has_jie = msg.GetByte();
            } else if (state == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            } else if (state == -2) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            }
        }
    }

    /// <summary>
    /// On success, has_jie is set to 1 and, if FeteReceiveGUI is open, a reward string flies on it.
    /// States -3 to -7 each open their own tip.
    /// </summary>
    public void JieTask(bool isReq, Message msg) {
        if (isReq) {
            Message ms = new Message(MessageInfo4.C2S_FETE_JIE_TASK);
            ms.Send();
            ms = null;

            MessageHandler.EnableSendingStatus(MessageType.TYPE_15202);
        } else {
            short state = msg.GetShort();
            if (state == 0) {
                has_jie = 1;
                FeteReceiveGUI fmGUI = (FeteReceiveGUI)Control.guiManager.FindGUI(GUIDef.GUI_FeteReceiveGUI);
                if (fmGUI != null) {
                    fmGUI.FlyGetRewardString("你已领取圣香！");
                }
            } else if (state == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            } else if (state == -2) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            } else if (state == -3) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "祭祀活动未开始。", Color.red));
            } else if (state == -4) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "等级不满足。", Color.red));
            } else if (state == -5) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "角色已接任务。", Color.red));
            } else if (state == -6) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "圣坛已满级。", Color.red));
            } else if (state == -7) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "次数已用完。", Color.red));
            }
        }
    }

    /// <summary>
    /// yuanbao is stored in yuanbao_flag at request time because the reply does not carry it. The
    /// reply handler reads the stored flag to decide whether to charge wanchengXuqiuYuanbao.
    /// </summary>
    public void JiaoTask(bool isReq = true, byte yuanbao = 0, Message msg = null) {
        if (isReq) {
            yuanbao_flag = yuanbao;

            Message ms = new Message(MessageInfo4.C2S_FETE_JIAO_TASK);
            ms.PutByte(yuanbao);
            ms.Send();
            ms = null;

            MessageHandler.EnableSendingStatus(MessageType.TYPE_15203);
        } else {
            short state = msg.GetShort();
            if (state == 0) {
                // The reply gives the gained iQianCheng and then the same three level fields that
                // CheckShengtanInfo reads.
                short qianchengValue = msg.GetShort();
                shengdan_dengji = msg.GetShort();
                dangqian_shengxiang = msg.GetInt();
                shengji_shengxiang = msg.GetInt();

                //剩余祭祀次数
                if (jie_shengyu_cishu > 0) {
                    jie_shengyu_cishu--;
                }

                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.iQianCheng, qianchengValue, AddReduceType.ShengDanJi);
                //若扣元宝
                if (yuanbao_flag == 1) {
                    // The charge is a negative delta: wanchengXuqiuYuanbao 20 passes -20.
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -wanchengXuqiuYuanbao, AddReduceType.ShengDanJi);
                }
                FeteSubmitGUI fsGUI = (FeteSubmitGUI)Control.guiManager.FindGUI(GUIDef.GUI_FeteSubmitGUI);
                if (fsGUI != null && fsGUI.fsdGUI != null) {
                    fsGUI.fsdGUI.FlyGetRewardString("获得虔诚 X " + qianchengValue);
                }

                // Clears the flag that JieTask set on success.
                has_jie = 0;
            } else if (state == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            } else if (state == -2) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            } else if (state == -3) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "祭祀活动未开始。", Color.red));
            } else if (state == -4) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "角色未接任务。", Color.red));
            } else if (state == -5) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "圣坛已满级。", Color.red));
            } else if (state == -6) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "元宝数量不足。", Color.red));
            }
        }
    }

    /// <summary>
    /// Reply refreshes the three level fields and sets isCheckShengtanInfo; -3 has its own tip.
    /// </summary>
    public void CheckShengtanInfo(bool isReq = true, Message msg = null) {
        if (isReq) {
            Message ms = new Message(MessageInfo4.C2S_FETE_CHECK_SHENGTAN_INFO);
            ms.Send();
            ms = null;

            MessageHandler.EnableSendingStatus(MessageType.TYPE_15204);
        } else {
            short state = msg.GetShort();
            if(state == 0) {
                shengdan_dengji = msg.GetShort();
                dangqian_shengxiang = msg.GetInt();
                shengji_shengxiang = msg.GetInt();
                isCheckShengtanInfo = true;
            } else if (state == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            } else if (state == -2) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            } else if (state == -3) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "活动未开始。", Color.red));
            }
        }
    }

    public void GetLibaoInfo(bool isReq, Message msg) {
        if (isReq) {
            Message ms = new Message(MessageInfo4.C2S_FETE_GET_LIBAO_INFO);
            ms.Send();
            ms = null;

            MessageHandler.EnableSendingStatus(MessageType.TYPE_15205);
        } else {
            short state = msg.GetShort();
            if (state == 0) {
                int lefttime = msg.GetInt();
                if (lefttime > 0) {
                    fgtTimer = new FeteGrabTiliTimer(lefttime, true);
                    Control.eventTimerManager.Add(fgtTimer);
                    isGetTili = true;
                }
                short libaoNum = msg.GetShort();
                for (int i = 0; i < libaoNum; i++) {
                    int libaoid = msg.GetInt();
                    // The indexer is used, so an id missing from libaos, for example before Init's
                    // reply, throws KeyNotFoundException.
                    libaos[libaoid].shengyu_count = msg.GetShort();
                    libaos[libaoid].shengyu_cd = msg.GetShort();
                    // A positive cooldown starts a LiboTimer and keeps it in lt, so GrabLibao can
                    // delete it later.
                    if (libaos[libaoid].shengyu_cd > 0) {
                        LiboTimer lt = new LiboTimer(libaos[libaoid].shengyu_cd, true, libaoid);
                        Control.eventTimerManager.Add(lt);
                        libaos[libaoid].lt = lt;
                    }
                }
            } else if (state == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            } else if (state == -2) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            }
        }
    }

    /// <summary>
    /// The request sends the pack id and the xiaochu_cd byte. The reply echoes the id, whether the
    /// cooldown was cleared, and the new remaining count.
    /// </summary>
    public void GrabLibao(bool isReq, int libao_id, byte xiaochu_cd, Message msg) {
        if (isReq) {
            Message ms = new Message(MessageInfo4.C2S_FETE_GRAB_LIBAO);
            ms.PutInt(libao_id);
            ms.PutByte(xiaochu_cd);
            ms.Send();
            ms = null;

            MessageHandler.EnableSendingStatus(MessageType.TYPE_15206);
        } else {
            short state = msg.GetShort();
            if (state == 0) {
                int libaoid = msg.GetInt();
                byte is_xiaochu_cd = msg.GetByte();
                short libaocount = msg.GetShort();
                LiBao lb = libaos[libaoid];
                lb.shengyu_count = libaocount;
                // Amounts come from the LiBao definition stored by Init, not from the reply. For
                // tili 10 and xiaohao_gongxian 50, TiLi gets +10 and iQianCheng gets -50.
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.TiLi, lb.tili, AddReduceType.Libao);
                Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.iQianCheng, -lb.xiaohao_gongxian, AddReduceType.Libao);
                FeteSubmitGUI fsGUI = (FeteSubmitGUI)Control.guiManager.FindGUI(GUIDef.GUI_FeteSubmitGUI);
                if (fsGUI != null && fsGUI.fsgpGUI != null) {
                    fsGUI.fsgpGUI.FlyGetRewardString(string.Format("获得体力 X {0}\n扣除虔诚 X {1}", lb.tili, lb.xiaohao_gongxian));
                }

                // xiaochu_huafei is charged only when the reply says the cooldown was cleared.
                if (is_xiaochu_cd == 1) {
                    Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.YinYuanBao, -lb.xiaochu_huafei, AddReduceType.Libao);
                }

                // While packs remain, any timer held in lt is deleted before a new one of cd_time
                // is added, so lt refers to one timer. At zero remaining, no new timer starts.
                if (libaocount > 0) {
                    if (lb.lt != null) {
                        Control.eventTimerManager.Del(lb.lt);
                    }
                    LiboTimer timer = new LiboTimer(lb.cd_time, true, libaoid);
                    Control.eventTimerManager.Add(timer);
                    lb.lt = timer;
                }
            } else if (state == -1) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "请求失败。", Color.red));
            } else if (state == -2) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "服务器错误。", Color.red));
            } else if (state == -3) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "抢礼包活动未开始。", Color.red));
            } else if (state == -4) {
                // State -4 carries the pack id after the state, so it must be read here. The pack
                // is marked empty and its lt reference cleared.
                int libaoid = msg.GetInt();
                libaos[libaoid].lt = null;
                libaos[libaoid].shengyu_count = 0;
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "该礼包已领取完毕。", Color.red));
            } else if (state == -5) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "CD时间未到。", Color.red));
            } else if (state == -6) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "虔诚度不足。", Color.red));
            } else if (state == -7) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "元宝不足。", Color.red));
            } else if (state == -8) {
                Control.guiManager.OpenGUI(new TipsInfoGUI(1, 1, "体力已满。", Color.red));
            }
        }
    }
}

/// <summary>
/// id through xiaochu_huafei come from Init. lt, shengyu_count and shengyu_cd are runtime state
/// written by GetLibaoInfo and GrabLibao.
/// </summary>
public class LiBao {
    public int id;
    public byte tili;
    public int xiaohao_gongxian;
    public short cd_time;
    public byte xiaochu_huafei;

    public LiboTimer lt;
    public short shengyu_count;
    public short shengyu_cd;
    public int hour;
    public int min;
    public int sec;
}

/// <summary>
/// Message codes shared by client and server. Each value is the number sent on the wire, so
/// changing one here without the same change on the other side breaks that message. Because these
/// are C# const fields, every assembly that uses them copies the number in at compile time, so a
/// change only reaches code that is rebuilt. All values are short, so they must stay within
/// -32768..32767; the largest here, 16501, leaves room, but a new group at 33xx or above would push
/// its response code (33xx + 10000) past the limit. Within the table, a response code is the
/// request code plus 10000, e.g. 3000 -&gt; 13000 and 6501 -&gt; 16501.
/// </summary>
public class MessageInfo4
{
    //////////////////////////////////////////////////////////////////////
    // 3xxx - 聊天
    //////////////////////////////////////////////////////////////////////
    // 请求 - 聊天信息
    public const short C2S_POST_CHATMESSAGE = 3000;
    // 请求 - 跨服聊天信息
    public const short C2S_POST_CS_MESSAGE = 3006;
    // 请求 - 热门语录
    public const short C2S_CHAT_GETPHRASES = 3012;
    // 请求 - 添加\修改\删除 语录
    public const short C2S_CHAT_EDITPHRASES = 3013;
    // 请求 - 语音聊天
    public const short C2S_CHAT_POST_ROLE_AUDIO = 3014;
    // 请求 - 获取频道发言cd
    public const short C2S_CHAT_GET_CHANNEL_CD = 3015;
    // 请求 - 发送活动公告信息
    public const short C2S_CHAT_SEND_ACTIVITY_MSG = 3017;
    // 响应 - 提示
    public const short S2C_GET_CHATFEEDBACK = 13000;
    // 响应 - 聊天信息
    public const short S2C_GET_CHATMESSAGE = 13004;
    // 响应 - 系统信息
    public const short S2C_GET_SYSTEMMESSAGE = 13005;
    // 响应 - 跨服聊天信息
    public const short S2C_POST_CS_MESSAGE = 13006;
    // 响应 - 获取跨服聊天信息
    public const short S2C_GET_CS_MESSAGE = 13007;
    // 响应 - 热门语录
    public const short S2C_CHAT_GETPHRASES = 13012;
    // 响应 - 添加\修改\删除 语录
    public const short S2C_CHAT_EDITPHRASES = 13013;
    // 响应 - 语音聊天
    public const short S2C_CHAT_POST_ROLE_AUDIO = 13014;
    // 响应 - 获取频道发言冷却时间
    public const short S2C_CHAT_GET_CHANNEL_CD = 13015;
    // 响应 - 获取聊天活动推送通知
    public const short S2C_CHAT_GET_ACTIVITY_NOTIFY = 13016;
    // 响应 - 发送活动公告信息
    public const short S2C_CHAT_SEND_ACTIVITY_MSG = 13017;
    // 响应 - 活动公告消息
    public const short S2C_CHAT_GET_ACTIVITY_MSG = 13018;

    //////////////////////////////////////////////////////////////////////
    // 32xx - 好友
    //////////////////////////////////////////////////////////////////////
    // 请求 - 请求添加好友
    public const short C2S_FRIEND_ADDREQUEST = 3200;
    // 请求 - 请求删除一个好友
    public const short C2S_FRIEND_DELREQUEST = 3201;
    // 请求 - 请求好友列表
    public const short C2S_FRIEND_GETREQUEST = 3203;
    // 请求 - 请求搜索玩家
    public const short C2S_FRIEND_SEARCHREQUEST = 3204;
    // 请求 - 请求最近联系人
    public const short C2S_FRIEND_GETRECENTCONTACTS = 3205;
    // 请求 - 请非求好友数量
    public const short C2S_FRIEND_GETCOUNT = 3206;
    // 请求 - 赠送好友祝福
    public const short C2S_FRIEND_SENDBLESS = 3209;
    // 请求 - 获取祝福列表
    public const short C2S_FRIEND_GETBLESSLIST = 3210;
    // 请求 - 接收祝福
    public const short C2S_FRIEND_RECEIVEBLESS = 3211;
    // 请求 - 回赠祝福
    public const short C2S_FRIEND_FEEDBACKBLESS = 3212;

    // 响应 - 请求添加好友返回
    public const short S2C_FRIEND_ADDRESPONSE = 13200;
    // 响应 - 好友登录通知
    public const short S2C_FRIEND_LOGINNOTIFY = 13202;
    // 响应 - 请求删除一个好友返回
    public const short S2C_FRIEND_DELRESPONSE = 13201;
    // 响应 - 请求好友列表返回
    public const short S2C_FRIEND_GETRESPONSE = 13203;
    // 响应 - 请求搜索玩家返回
    public const short S2C_FRIEND_SEARCHRESPONSE = 13204;
    // 响应 - 请求最近联系人返回
    public const short S2C_FRIEND_RECENTCONTACTSRESPONSE = 13205;
    // 响应 - 请非求好友数量返回
    public const short S2C_FRIEND_GETCOUNTRESPONSE = 13206;
    // 响应 - 通知加你为好友
    public const short S2C_FRIEND_ADDBYOTHERS = 13208;
    // 响应 - 赠送好友祝福返回
    public const short S2C_FRIEND_SENDBLESS = 13209;
    // 响应 - 获取祝福列表返回
    public const short S2C_FRIEND_GETBLESSLIST = 13210;
    // 响应 - 接收祝福返回
    public const short S2C_FRIEND_RECEIVEBLESS = 13211;
    // 响应 - 回赠祝福返回
    public const short S2C_FRIEND_FEEDBACKBLESS = 13212;
    // 响应 - 受赠者反馈回执
    public const short S2C_FRIEND_FEEDBACKNOTIFY = 13213;

    //////////////////////////////////////////////////////////////////////
    // 31xx - 邮件
    //////////////////////////////////////////////////////////////////////
    // 请求 - 发邮件
    public const short C2S_MAIL_POST = 3100;
    // 请求 - 获取未读邮件数
    public const short C2S_MAIL_GETMAILNUM = 3103;
    // 请求 - 获取邮件列表
    public const short C2S_MAIL_GETLIST = 3104;
    // 请求 - 获取指定的邮件
    public const short C2S_MAIL_GETCONTENT = 3105;
    // 请求 - 领取邮件中的钻石
    public const short C2S_MAIL_PICKMONEY = 3106;
    // 请求 - 领取邮件中的物品
    public const short C2S_MAIL_PICKATTACHMENT = 3107;
    // 请求 - 删除指定邮件
    public const short C2S_MAIL_DELETE = 3108;
    // 请求 - 撤回玩家发出的邮件
    public const short C2S_MAIL_BACK = 3109;
    // 请求 - 举报收件人
    public const short C2S_MAIL_IMPEACH = 3110;
    // 请求 - 获取常用联系人列表
    public const short C2S_MAIL_GETCONTACTS = 3111;

    // 响应 - 发送邮件返回
    public const short S2C_MAIL_RESPONSE_POST = 13100;
    // 响应 - 通知获取新邮件
    public const short S2C_MAIL_NEWNOTIFY = 13102;
    // 响应 - 获取未读邮件数返回
    public const short S2C_MAIL_RESPONSE_GETNEWNUM = 13103;
    // 响应 - 获取邮件列表返回
    public const short S2C_MAIL_RESPONSE_GETLIST = 13104;
    // 响应 - 获取邮件内容返回
    public const short S2C_MAIL_RESPONSE_GETCONTENT = 13105;
    // 响应 - 领取邮件中的钻石返回
    public const short S2C_MAIL_RESPONSE_PICKMONEY = 13106;
    // 响应 - 领取邮件中的物品返回
    public const short S2C_MAIL_RESPONSE_PICKATTACHMENT = 13107;
    // 响应 - 删除邮件返回
    public const short S2C_MAIL_RESPONSE_DELETE = 13108;
    // 响应 - 撤回去玩家发送的邮件返回
    public const short S2C_MAIL_RESPONSE_BACK = 13109;
    // 响应 - 举报收件人返回
    public const short S2C_MAIL_RESPONSE_IMPEACH = 13110;
    // 响应 - 获取常用联系人列表返回
    public const short S2C_MAIL_RESPONSE_GETCONTACTS = 13111;

    // 33xx - 黑道会
    //-----------------------------------------------------------------------------
    // 基础 - 0x00
    //-----------------------------------------------------------------------------
    // 请求 - 基础参数
    public const short C2S_GUILD_REQUEST_BASEPARAM = 3300;

    //-----------------------------------------------------------------------------
    // 创建 - 0x01
    //-----------------------------------------------------------------------------
    // 请求 - 创建黑道会
    public const short C2S_GUILD_REQUEST_CREATE = 3301;
    //-----------------------------------------------------------------------------
    // 成员 - 0x02
    //-----------------------------------------------------------------------------
    // 请求 - 申请加入黑道会
    public const short C2S_GUILD_REQUEST_JOIN = 3302;
    // 请求 - 退出黑道会
    public const short C2S_GUILD_REQUEST_QUIT = 3303;
    //-----------------------------------------------------------------------------
    // 管理 - 0x03
    //-----------------------------------------------------------------------------
    // 请求 - 黑道会信息
    public const short C2S_GUILD_REQUEST_GETINFO = 3304;
    // 请求 - 修改公告
    public const short C2S_GUILD_REQUEST_CHANGEINFO = 3305;
    // 请求 - 成员管理
    public const short C2S_GUILD_REQUEST_MANAGE = 3306;
    // 请求 - 邀请入会
    public const short C2S_GUILD_REQUEST_INVITE = 3308;
    // 请求 - 受邀者回复邀请
    public const short C2S_GUILD_REQUEST_ANSWERINVITE = 3310;
    // 请求 - 获取成员信息
    public const short C2S_GUILD_REQUEST_GETMEMBERS = 3312;
    // 请求 - 获取申请人信息
    public const short C2S_GUILD_REQUEST_GETAPPROVERS = 3313;
    // 请求 - 获取排名信息
    public const short C2S_GUILD_REQUEST_GETGUILDRANK = 3314;
    // 请求 - 初始化工资
    public const short C2S_GUILD_REQUEST_INITSALARY = 3315;
    // 请求 - 领取工资
    public const short C2S_GUILD_REQUEST_PICKSALARY = 3316;
    // 请求 - 升级黑道会
    public const short C2S_GUILD_REQUEST_UPDATEGUILD = 3317;
    // 请求 - 常规操作
    public const short C2S_GUILD_REQUEST_ROUTINE = 3318;
    // 请求 - 查看中立区域帮旗
    public const short C2S_GUILD_REQUEST_GETGUILDFLAGS = 3334;
    // 请求 - 夺取帮旗
    public const short C2S_GUILD_REQUEST_GRABFLAG = 3335;
    // 请求 - 篡位
    public const short C2S_GUILD_REQUEST_USURPLEADER = 3337;
    //-----------------------------------------------------------------------------
    // 活动 - 0x04
    //-----------------------------------------------------------------------------
    // 请求 - 查询活动状态
    public const short C2S_GUILD_REQUEST_ACTIVITYSTATES = 3319;
    // 请求 - 发起活动
    public const short C2S_GUILD_REQUEST_LAUNCHACTIVITY = 3320;
    // 请求 - 回复活动
    public const short C2S_GUILD_REQUEST_ANSWERACTIVITY = 3321;
    // 请求 - 进入
    public const short C2S_GUILD_REQUEST_GETBATTLEFIELDINFO = 3322;
    // 请求 - 退出挑战战场信息页
    public const short C2S_GUILD_REQUEST_STOPBATTLEINFO = 3323;
    // 请求 - 加入战队
    public const short C2S_GUILD_REQUEST_JOINTEAM = 3325;
    // 请求 - 离开战队
    public const short C2S_GUILD_REQUEST_LEAVETEAM = 3326;
    // 请求 - 请离队长
    public const short C2S_GUILD_REQUEST_KICKPLAYER = 3327;
    // 请求 - 进入战场
    public const short C2S_GUILD_REQUEST_ENTERBATTLE = 3328;
    // 请求 - 修改黑道会名称
    public const short C2S_GUILD_REQUEST_MODIFY_NAME = 3343;
    // 请求 - 黑道会战数据
    public const short C2S_GUILD_REQUEST_GET_MATCH_INFO = 3344;
    // 请求 - 周活动排行榜
    public const short C2S_GUILD_REQUEST_GET_WEEK_CONTRIBUTION_RANK = 3345;
    // 请求 - 押注
    public const short C2S_GUILD_REQUEST_BET_MATCH = 3346;
    // 请求 - 押注返回
    public const short C2S_GUILD_REQUEST_GET_BET_REWARD = 3347;
    // 请求 - 请求购买活动次数
    public const short C2S_GUILD_REQUEST_BUY_ACTIVITY_COUNT = 3348;
    // 请求 - 请求设置职业大臣
    public const short C2S_GUILD_REQUEST_SET_MEMBER_DUTY = 3349;
    // 请求 - 请求领地数据
    public const short C2S_GUILD_REQUEST_DEMESNE_DATA = 3350;
    // 请求 - 请求当前竞价数据
    public const short C2S_GUILD_REQUEST_DEMESNE_BIDING = 3351;
    // 请求 - 请求参与竞价
    public const short C2S_GUILD_REQUEST_BID_DEMESNE = 3352;
    // 请求 - 请求放弃竞价
    public const short C2S_GUILD_REQUEST_GIVEUP_DEMESNE = 3353;
    // 请求 - 查看战斗情况
    public const short C2S_GUILD_REQUEST_DEMESNE_FIGHTING = 3354;
    // 请求 - 请求抢占恐吓点
    public const short C2S_GUILD_REQUEST_ROB_DEMESNE = 3355;
    // 请求 - 请求进入领地
    public const short C2S_GUILD_REQUEST_ENTER_DEMESNE = 3356;
    // 请求 - 请求领取领地奖励
    public const short C2S_GUILD_REQUEST_GET_DEMESNE_REWARD = 3357;

    // 游戏内挑战
    // 请求 - 获取战报 *留在内存
    public const short C2S_GUILD_REQUEST_GETBATTLEREPORT = 2290;
    // 响应 - 基础参数
    public const short S2C_GUILD_RESPONSE_BASEPARAM = 13300;
    // 响应 - 创建黑道会
    public const short S2C_GUILD_RESPONSE_CREATE = 13301;
    // 响应 - 申请加入黑道会
    public const short S2C_GUILD_RESPONSE_JOIN = 13302;
    // 响应 - 退出黑道会
    public const short S2C_GUILD_RESPONSE_QUIT = 13303;
    // 响应 - 黑道会信息
    public const short S2C_GUILD_RESPONSE_GETINFO = 13304;
    // 响应 - 修改公告
    public const short S2C_GUILD_RESPONSE_CHANGEINFO = 13305;
    // 响应 - 成员管理
    public const short S2C_GUILD_RESPONSE_MANAGE = 13306;
    // 响应 - 通知 - 审批
    public const short S2C_GUILD_NOTIFY_APPROVE = 13307;
    // 响应 - 邀请入会
    public const short S2C_GUILD_RESPONSE_INVITE = 13308;
    // 响应 - 通知 - 被邀请
    public const short S2C_GUILD_NOTIFY_INVITED = 13309;
    // 响应 - 受邀者回复邀请
    public const short S2C_GUILD_RESPONSE_ANSWERINVITE = 13310;
    // 响应 - 通知 - 受邀者回复
    public const short S2C_GUILD_NOTIFY_ANSWERINVITE = 13311;
    // 响应 - 获取成员信息
    public const short S2C_GUILD_RESPONSE_GETMEMBERS = 13312;
    // 响应 - 获取申请人信息
    public const short S2C_GUILD_RESPONSE_GETAPPROVERS = 13313;
    // 响应 - 获取排名信息
    public const short S2C_GUILD_RESPONSE_GETGUILDRANK = 13314;
    // 响应 - 初始化工资
    public const short S2C_GUILD_RESPONSE_INITSALARY = 13315;
    // 响应 - 领取工资
    public const short S2C_GUILD_RESPONSE_PICKSALARY = 13316;
    // 响应 - 升级黑道会
    public const short S2C_GUILD_RESPONSE_UPDATEGUILD = 13317;
    // 响应 - 常规操作
    public const short S2C_GUILD_RESPONSE_ROUTINE = 13318;
    // 响应 - 查看中立区域帮旗
    public const short S2C_GUILD_RESPONSE_GETGUILDFLAGS = 13334;
    // 响应 - 夺取帮旗
    public const short S2C_GUILD_RESPONSE_GRABFLAG = 13335;
    // 响应 - 帮旗变化
    public const short S2C_GUILD_NOTIFY_CHANGEFLAG = 13336;
    // 响应 - 篡位
    public const short S2C_GUILD_RESPONSE_USURPLEADER = 13337;
    // 响应 - 查询活动状态
    public const short S2C_GUILD_RESPONSE_ACTIVITES = 13319;
    // 响应 - 发起活动
    public const short S2C_GUILD_RESPONSE_LAUNCHACTIVITY = 13320;
    // 响应 - 回复活动
    public const short S2C_GUILD_RESPONSE_ANSWERACTIVITY = 13321;
    // 响应 - 进入
    public const short S2C_GUILD_RESPONSE_GETBATTLEFIELDINFO = 13322;
    // 响应 - 退出
    public const short S2C_GUILD_RESPONSE_STOPBATTLEINFO = 13323;
    // 响应 - 挑战处置通知
    public const short S2C_GUILD_RESPONSE_BATTLEDISPOSE = 13324;
    // 响应 - 加入战队
    public const short S2C_GUILD_RESPONSE_JOINTEAM = 13325;
    // 响应 - 离开战队
    public const short S2C_GUILD_RESPONSE_LEAVETEAM = 13326;
    // 响应 - 请离队长
    public const short S2C_GUILD_RESPONSE_KICKPLAYER = 13327;
    // 响应 - 进入战场
    public const short S2C_GUILD_RESPONSE_ENTERBATTLE = 13328;
    // 响应 - 战场通知 - 战队编辑
    public const short S2C_GUILD_NOTIFY_BATTLETEAM = 13340;
    // 响应 - 战场通知 - 战况通知
    public const short S2C_GUILD_NOTIFY_FIGHTRESULT = 13341;
    // 响应 - 场景刷新
    public const short S2C_GUILD_SCENE_SYN = 13342;
    // 响应 - 修改名称
    public const short S2C_GUILD_RESPONSE_MODIFY_NAME = 13343;
    // 响应 - 游戏内挑战战报
    public const short S2C_GUILD_RESPONSE_GETBATTLEREPORT = 12290;
    // 响应 - 准备战斗
    public const short S2C_GUILD_NOTIFY_READYFIGHT = 12291;
    // 响应 - 请求帮会副本战位置信息
    public const short S2C_GUILD_SYN_FIGHTPOSITION = 12292;

    // 黑道会战
    // 响应 - 拉取黑道会对阵信息
    public const short S2C_GUILD_RESPONSE_GET_MATCH = 13344;
    // 响应 - 获取本周活动排行信息
    public const short S2C_GUILD_RESPONSE_GETWEEKRANK = 13345;
    // 响应 - 押注
    public const short S2C_GUILD_RESPONSE_BET_MATCH = 13346;
    // 响应 - 押注返回
    public const short S2C_GUILD_RESPONSE_GET_BET_REWARD = 13347;
    // 响应 - 响应请求购买活动次数
    public const short S2C_GUILD_RESPONSE_BUY_ACTIVITY_COUNT = 13348;
    // 响应 - 响应请求设置职业大臣
    public const short S2C_GUILD_RESPONSE_SET_MEMBER_DUTY = 13349;
    // 响应 - 响应请求领地数据
    public const short S2C_GUILD_RESPONSE_DEMESNE_DATA = 13350;
    // 响应 - 响应请求当前竞价数据
    public const short S2C_GUILD_RESPONSE_DEMESNE_BIDING = 13351;
    // 响应 - 响应请求参与竞价
    public const short S2C_GUILD_RESPONSE_BID_DEMESNE = 13352;
    // 响应 - 响应请求放弃竞价
    public const short S2C_GUILD_RESPONSE_FORGIVE_DEMESNE = 13353;
    // 响应 - 响应查看战斗情况
    public const short S2C_GUILD_RESPONSE_DEMESNE_FIGHTING = 13354;
    // 响应 - 响应请求抢占恐吓点
    public const short S2C_GUILD_RESPONSE_ROB_DEMESNE = 13355;
    // 响应 - 响应请求进入领地
    public const short S2C_GUILD_RESPONSE_ENTER_DEMESNE = 13356;
    // 响应 - 响应请求领取领地奖励
    public const short S2C_GUILD_RESPONSE_GET_DEMESNE_REWARD = 13357;
    // 响应 - 返回战报信息
    public const short S2C_GUILD_RESPONSE_DEMESNE_WAR_RESULT = 13359;

    // 43xx - 精灵系统
    public const short C2S_SPIRIT_INIT = 4300;
    /// <summary>
    /// The spirit requests run in one step from 4300 to 4305, and each has a response exactly 10000
    /// higher below. Adding a request here means also adding its 143xx twin.
    /// </summary>
    public const short C2S_SPIRIT_TRAINING = 4301;
    public const short C2S_SPIRIT_LEVEL_UP = 4302;
    public const short C2S_SPIRIT_STRENGTHEN = 4303;
    public const short C2S_SPIRIT_COOL_DOWN = 4304;
    public const short C2S_SPIRIT_OTHER = 4305;

    /// <summary>
    /// Responses pair one-to-one with the requests above by adding 10000, e.g. C2S_SPIRIT_COOL_DOWN
    /// 4304 -&gt; 14304. No code in this group is sent without a request.
    /// </summary>
    public const short S2C_SPIRIT_INIT = 14300;
    public const short S2C_SPIRIT_TRAINING = 14301;
    public const short S2C_SPIRIT_LEVEL_UP = 14302;
    public const short S2C_SPIRIT_STRENGTHEN = 14303;
    public const short S2C_SPIRIT_COOL_DOWN = 14304;
    public const short S2C_SPIRIT_OTHER = 14305;

    //////////////////////////////////////////////////////////////////////
    // 45xx - 签到
    //////////////////////////////////////////////////////////////////////
    // 请求 - 初始化 (or 右上角通知界面)
    public const short C2S_SIGNIN_INIT = 4500;
    // 请求 - 签到
    public const short C2S_SIGNIN_SIGN_IN = 4501;
    //请求 - 领取
    public const short C2S_SIGNIN_GET_AWARD = 4502;
    //请求 - 【一键签到】
    public const short C2S_ALL_SIGNIN = 4503;
    //响应 - 初始化
    public const short S2C_SIGNIN_INIT = 14500;
    //响应 - 签到
    public const short S2C_SIGNIN_SIGN_IN = 14501;
    //响应 - 领取
    public const short S2C_SIGNIN_GET_AWARD = 14502;
    //响应 - 【一键签到】
    public const short S2C_ALL_SIGNIN = 14503;
    //响应 - [24]初始化
    public const short S2C_MECHANISL_INIT = 12525;
    //请求 - [23]使用神器
    public const short C2S_MECHANISL_USE = 2304;
    // 响应
    public const short S2C_MECHANISL_USE_SYN = 12304;
    //请求 - [23]触发关联关系
    public const short C2S_MECHANISL_TRIGGER = 2305;
    //请求 - [23]使用前检查
    public const short C2S_MECHANISL_CHECKMISSION = 2306;
    //响应 - [23]使用前检查
    public const short S2C_MECHANISL_CHECKMISSION = 12306;
    //26xx - 排行榜
    public const short C2S_REQUEST_RANKBOARD = 2600;
    /// <summary>
    /// Each rank board request is followed directly by its response, which is 10000 higher, e.g.
    /// 2601 -&gt; 12601. This differs from other groups, where all requests come first.
    /// </summary>
    public const short S2C_RESPONSE_RANKBOARD = 12600;
    public const short C2S_REQUEST_RANKLIST = 2601;
    public const short S2C_RESPONSE_RANKLIST = 12601;
    public const short C2S_REQUEST_INITRANKAWARD = 2602;
    public const short S2C_RESPONSE_INITRANKAWARD = 12602;
    public const short C2S_REQUEST_GETRANKAWARD = 2603;
    public const short S2C_RESPONSE_GETRANKAWARD = 12603;
    /// <summary>
    /// 12604 has no request at 2604. The server pushes it without being asked, so nothing on the
    /// client should wait for it after sending a request.
    /// </summary>
    public const short S2C_SYN_STATUE = 12604;

    /// <summary>
    /// This pair sits in the 41xx range, apart from the mail codes at 31xx. It keeps the +10000
    /// rule: 4102 -&gt; 14102.
    /// </summary>
    public const short C2S_FEEDBACK = 4102;
    public const short S2C_FEEDBACK = 14102;
    //请求 - 请求抽卡记录
    public const short C2S_REQUEST_LOTTERIES = 4400;
    //响应 - 
    public const short S2C_RESPONSE_LOTTERIES = 14400;
    //请求 - 请求业务（抽卡相关）
    public const short C2S_OPERATE_LOTTERIES = 4401;
    //响应 - 
    public const short S2C_RESPONSE_OPERATE = 14401;
    //请求 - 请求加速
    public const short C2S_SPEEDUP_LOTTERIES = 4402;
    //响应 - 
    public const short S2C_RESPONSE_SPEEDUP = 14402;
    //46 - 挑战
    //请求 - 请求数据
    public const short C2S_REQUEST_CHALLENGEDATA = 4600;
    //响应 - 
    public const short S2C_RESPONSE_CHALLENGEDATA = 14600;
    //请求 - 请求开始挑战
    public const short C2S_REQUEST_STARTCHALLENGE = 4601;
    //响应 - 响应开始挑战
    public const short S2C_RESPONSE_STARTCHALLENGE = 14601;
    //响应 - 通知挑战准备
    public const short S2C_SYN_CHALLENGEREADY = 14602;
    //响应 - 通知挑战结果
    public const short S2C_SYN_CHALLENGERESULT = 14604;
    //请求 - 请求购买次数
    public const short C2S_REQUEST_ADDCHALLENGENUM = 4605;
    //响应 - 
    public const short S2C_RESPONSE_ADDCHALLENGENUM = 14605;
    //请求 - 请求寻宝奖励记录
    public const short C2S_REQUEST_INIT_CHALLENGEAWARDS = 4606;
    //响应 - 
    public const short S2C_RESPONSE_INIT_CHALLENGEAWARDS = 14606;
    //请求 - 领取记录
    public const short C2S_REQUEST_GET_CHALLENGEAWARDS = 4607;
    //响应 - 
    public const short S2C_RESPONSE_GET_CHALLENGEAWARDS = 14607;
    //请求 - 请求祈福数据
    public const short C2S_REQUEST_INITBLESS = 4700;
    //响应 - 
    public const short S2C_RESPONSE_INITBLESS = 14700;
    //请求 - 主动请求祈福
    public const short C2S_REQUEST_PRAY = 4701;
    //响应 - 
    public const short S2C_RESPONSE_PRAY = 14701;
    //请求 - 主动领取祈福
    public const short C2S_REQUEST_GETBLESS = 4702;
    //响应 - 
    public const short S2C_RESPONSE_GETBLESS = 14702;
    //请求 - 请求公开不公开
    public const short C2S_REQUEST_ENABLEVIEW = 4703;
    //响应 - 
    public const short S2C_RESPONSE_ENABLEVIEW = 14703;
    //请求 - 请求购买祈福次数
    public const short C2S_REQUEST_BUYPRAYCOUNT = 4705;
    //响应 - 
    public const short S2C_RESPONSE_BUYPRAYCOUNT = 14705;
    //请求 - 请求一键祈福
    public const short C2S_REQUEST_ONEKEYPRAY = 4706;
    //响应 - 
    public const short S2C_RESPONSE_ONEKEYPRAY = 14706;
    // 请求 - 初始化
    public const short C2S_RECHARGE_AWARDS_INIT = 4900;
    // 请求 - 领取奖励
    public const short C2S_RECHARGE_AWARDS_GET_AWARDS = 4901;
    // 请求 - 请求看广播
    public const short C2S_RECHARGE_AWARDS_NOTIFY = 4902;
    // 请求 - 请求看排行
    public const short C2S_RECHARGE_AWARDS_RANKING = 4903;
    // 请求 - 消费订单
    public const short C2S_RECHARGE_AWARDS_CONSUME = 4905;
    // 响应 - 初始化
    public const short S2C_RECHARGE_AWARDS_INIT = 14900;
    // 响应 - 领取奖励
    public const short S2C_RECHARGE_AWARDS_GET_AWARDS = 14901;
    // 响应 - 广播变更
    public const short S2C_RECHARGE_AWARDS_NOTIFY = 14902;
    // 响应 - 变更排行
    public const short S2C_RECHARGE_AWARDS_RANKING = 14903;
    // 响应 - 消费回调
    public const short S2C_RECHARGE_AWARDS_CONSUME = 14905;
    //响应 - 初始化城战
    public const short S2C_INIT_SAFEZONE = 12245;
    //响应 - 同步野外boss信息
    public const short S2C_SYN_FIELDBOSS = 12246;
    //52xx - 节日奖励
    //请求 - 初始化节日数据
    public const short C2S_FETE_INIT = 5200;
    //请求 - 获取节日信息
    public const short C2S_FETE_GET_ACTIVITE_INFO = 5201;
    //请求 - 节日托付
    public const short C2S_FETE_JIE_TASK = 5202;
    //请求 - 节日救济
    public const short C2S_FETE_JIAO_TASK = 5203;
    //请求 - 圣坛托付检查
    public const short C2S_FETE_CHECK_SHENGTAN_INFO = 5204;
    //请求 - 获取节日活动页礼包信息
    public const short C2S_FETE_GET_LIBAO_INFO = 5205;
    //请求 - 抢节日礼包
    public const short C2S_FETE_GRAB_LIBAO = 5206;
    //响应 - 初始化节日数据
    public const short S2C_FETE_INIT = 15200;
    //响应 - 获取节日信息
    public const short S2C_FETE_GET_ACTIVITE_INFO = 15201;
    //响应 - 节日托付
    public const short S2C_FETE_JIE_TASK = 15202;
    //响应 - 节日救济
    public const short S2C_FETE_JIAO_TASK = 15203;
    //响应 - 圣坛托付检查
    public const short S2C_FETE_CHECK_SHENGTAN_INFO = 15204;
    //响应 - 获取节日活动页礼包信息
    public const short S2C_FETE_GET_LIBAO_INFO = 15205;
    //响应 - 抢节日礼包
    public const short S2C_FETE_GRAB_LIBAO = 15206;
    //55xx - 日程表
    //请求 - 请求活动日程表
    public const short C2S_SCHEDULE_INIT = 5500;
    //响应 - 
    public const short S2C_SCHEDULE_INIT = 15500;
    //请求 - 请求推送活动
    public const short C2S_ACTIVITY_NOTIFY = 5501;
    //响应 - 
    public const short S2C_ACTIVITY_NOTIFY = 15501;
    //59xx
    //请求 - 初始化离线竞技活动列表
    public const short C2S_INIT_ACTIVITIES_LIST = 5900;
    //请求 - 获取竞技战报
    public const short C2S_GET_BATTLE_REPORTS = 5901;
    //请求 - 获取求战列表
    public const short C2S_GET_BATTLE_INVITERS = 5902;
    //请求 - 获取可挑战对手列表
    public const short C2S_GET_BATTLE_RANKS = 5903;
    //请求 - 发起求战邀请
    public const short C2S_CREATE_INVITATION = 5904;
    //请求 - 应战
    public const short C2S_JOIN_INVITATION = 5905;
    //请求 - 取消求战邀请
    public const short C2S_LEAVE_INVITATION = 5906;
    //请求 - 创建战队
    public const short C2S_CREATE_TEAM = 5907;
    //请求 - 发出战队邀请
    public const short C2S_INVITE_TEAM = 5908;
    //请求 - 接受战队邀请，加入战队
    public const short C2S_JOIN_TEAM = 5909;
    //请求 - 离开战队
    public const short C2S_LEAVE_TEAM = 5910;
    //请求 - 清除战员
    public const short C2S_KICK_PLAYER = 5911;
    //请求 - 加入匹配队列
    public const short C2S_JOIN_MATCHING_LIST = 5912;
    //请求 - 离开匹配队列
    public const short C2S_LEAVE_MATCHING_LIST = 5913;
    //请求 - 获取排行榜奖励
    public const short C2S_GET_RANKS_REWARDS = 5920;
    //请求 - 获取比武规则描述
    public const short C2S_GET_ACTIVITY_RULE = 5921;
    //请求 - 获取押注信息
    public const short C2S_GET_MATCH_BET_DATA = 5922;
    //请求 - 获取跨服对阵状态
    public const short C2S_GET_MATCH_STATE = 5923;
    //请求 - 获取跨服对阵树
    public const short C2S_GET_CSMATCH_TREE = 5924;
    //请求 - 参与押注
    public const short C2S_BET_MATCH = 5925;
    //请求 - 押注奖励领取
    public const short C2S_GET_MATCH_BET_AWARDS = 5926;

    /// <summary>
    /// Responses for the 59xx arena requests keep the +10000 rule, e.g. 5900 -&gt; 15900.
    /// 15914–15916 and 15918 are pushes with no request, and 15917 and 15919 are not used.
    /// </summary>
    public const short S2C_INIT_ACTIVITIES_LIST = 15900;	//响应 - 初始化离线竞技活动列表
    public const short S2C_GET_BATTLE_REPORTS = 15901;	//响应 - 获取竞技战报
    public const short S2C_GET_BATTLE_INVITERS = 15902;	//响应 - 获取求战列表
    public const short S2C_GET_BATTLE_RANKS = 15903;	//响应 - 获取可挑战对手列表
    public const short S2C_CREATE_INVITATION = 15904;	//响应 - 发起求战
    public const short S2C_JOIN_INVITATION = 15905;	//响应 - 应战
    public const short S2C_LEAVE_INVITATION = 15906;	//响应 - 取消求战
    public const short S2C_CREATE_TEAM = 15907;	//响应 - 创建战队
    public const short S2C_INVITE_TEAM = 15908;	//响应 - 发起战队邀请
    public const short S2C_JOIN_TEAM = 15909;	//响应 - 应战队邀请
    public const short S2C_LEAVE_TEAM = 15910;	//响应 - 离开战队
    /// <summary>
    /// This code matches C2S_KICK_PLAYER 5911 by number, even though the comment wording differs
    /// from the request's.
    /// </summary>
    public const short S2C_KICK_PLAYER = 15911;	//响应 - 剔除队员
    public const short S2C_JOIN_MATCHING_LIST = 15912;	//响应 - 加入匹配
    public const short S2C_LEAVE_MATCHING_LIST = 15913;	//响应 - 离开匹配
    /// <summary>
    /// 15914, 15915 and 15916 are pushed in that order during one match start: first the match is
    /// confirmed, then the battlefield gets ready, then the fight begins. Handlers should expect
    /// this order.
    /// </summary>
    public const short S2C_BATTLE_CONFIRM_NOTIFY = 15914;	//推送 - 通知对手匹配成功，开始确认
    public const short S2C_BATTLE_READY_NOTIFY = 15915;	//推送 - 确认成功后，通知战场准备
    public const short S2C_BATTLE_START_NOTIFY = 15916;	//推送 - 通知开始战斗
    /// <summary>
    /// The result push is 15918, not 15917. Its number does not follow on from the start push.
    /// </summary>
    public const short S2C_BATTLE_RESULT_NOTIFY = 15918;	//推送 - 战斗结果
    /// <summary>
    /// From here the responses go back to following requests 5920–5926, each 10000 higher.
    /// </summary>
    public const short S2C_GET_RANKS_REWARDS = 15920;	//响应 - 获取排行榜奖励
    public const short S2C_GET_ACTIVITY_RULE = 15921;	//响应 - 获取比武规则描述
    public const short S2C_GET_MATCH_BET_DATA = 15922;	//响应 - 获取押注信息
    public const short S2C_GET_MATCH_STATE = 15923;	//响应 - 获取跨服对阵状态
    /// <summary>
    /// By number this answers C2S_GET_CSMATCH_TREE 5924, although the two names differ. The pairing
    /// comes only from the +10000 rule.
    /// </summary>
    public const short S2C_GET_MATCH_GUILDS = 15924;	//响应 - 跨服对阵信息
    /// <summary>
    /// S2C_BET_MATCH 15925 answers C2S_BET_MATCH 5925. It is not the same as
    /// S2C_GUILD_RESPONSE_BET_MATCH 13346 in the gang block, even though the names are alike.
    /// </summary>
    public const short S2C_BET_MATCH = 15925;	//响应 - 参与押注
    /// <summary>
    /// The name differs from its request C2S_GET_MATCH_BET_AWARDS 5926, but the number pairs it
    /// with that request (+10000).
    /// </summary>
    public const short S2C_GET_BET_AWARDS = 15926;	//响应 - 押注奖励领取

    //////////////////////////////////////////////////////////////////////
    // 63xx - 神器
    //////////////////////////////////////////////////////////////////////
    // 请求 - 获取神器数据
    public const short C2S_GET_WEAPONS_DATA = 6300;
    // 请求 - 解锁神器
    public const short C2S_UNLOCK_WEAPON = 6301;
    // 请求 - 神器强化锻造
    public const short C2S_FORGE_INTENSIFY_WEAPON = 6302;
    // 请求 - 神器升星
    public const short C2S_UPGRADE_WEAPON_STAR = 6303;
    // 请求 - 装备神器
    public const short C2S_EQUIP_WEAPON = 6304;
    // 请求 - 查看玩家神器
    public const short C2S_VIEW_PLAYER_WEAPONS = 6306;

    // 响应 - 上传神器数据
    public const short S2C_GET_WEAPONS_DATA = 16300;
    // 响应 - 解锁神器
    public const short S2C_UNLOCK_WEAPON = 16301;
    // 响应 - 神器强化锻造
    public const short S2C_FORGE_INTENSIFY_WEAPON = 16302;
    // 响应 - 神器升星
    public const short S2C_UPGRADE_WEAPON_STAR = 16303;
    // 响应 - 装备神器
    public const short S2C_EQUIP_WEAPON = 16304;
    // 响应 - 神器属性刷新
    public const short S2C_PLAYER_WEAPON_SYN = 16305;
    // 响应 - 查看玩家神器
    public const short S2C_VIEW_PLAYER_WEAPONS = 16306;

    //////////////////////////////////////////////////////////////////////
    // 64xx - 神秘商场
    //////////////////////////////////////////////////////////////////////
    // 请求 - 获取商品数据
    public const short C2S_INIT_MYSTERY = 6400;
    // 请求 - 刷新商品
    public const short C2S_REFRESH_MYSTERY = 6401;
    // 请求 - 购买商品
    public const short C2S_BUY_ITEM_MYSTERY = 6402;
    // 响应 - 初始化商品
    public const short S2C_INIT_MYSTERY = 16400;
    // 响应 - 刷新商品
    public const short S2C_REFRESH_MYSTERY = 16401;
    // 响应 - 购买商品
    public const short S2C_BUY_ITEM_MYSTERY = 16402;

    //////////////////////////////////////////////////////////////////////
    // 65xx - 龙珠红包
    //////////////////////////////////////////////////////////////////////
    // 请求 - 请求初始化红包信息
    public const short C2S_INIT_GRAB_BAGS = 6500;
    // 请求 - 抢红包
    public const short C2S_GRAB_BAGS = 6501;
    // 响应 - 初始化
    public const short S2C_INIT_GRAB_BAGS = 16500;
    // 响应 - 抢红包
    public const short S2C_GRAB_BAGS = 16501;
}

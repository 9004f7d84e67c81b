/*
 * Holds the messages the client uses to apply server updates to scene objects: spawns, moves,
 * deaths, revivals, attacks, interrupts, stats, chat and visibility. Each one derives from
 * SyncState, whose type field names the kind, so a receiver can read type and cast to the matching
 * class. Most constructors call base() to set isload to true and then set their own SyncDataType.
 * SkillData and SourceEntity hold skill screen data and a Resources loader, and the last three
 * classes are plain records.
 */
using System;
using UnityEngine;

/// <summary>
/// 物体行为同步.
/// </summary>
public class SyncState
{
    /// <summary>
    /// Values follow declaration order starting at Born = 0, so adding a member in the middle
    /// shifts the number of every member after it.
    /// </summary>
    public enum SyncDataType
    {
        Born,                           //出生同步
        Move,                           //移动同步
        Die,                            //死亡同步
        Exit,                           //退出
        NPC,                            //NPC同步
        Events,                         //事件同步
        Revival,                        //复活同步
        RoleData,                       //角色状态
        Buffer,                         //Buffer状态
        Attack,                         //攻击反馈
        Interrupt,                      //中断
        SkillMove,                      //技能位移
        DestroySelf,                    //自毁
        Drop,                           //掉落
        Chat,
        Provoke,
        Invisible,
        MonsterStatus,
    }

    /// <summary>
    /// The parameterless constructor sets this to true, but the SyncDataType constructor leaves it
    /// false.
    /// </summary>
    public bool isload;                //标记脚本是否能够创建完成并且正常运行
    public SyncDataType type;	       //传输数据类型

    public SyncState()
    {
        isload = true;
    }

    /// <summary>
    /// Sets only type; isload stays false, unlike with the parameterless constructor.
    /// </summary>
    public SyncState(SyncDataType syncType)
    {
        type = syncType;
    }
}

/// <summary>
/// Full spawn data for one object: identity, model, stats, combat values, camp, zone, visuals,
/// equipment arrays and flying state. profession, size, figureRadius, visualScale, skinColor,
/// skinAlpha and bufferLevel start with non-zero defaults.
/// </summary>
public class BornSync : SyncState
{
    public long id;                     //出生个体标示
    public long inSceneId;              //出生所属场景

    public int teamId;                  //所属组队
    public int templateId;              //模板ID
    public string modelName;            //模型资源名
    public string damageModel;          //死亡身体模型
    public string seriDamaModel;        //死亡装备模型
    public byte profession = 3;         //职业
    public int level;                   //角色等级
    public float size = 1f;                    //大小
    public string name;                 //角色名
    public string prefabName;           //鼠标指上是显示出来的头顶信息
    public int bigType;                 //物体大类 角色/怪物...相关
    public int smallType;               //物体小类
    public int healthPoint;             //角色HP
    public int maxHealthPoint;          //角色MaxHP
    public int magicPoint;              //角色MP
    public int maxMagicPoint;           //角色MaxMP
    public float velocity;              //移动速度
    public int goalId;                  //目标ID
    public float figureRadius = .5f;           //半径
    public Vector3 position;            //出生位置
    public Vector3 target;              //目标位置
    public Vector3 dir;                 //出生方向
    public Vector3 scale;               //缩放
    public Color skinColor = Color.white;//皮肤颜色
    public string strIcon;              //头像ICON
    public int eventID;                 //所属事件ID
    public int serialNumber=0;          //等价于eventID  将废弃
    public int recoveryHP;              //HP回复
    public int recoveryMP;              //MP回复
    public int attack;                  //攻击力
    public int defense;                 //防御力
    public float attRange;              //攻击范围
    public float attInterval;           //攻击间隔
    public int poFang;                  //破防
    public int hit;                     //命中
    public int dodge;                   //闪避
    public int crit;                    //暴击
    public int dodgeNeed;               //闪避需求
    public int critNeed;                //暴击需求
    public int defenseNeed;             //防御需求
    public float alert;                 //警戒距离
    public byte bornCamp;               //上次出生的阵营
    public byte camp;			        //出生阵营
    public bool isInSafeZone;           //出生安全区
    public int goldenGeneral;           //橙将编号
    public int enhancedLevel;           //装备强化
    public int spirit;                  //出生精魄
    public float visualScale = 1f;             //视觉缩放
    public float deathDis;              //死亡距离
    public int blindVisual;             //绑定动效

    public float skinAlpha = 1;//角色周身的透明度
    public bool isHaveSlowMotion;       //是否有子弹时间
    public bool isBrush;                //血条盾条
    public long lBrushCast;             //血条攻击距离
    public long lBrushTarget;           //血条目标距离
    public string bornAction;           //出生动作 配置
    public int iBornVisual;             //出生视觉效果
    public int iDeathType;              //死亡类型  //0无尸体 1静尸 2 飞灰
    public int iDeathVisual;            //死亡视觉效果
    public bool isInvisible;            //隐身
    public float fDelay;                // 延迟天降
    public int materialType;            //材质碰撞类型
    public int hitVisual;
    public int damageVisual;            //伤害数字
    public int warnVisual;              //警戒视觉效果
    public int succedVisual;            //引导成功光效
    public int partition;               //角色所属分区id 用于隔离不可见对象
    public string nextPartition;        //下一个分区标示
    public string nextWarp;             //下一个分区编号
    public bool isForeverChange;        //永久改变模型
    public float chaseSpeed;            //追逐速度
    public bool isboss;                 //是否Boss
    public string strAi;                //AI类型
    public string strPatrol;            //巡逻描述
    public float chaseRadius;           //追逐半径
    public int bufferLevel = 1;//Buff层级约束

    /// <summary>
    /// Arrays start as null and are not created here, so code that reads them must handle null.
    /// </summary>
    public int[] skills;   //技能列表
    public int vipLevel;   //VIP等级
    public Title[] titles; //称号列表
    public Fashion[] fashion;//时装列表
    public int exp;        //当前经验
    public int updateExp;  //升级经验
    public string strGuild;//公会名称
    public string strGuildTex;//公会图标path
    public byte guildDuty; //公会职位
    public byte petAi; //宠物AI
    public byte petQuality;//宠物品质
    public string strSkinTex;//皮肤材质
    public MountBlindVisual[] mountVisual;//坐骑装备驭兽骗到手上的信息
    public string strBlindVisual;//坐骑效果 用来与人马绑定的特效
    public string strBlindBone;//人马绑定点
    public string strWingModel;//翅膀的模型
    public float fWingSpeed;//翅膀的飞行速度
    public float fWingSize;//翅膀的大小
    public string strWindBone;//翅膀的骨骼
    public Vector3 wingPos;//翅膀的剧叔坐标
    public Vector3 wingDir;//翅膀的剧叔方向

    public bool isLimitTowerMonster = false;//限时塔防怪的标识，目前只是用来在限时塔防的场景中隐藏和队伍成员重名的怪物

    public bool isFly;          //是否飞行状态
    public bool isHallucination; //是否是纯幻象
    public IWeaponEvent weaponEvent;//武器光效管理
    /// <summary>
    /// Chains to SyncState() so isload is true, then marks the message as Born.
    /// </summary>
    public BornSync() : base() { type = SyncDataType.Born; }
}

/// <summary>
/// Spawn data for an NPC, plus teleport, talk, function and task status strings.
/// </summary>
public class NPCSyncState : BornSync
{
    public string chuansong;//是否传送
    public string talk;     //是否能聊天
    public string function; //是否存在功能
    public NPCTaskStatus[] taskStatus;
    /// <summary>
    /// BornSync's constructor runs first and sets type to Born, which this then replaces with NPC.
    /// </summary>
    public NPCSyncState()
    {
        type = SyncDataType.NPC;
        isload = true;
    }
}

/// <summary>
/// An event area: position, angles and size stored as separate x, y and z floats, plus partition
/// and warp links.
/// </summary>
public class EventSyncState : SyncState
{
    public int id;      //事件ID
    public int eventType;   //事件类型
    public string model; //事件触发区域模型

    public float px;    //位置
    public float py;    //位置
    public float pz;    //位置

    public float dx;    //角度
    public float dy;    //角度
    public float dz;    //角度

    public float sx;    //大小
    public float sy;    //大小
    public float sz;    //大小
    
    public string nextPartition;//分区字段
    public int serialNumber=0;//当前事件集合编号
    public string nextWarp;//传送的编号
    public int releCrossing=0;//所属交界处
    public int partition=1;

    /// <summary>
    /// The implicit base() sets isload to true. type is never set, so it keeps its default of Born
    /// (0) unless the caller changes it.
    /// </summary>
    public EventSyncState()
    {
        
    }
}

/// <summary>
/// Ground movement in 2D: start and end points as Vector2, with speed and start time.
/// </summary>
public class MoveSync : SyncState
{
    public long actorId;	    //移动个体标识
    public float moveSpeed;     //速度
    public UnityEngine.Vector2 startPos;       //开始坐标
    public UnityEngine.Vector2 endPos;         //目标坐标
    public long startTime;      //开始时间
    public long lGoalId;        //目标ID
    public bool isReqRolePos;   //视客户端当前位置来访问服务器

    public MoveSync()
        : base()
    {
        type = SyncDataType.Move;
    }
}

public class RevivalSync : SyncState
{
    public long lRoleId;       //复活角色ID
    public UnityEngine.Vector2 pos;    //复活位置

    public RevivalSync()
        : base()
    {
        type = SyncDataType.Revival;
    }
}

public class DeathSync : SyncState
{
    public long lRoleId;		//死亡角色ID
    public long lKiller;		//击杀者ID
    public string strKiller;    //击杀者名称
    public int iFreeRevivalTime;//免费复活时间(秒)
    public EDieType dieType; //死亡类型

    public DeathSync()
        : base()
    {
        type = SyncDataType.Die;
    }
}

/// <summary>
/// One attack: attacker, target, skill, goal position, timing, seed and hotbar position.
/// </summary>
public class AttackSync : SyncState
{
    public long lRoleId;	        //攻击者角色ID
    public long lTarget;		    //目标对象角色ID
    public int iSkillId;	        //技能ID
    public UnityEngine.Vector2 goalPos;        //敌方位置
    public long lStartTime;	        //攻击时间
    public Skill skill;		        //技能相关
    public int iAttackNumber = 0;	//攻击流水编号
    public bool isSync;             //服务器反馈了此次打击结果
    public uint iSeed;
    public int iSkillIndex = 0;              //技能快捷栏位置
    public bool isBatterSkill = false;        //硬直技能
    public float fAttackTime;         //攻击倾点的时间
    public int iEquipPos;              //快捷栏位置
    public bool needModifyTarget = false;    //需要修正目标体
    public AttackSync()
        : base()
    {
        type = SyncDataType.Attack;
    }

    /// <summary>
    /// Copies the ids, timing, seed and hotbar fields. skill is copied through Skill.Clone, so the
    /// new message never shares the source's Skill object. A null att returns null.
    /// </summary>
    public static AttackSync Clone(AttackSync att)
    {
        if (att == null) return null;
        AttackSync newAtt = new AttackSync();
        newAtt.lRoleId = att.lRoleId;
        newAtt.lTarget = att.lTarget;
        newAtt.iSkillId = att.iSkillId;
        newAtt.goalPos = att.goalPos;
        newAtt.lStartTime = att.lStartTime;
        newAtt.iAttackNumber = att.iAttackNumber;
        newAtt.isSync = att.isSync;
        newAtt.iSeed = att.iSeed;
        newAtt.iSkillIndex=att.iSkillIndex;
        newAtt.isBatterSkill=att.isBatterSkill;
        newAtt.skill = Skill.Clone(att.skill);
        newAtt.fAttackTime = att.fAttackTime;
        newAtt.iEquipPos = att.iEquipPos;
        newAtt.needModifyTarget = att.needModifyTarget;
        return newAtt;
    }
}

public class InterruptSync : SyncState
{
    public long lRoleId;		//中断角色ID
    public int iSkillId;	//技能ID
    public int iAttackNumber;	//攻击编号

    public InterruptSync()
        : base()
    {
        type = SyncDataType.Interrupt;
    }
}

public class RoleDataSync : SyncState
{
    public long lRoleId;
    public int iHp;
    public int iMp;

    public RoleDataSync()
        : base()
    {
        type = SyncDataType.RoleData;
    }
}

public class ChatSync : SyncState
{
    public long lRoleId;
    public short chatType;
    public int iChatId;
    public string strMsg;

    public ChatSync()
        : base() { type = SyncDataType.Chat; }
}

public class ProvokeSync : SyncState
{
    public long lRoleId;
    public int iActionID;

    public ProvokeSync()
        : base() { type = SyncDataType.Provoke; }
}

public class InvisibleSync : SyncState
{
    public long lRoleId;
    public bool isInvisible;

    /// <summary>
    /// No parameterless constructor exists, so role and visibility must be given when the object is
    /// created.
    /// </summary>
    public InvisibleSync(long role, bool invisible)
        : base() 
    {
        lRoleId = role;
        isInvisible = invisible;
        type = SyncDataType.Invisible; 
    }
}

public class MonsterStatusSync : SyncState
{
    public long lRoleId;
    public byte status;
    public int visual;

    public MonsterStatusSync() : base() { type = SyncDataType.MonsterStatus; }
}

/// <summary>
/// 技能效果信息
/// </summary>
public class SkillData
{
    public int iSkillId = -1;           //技能ID
    public string strName;              //技能名称
    public string strIcon = string.Empty;       //图片名
    public UnityEngine.Texture2D icon;
    public UnityEngine.Texture2D grayIcon;

    public int iLevel;                  //技能等级
    public string strDes;               //描述
    public string strUpDes;             //升级描述
    public int iLevelNeed;              //升级需求等级 
    public int iGoldNeed;               //升级需求升级铜钱
    public int iYueLiNeed;              //升级需求升级乙太
    public bool canChangePos;           //是否能够切换位置
    public byte iIndex;                 //快捷栏位置下标
    public LearnType learnType;         //学习方式
    public bool isCanLevelUpSkill;      //是否能够升级
    public bool isLearn;                //能否学习
    public int iEquipPos;               //装备位置
    public bool canLevelUp;             //能否升级技能
    public bool canGrowUp;              //是否能够成长
    public SkillType type;              //技能类型
    public int iLevelColor;             //等级可满足颜色   白色可满足 红色不可满足
    public int iMoneyColor;             //铜钱可满足颜色
    public int iYuliColor;              //乙太颜色
    /// <summary>
    /// A null input is returned as is. icon and grayIcon are Texture2D references shared with the
    /// source. The text, costs, flags and positions are copied by value.
    /// </summary>
    public static SkillData Clone(SkillData data)
    {
        if (data == null) return data;
        SkillData newData = new SkillData();
        newData.iSkillId=data.iSkillId;
        newData.strName=data.strName;
        newData.strIcon=data.strIcon;
        newData.icon=data.icon;
        newData.grayIcon=data.grayIcon;
        newData.iLevel=data.iLevel;
        newData.strDes=data.strDes;
        newData.strUpDes=data.strUpDes;
        newData.iLevelNeed=data.iLevelNeed;
        newData.iGoldNeed=data.iGoldNeed;
        newData.iYueLiNeed=data.iYueLiNeed;
        newData.isLearn=data.isLearn;
        newData.iEquipPos=data.iEquipPos;
        newData.isCanLevelUpSkill=data.isCanLevelUpSkill;
        newData.canChangePos=data.canChangePos;
        newData.learnType=data.learnType;
        newData.iIndex=data.iIndex;
        newData.canGrowUp=data.canGrowUp;
        newData.type=data.type;
        return newData;
    }
}


/// <summary>
/// Loads a Unity resource as soon as its path is set, using whatever type was set before that.
/// </summary>
public class SourceEntity
{
    private System.Type _type;
    /// <summary>
    /// resource type
    /// </summary>
    public System.Type type
    {
        get
        {
            return this._type;
        }
        set
        {
            this._type = value;
        }
    }
    /// <summary>
    /// path of resource, it must be set last
    /// </summary>
    public string path
    {
        get
        {
            return this._path;
        }
        // Loads right away with Resources.Load, using the typed overload if _type is set. Changing
        // type later does not reload anything, and setting the same path again loads it again. If
        // nothing is found at the path, source is null.
        set
        {
            this._path = value;
            if (this._type != null)
            {
                this._source = UnityEngine.Resources.Load(this._path, this._type);
            }
            else
            {
                this._source = UnityEngine.Resources.Load(this._path);
            }
        }
    }

    /// <summary>
    /// source getter
    /// </summary>
    public UnityEngine.Object source
    {
        get
        {
            return this._source;
        }
    }
    /// <summary>
    /// path of resource
    /// </summary>
    private string _path;
    /// <summary>
    /// source resource
    /// </summary>
    private UnityEngine.Object _source;
}
/// <summary>
/// Plain record of id, channel, platform, version and enable values; the class has no logic.
/// </summary>
public class Switcher
{
    public int id;                     
    public int channel;         
    public int platform;
    public string version;
    public int enable;
}
/// <summary>
/// Plain record for one spirit; state uses the codes listed in its comment, and the class has no
/// logic.
/// </summary>
public class Spirit
{
    public short id; //精灵ID
    public short kaifang_dengji; //开发等级
    public short state; //状态 0:未获得 1:可开启 2:已开启
    public string name; //名字
    public string picture; //图片地址
    public short pinzhi; //品质
    public short level; //等级
    public short qianghua_pinzhi; //强化品质
    public int total_jianghun; //总需将魂数
    public int current_jianghun; //当前将魂数
    public int juese_level_limit; //角色等级限制
    public int qianghua_jinbi; //强化金钱
    public float qianghua_gailv; //强化概率
    public int property_type; //属性类型
    public int property_value; //属性值
}
/// <summary>
/// Plain record of one strengthen level with its type, cost level, cost and probability.
/// </summary>
public class StrengthenRate
{
    public int iStrengthenLevel;
    public int iType;
    public int iCostLevel;
    public int iCost;
    public float fProbability;
}

/*
 * Holds the data types for skill setup and for one strike as it happens: Skill settings, Action
 * timings, Visual and Sound cues, Shack shakes, Effect rules and Resultant bodies, plus Hit and
 * SkillMoveSync. Nested objects own their parts: a Resultant holds a Hit and Sound and Shack
 * pairs, a Hit holds up to three Effects, and Action and Visual each hold a Sound. Every static
 * Clone returns null for null input and copies field by field into a new instance. Nested Sound,
 * Shack, Effect and Hit objects are copied through their own Clone, while GameObject and
 * MilitaryState references are shared. A Hit can also be built from a Skill and can draw its own
 * area as a temporary debug mesh.
 */
using System;
using UnityEngine;

/// <summary>
/// Timing data for one animation: three trigger times, a total length fLength, and up to three
/// visual ids, each with its own delay.
/// </summary>
public class Action
{
    public int iActionId = 0;	                //固定值
    public int iModel = 0;	                    //动作模型索引
    public string strModel;                     //动作模型字符串路径
    public string strName;                      //动作名称
    public float fInjuryTrigger = 0;          //受伤触发时间
    public float fResultantTrigger = 0;       //结果体触发时间
    public float fInterruptTrigger = 0;       //可打断触发时间
    public float fLength = 0;                 //动作长度

    public Sound sound = null;

    public int firVis = 0;		//第一个视觉效果
    public int secVis = 0;		//第二个视觉效果
    public int thrVis = 0;		//第三个视觉效果
    public float firVisDelay = 0f;    //第一个视觉生效时间
    public float secVisDelay = 0f;
    public float thrVisDelay = 0f;

    /// <summary>
    /// Copies the timings, visual ids and delays, and gives the copy its own Sound through
    /// Sound.Clone. The new Sound's isPlayed starts false, so playing it does not mark the source
    /// as played.
    /// </summary>
    public static Action Clone(Action ac)
    {
        if (ac == null) return null;
        Action newAc = new Action();
        newAc.iModel = ac.iModel;
        newAc.strName = ac.strName;
        newAc.fInjuryTrigger = ac.fInjuryTrigger;
        newAc.fResultantTrigger = ac.fResultantTrigger;
        newAc.fInterruptTrigger = ac.fInterruptTrigger;
        newAc.fLength = ac.fLength;
        newAc.sound = Sound.Clone(ac.sound);
        newAc.firVis = ac.firVis;
        newAc.secVis = ac.secVis;
        newAc.thrVis = ac.thrVis;
        newAc.firVisDelay = ac.firVisDelay;
        newAc.secVisDelay = ac.secVisDelay;
        newAc.thrVisDelay = ac.thrVisDelay;
        return newAc;
    }
}

public class Visual
{
    public int iVisualId = 0;	             //固定值
    /// <summary>
    /// The two values the iType field below takes; iType is a plain int, so nothing here stops
    /// other values.
    /// </summary>
    public const int VISUAL_KIT = 1;
    public const int VISUAL_RES = 2;
    public int iType;		                 //1-kit资源 2-怪物res资源
    public string strModel;                  //模型路径
    public float fDelay = 0f;                //显示延迟
    public float fDuration = 0f;             //显示时间
    public Sound sound = null;
    public Shack shack = null;

    /// <summary>
    /// Scene object and caster data the visual is attached to when it is shown.
    /// </summary>
    public GameObject parent = null;	//施放对象场景物体
    public Vector3 bornPos = Vector3.zero;
    public long lCastRole = 0;	            //施放对象ID
    public int iSkillId = 0;
    public int iAttackNumber = 0;	//攻击编号
    public bool isToRemove = false;

    public MilitaryState parentScript = null;

    public float fSize = 1f;//size
    public byte pos = 5;//视觉效果挂接位置
    public EBlindType iBlndType = EBlindType.EBlindFollowPos;	//视觉动效绑定方式

    /// <summary>
    /// Copies the model path, timing, mount position pos, bind type and caster ids. sound and shack
    /// go through their own Clone, so the copy can be played and shaken without changing the
    /// source's objects.
    /// </summary>
    public static Visual Clone(Visual vi)
    {
        if (vi == null) return null;
        Visual newVi = new Visual();
        newVi.strModel = vi.strModel;
        newVi.fDelay = vi.fDelay;
        newVi.fDuration = vi.fDuration;
        newVi.pos = vi.pos;
        newVi.lCastRole = vi.lCastRole;
        newVi.iSkillId = vi.iSkillId;
        newVi.iBlndType = vi.iBlndType;
        newVi.iAttackNumber = vi.iAttackNumber;
        newVi.sound = Sound.Clone(vi.sound);
        newVi.shack = Shack.Clone(vi.shack);
        return newVi;
    }
}

public class Sound
{
    public int soundSource = -1;
    public float fDelay = 0f;		//延迟
    public float fDuration = 0f;	//时延
    public string strName;		//名称
    public GameObject speaker;		//视觉绑定物体
    public bool isPlayed = false;   //已播放声音

    /// <summary>
    /// Copies delay, duration, name and speaker. speaker is a GameObject reference, so both sounds
    /// point at the same scene object. isPlayed is not copied and starts false, so the copy can
    /// play again.
    /// </summary>
    public static Sound Clone(Sound so)
    {
        if (so == null) return null;
        Sound newSo = new Sound();
        newSo.fDelay = so.fDelay;
        newSo.fDuration = so.fDuration;
        newSo.strName = so.strName;
        newSo.speaker = so.speaker;
        return newSo;
    }
}

/// <summary>
/// Rules for one effect, with two sets of formula, property, cardinal, variable and value, plus
/// trigger limits (maxTimes, fInterval, fProbability), start, lasting and end visuals, movement
/// values and actions.
/// </summary>
public class Effect
{
    public EEffectType type;                      //效果大类型
    public byte smallType = 0;                      //效果小类型

    public int iEffectId = 0;	                    //固定值
    public string strName;                          //效果名称
    public short firFormula = 0;                 //第一个效果公式
    public EMiliAttr firProperty;    //第一个效应属性
    /// <summary>
    /// Example from the existing comment: when an effect is added, a same-type effect whose level
    /// is higher than this one is the one to remove.
    /// </summary>
    public byte bufferLevel; //第一个效应的层次   作用：用来移除相同类型而且更高层次的
    public float fFirCardinal = 0f;                 //第一个效应基数
    public float fFirVariable = 0f;                 //第一个效应变量
    public float fFirValue = 0f;                    //第一个效应值

    public short secFormula = 0;                 //第二个效果公式
    public EMiliAttr secProperty;    //第二个效应属性
    public float fSecCardinal = 0f;                 //第二个效应基数
    public float fSecVariable = 0f;                 //第二个效应变量
    public float fSecValue = 0f;                    //第二个效应值

    public byte mechanic = 0;                       //机械类型
    public byte maxTimes = 0;                      //最大触发次数(改变)
    public float fInterval = 0;                     //触发间隔

    public string strIcon;
    //视觉效果
    public int iLastingVisual = 0;				//持续视觉效果
    public int iStartVisual = 0;				//开始视觉效果
    public int iEndVisual = 0;				    //结束视觉效果

    //物理属性
    public float fInitVelocity = 0f;              //初始速度
    public float fAcceleration = 0f;              //加速度
    public float fMaxDisplacement = 0f;           //最大位移

    //动作
    public int iContinuedAction = 0;			    //持续动作
    public int iEndAction = 0;					    //结束动作

    public float fProbability = 0f;			              //触发概率(改变)
    public bool isHasSecAffect;

    /// <summary>
    /// Copies every field declared on Effect. All of them are value types, enums or strings, so the
    /// copy shares no object that can change with the source.
    /// </summary>
    public static Effect Clone(Effect ef)
    {
        if (ef == null) return null;
        Effect newEf = new Effect();
        newEf.strName = ef.strName;
        newEf.iEffectId = ef.iEffectId;
        newEf.type = ef.type;
        newEf.smallType = ef.smallType;
        newEf.firFormula = ef.firFormula;
        newEf.firProperty = ef.firProperty;
        newEf.fFirCardinal = ef.fFirCardinal;
        newEf.fFirVariable = ef.fFirVariable;
        newEf.fFirValue = ef.fFirValue;
        newEf.secFormula = ef.secFormula;
        newEf.secProperty = ef.secProperty;
        newEf.fSecCardinal = ef.fSecCardinal;
        newEf.fSecVariable = ef.fSecVariable;
        newEf.fSecValue = ef.fSecValue;
        newEf.mechanic = ef.mechanic;
        newEf.maxTimes = ef.maxTimes;
        newEf.fInterval = ef.fInterval;
        newEf.strIcon = ef.strIcon;
        newEf.iLastingVisual = ef.iLastingVisual;
        newEf.iStartVisual = ef.iStartVisual;
        newEf.iEndVisual = ef.iEndVisual;
        newEf.fInitVelocity = ef.fInitVelocity;
        newEf.fAcceleration = ef.fAcceleration;
        newEf.fMaxDisplacement = ef.fMaxDisplacement;
        newEf.iContinuedAction = ef.iContinuedAction;
        newEf.iEndAction = ef.iEndAction;
        newEf.fProbability = ef.fProbability;
        newEf.isHasSecAffect = ef.isHasSecAffect;
        newEf.bufferLevel = ef.bufferLevel;
        return newEf;
    }
}

/// <summary>
/// A shake cue: it starts after fDelay, lasts fDuration, and shakes iTimes times per second with
/// size fAmplitude. For example, iTimes 10 and fDuration 0.5 give about 5 shakes.
/// </summary>
public class Shack
{
    public float fDelay = 0f;         //晃动延迟
    public float fDuration = 0f;      //持续时间
    public int iTimes = 0;	                //每秒晃动次数
    public float fAmplitude = 0f;     //晃动幅度

    /// <summary>
    /// All four fields are value types, so the copy is fully separate from the source.
    /// </summary>
    public static Shack Clone(Shack sh)
    {
        if (sh == null) return null;
        Shack newSh = new Shack();
        newSh.fDelay = sh.fDelay;
        newSh.fDuration = sh.fDuration;
        newSh.iTimes = sh.iTimes;
        newSh.fAmplitude = sh.fAmplitude;
        return newSh;
    }
}

/// <summary>
/// 技能伤害结构 挂在actor上
/// </summary>
public class Hit
{
    /// <summary>
    /// Clone copies both caster references without duplicating them, so every cloned Hit points at
    /// the same MilitaryState and MechanismState.
    /// </summary>
    public MilitaryState script = null;	        //攻击者脚本
    public MechanismState mechanism = null;     //机关脚本
    public long lCastRole = 0;	                //攻击者ID
    public int iAttackNumber = 0;	            //攻击流水编号
    /// <summary>
    /// Clone carries the seed over unchanged, so a clone starts from the same seed as its source.
    /// </summary>
    public uint iSeed = 0;	                    //[伪]随机种子
    public bool isCanBeDodge;                   //技能是否可以被闪避

    /// <summary>
    /// Height above the ground used for the origin; it starts at 2 unless set.
    /// </summary>
    public float fOriginHeight = 2;             //起点高度
    public Vector3 origin = Vector3.zero;		//攻击起点
    public Vector3 viewPoint = Vector3.zero;	//视角点
    public Vector3 goal = Vector3.zero;		    //攻击方向
    /// <summary>
    /// Filled from Skill.hitType when the Hit is built from a Skill.
    /// </summary>
    public byte targetType = 0;	                //0单体伤害 1范围伤害 2曲线伤害
    public float fDelay = 0f;	                //攻击延迟

    /// <summary>
    /// ShowDebugView reads a negative fAngle as a full 360 degree circle.
    /// </summary>
    public float fAngle = 0f;		            //伤害角度
    public float fRadius = 0f;	                //伤害半径
    public float fBorder = 0f;	                //直线伤害边宽

    public int iSkillID;
    public byte skillType;                      //技能类型

    public float fActTime = 0f;                 //有效时间

    /* 伤害公式所需参数 */
    public int iCastCrit = 0;		            //攻击暴击
    public int iCastHit = 0;		            //攻击命中
    public int iCastPofang = 0;	                //攻击破防
    public int iCastDefenseNeed = 1;		            //防御需求
    public float fCastAttInter = 0f;            //攻击距离

    public Effect firEffect = null;	            //第一个效果
    public Effect secEffect = null;	            //第二个效果
    public Effect thrEffect = null;	            //第三个效果

    public bool isHasSyncResult = false;            //服务器反馈了此次打击结果
    public int iHitVisual = 0;				        //全局碰撞视觉效果
    public bool isHasRes = false;                 //结果体是否有资源文件
    public bool isHasMischief = false;             //有伤害效果(数字反馈)
    public bool isPlayMaterialSound = false;       //播放材质碰撞音
    /// <summary>
    /// Number of times the hit may apply. The Skill constructor sets it to 1, and Clone copies the
    /// current value, so a clone keeps the count already used up.
    /// </summary>
    public int iCount = 0;                         //多次作用设定 假设为20秒有效期 30次多段伤害 需5次检测是否进入结算
    public bool isToRemove = false;                //是否删除

    public bool isNeedCheckCount = false;         //是否需要检查作用次数            物理碰撞 需要作用次数

    /// <summary>
    /// 27 18 guide 无碰撞触发反馈
    /// </summary>
    public Vector3 forward;//飞行方向
    public ETrajectory trajectoryType;//结果体运动轨迹
    public bool isAttackDisable;//伤害禁用

    /// <summary>
    /// Leaves every field at its default; Clone uses it and then fills in the fields.
    /// </summary>
    public Hit()
    {
    }

    /// <summary>
    /// Copies the hit shape (hitType, angle, radius), type, stride visual, material sound flag and
    /// dodge flag from the skill, and sets iCount to 1. Origin, goal, caster and effects stay at
    /// their defaults, so callers fill them in later. A null skill throws NullReferenceException on
    /// the first line.
    /// </summary>
    public Hit(Skill skill)
    {
        iSkillID = skill.iSkillId;
        targetType = skill.hitType;
        fAngle = skill.fHitAngle;
        fRadius = skill.fHitRadius;
        skillType = skill.bigType;
        iHitVisual = skill.iStrideVisual;
        isPlayMaterialSound = skill.isPlayMaterialSound;
        isHasMischief = false;
        isCanBeDodge = skill.isCanBeDodge;
        iCount = 1;
    }

    /// <summary>
    /// Draws the hit area as see-through meshes when SkillManager.IsShowSkillDebug is set. The
    /// shape comes from trajectoryType and isHasRes. Rain trajectories never draw anything.
    /// </summary>
    public void ShowDebugView()
    {
        if (trajectoryType == ETrajectory.ERain) return;

        if (SkillManager.IsShowSkillDebug)
        {
            //使用透明材质
            Material mat = new Material(Shader.Find("Particles/Alpha Blended"));
            // Each call makes one new material with a random mid-range tint and alpha 0.3. The fan
            // object and the line object share it, so both shapes of one hit have the same colour.
            mat.SetColor("_TintColor", new Color(UnityEngine.Random.Range(0.2f, 0.8f), UnityEngine.Random.Range(0.2f, 0.8f), UnityEngine.Random.Range(0.2f, 0.8f), 0.3f));
            Mesh fanMesh = null;

            // Both the fan and the line objects are always created. Only one of them gets a mesh
            // in each branch, and the other stays empty until its AutoDestroy removes it.
            GameObject fanObj = new GameObject("Skill Range");
            AutoDestroy fan_ad = fanObj.AddComponent<AutoDestroy>();
            // The lifetime follows fActTime but is kept between 1 and 10 seconds: 0.3 gives 1, 4
            // gives 4, and 25 gives 10.
            fan_ad.SetDuration(Mathf.Clamp(fActTime, 1, 10));
            MeshFilter fan_mf = fanObj.AddComponent<MeshFilter>();
            MeshRenderer fan_mr = fanObj.AddComponent<MeshRenderer>();
            fan_mr.material = mat;

            Mesh lineMesh = null;
            GameObject lineObj = new GameObject("Skill Line");
            AutoDestroy line_ad = lineObj.AddComponent<AutoDestroy>();
            line_ad.SetDuration(Mathf.Clamp(fActTime, 1, 10));
            MeshFilter line_mf = lineObj.AddComponent<MeshFilter>();
            MeshRenderer line_mr = lineObj.AddComponent<MeshRenderer>();
            line_mr.material = mat;
            // With a result body, the shape follows its trajectory type. Without one, a fan is
            // drawn at the origin facing the goal.
            if (isHasRes == true)
            {
                if (trajectoryType == ETrajectory.ELine || trajectoryType == ETrajectory.ELineDot)
                {
                    // Width is fBorder. A straight line runs the full distance from origin to
                    // goal, while a dotted line uses fRadius as its length.
                    Graphics.Generate3dRectMesh(out lineMesh, fBorder, trajectoryType == ETrajectory.ELine ? (goal - origin).magnitude : fRadius);
                    line_mf.mesh = lineMesh;
                    lineObj.transform.position = new Vector3(origin.x, origin.y + 0.2f, origin.z);
                    // y is set to zero, so the rectangle lies flat and turns only around the
                    // vertical axis toward the goal.
                    Vector3 dir = new Vector3(goal.x - origin.x, 0, goal.z - origin.z).normalized;
                    lineObj.transform.rotation = Quaternion.LookRotation(dir);
                }
                else 
                if (trajectoryType == ETrajectory.ESprint)
                {
                    // A sprint strip is as wide as the player's collider bounds on x and as long
                    // as the distance from origin to goal.
                    Graphics.Generate3dRectMesh(out lineMesh, PlayerManager.playerGameObject.collider.bounds.size.x, (goal - origin).magnitude);
                    line_mf.mesh = lineMesh;
                    lineObj.transform.position = new Vector3(origin.x, origin.y + 0.2f, origin.z);
                    Vector3 dir = new Vector3(goal.x - origin.x, 0, goal.z - origin.z).normalized;
                    lineObj.transform.rotation = Quaternion.LookRotation(dir);
                }
                else if (trajectoryType == ETrajectory.ERadiation)
                {
                    // A radiation fan is centred on the origin with no rotation, and scaled evenly
                    // by fRadius so its reach matches the hit radius.
                    Graphics.Generate3dFanMesh(out fanMesh, fAngle < 0 ? 360 : fAngle);
                    fan_mf.mesh = fanMesh;
                    fanObj.transform.position = new Vector3(origin.x, origin.y + 0.2f, origin.z);
                    fanObj.transform.rotation = Quaternion.identity;
                    fanObj.transform.localScale = new Vector3(fRadius, fRadius, fRadius);
                }
                else if (trajectoryType == ETrajectory.EShield 
                    || trajectoryType == ETrajectory.EDot)
                {
                    Graphics.Generate3dFanMesh(out fanMesh, fAngle < 0 ? 360 : fAngle);
                    fan_mf.mesh = fanMesh;
                    // Shield and dot fans are parented to the caster's transform, so the local
                    // position and rotation below follow the caster as it moves.
                    if (script)
                    {
                        fanObj.transform.parent = script.transform;
                    }
                    if (mechanism != null)
                    {
                        fanObj.transform.parent = script.transform;
                    }

                    fanObj.transform.localPosition = new Vector3(0f, .2f, 0);
                    fanObj.transform.localRotation = Quaternion.identity;
                    fanObj.transform.localScale = new Vector3(fRadius, fRadius, fRadius);
                }
                else
                {
                    // Every other trajectory draws the fan at the goal point instead of the
                    // origin.
                    Graphics.Generate3dFanMesh(out fanMesh, fAngle < 0 ? 360 : fAngle);
                    fan_mf.mesh = fanMesh;
                    fanObj.transform.position = new Vector3(goal.x, goal.y + 0.2f, goal.z);
                    fanObj.transform.rotation = Quaternion.identity;
                    fanObj.transform.localScale = new Vector3(fRadius, fRadius, fRadius);
                }
            }
            else
            {
                // Without a result body, the fan opens from the origin toward the goal, flattened
                // to the ground plane. Its angle and radius are the same values the other fan
                // shapes use.
                fanObj.transform.position = new Vector3(origin.x, origin.y + 0.2f, origin.z);
                Vector3 dir = new Vector3(goal.x - origin.x, 0, goal.z - origin.z).normalized;
                fanObj.transform.rotation = Quaternion.LookRotation(dir);
                fanObj.transform.localScale = new Vector3(fRadius, fRadius, fRadius);
                Graphics.Generate3dFanMesh(out fanMesh, fAngle < 0 ? 360 : fAngle);
                fan_mf.mesh = fanMesh;
            }
        }//end skill debug
    }

    /// <summary>
    /// Makes a new Hit with the same values. script and mechanism are shared references, the
    /// Vector3 fields are copied by value, and each Effect is copied through Effect.Clone, so
    /// changing an effect on the copy leaves the source unchanged.
    /// </summary>
    public static Hit Clone(Hit hi)
    {
        if (hi == null) return null;
        Hit newHi = new Hit();
        newHi.script = hi.script;
        newHi.mechanism = hi.mechanism;
        newHi.lCastRole = hi.lCastRole;
        newHi.iAttackNumber = hi.iAttackNumber;
        newHi.iSeed = hi.iSeed;
        newHi.fOriginHeight = hi.fOriginHeight;
        newHi.origin = hi.origin;
        newHi.viewPoint = hi.viewPoint;
        newHi.goal = hi.goal;
        newHi.targetType = hi.targetType;
        newHi.fDelay = hi.fDelay;
        newHi.fAngle = hi.fAngle;
        newHi.fRadius = hi.fRadius;
        newHi.fBorder = hi.fBorder;
        newHi.skillType = hi.skillType;
        newHi.fActTime = hi.fActTime;
        newHi.iCastCrit = hi.iCastCrit;
        newHi.iCastHit = hi.iCastHit;
        newHi.iCastPofang = hi.iCastPofang;
        newHi.fCastAttInter = hi.fCastAttInter;
        newHi.iCastDefenseNeed = hi.iCastDefenseNeed;

        newHi.firEffect = Effect.Clone(hi.firEffect);
        newHi.secEffect = Effect.Clone(hi.secEffect);
        newHi.thrEffect = Effect.Clone(hi.thrEffect);

        newHi.iSkillID = hi.iSkillID;
        newHi.isHasRes = hi.isHasRes;
        newHi.isHasSyncResult = hi.isHasSyncResult;
        newHi.iHitVisual = hi.iHitVisual;
        newHi.isHasMischief = hi.isHasMischief;
        newHi.isPlayMaterialSound = hi.isPlayMaterialSound;
        newHi.isCanBeDodge = hi.isCanBeDodge;
        newHi.iCount = hi.iCount;
        newHi.isToRemove = hi.isToRemove;
        newHi.isNeedCheckCount = hi.isNeedCheckCount;
        newHi.trajectoryType = hi.trajectoryType;
        newHi.forward = hi.forward;
        newHi.isAttackDisable = hi.isAttackDisable;
        return newHi;
    }
}

/// <summary>
/// 结果体
/// </summary>
public class Resultant
{
    public int iResultantId = 0;                 //固定值
    public string strName;                       //结果体名称
    public ETrajectory trajectory;	             //弹道
    public GameObject parent = null;	         //挂接物体
    public EPosition bornPos;	                 //出生位置
    public bool isPenetrate = false;             //是否穿透
    public int iMaxTime = 0;	                 //最大作用次数
    public float fTriggerDelay = 0f;             //触发延迟
    public float fInterval = 0f;                 //作用间隔
    public float fPeltDuration = 0f;             //碰撞体持续
    public float fAoeDuration = 0f;              //范围体持续
    public float fVelocity = 0f;                 //碰撞体初始速度
    public float fRadius = 0f;                   //结果体半径
    public float fAngle = 0f;                    //结果体角度
    public float fBorder = 0f;                   //结果体边宽
    public float fAcceleration = 0f;             //碰撞体加速度
    public float fMaxDisplacement = 0f;          //碰撞体最大位移
    public int iPeltVisual = 0;		             //碰撞体视觉效果
    public int iAoeVisual = 0;			         //范围体视觉效果
    public int iGuideAction = 0;	             //引导动作
    public int iEndAction = 0;		             //结束动作
    /// <summary>
    /// Target point the body flies toward. Clone does not copy it, so a clone starts at
    /// Vector3.zero.
    /// </summary>
    public Vector3 goal = Vector3.zero;			 //结果体飞向
    public MilitaryState state = null;	         //结果体附属脚本
    public string strPelt;                       //碰撞体资源名称
    public string strProduct;                    //产生物资源名称(技能引导)
    public Sound peltSound = null;		         //碰撞体播放声音
    public Shack peltShack = null;		         //碰撞体绑定相机晃动
    public Sound aoeSound = null;		         //范围体播放声音
    public Shack aoeShack = null;		         //范围体绑定相机晃动

    /// <summary>
    /// Clone gives each copy its own Hit through Hit.Clone, so hit counters and removal flags are
    /// tracked per body.
    /// </summary>
    public Hit hit = null;				         //伤害结构体
    public UnityEngine.Object product = null;    //技能引导所产生的游戏物体
    public bool isInterrupt = false;             //是否中断
    public bool isShowSkillEffect = true;         //结果体是否显示特效

    public float fVisualScale;//大小

    /// <summary>
    /// 克隆对象
    /// </summary>
    /// <param name="re">克隆源</param>
    /// <returns>克隆目标</returns>
    public static Resultant Clone(Resultant re)
    {
        // Copies trajectory, timing, size, motion, visual and action settings. state is shared,
        // while the sounds, shakes and hit are copied through their own Clone methods.
        if (re == null) return null;
        Resultant newRe = new Resultant();
        newRe.iResultantId = re.iResultantId;
        newRe.trajectory = re.trajectory;
        newRe.isPenetrate = re.isPenetrate;
        newRe.bornPos = re.bornPos;
        newRe.iMaxTime = re.iMaxTime;
        newRe.fTriggerDelay = re.fTriggerDelay;
        newRe.fInterval = re.fInterval;
        newRe.fPeltDuration = re.fPeltDuration;
        newRe.fAoeDuration = re.fAoeDuration;
        newRe.fVelocity = re.fVelocity;
        newRe.fRadius = re.fRadius;
        newRe.fAngle = re.fAngle;
        newRe.fBorder = re.fBorder;
        newRe.fAcceleration = re.fAcceleration;
        newRe.fMaxDisplacement = re.fMaxDisplacement;
        newRe.iPeltVisual = re.iPeltVisual;
        newRe.iAoeVisual = re.iAoeVisual;
        newRe.iGuideAction = re.iGuideAction;
        newRe.iEndAction = re.iEndAction;
        newRe.state = re.state;
        newRe.strPelt = re.strPelt;
        newRe.strProduct = re.strProduct;
        newRe.isInterrupt = re.isInterrupt;
        newRe.peltSound = Sound.Clone(re.peltSound);
        newRe.aoeSound = Sound.Clone(re.aoeSound);
        newRe.peltShack = Shack.Clone(re.peltShack);
        newRe.aoeShack = Shack.Clone(re.aoeShack);
        newRe.hit = Hit.Clone(re.hit);
        newRe.fVisualScale = re.fVisualScale;
        newRe.isShowSkillEffect = re.isShowSkillEffect;
        return newRe;
    }
}

public class Skill : BaseObject
{
    #region 技能变量

    public int iSkillId = -1;                   //固定值
    public string strName;                      //技能名称
    public string strIcon;                      //图标名称
    public EReleaseType releaseType;            //1格式化引导 2主动技能 3被动技能
    public byte iLevelNeed = 0;	                //等级需求(废弃)
    public bool isCanBeDodge;                   //是否可以被闪避
    public byte bigType = 0;		            //小分类 1近身2远程3直线4范围5调整用 6远程施法单体 7正面贯穿

    public byte targetType;                     //1怪物，10友军，100玩家自身 (可组合)
    /// <summary>
    /// Each of these three is a different power of two, so they can be ORed together. For example,
    /// 1 | 4 = 5 covers a single enemy plus the caster.
    /// </summary>
    public static int TARGET_SINGLEENEMY = 1;
    public static int TARGET_SINGLEFRIEND = 2;
    public static int TARGET_HIMSELF = 4;

    public float fAttackRange = 0f;	            //攻击距离
    public int iChargeVisual = 0;	            //蓄力视觉效果
    public int iCastVisual = 0;		            //施法视觉效果
    public float fChargeTime = 0f;	            //运气时间
    public bool isCanBeInterr;                  //是否可以被打断
    public int iDepletionRadix = 0;	            //乙太基数
    public int iDepletionRatio = 0;	            //乙太系数
    public float fColdTime = 0f;		        //冷却时间
    /// <summary>
    /// Cooldown time left for this instance; Clone copies it, so a copy starts with the same amount
    /// of cooldown remaining.
    /// </summary>
    public float fCurColdTime = 0f;		        //当前冷却时间

    public int iFirActionSkill = 0;             //第一个动作
    public int iSecActionSkill = 0;             //第二个动作
    public int iThrActionSkill = 0;             //第三个动作
    public int iFirBatterSkill = 0;             //第一个硬直
    public int iSecBatterSkill = 0;             //第二个硬直
    public int iThrBatterSkill = 0;             //第三个硬直
    public int iForBatterSkill = 0;             //第四个硬直
    public int iFifBatterSkill = 0;             //第五个硬直

    public byte triggerType;                    //1有结果体/2距离伤害/3无结果体/4盾
    public float fTriggerPro = 0;	            //触发概率
    public int iResultant = 0;	                //结果体ID
    public byte hitType = 0;                    //结果体类型

    /* 攻击范围计算 */
    public float fHitRadius = 0f;               //攻击半径
    public float fHitAngle = 0f;                //散射角度

    /* 命中后触发效应 */
    public int iFirEffect = 0;	                //第一个技能效果
    public float fFirEffectPro = 0;             //第一个效果生效概率
    public int iSecEffect = 0;		            //第二个技能效果
    public float fSecEffectPro = 0;             //第二个效果生效概率
    public int iThrEffect = 0;		            //第三个技能效果
    public float fThrEffectPro = 0;             //第三个效果生效概率

    /* 技能相关动作控制 */
    public int iChargeAction = 0;	            //运气动作
    public int iCastAction = 0;		            //施法动作
    public int iHitAction = 0;		            //碰撞动作

    /* 技能相关视觉控制 */
    public int iStrideVisual = 0;			    //结果体视觉
    public int iStrideLevel = 0;			    //结果体等级

    public bool isHasRes = false;               //是否有资源文件

    public bool isCanToCache = false;            //是否可缓存

    public bool isPlayMaterialSound = false;    //播放材质碰撞音

    #endregion END

    /// <summary>
    /// Copies every field declared on Skill, and all of them are value types, enums or strings. Any
    /// state inherited from BaseObject is whatever a new Skill() starts with.
    /// </summary>
    public static Skill Clone(Skill sk)
    {
        if (sk == null) return null;
        Skill newSk = new Skill();
        newSk.iSkillId = sk.iSkillId;
        newSk.strName = sk.strName;
        newSk.strIcon = sk.strIcon;
        newSk.releaseType = sk.releaseType;
        newSk.isCanBeInterr = sk.isCanBeInterr;
        newSk.fChargeTime = sk.fChargeTime;
        newSk.fAttackRange = sk.fAttackRange;
        newSk.bigType = sk.bigType;
        newSk.targetType = sk.targetType;
        newSk.iLevelNeed = sk.iLevelNeed;
        newSk.isCanBeDodge = sk.isCanBeDodge;
        newSk.iDepletionRadix = sk.iDepletionRadix;
        newSk.iDepletionRatio = sk.iDepletionRatio;
        newSk.iCastVisual = sk.iCastVisual;
        newSk.iChargeVisual = sk.iChargeVisual;
        newSk.fCurColdTime = sk.fCurColdTime;
        newSk.fColdTime = sk.fColdTime;
        newSk.iFirActionSkill = sk.iFirActionSkill;
        newSk.iSecActionSkill = sk.iSecActionSkill;
        newSk.iThrActionSkill = sk.iThrActionSkill;
        newSk.hitType = sk.hitType;
        newSk.iFifBatterSkill = sk.iFifBatterSkill;
        newSk.iForBatterSkill = sk.iForBatterSkill;
        newSk.iThrBatterSkill = sk.iThrBatterSkill;
        newSk.iSecBatterSkill = sk.iSecBatterSkill;
        newSk.iFirBatterSkill = sk.iFirBatterSkill;
        newSk.triggerType = sk.triggerType;
        newSk.fTriggerPro = sk.fTriggerPro;
        newSk.iResultant = sk.iResultant;
        newSk.iHitAction = sk.iHitAction;
        newSk.iCastAction = sk.iCastAction;
        newSk.iChargeAction = sk.iChargeAction;
        newSk.fThrEffectPro = sk.fThrEffectPro;
        newSk.iThrEffect = sk.iThrEffect;
        newSk.fSecEffectPro = sk.fSecEffectPro;
        newSk.iSecEffect = sk.iSecEffect;
        newSk.iFirEffect = sk.iFirEffect;
        newSk.fFirEffectPro = sk.fFirEffectPro;
        newSk.fHitAngle = sk.fHitAngle;
        newSk.fHitRadius = sk.fHitRadius;
        newSk.isHasRes = sk.isHasRes;
        newSk.isCanToCache = sk.isCanToCache;
        newSk.iStrideVisual = sk.iStrideVisual;
        newSk.iStrideLevel = sk.iStrideLevel;
        newSk.isPlayMaterialSound = sk.isPlayMaterialSound;
        return newSk;
    }

    /// <summary>
    /// Turns a numeric release type into the enum: 1 is EDriving, 2 is EPassive, 3 is EBatter, 4 is
    /// ESubSkill. Any other number, including 0, also falls back to EDriving.
    /// </summary>
    public static EReleaseType GetRealeaseType(int _type)
    {
        switch (_type)
        {
            case 1: return EReleaseType.EDriving;
            case 2: return EReleaseType.EPassive;
            case 3: return EReleaseType.EBatter;
            case 4: return EReleaseType.ESubSkill;
            default: return EReleaseType.EDriving;
        }
    }
}

/// <summary>
/// Tells a role to move because of a skill: start position, starting speed, acceleration, maximum
/// distance and duration, with the actions to play during and after the move.
/// </summary>
public class SkillMoveSync : SyncState
{
    public long lRoleId = 0;	//位移角色
    public long lCastId = 0;		
    public int iSkillID = 0;
    public int iAttackNumber = 0;	//攻击编号
    public Vector3 startPos = Vector3.zero;	//起始位置
    public Vector3 speed = Vector3.zero;		//初始速度
    public float fAcceleration = 0f;	//加速度
    public float fMaxDis = 0f;		//最大位移
    public float fDuration = 0f;		//持续时间
    public float fEndTime = 0f;               //技能结束时间，移动是否打断攻击动作需判断
    public int iGuideAction = 0;		//持续动作
    public int iEndAction = 0;		//结束动作
    public bool isFlash = false;		//通过顿移的形式移动

    public long startTime;

    /// <summary>
    /// base() sets isload to true before type is set to SkillMove.
    /// </summary>
    public SkillMoveSync()
        : base()
    {
        type = SyncDataType.SkillMove;
    }

    /// <summary>
    /// Copies the move values field by field. The Vector3 fields are structs, so changing the
    /// copy's position or speed leaves the source unchanged.
    /// </summary>
    public static SkillMoveSync Clone(SkillMoveSync move)
    {
        if (move == null) return null;
        SkillMoveSync newMove = new SkillMoveSync();
        newMove.lRoleId = move.lRoleId;
        newMove.lCastId = move.lCastId;
        newMove.iSkillID = move.iSkillID;
        newMove.iAttackNumber = move.iAttackNumber;
        newMove.startPos = move.startPos;
        newMove.speed = move.speed;
        newMove.fAcceleration = move.fAcceleration;
        newMove.fMaxDis = move.fMaxDis;
        newMove.fDuration = move.fDuration;
        newMove.iGuideAction = move.iGuideAction;
        newMove.iEndAction = move.iEndAction;
        newMove.isFlash = move.isFlash;
        newMove.startTime = move.startTime;
        return newMove;
    }
}
/// <summary>
/// Inherits BornSync's constructor, so its type stays Born; it only adds role and general ids and
/// names.
/// </summary>
public class CreateRoleSyncState:BornSync
{
    public int iRoleID = 0;
    public int iGeneralID = 0;
    public string strNickName;
    public string strGeneralName;
}

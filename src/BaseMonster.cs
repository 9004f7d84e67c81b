/// <summary>
/// Monster data read from configuration. Its fields have no checks, so ranges are the ones the
/// comments list.
/// </summary>
public class BaseMonster
{
    /// <summary>
    /// 内部序号
    /// </summary>
    public int iMonster;

    /// <summary>
    /// 类型：1——普通生物，2——稀有生物，3——传说生物，4——机关生物，5——胜利生物，6——任务生物
    /// </summary>
    public int iType;

    /// <summary>
    /// 怪物中类：1——小怪，2——精英怪，3——野外BOSS，4——关卡BOSS
    /// </summary>
    public int iMidType;

    /// <summary>
    /// 名称
    /// </summary>
    public string strName;

    /// <summary>
    /// 生物头像
    /// </summary>
    public string strIcon;

    /// <summary>
    /// 模型
    /// </summary>
    public string strModel;

    /// <summary>
    /// 等级
    /// </summary>
    public int iLevel;

    /// <summary>
    /// 被击时是否有慢动作
    /// </summary>
    public bool isHaveSlowMotion;

    /// <summary>
    /// 所属阵营：-1——友方，0——中立，1——敌方
    /// </summary>
    public int iCamp;

    /// <summary>
    /// 生命上限
    /// </summary>
    public int iMaxHP;

    /// <summary>
    /// 魔法上限
    /// </summary>
    public int iMaxMP;

    /// <summary>
    /// 生命恢复
    /// </summary>
    public int iRecoveryHP;

    /// <summary>
    /// 魔法恢复
    /// </summary>
    public int iRecoveryMP;

    /// <summary>
    /// 攻击力
    /// </summary>
    public int iAttack;

    /// <summary>
    /// 防御力
    /// </summary>
    public int iDefense;

    /// <summary>
    /// 攻击速度
    /// </summary>
    public float fAttInterval;

    /// <summary>
    /// 移动速度
    /// </summary>
    public float fMoveSpeed;

    /// <summary>
    /// 穿防
    /// </summary>
    public int iPoFang;

    /// <summary>
    /// 命中
    /// </summary>
    public int iHit;

    /// <summary>
    /// 闪避
    /// </summary>
    public int iDodge;

    /// <summary>
    /// 暴击
    /// </summary>
    public int iCrit;

    /// <summary>
    /// 闪避需求
    /// </summary>
    public int iDodgeNeed;

    /// <summary>
    /// 暴击需求
    /// </summary>
    public int iCritNeed;

    /// <summary>
    /// 防御需求
    /// </summary>
    public int iDefenseNeed;

    /// <summary>
    /// 警戒范围
    /// </summary>
    public float fAlert;

    /// <summary>
    /// 事件类型
    /// </summary>
    public int iEvent;

    /// <summary>
    /// 造型缩放值
    /// </summary>
    public float fVisualScale;

    /// <summary>
    /// 第一技能
    /// </summary>
    public int iFirSkill;

    /// <summary>
    /// 第二技能
    /// </summary>
    public int iSecSkill;

    /// <summary>
    /// 第三技能
    /// </summary>
    public int iThiSkill;

    /// <summary>
    /// 第四技能
    /// </summary>
    public int iFouSkill;

    /// <summary>
    /// 第五技能
    /// </summary>
    public int iFifSkill;

    /// <summary>
    /// 第六技能
    /// </summary>
    public int iSixSkill;

    /// <summary>
    /// 第七技能
    /// </summary>
    public int iSevSkill;

    /// <summary>
    /// 模型缩放
    /// </summary>
    public float fScale;

    /// <summary>
    /// 惊吓造型
    /// </summary>
    public int iBlindVisual;

    /// <summary>
    /// 出生动作
    /// </summary>
    public string strBornAction;

    /// <summary>
    /// 出生造型
    /// </summary>
    public int iBornVisual;

    /// <summary>
    /// 技能颜色
    /// </summary>
    public UnityEngine.Color skilColor;

    /// <summary>
    /// 死亡消退透明度
    /// </summary>
    public float fAlpha;

    /// <summary>
    /// 半径
    /// </summary>
    public float fRadius;

    /// <summary>
    /// 追逐速度
    /// </summary>
    public float fChaseSpeed;

    /// <summary>
    /// 死亡消退特效
    /// </summary>
    public int iMatrType;

    /// <summary>
    /// 死亡消退类型
    /// </summary>
    public int iDieType;

    /// <summary>
    /// 死亡消退造型
    /// </summary>
    public int iDieVisual;

    /// <summary>
    /// 死亡消退距离
    /// </summary>
    public float fDieDist;

    /// <summary>
    /// Every field keeps its default until filled from data: zero numbers, null strings, false
    /// flags and a clear color.
    /// </summary>
    public BaseMonster()
    {

    }
}

/*
 * Data holders for a pet and what it requires. Pet keeps template info, stats, aptitudes and skill
 * arrays, and its write-only Radix property recomputes the free points from quality and the four
 * aptitudes. PetSkill pairs a skill id with its texts and an icon texture. NeedGoods tracks an
 * item requirement whose HaveCount setter clamps the owned count and picks a color code.
 */
using UnityEngine;

public class Pet
{
   

    //Info
    public short iRealId;//使用的模型id
    public int iTemplateId;
    public string strName;
    public string strIcon;
    public string strModel;
    public float fScale;
    public float fFigure;
    
    //AttackAndDefense


    public int iLoyalty;//忠诚
    public int iProficiency;//熟练
    public int iQuality;//品质

    public int iFighting;//战力


    public int iBaseHP;//基础生命
    public int iBaseHpRecovery;

    public int iBaseAttack;
    public int iBaseDefense;
    public int iBasePoFang;
    public int iBaseHit;
    public int iBaseDodge;
    public int iBaseCrit;

    public int iPhysiqueAptitude;//体魄资质
    public int iPowerAptitude;//力量资质
    public int iStaminaAptitude;//耐力资质
    public int iAgilityAptitude;//敏捷资质

    public int iMaxPhysiqueAptitude;//最大体魄资质
    public int iMaxPowerAptitude;//最大力量资质
    public int iMaxStaminaAptitude;//最大耐力资质
    public int iMaxAgilityAptitude;//最大敏捷资质


    public int iLevel;
    public int iCurExpe;
    public int iUpdateExpe;


    public int iMaxHP;//最大生命
    public int iRecoveryHP;
    public int iAttack;//攻击力
    public int iDefense;//防御力
    public int iPoFang;//破防
    public int iHit;//命中
    public int iDodge;//闪避
    public int iCrit;//必杀
    public float fMoveSpeed;//移动速度
    public float fAttackInterval;//攻击间隔


    public int iOrder;//宠物阶位
    public int iCulture;//宠物培养度
    public int iUpOrderCult//宠物升阶时需要的培养度
    ,iUpOrderLevel
    ,iUpOrderGold;
    public NeedGoods upOrderGoods;

    public int iDigeConsume;//散功需求灵石量

    public Color skinColor;//宠物颜色 可以用来判断模型

    public bool isBattle;
    public bool isCanUpOrder;
    public bool isNormalPet;

    //技能信息
    public PetSkill[] inBornSkill;//固有技能
    public PetSkill[] universalSkill;//通用技能
    public PetSkill[] passivitySkill;//被动技能

    public bool needToShowLoyaltyTips;


    public int iFreeWakan;//自由属性点数

    public bool isLocked;

    public NeedGoods resetInbornSkillNeedGoods;//洗固有技能需要元素
    public NeedGoods resetUniversalSkillNeedGoods;//洗通用技能需要元素
    public float fNormalInheritRatio;//普通继承元素概率
    public float fSpecialInheritRatio;//特殊继承元素概率
    public NeedValue normalInheritNeedValue;//普通继承需要元素
    public NeedValue specialInheritNeedValue;//特殊继承需要元素

    public GameObject modelShow;

    /// <summary>
    /// Multiplier stored by Radix and used only in its calculation.
    /// </summary>
    private float iBaseRadix = 1;

    public Pet() { }
    public float Radix
    {
        set
        {
            iBaseRadix = value;
            // Free points are quality times radix times the sum of the four aptitudes, truncated
            // and floored at 0; e.g. quality 2, radix 0.5 and aptitudes 10+20+30+40 give 100. The
            // current field values are read, so quality and the aptitudes must be set before
            // Radix.
            iFreeWakan = (int)(iQuality* iBaseRadix * (iPhysiqueAptitude + iPowerAptitude + iStaminaAptitude + iAgilityAptitude));
            if (iFreeWakan < 0)
            {
                iFreeWakan = 0;
            }
        }
    }

}

public class PetSkill
{
    public int iSkillId;
    public string strIcon;
    public string strName;
    public string strDes;
    public Texture2D icon;
    public PetSkill(int id,string name,string icon,string des)
    {
        iSkillId = id;
        strName = name;
        strIcon = icon;
        strDes = des;
    }
}

public class NeedGoods { 
    public int iGoods;
    public string strName;
    public string strIcon;
    private int iHaveCount;
    /// <summary>
    /// Negative counts become 0. The color code is 9 while fewer than iNeedCount are owned and 10
    /// otherwise; e.g. need 3 and have 2 give 9. iNeedCount must be set first, because the code is
    /// computed only here.
    /// </summary>
    public int HaveCount {
        get { 
            return iHaveCount;
        }
        set {
            iHaveCount = value;
            if (iHaveCount < 0)
            {
                iHaveCount = 0;
            }
            if (iHaveCount < iNeedCount)
            {
                iCountColor = 9;
            }
            else {
                iCountColor = 10;
            }
        }
    }

    public int iCountColor;
    /// <summary>
    /// Defaults to 1, so an owned count of 0 gives code 9 unless the need is changed before
    /// HaveCount is set.
    /// </summary>
    public int iNeedCount=1;

}

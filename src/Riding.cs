/*
 * Mount data: level and star, final stats, the training coefficients for each stat with their
 * caps, and nested Train and Action records that list the costs of training and actions. Level
 * splits one combined number into iLevel and iStarLevel, then asks the open MountGUI, if there is
 * one, to refresh its level images. ResetStrCoefficient must run after the current and maximum
 * coefficients are filled. It derives the display strings, the color codes and canTrain from those
 * coefficients, and none of them update on their own.
 */
using System;
using UnityEngine;

/// <summary>
/// 坐骑
/// </summary>
public class Riding
{
    /// <summary>
    /// One way to train the mount: which item it needs and how many, how many are held, and its
    /// iYinPiao and iIngot prices.
    /// </summary>
    public class Train
    {
        public ERidingTrain type;
        public string strName;
        public string strIcon;
        public Texture2D tex;
        public int iProps;
        public int iNeedCount;
        public int iYinPiao;
        public int iIngot;
        public int iHadCount;
    }

    /// <summary>
    /// One mount action: which item it needs, how many, how many are held, and a time value.
    /// </summary>
    public class Action
    {
        public ERidingAction type;
        public string strName;
        public int iProps;
        public int iNeedCount;
        public int iTime;
        public int iHadCount;
    }

    /// <summary>
    /// Set iLevel and iStarLevel through Level, because writing them directly skips the MountGUI
    /// refresh.
    /// </summary>
    public int iLevel; //等级
    public int iStarLevel; //星级
    public int iCurExpe; //当前熟练
    public int iUpdateExpe;  //升级所需熟练
    public int iFinalHP;                            //生命值
    public int iFinalRecoveryHP;                            //生命恢复值
    public int iFinalMP;                            //魔法值
    public int iFinalRecoveryMP;                            //魔法恢复值
    public int iFinalAttack;                            //攻击值
    public int iFinalDefense;                            //防御值
    public int iFinalPoFang;                            //破防值
    public int iFinalHit;                            //命中值
    public int iFinalDodge;                            //闪避值
    public int iFinalCrit;                            //暴击值
    public int iFighting; //战斗力
    public float fCurrSpeed;						//当前速度
    public float fMaxSpeed;							//最大速度

    public int iCurrImprove;									//当前可以提升次数
    public float fMaxHPCoefficient;							//生命值上限
    public float fMaxHPRecoCoefficient;						//生命恢复值上限
    public float fMaxMPCoefficient;							//魔法值上限
    public float fMaxMPRecoCoefficient;						//魔法恢复值上限
    public float fMaxAttackCoefficient;	//攻击值上限
    public float fMaxDefenseCoefficient;	//防御值上限
    public float fMaxPoFangCoefficient;	//破防值上限
    public float fMaxHitCoefficient;	//命中值上限
    public float fMaxDodgeCoefficient;	//闪避值上限
    public float fMaxCritCoefficient;	//暴击值上限



    public float fCurrHPCoefficient;							//当前的生命值
    public float fCurrHPRecoveryCoefficient;					//当前的生命恢复值
    public float fCurrMPCoefficient;							//当前的魔法值
    public float fCurrMPRecoveryCoefficient;					//当前的魔法恢复值
    public float fCurrAttackCoefficient;						//当前的攻击值
    public float fCurrDefenseCoefficient;						//当前的防御值
    public float fCurrPoFangCoefficient;						//当前的破防值
    public float fCurrHitCoefficient;							//当前的命中值
    public float fCurrDodgeCoefficient;						//当前的闪避值
    public float fCurrCritCoefficient;							//当前的暴击值

    public string strHPCoefficient;								//生命值
    public string strHPRecoveryCoefficient;					//生命恢复值
    public string strMPCoefficient;							//魔法值
    public string strMPRecoveryCoefficient;					//魔法恢复值
    public string strAttackCoefficient;						//攻击值
    public string strDefenseCoefficient;						//防御值
    public string strPoFangCoefficient;						//破防值
    public string strHitCoefficient;							//命中值
    public string strDodgeCoefficient;							//闪避值
    public string strCritCoefficient;							//暴击值

    public int iHPColor;//文本颜色
    public int iHPRecoveryColor;//文本颜色
    public int iMPColor;//文本颜色
    public int iMPRecoveryColor;//文本颜色
    public int iAttackColor;//文本颜色
    public int iDefenseColor;//文本颜色
    public int iPoFangColor;//文本颜色
    public int iHitColor;//文本颜色
    public int iDodgeColor;//文本颜色
    public int iCritColor;//文本颜色

    /// <summary>
    /// Only ResetStrCoefficient sets this flag in this class.
    /// </summary>
    public bool canTrain = false;


    #region -------------------------不与server交互的临时值-------------------------
    /// <summary>
    /// The setter takes one combined number whose units digit is the star within a level. For 25 it
    /// sets star 5 and level 2. A multiple of ten counts as a full ten stars on the previous level,
    /// so 30 gives star 10 and level 2. The getter returns only iLevel, so after setting 25 a read
    /// of Level gives 2.
    /// </summary>
    public int Level
    {
        get { return iLevel; }
        set
        {
            if (value % 10 == 0)
            {
                // 0 takes this branch and gives star 0 and level -1, and the clamp below raises
                // the level to 0. 10 gives star 10 and level 0.
                if (value / 10 == 0)
                {
                    iStarLevel = 0;
                }
                else
                {
                    iStarLevel = 10;
                }
                iLevel = value / 10 - 1;
            }
            else
            {
                iStarLevel = value % 10;
                iLevel = value / 10;
            }

            // The level is kept within 0 to 10, but the star is kept as is. For 125 that means
            // level 12 is clamped to 10 while star 5 stays.
            iLevel = Mathf.Clamp(iLevel, 0, 10);

            // When no mount window is found, no refresh happens and the level values are still
            // stored.
            MountGUI mountGUI = (MountGUI)Control.guiManager.FindGUI(GUIDef.GUI_MountGUI);
            if (mountGUI != null)
            {
                mountGUI.ModifyLevelTex();
            }
        }
    }

    public int Star
    {
        get { return iStarLevel; }
    }

    /// <summary>
    /// Shows the current and required experience as "current/required", for example "40/100".
    /// </summary>
    public string Expe
    {
        get { return iCurExpe + "/" + iUpdateExpe; }
    }

    /// <summary>
    /// First resets all ten color codes to 2 and clears canTrain, then builds each "current%/max%"
    /// string. Each coefficient is rounded to two decimal places and multiplied by 100, so 0.456
    /// and 0.8 come out roughly as 46%/80%. The exact digits depend on floating-point conversion.
    /// </summary>
    public void ResetStrCoefficient()
    {
        iHPColor = 2;
        iHPRecoveryColor = 2;
        iMPColor = 2;
        iMPRecoveryColor = 2;
        iAttackColor = 2;
        iDefenseColor = 2;
        iPoFangColor = 2;
        iHitColor = 2;
        iDodgeColor = 2;
        iCritColor = 2;
        canTrain = false;

        strHPCoefficient = (System.Math.Round(fCurrHPCoefficient, 2) * 100) + "%/" + (System.Math.Round(fMaxHPCoefficient, 2) * 100) + "%";
        strHPRecoveryCoefficient = (System.Math.Round(fCurrHPRecoveryCoefficient, 2) * 100) + "%/" + (System.Math.Round(fMaxHPRecoCoefficient, 2) * 100) + "%";
        strMPCoefficient = (System.Math.Round(fCurrMPCoefficient, 2) * 100) + "%/" + (System.Math.Round(fMaxMPCoefficient, 2) * 100) + "%";
        strMPRecoveryCoefficient = (System.Math.Round(fCurrMPRecoveryCoefficient, 2) * 100) + "%/" + (System.Math.Round(fMaxMPRecoCoefficient, 2) * 100) + "%";
        strAttackCoefficient = (System.Math.Round(fCurrAttackCoefficient, 2) * 100) + "%/" + (System.Math.Round(fMaxAttackCoefficient, 2) * 100) + "%";
        strDefenseCoefficient = (System.Math.Round(fCurrDefenseCoefficient, 2) * 100) + "%/" + (System.Math.Round(fMaxDefenseCoefficient, 2) * 100) + "%";
        strPoFangCoefficient = (System.Math.Round(fCurrPoFangCoefficient, 2) * 100) + "%/" + (System.Math.Round(fMaxPoFangCoefficient, 2) * 100) + "%";
        strHitCoefficient = (System.Math.Round(fCurrHitCoefficient, 2) * 100) + "%/" + (System.Math.Round(fMaxHitCoefficient, 2) * 100) + "%";
        strDodgeCoefficient = (System.Math.Round(fCurrDodgeCoefficient, 2) * 100) + "%/" + (System.Math.Round(fMaxDodgeCoefficient, 2) * 100) + "%";
        strCritCoefficient = (System.Math.Round(fCurrCritCoefficient, 2) * 100) + "%/" + (System.Math.Round(fMaxCritCoefficient, 2) * 100) + "%";

        

        // A stat at or above its cap gets color 3. A stat below its cap keeps color 2 and sets
        // canTrain, so canTrain ends true if any of the ten stats is below its cap.
        if (fCurrHPCoefficient >= fMaxHPCoefficient)
        {
            iHPColor = 3;
        }
        else
        {
            canTrain = true;
        }


        if (fCurrHPRecoveryCoefficient >= fMaxHPRecoCoefficient)
        {
            iHPRecoveryColor = 3;
        }
        else
        {
            canTrain = true;
        }


        if (fCurrMPCoefficient >= fMaxMPCoefficient)
        {
            iMPColor = 3;
        }
        else
        {
            canTrain = true;
        }


        if (fCurrMPRecoveryCoefficient >= fMaxMPRecoCoefficient)
        {
            iMPRecoveryColor = 3;
        }
        else
        {
            canTrain = true;
        }


        if (fCurrAttackCoefficient >= fMaxAttackCoefficient)
        {
            iAttackColor = 3;
        }
        else
        {
            canTrain = true;
        }


        if (fCurrDefenseCoefficient >= fMaxDefenseCoefficient)
        {
            iDefenseColor = 3;
        }
        else
        {
            canTrain = true;
        }

        if (fCurrPoFangCoefficient >= fMaxPoFangCoefficient)
        {
            iPoFangColor = 3;
        }
        else
        {
            canTrain = true;
        }

        if (fCurrHitCoefficient >= fMaxHitCoefficient)
        {
            iHitColor = 3;
        }
        else
        {
            canTrain = true;
        }


        if (fCurrDodgeCoefficient >= fMaxDodgeCoefficient)
        {
            iDodgeColor = 3;
        }
        else
        {
            canTrain = true;
        }


        // This is the last of the ten checks. canTrain stays false only when every stat has
        // reached its cap.
        if (fCurrCritCoefficient >= fMaxCritCoefficient)
        {
            iCritColor = 3;
        }
        else
        {
            canTrain = true;
        }
    }

    #endregion
}

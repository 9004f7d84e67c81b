/*
 * Holds the main character's resources and attributes on top of Military, and turns a
 * PlayerManager.EnumPlayerValue code, given as a byte, into the matching resource field. The
 * enum-to-field mapping in GetValue is the same one NeedValue.ComputeIsEnough uses, so a new
 * resource kind needs a case in both places. The iMax fields hold a cap for each resource with a
 * default of 999999999, but nothing in this class enforces those caps.
 */
using UnityEngine;

/// <summary>
/// 游戏玩家信息类,由Game主类控制管理
/// </summary>
public class Player : Military 
{
	/// <summary>
	/// GetValue returns this field for JingYan, and NeedValue compares against it for the same
	/// kind.
	/// </summary>
	public int iCurExperience;								//当前经验
	public int iUpdateExperience;							//升级所需经验		
	public int iChengHao;									//称号
	public int iGuanZhi;									//官职
	public int iCountry;									//实力国家(魏蜀吴)
	public int iSex;										//性别（男女是一样的，不分性别）
	public int iGeneralType;								//武将类型（战斗型，辅助型，防御型）
	public int iGeneralID;									//对应的武将ID
	public int iEuqipTotalScore;							//玩家的总装备积分  
	public int iPlayerTotalZhanLi;							//玩家战力
	public int iPlayerStoreZhanLi;							//保存战力
	public int iGold;										//铜钱
	public int iIngot;										//元宝
	public int iNingJing;									//宁锦
	public int iAthleticsPoints;							//竞技场积分
	public int iMaxAthleticsPoints;							//历史最高竞技场积分
	/// <summary>
	/// Whatever the trailing note says, GetValue and NeedValue read this field for ShengWang, while
	/// the YinYuanBao kind goes to iYinPiao.
	/// </summary>
	public int iShengWang;									//银票
	/// <summary>
	/// Each cap defaults to 999,999,999, which is below the int maximum of 2,147,483,647.
	/// </summary>
	public int iMaxGold=999999999;							//铜钱
	public int iMaxIngot=999999999;							//元宝
	public int iMaxNingJing=999999999;						//宁锦
	public int iMaxShengWang=999999999;						//银票
	public int iMaxYinPiao=999999999;						//银票
	public int iMaxYueLi=999999999;							//阅历
	public int iMaxJiangHun=999999999;						//将魂
	public int iMaxZhuFu=999999999;							//祝福
	public int iMaxLingLi=999999999;						//灵力
	public int iMaxTiLi=999999999;							//体力
	public int iMaxJiangLing=999999999;						//将令
	public int iMaxQianCheng=999999999;						//虔诚
	public int iMaxShengLing=999999999;						//牲灵
	public int iMaxWuXingPoint=999999999;					//悟性
	/// <summary>
	/// GetValue and NeedValue read this field for the YinYuanBao kind.
	/// </summary>
	public int iYinPiao;									//整数银票
	public int iYueLi;										//阅历
	public int iJiangHun;									//将魂
	public int iZhuFu;										//祝福
	public int iLingLi;										//灵力
	public int iTiLi;										//体力
    /// <summary>
    /// This field is separate from iTiLi, and GetValue only ever reads iTiLi.
    /// </summary>
    public int iBaseTiLi;									//体力上限未加上成就增加的部分
	public int iJiangLing;									//将令
	public int iQianCheng;									//虔诚值
	public int iShengLing;									//牲灵值
	public int iWuXingPoint;								//悟性
	public int iBodyQuality;								//角色体质
	public int iForce;										//力量值
	public int iIntellect;									//智力
	public int iTongYu;										//统御

    /// <summary>
    /// Runs the base constructor first and then sets the inherited hadExtraVisual flag to true for
    /// every player.
    /// </summary>
    public Player():base()
    {
        this.hadExtraVisual = true;
    }


    /// <summary>
    /// Each case casts an enum member to byte, so the mapping only holds while those enum values
    /// fit in a byte. An unhandled code returns 0, which a caller cannot tell apart from a resource
    /// that really is zero. For example, GetValue((byte)Huangjin) returns iGold.
    /// </summary>
    public int GetValue(byte type)
    {
        int nValue = 0;

        switch (type)
        {
            case (byte)PlayerManager.EnumPlayerValue.JingYan:
                nValue = this.iCurExperience;
                break;
            case (byte)PlayerManager.EnumPlayerValue.ShengWang:
                nValue = this.iShengWang;
                break;
            case (byte)PlayerManager.EnumPlayerValue.Huangjin:
                nValue = this.iGold;
                break;
            case (byte)PlayerManager.EnumPlayerValue.YinYuanBao:
                nValue = this.iYinPiao;
                break;
            case (byte)PlayerManager.EnumPlayerValue.JinYuanBao:
                nValue = this.iIngot;
                break;
            case (byte)PlayerManager.EnumPlayerValue.YueLi:
                nValue = this.iYueLi;
                break;
            case (byte)PlayerManager.EnumPlayerValue.JiangHun:
                nValue = this.iJiangHun;
                break;
            case (byte)PlayerManager.EnumPlayerValue.ZhuFu:
                nValue = this.iZhuFu;
                break;
            case (byte)PlayerManager.EnumPlayerValue.LingLi:
                nValue = this.iLingLi;
                break;
            case (byte)PlayerManager.EnumPlayerValue.TiLi:
                nValue = this.iTiLi;
                break;
            case (byte)PlayerManager.EnumPlayerValue.JiangLing:
                nValue = this.iJiangLing;
                break;
            case (byte)PlayerManager.EnumPlayerValue.iNingJing:
                nValue = this.iNingJing;
                break;
            case (byte)PlayerManager.EnumPlayerValue.iQianCheng:
                nValue = this.iQianCheng;
                break;
            case (byte)PlayerManager.EnumPlayerValue.iShengLing:
                nValue = this.iShengLing;
                break;
            case (byte)PlayerManager.EnumPlayerValue.iWuXingPoint:
                nValue = this.iWuXingPoint;
                break;
        }

        return nValue;
    }
}

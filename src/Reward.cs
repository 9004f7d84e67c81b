/*
 * Collects a reward's resource amounts and its item list, then renders them as text or applies
 * them to the player. SetValue is the entry point, and it keeps three views in step: the
 * lAwardValues log, the aValues totals indexed by PackageManager.iEnumReward, and named fields
 * such as iGold. GetRewardInfo reads the named fields, while AddValueToPlayer and both Tips
 * methods read aValues. A value written straight into a named field therefore shows in
 * GetRewardInfo but is neither applied to the player nor listed in the tips. AddValueToPlayer
 * casts each aValues index to PlayerManager.EnumPlayerValue, so both enums must use the same
 * numbering.
 */
using System.Collections.Generic;
using UnityEngine;

public class Reward
{
	/// <summary>
	/// One item in the reward. Unlike other icon fields, its texture is a Texture rather than a
	/// Texture2D.
	/// </summary>
	public class Prop
	{
		public int iPropsId;
        public string strIcon;
		public Texture texIcon;
		public string strName;
		public int iQuality;
		public int iNum;
	}

    public int iFlag;		//是否读取   
    public string strRewardTitle;   //奖励标题
    public int iRewardID;			//奖励ID
    public int iExp;			//经验
    public int iShengWang;
    public int iGold;  //铜钱
    public int iYinPiao;   //绑定铜钱
    public int iIngot; //元宝
    public int iYueLi; //阅历
    public int iJiangHun;  //将魂
    public int iZhuFu; //祝福
    public int iLingLi;    //灵力
    public int iTiLi;  //体力
    public int iJiangLing; //将令
    public int iNingJing;     //宁锦
    public int iQianCheng;   //虔诚
    public int iShengLing;   //牲灵
    public int iWuXingPoint;   //悟性
    /// <summary>
    /// aAwardProps may be null, and GetRewardInfo and both Tips methods skip any null entry in it.
    /// </summary>
    public Prop[] aAwardProps;

    public int iOnLineRound;        //在线礼包领取次数
    public int iOnLineTotalTime;    //在线礼包倒数总时间
    public int iOnLineLeftTime;     //在线礼包倒数剩余时间
    public RewardOnLineTimeEvent leftTimeEvent; //在线礼包计时轮询
    //签到
    public bool isSignInFlag;//签到本见面是否打开过flag
    public int iSignInQianDaoTimes;//签到次数
    public short sSignInQianDaoLevel;//签到等级
    //VIP
    public int iVipLevel; //vip等级
    //日常礼包
    public EnumDailyRewardType enumDailyRewardType = EnumDailyRewardType.Challenge;  //礼包类型0挑战1判官2军团
    public int iChallengeRank;  //挑战排名
    public byte bRankType;  //0官至1军团
    public int iRank;   //排名
    //七日至尊
    public int iLoginDays; //登陆天数
    public int iCreatRoleDays;  //创角天数
    public string strSevenDayDes;   //七日描述
    public int iCurComplete;//七日礼包当前完成数字      
    public int iNeedComplete;//七日礼包完成要求数字
    /// <summary>
    /// SetValue creates this list the first time it is called, so it stays null until then. It
    /// keeps every call as its own entry, so two Gold 100 calls leave two entries.
    /// </summary>
    public List<Value> lAwardValues;

    public enum EnumDailyRewardType
    {
        Challenge = 0,  // 挑战
        Officer = 1,     // 判官
        JunTuan = 2     // 军团
    }

    public class Value
    {
        public int iType;
        public int iValue;
    }

    /// <summary>
    /// The array is sized by the Length member of iEnumReward, so any reward type at or past that
    /// member falls outside it.
    /// </summary>
    private int[] aValues = new int[(int)PackageManager.iEnumReward.Length];

	/// <summary>
	/// 获取奖励明细,用于奖励窗口的展示.如果所有奖励都为0,返回null.
	/// 每一行数据的格式为: 物品名称|颜色值|数量.
    /// 例如:黄金|2|1000
	/// </summary>
	/// <returns>The reward info.</returns>
	public List<string> GetRewardInfo()
	{
		List<string> aReward = new List<string>();
		if(this.iExp > 0)
		{
			aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.Exp] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iExp);
		}
        if (this.iShengWang > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.ShengWang] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iShengWang);
        }
		if(this.iGold > 0)
		{
			aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.Gold] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iGold);
		}
        if (this.iYinPiao > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.YinPiao] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iYinPiao);
        }
        if (this.iIngot > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.Ingot] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iIngot);
        }
        if (this.iYueLi > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.YueLi] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iYueLi);
        }
        if (this.iJiangHun > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.JiangHun] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iJiangHun);
        }
        if (this.iZhuFu > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.ZhuFu] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iZhuFu);
        }
        if (this.iLingLi > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.LingLi] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iLingLi);
        }
        if (this.iTiLi > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.TiLi] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iTiLi);
        }
        if (this.iJiangLing > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.JiangLing] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iJiangLing);
        }
        if (this.iNingJing > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.NingJing] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iNingJing);
        }
        if (this.iQianCheng > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.QianCheng] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iQianCheng);
        }
        if (this.iShengLing > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.ShengLing] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iShengLing);
        }
        if (this.iWuXingPoint > 0)
        {
            aReward.Add(PackageManager.strEnumReward[(int)PackageManager.iEnumReward.WuXingPoint] + "|" + PackageManager.iEnumQuality[2] + "|" + this.iWuXingPoint);
        }

		//奖励物品
		if(this.aAwardProps != null)
		{
			for(int i = 0; i < this.aAwardProps.Length; i++)
			{
				// Items are skipped only when null, so an item with iNum 0 still produces a line.
				if(this.aAwardProps[i] != null)
				{
					aReward.Add(this.aAwardProps[i].strName + "|" + this.aAwardProps[i].iQuality + "|" + this.aAwardProps[i].iNum);
				}
			}
		}

		// Returns null rather than an empty list, so callers must check for null.
		if(aReward.Count > 0)
		{
			return aReward;
		}

		return null;
	}

    //目标：添加奖励值
    //参数：奖励类型
    //参数：奖励价值
    public void SetValue(byte valueType, int value)
    {
        if (lAwardValues == null)
        {
            lAwardValues = new List<Value>();
        }
        Value valueStruct = new Value();
        valueStruct.iType = valueType;
        valueStruct.iValue = value;
        lAwardValues.Add(valueStruct);

        aValues[valueType] += value;

        // A type with no case here is still counted in aValues and in the log; it just has no
        // named field.
        switch (valueType)
        {
            case (byte)PackageManager.iEnumReward.Exp:
                this.iExp += value;
                break;
            case (byte)PackageManager.iEnumReward.ShengWang:
                this.iShengWang += value;
                break;
            case (byte)PackageManager.iEnumReward.Gold:
                this.iGold += value;
                break;
            case (byte)PackageManager.iEnumReward.YinPiao:
                this.iYinPiao += value;
                break;
            case (byte)PackageManager.iEnumReward.Ingot:
                this.iIngot += value;
                break;
            case (byte)PackageManager.iEnumReward.YueLi:
                this.iYueLi += value;
                break;
            case (byte)PackageManager.iEnumReward.JiangHun:
                this.iJiangHun += value;
                break;
            case (byte)PackageManager.iEnumReward.ZhuFu:
                this.iZhuFu += value;
                break;
            case (byte)PackageManager.iEnumReward.LingLi:
                this.iLingLi += value;
                break;
            case (byte)PackageManager.iEnumReward.TiLi:
                this.iTiLi += value;
                break;
            case (byte)PackageManager.iEnumReward.JiangLing:
                this.iJiangLing += value;
                break;
            case (byte)PackageManager.iEnumReward.NingJing:
                this.iNingJing += value;
                break;
            case (byte)PackageManager.iEnumReward.QianCheng:
                this.iQianCheng += value;
                break;
            case (byte)PackageManager.iEnumReward.ShengLing:
                this.iShengLing += value;
                break;
            case (byte)PackageManager.iEnumReward.WuXingPoint:
                this.iWuXingPoint += value;
                break;
        }
    }

    //目标：将可使用奖励加到用户数值上
    public void AddValueToPlayer(int tipsType, string strFrom = "xx奖励")
    {
        if (aValues == null)
        {
            return;
        }

        for (int i = 0; i < aValues.Length; i++)
        {
            if (aValues[i] > 0)
            {
                Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)i, aValues[i], tipsType);
                Statistics.OnReward(aValues[i], strFrom + ">" + PackageManager.strEnumReward[i]);
            }
        }
    }

    //目标：奖励文字描述
    public string TipsForOneLine()
    {
        if(aValues == null)
        {
            return null;
        }

        string strText = string.Empty;

        for (int i = 0; i < aValues.Length; i++)
        {
            if (aValues[i] > 0)
            {
                strText += PackageManager.strEnumReward[i] + "x" + aValues[i] + "　";
            }
        }

        if(aAwardProps != null)
        {
            for (int i = 0; i < aAwardProps.Length; i++)
            {
                if (aAwardProps[i] == null)
                {
                    continue;
                }

                strText += aAwardProps[i].strName + "x" + aAwardProps[i].iNum + "　";
            }
        }

        return strText;
    }

    /// <summary>
    /// Works like TipsForOneLine but separates entries with newlines. For example, 1000 gold and
    /// two of item A give the gold name followed by "x1000", then a newline, then "Ax2".
    /// </summary>
    public string TipsForPerLine()
    {
        if (aValues == null)
        {
            return null;
        }

        string strText = string.Empty;

        for (int i = 0; i < aValues.Length; i++)
        {
            if (aValues[i] > 0)
            {
                strText += PackageManager.strEnumReward[i] + "x" + aValues[i] + "\n";
            }
        }

        if (aAwardProps != null)
        {
            for (int i = 0; i < aAwardProps.Length; i++)
            {
                if (aAwardProps[i] == null)
                {
                    continue;
                }

                strText += aAwardProps[i].strName + "x" + aAwardProps[i].iNum + "\n";
            }
        }

        // Removes only the last newline, and an empty string is returned unchanged.
        if(strText.Length > 0)
        {
            strText = strText.Remove(strText.Length - 1);
        }

        return strText;
    }
}

/*
 * Holds one applied status effect built from an Effect definition. It records which attributes the
 * effect changes, how many times and how often it fires, its icon and visual ids, and the
 * MilitaryState it is attached to. The constructor copies the definition and derives the timers
 * from the tick interval and the tick count.
 */
using UnityEngine;

public class Buffer : BaseObject {
	public long lRoleId;						// 被添加效果者Id							
	public int iBufId;							// 效果ID
	public EEffectType effectType;				// 效果类型
	public byte skillType;
	public EMiliAttr firProperty;				// 第一生效属性
	public EMiliAttr secProperty;				// 第二生效属性
	public float fFirProValue;					// 第一属性生效时固定值
	public float fSecProValue;					// 第二属性生效时固定值
	public int iMechanic;						// 1:生效固定值, 2:生效百分比
	public byte iMaxTime;						// 持续时间
	public byte iCurTime;						// 当前生效次数
	public string strName;						// 效果名字
	public string strDirections;				// 描述
	public float fInterval;						// 每次生效时间间隔
	public float fSurplusTime;					// 剩余持续时间(表现持续效果剩余时间,用于添加效果是决定长效持续时间)
	public float fDuration;
	public float fAffectTime;					// 剩余生效时间(用于判断是否是下一次生效)
	public Texture2D icon;						// 状态图标
	public string strIcon = string.Empty;
	public float fStartLastingVisual;			// 持续效果表现开始时间
	public int iLastingVisual;					// 持续效果表现
	public int iStartVisual;					// 开始时效果表现
	public int iEndVisual;						// 消失时效果表现
	public string strLastingVisual;
	public string strStartVisual;
	public string strEndVisual;

	public MilitaryState script;	// 被添加者
	public float fFirAffectValue;
	public float fSecAffectValue;
	public WichmannHill hill;

	public bool isAffSecPro;						// 是否影响第二生效属性
	public int iLevel;
	public bool isRemoveWhenHurt;

	public Buffer(Effect ef) {
		if (ef == null) {
			return;
		}

		// Effects whose smallType is ENegativeState are flagged for removal when the holder is
		// hurt.
		isRemoveWhenHurt = ef.smallType == (byte) EAddition.ENegativeState;
		iBufId = ef.iEffectId;
		firProperty = ef.firProperty;
		secProperty = ef.secProperty;
		iMaxTime = ef.maxTimes;
		iMechanic = ef.mechanic;
		iCurTime = 0;
		fInterval = ef.fInterval;

		strIcon = ef.strIcon;
		// An empty or "-1" icon name falls back to "_icon" before the 60 by 60 icon is fetched.
		if (strIcon == string.Empty || strIcon == "-1") {
			strIcon = "_icon";
		}
		icon = Resource.GetIcon(strIcon, 60, 60);

		iLastingVisual = ef.iLastingVisual;
		iStartVisual = ef.iStartVisual;
		iEndVisual = ef.iEndVisual;
		// Total time is interval times tick count. For example, 1.5 s × 4 gives 6 s for
		// fSurplusTime and fDuration, and also for fAffectTime, since iCurTime is 0.
		fSurplusTime = fInterval * iMaxTime;
		fDuration = fInterval * iMaxTime;
		iCurTime = 0;
		fAffectTime = fInterval * (iMaxTime - iCurTime);
		isAffSecPro = ef.isHasSecAffect;
		iLevel = ef.bufferLevel;
	}
}

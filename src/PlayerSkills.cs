using UnityEngine;

/// <summary>
/// 主角技能类
/// </summary>
public class PlayerSkills 
{
	public int iFrom;												//1:自动激活的主动技能 2:武将激活的被动技能 3:构建激活的建筑技能 4:装备技能 5:坐骑加成技能
	/// <summary>
	/// -1 means no table entry has been assigned.
	/// </summary>
	public int iSkillId = -1;										//在审计表中的ID
	public int iBigType;											//大类型
	public int iSecondType;											//小类型
    /// <summary>
    /// Only the picture name is kept here. The texture is filled in later.
    /// </summary>
    public string strPictureName = string.Empty;             //折衷方案，生成具体装备时再生成WWW连接
	public string strName;											//技能名称
	public Texture2D texPicture;								    //技能的图片
    /// <summary>
    /// Grey icon, kept separately from texPicture.
    /// </summary>
    public Texture2D grayTexPicture;                                //灰色图标

	public string strAnimation;										//技能对应播放的动画
	public int iLevel;												//技能等级
	public int iCurExp;												//当前熟练度
	public int iUpdateExp;											//升级所需熟练度
	public string strDes;											//技能的效果描述
	public string strUpDes;											//升级的效果描述
	public int iUpLevel;											//升级对武将等级的需求
	public int iGold;												//升级所花铜钱
	public int iYueLi;												//升级所花阅历


}

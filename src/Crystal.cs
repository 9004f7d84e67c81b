using UnityEngine;

/// <summary>
/// Plain data; icon starts null and nothing here loads it.
/// </summary>
public class Crystal
{
	//表格里面的属性，不可变
	public byte iPos;				//属于哪个位置
	public long lTemplateId;        //物品ID
	public byte iBigType;           //物品大类型：1装备材料
	public byte iMidType;			//中类型
	public byte iSmallType;			//小类型

	public string strName;          //名字
	public string strIcon;          //图标
    public Texture2D icon;

	//可变
	public int iQuality;			//品质
	public int iLevel;				//等级
	public bool isLocked;			//是否被锁定
}

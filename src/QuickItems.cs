using UnityEngine;

/// <summary>
/// A shortcut bar slot holding a skill or an item.
/// </summary>
public class QuickItems : BaseObject
{
    public int iPropsID;              //魂石和orgine的ID
    public int iSkillID;
    /// <summary>
    /// 0 skill, 1 fashion, 2 stone, 3 material. It decides whether iSkillID or iPropsID applies.
    /// </summary>
    public int itemsType;     //0技能,1时装,2魂石,3材料

    public int iCurNum;             //当前数量
    public Texture2D texPicture;    //技能的图片
    public int iXuHao;  //第几个快捷键
    public string strIcon;//图标地址
    public int iPosition;           //1主角武功 2美容 3时装手臂 4时装腿部 5时装头部 6骑射技能 7坐骑装备
    //物品冷却属性
    public float fCoolingTiem;      //物品冷却时间
    /// <summary>
    /// Counts down from fCoolingTiem.
    /// </summary>
    public float fLeftCoolingTime;  //物品剩余冷却时间
    public int iLevel;  //镶嵌的物品叠加数量 
    public bool isCanBeUse = true;
}

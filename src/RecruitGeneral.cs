/*
 * A plain record of a recruitable general: its table ID, name, quality, one attribute type and
 * value pair, and its recruit cost.
 */
using UnityEngine;

/// <summary>
/// 招募武将类 
/// </summary>
public class RecruitGeneral 
{
    public int iPropsID;							//在表中的ID 
    public string strName;
    public byte iQuality;
    public byte iAttrType;
    public int iAttrValue;
    public int iRecruitCost;     //招募花费
}

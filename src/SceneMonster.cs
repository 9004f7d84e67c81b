using UnityEngine;

/// <summary>
/// 场景中的怪物信息
/// </summary>
public class SceneMonster
{
    public int iMonster;				//怪物唯一标识
    public string strName;				//怪物名称
    public int iTemplateId;				//模板怪物ID
    public int iPartition;				//所属的区域ID
    /// <summary>
    /// Index within its group, counting from 0.
    /// </summary>
    public int iSerialNumber;			//怪物序号标识（0,1,2,3,4...）
    public Vector3 bornPos;				//怪物出生位置
    public Vector3 dir;				//这只怪物所朝的方向
    public string strEvent;				//与该对象相关的事件（对话，战斗，商店等）
    public string strAiScript;				//该对象的脚本（巡视，攻击等）
    public string strPatrol;				//巡逻规则
    public int iRefreshTime;				//该怪的刷新时间
    /// <summary>
    /// A float despite the i prefix.
    /// </summary>
    public float iRefreshInter;				//该怪物的刷新时间间隔
    public bool isPartitionBoss;				//是否是区域大Boss
}

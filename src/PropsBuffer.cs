/*
 * A data record for one active buff: its identity, its type pair, its timers and its display
 * strings. lBufferGuid starts at -1 and strIcon starts as an empty string.
 */
using UnityEngine;

public class PropsBuffer
{    
    public long lBufferGuid = -1;
    public PackageManager.emumBufferBigType iBufferType;    //Buffer大类型,BUFEER、
    /// <summary>
    /// The sub-type uses the same emumBufferBigType enum as the main type.
    /// </summary>
    public PackageManager.emumBufferBigType iBufferSecondType;   //Buffer小类型，增加经验buffer等
    public int iBufferLevel;

    public PropsBufferLeftTimeEvent leftTimeEvent;  //Buffer时间轮询
    public PropsBufferUseTimeEvent useTimeEvent;    //Buffer使用轮询
    public float fExpMultiples;         //经验增加倍数
    public int iLeftTime;			    //剩余时间
    public int iMaxTime;			    //最大剩余时间
    public int iMaxStack;               //buffer最大堆叠数量

    public string strIcon = string.Empty;        //道具的小图标
    public Texture2D texIcon;    //道具图标贴图

    public int iUseNum;             //使用次数
    public string strName;			//道具名称
    public string strDes;		    //道具描述

    /// <summary>
    /// strTotalTime and strTotalLeft are separate display strings, and nothing here derives them
    /// from iTotalTime and iTotalLeft.
    /// </summary>
    public int iUseTimeSpace;	//buffer使用间隔
    public int iTotalTime;	//buffer总时间
    public int iTotalLeft;	//buffer剩余总时间

    public string strTotalTime;    //buffer总时间(显示用)
    public string strTotalLeft;    //buffer剩余总时间(显示用)
}

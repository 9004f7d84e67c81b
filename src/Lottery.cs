/*
 * Holds one lottery entry with its reward items, plus a static icon texture cache shared by every
 * Lottery that ClearIcons empties.
 */
using System.Collections.Generic;
using UnityEngine;

public class LotteryItem
{
	public LotteryItemType type;			// 物品类型
	public int value;						// 物品值，可以是道具ID，钱数之类
}
public class Lottery
{
	/// <summary>
	/// Shared by all Lottery instances and keyed by icon name; entries stay until ClearIcons runs.
	/// </summary>
	public static Dictionary<string, Texture> iconTextures = new Dictionary<string, Texture>();
	
	public byte type;						// 该物品抽奖类型
	public string icon;						// 图标
	public string name;						// 物品的名字，显示在界面上的
	public string describe;					// 物品的描述
	public int openLevel;					// 开放级别
	public byte quality;						// 物品品质
	public float cool_down;					// 冷却时间
	public byte time_cost_type;				// 花费类型(大黄蜂需要的是道具，还有其他的比如vip类型)
	public int time_cost_count;				// 花费数目
	public float remain_time;				// 冷却剩余时间
	public List<LotteryItem> lotteryItems = new List<LotteryItem>();// 各个类型的道具
	
	/// <summary>
	/// 里面保存的是这一次，该类型需要使用到的...纯粹是为了使用方便
	/// </summary>
	public List<Props> lotteryProps = new List<Props>();
	
	public static void ClearIcons()
	{
		// Each cached icon is freed through Resource.FreeIcon first, and the dictionary is cleared
		// only after the loop, so it is not changed while it is being enumerated.
		foreach( string name in iconTextures.Keys )
			Resource.FreeIcon( name );
		iconTextures.Clear();
	}
}

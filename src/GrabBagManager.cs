//------------------------------------------------------------------------------
// GrabBagManager.cs
// 乾坤袋管理器
//------------------------------------------------------------------------------

using System.Collections.Generic;
using UnityEngine;

#region -------class--GrabBagManager--------
/// <summary>
/// 乾坤袋管理器
/// </summary>
public class GrabBagManager
{
	#region -------fields------

	/// <summary>
	/// Shared static table keyed by bag type. InitGrabBags rebuilds it from the server reply, and
	/// GrabBag looks bundles up in it when a grab result arrives.
	/// </summary>
	private static Dictionary<int, GrabBag> grabbags = new Dictionary<int, GrabBag>();
	/// <summary>
	/// Set to true only after InitGrabBags has parsed a whole successful reply. Reset clears it
	/// again but leaves the table's entries in place.
	/// </summary>
	private static bool is_inited = false;
	#endregion

	#region -------property-----

	/// <summary>
	/// 乾坤袋表
	/// </summary>
	public static Dictionary<int, GrabBag> GrabBagTable
	{
		// Hands out the live dictionary itself, so changes made by a caller change the manager's
		// own state.
		get { return grabbags; }
	}

	/// <summary>
	/// 是否已经初始化
	/// </summary>
	public static bool IsInited
	{
		get { return is_inited; }
	}
	#endregion

	#region -------method------

	/// <summary>
	/// 初始化乾坤袋数据
	/// </summary>
	/// <param name="msg">Message.</param>
	public static void InitGrabBags(bool isReq, Message msg)
	{
		// One method serves both directions. With isReq true it ignores msg and sends a new
		// request 6500. Otherwise msg is the server's reply and is parsed below.
		if (isReq)
		{
			msg = new Message((short)6500);
			msg.Send();
		}
		else
		{
			// The reply starts with a status short. For -1 and -2 a red tip is shown and the
			// method returns before the table is touched. Any other value falls through to
			// parsing.
			short result = msg.GetShort();
			switch (result)
			{
				default:
					break;
				case -1:
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "初始化乾坤袋数据失败", Color.red));
					return;
				case -2:
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "初始化乾坤袋数据失败,服务器错误", Color.red));
					return;
			}

			// The table is cleared only after the status check passes, so a failed reply keeps the
			// previous data. The reads below must follow the server's field order exactly.
			grabbags.Clear();
			short bagsNum = msg.GetShort();

			for (short i = 0; i < bagsNum; i++)
			{
				GrabBag bag = new GrabBag();
				bag.type = msg.GetInt();
				bag.name = msg.GetString();
				bag.quality = msg.GetByte();

				short bundleNum = msg.GetShort();
				for (short j = 0; j < bundleNum; j++)
				{
					GrabBag.Bundle bundle = new GrabBag.Bundle();
					bundle.count = msg.GetByte();
					bundle.desc = msg.GetString();
					bundle.cost_type = msg.GetByte();
					bundle.cost_value = msg.GetInt();
					bundle.discount = msg.GetFloat();
					bundle.free_grab_remain = msg.GetInt();
					bundle.free_timer_remain = msg.GetInt();
					// Stores the local time at which the server's remaining free-timer value was
					// received. GrabBag refreshes this stamp whenever it replaces that timer.
					bundle.get_data_time = Time.time;
					bag.bundles.Add(bundle);
				}

				// 排序
				bag.bundles.Sort((item1, item2) =>
					{
						// Sorts bundles by count in ascending order, so counts 10, 1, 5 become 1,
						// 5, 10. GrabBag later finds a bundle by this same count.
						return item1.count.CompareTo(item2.count);
					});

				// Dictionary.Add throws if the same bag type appears twice in one reply.
				grabbags.Add(bag.type, bag);
			}

			is_inited = true;
		}
	}

	/// <summary>
	/// 重置
	/// </summary>
	public static void Reset()
	{
		// Only the flag is cleared; the old bags stay in the table until the next successful
		// InitGrabBags clears them.
		is_inited = false;
	}

	/// <summary>
	/// 使用乾坤袋
	/// </summary>
	/// <param name="type">袋子类型ID</param>
	/// <param name="bundle">套装.passed in, passed out</param>
	/// <param name="is_free">是否为免费使用</param>
	/// <param name="msg">Message.</param>
	public static void GrabBag(bool isReq, int type, byte bundle, bool is_free, Message msg)
	{
		if (isReq)
		{
			// The request body is the bag type, the bundle count as a byte, and the free flag as 1
			// or 0. After sending, the request also calls EnableSendingStatus(16501).
			msg = new Message((short)6501);
			msg.PutInt(type);
			msg.PutByte(bundle);
			msg.PutByte((byte)(is_free ? 1 : 0));
			msg.Send();
			MessageHandler.EnableSendingStatus(16501);

		}
		else
		{
			// Statuses -1 to -6 each show their own red tip and return with no cost taken. Going
			// by their texts, these are failure, server error, not enough funds, no bag space, no
			// free uses left and free time not reached.
			short result = msg.GetShort();
			switch (result)
			{
				default:
					break;
				case -1:
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买失败", Color.red));
					return;
				case -2:
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买失败,服务器错误", Color.red));
					return;
				case -3:
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买失败,您的资金不足", Color.red));
					return;
				case -4:
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买失败,包裹空间不足", Color.red));
					return;
				case -5:
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买失败,免费次数已用完", Color.red));
					return;
				case -6:
					Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "购买失败,免费时间未到", Color.red));
					return;
			}

			// The reply echoes type, bundle and free flag and overwrites the parameters, so the
			// reply branch does not rely on the values its caller passed.
			type = msg.GetInt();
			bundle = msg.GetByte();
			is_free = msg.GetByte() == 1;

			byte cost_type = msg.GetByte();
			int cost_value = msg.GetInt();
			int remain_value = msg.GetInt();
			int timer_value = msg.GetInt();

			short materialNum = msg.GetShort();
			// These materials are only passed on to the open GrabBagGUI for display.
			List<WeaponMaterial> materials = new List<WeaponMaterial>();
			for (short k = 0; k < materialNum; k++)
			{
				WeaponMaterial material = new WeaponMaterial();
				material.prop_id = msg.GetInt();
				material.prop_name = msg.GetString();
				material.prop_quality = msg.GetByte();
				material.prop_icon = msg.GetString();
				material.need_num = msg.GetShort();
				materials.Add(material);
			}
			
			// 扣费
			if (type != 0 && cost_value != 0)
			{
				// Currency is deducted locally only when both the type and the cost are nonzero,
				// so a reply with cost 0 deducts nothing. cost_type indexes both the reward name
				// table and the player value enum.
				Statistics.UseCoins("[乾坤袋抽卡]", 1, PackageManager.strEnumReward[cost_type], cost_value);
				Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)cost_type, -cost_value);
			}

			// 设置数据
			if (!GrabBagTable.ContainsKey(type)) return;

			// The bundle is matched by count, the same key used for sorting in InitGrabBags. The
			// check for an unknown type or count comes after the cost has already been deducted.
			GrabBag.Bundle item = GrabBagTable[type].bundles.Find(x => (x.count == bundle));
			if (item == null) return;
			// The remaining free uses are always refreshed. The free timer and its local time
			// stamp are replaced only when this grab was a free one.
			item.free_grab_remain = remain_value;
			if (is_free)
			{
				item.free_timer_remain = timer_value;
				item.get_data_time = Time.time;
			}

			// The drawn props are shown only if the grab bag window is currently open.
			GrabBagGUI grabBagGUI = (GrabBagGUI)Control.guiManager.FindGUI(GUIDef.GUI_GrabBagGUI);
			if (grabBagGUI != null)
			{
				grabBagGUI.ShowProps(materials, GrabBagTable[type], item);
			}
		}
	}
	#endregion

}
#endregion

using UnityEngine;
using System.Collections.Generic;
using System;

public class WeaponForgeManager
{
	#region 静态数据表
	private static Dictionary<int, WeaponData> weapons_static_data = new Dictionary<int, WeaponData>();
	public static Dictionary<int, WeaponData> WeaponsStatic
	{
		get { return weapons_static_data; }
	}

	// 加载静态数据
	public static void LoadStaticData()
	{
		if (weapons_static_data.Count > 0)
			return;

		FileIO dataFile = new FileIO("d", "ti_dazao_wupin.dat", true);
		if (dataFile.CheckFile())
		{
			Dictionary<int, string> resDict = null;
			try
			{
				weapons_static_data.Clear();
				short count = dataFile.GetShort();
				for (short i = 0; i < count; i++)
				{
					WeaponData data = new WeaponData();

					// 基础信息
					data.weapon_id = dataFile.GetInt();             // 显示用物品ID,显示用物品表里找
					data.name = dataFile.GetString();               // 神兵名称
					int uiResID = dataFile.GetInt();                // UI图片资源ID
					data.icon_file = MechanismManager.GetResource(uiResID, ref resDict);
					int modelResID = dataFile.GetInt();             // 模型资源ID
					data.model_file = MechanismManager.GetResource(modelResID, ref resDict);
					data.desc = dataFile.GetString();               // 神兵简述介绍
					data.quality = dataFile.GetByte();              // 神兵品阶(物品品质)
					dataFile.GetFloat();                            // 基础星级经验
					dataFile.GetFloat();                            // 经验递增系数
					data.max_intensify_level = dataFile.GetByte();  // 神兵强化最高等级
					dataFile.GetString();                           // 成长属性(没用)
					dataFile.GetString();                           // 强化属性(没用)
					data.max_star_level = dataFile.GetByte();       // 星级最高等级
					dataFile.GetInt();
					dataFile.GetInt();
					data.unlock_cost_num = dataFile.GetInt();
					data.unlock_tip = dataFile.GetString();         // 神兵未解锁提示文字
					data.forge_cost_type = dataFile.GetByte();      // 打造类型
					data.forge_cost_num = dataFile.GetInt();        // 打造所需费用

					// 打造所需材料
					for (int j = 0; j < 7; j++)
					{
						dataFile.GetInt();                          // 打造材料物品ID
						dataFile.GetShort();                        // 打造材料消耗数量
					}

					// 模型绑定信息
					string strBindBones = dataFile.GetString();     // 绑定骨架（以"|"分隔多骨架绑定）
					data.bind_bones = strBindBones.Split('|');
					strBindBones = dataFile.GetString();            // 缩放（以"|"分隔多骨架绑定的大小缩放）   
					string[] bind_bone_scale = strBindBones.Split('|');
					data.scales = new float[Mathf.Max(bind_bone_scale.Length, data.bind_bones.Length)];
					for (int j = 0; j < data.scales.Length; j++)
					{
						if(bind_bone_scale.Length > j)
							float.TryParse(bind_bone_scale[j], out data.scales[j]);
						if(data.scales[j] == 0) data.scales[j] = 1f;
					}

					// 多骨骼绑定主副骨架位置关系（欧拉角）
					strBindBones = dataFile.GetString();
					string[] bind_bone_eular = strBindBones.Split('|');
					data.eulars = new Vector3[Mathf.Max(bind_bone_eular.Length, data.bind_bones.Length)];
					for (int j = 0; j < bind_bone_eular.Length; j++)
					{
						string[] strEular = bind_bone_eular[j].Split(',');
						if (strEular.Length == 3)
						{
							data.eulars[j] = Vector3.zero;
							float.TryParse(strEular[0], out data.eulars[j].x);
							float.TryParse(strEular[1], out data.eulars[j].y);
							float.TryParse(strEular[2], out data.eulars[j].z);
						}
					}

					// 多骨骼绑定主副骨架位置关系（偏移量）
					strBindBones = dataFile.GetString();   
					string[] bind_bone_offset = strBindBones.Split('|');
					data.offsets = new Vector3[Mathf.Max(bind_bone_offset.Length, data.bind_bones.Length)];
					for (int j = 0; j < bind_bone_offset.Length; j++)
					{
						string[] strOffset = bind_bone_offset[j].Split(',');
						if (strOffset.Length == 3)
						{
							data.offsets[j] = Vector3.zero;
							float.TryParse(strOffset[0], out data.offsets[j].x);
							float.TryParse(strOffset[1], out data.offsets[j].y);
							float.TryParse(strOffset[2], out data.offsets[j].z);
						}
					}

					// 模型的基础属性
					data.begin_attribute = new WeaponAttribute();
					data.begin_attribute.Hp = dataFile.GetInt();                    // 生命
					data.begin_attribute.Mp = dataFile.GetInt();                    // 内力
					data.begin_attribute.HpAdd = dataFile.GetInt();                 // 生命回复
					data.begin_attribute.MpAdd = dataFile.GetInt();                 // 内力回复
					data.begin_attribute.Attack = dataFile.GetInt();                // 攻击
					data.begin_attribute.Defense = dataFile.GetInt();               // 防御
					data.begin_attribute.AttackInterval = dataFile.GetFloat();      // 攻击间隔
					data.begin_attribute.MoveSpeed = dataFile.GetFloat();           // 移动速度
					data.begin_attribute.PoFang = dataFile.GetInt();                // 破防
					data.begin_attribute.Hit = dataFile.GetInt();                   // 命中
					data.begin_attribute.Dodge = dataFile.GetInt();                 // 闪避
					data.begin_attribute.Crit = dataFile.GetInt();                  // 暴击

					data.max_deadline = dataFile.GetInt();							// 耐久上限
					weapons_static_data.Add(data.weapon_id, data);
				}
			}
			catch (Exception ex)
			{
#if UNITY_EDITOR
				Debug.LogError("WeaponForge 数据文件读取出错! ===>> " + ex.Message);
#endif
			}
			if (resDict != null)
				resDict.Clear();
			resDict = null;
		}
		else
		{
#if UNITY_EDITOR
			Debug.LogError("WeaponForge 数据文件不存在!");
#endif
		}
		dataFile.Close();
	}
	#endregion

	#region 动态数据接口
	private static List<WeaponState> weapons_state = new List<WeaponState>();
	public static List<WeaponState> WeaponsState
	{
		get { return weapons_state; }
    }
    
	private static WeaponAttribute player_total_attributes = new WeaponAttribute();
	public static WeaponAttribute PlayerTotalAttributes
	{
		get { return player_total_attributes; }
	}

	// 重置
	public static void Reset()
	{
		player_total_attributes.Reset();
		weapons_state.Clear();
	}

    //排序规则
    static Comparison<WeaponState> ks;

	// 对所有已打造神兵的属性计算叠加值
	private static void CollectTotalAttributes()
	{
		// 先重置总属性
		player_total_attributes.Reset();

		// 再进行属性总和
		foreach (var item in weapons_state)
		{
			if (item.curr_attribute != null) 
			{
				player_total_attributes = player_total_attributes + item.curr_attribute;
			}
		}

		// 计算总属性战力
		player_total_attributes.force = CalWeaponAttributesForce(player_total_attributes);
	}

	// 向目标属性中添加指定的属性
	public static void AddAttribute(ref WeaponAttribute dest, byte type, float value)
	{
		if (dest == null)
			dest = new WeaponAttribute();
		dest.SetAttribute(type, value);
	}
	
	// 设置目标的属性值
	public static void SetAttribute(ref WeaponAttribute dest, byte type, float value)
	{
		if (dest == null)
			dest = new WeaponAttribute();
		dest.SetAttribute(type, value);
	}
	#endregion

	#region 请求获取玩家神兵数据
	/// <summary>
	/// 请求获取玩家神兵数据
	/// </summary>
	public static void GetWeaponsData(bool isReq, Message msg = null)
	{
		if (isReq)
		{
			msg = new Message(6300);
			msg.Send();
			MessageHandler.EnableSendingStatus(16300);
		}
		// 请求获取玩家神兵数据
		else
		{
			// 状态
			short state = msg.GetShort();
			if (state == 0)
			{

			}
			else if (state == -1) 
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "获取神兵数据失败", Color.red, false));
				return;
			}
			else if (state == -2)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "获取神兵数据失败,服务器错误", Color.red, false));
				return;
			}

			weapons_state.Clear();
            // 玩家已出现的神兵列表
			short count = msg.GetShort();
			for (short i = 0; i < count; i++)
			{
				WeaponState state_1 = new WeaponState();

				// 神兵适用的武将基础ID, 根据配置表判断是什么神兵
				state_1.weapon_id = msg.GetInt();

				// 神兵是否装备 
				state_1.is_equiped = (msg.GetByte() == 1);

				// 拿取神兵的静态数据
				if (weapons_static_data.ContainsKey(state_1.weapon_id))
				{
					state_1.weapon_data = weapons_static_data[state_1.weapon_id];
				}

				// 清空打造材料，重新收集
				if (state_1.weapon_data != null)
					state_1.weapon_data.forge_materials.Clear();

				// 收集神兵的打造材料
				short num = msg.GetShort();
				for (short ii = 0; ii < num; ii++)
				{
					WeaponMaterial data = new WeaponMaterial();

					data.prop_id = msg.GetInt();
					data.prop_icon = msg.GetString();
					data.prop_quality = msg.GetByte();
					data.need_num = msg.GetShort();
					data.curr_num = Control.packageManager.GetPropsNumByID(data.prop_id, 1);

					if (state_1.weapon_data != null)
						state_1.weapon_data.forge_materials.Add(data);
				}

				// 消耗类型及数量
				byte cost_type = msg.GetByte();
				int cost_num = msg.GetInt();
				if (state_1.weapon_data != null)
				{
					state_1.weapon_data.forge_cost_type = cost_type;
					state_1.weapon_data.forge_cost_num = cost_num;
				}

				// 打造状态
                state_1.state = (WeaponState.State)msg.GetShort();

                //星级
                state_1.curr_stars = msg.GetShort();

                //下一等级升级星经验
                state_1.next_star_exp = msg.GetInt();

                //当前星经验
                state_1.curr_star_exp = msg.GetInt();

                //当前强化等级
                state_1.curr_intensify = msg.GetShort();

                //下一等级强化需求的等级
                state_1.next_intensify_level_req = msg.GetShort();

                // 当前的持久度
                state_1.curr_deadline = msg.GetInt();

                //获取本次请求数据时的时间
                state_1.get_data_time = Mathf.FloorToInt(Time.time);

				// 当前等级所拥有的属性
                short attnum = msg.GetShort();
                for (short ii = 0; ii < attnum; ii++)
				{
					byte at_type = msg.GetByte();
					float at_value = msg.GetFloat();
					WeaponForgeManager.SetAttribute(ref state_1.curr_attribute, at_type, at_value);
				}

				// 下一星级所属属性
                attnum = msg.GetShort();
                for (short ii = 0; ii < attnum; ii++)
				{
					byte at_type = msg.GetByte();
					float at_value = msg.GetFloat();
					WeaponForgeManager.SetAttribute(ref state_1.next_star_att, at_type, at_value);
				}

				// 下一强化等级所属属性
                attnum = msg.GetShort();
                for (short ii = 0; ii < attnum; ii++)
				{
					byte at_type = msg.GetByte();
					float at_value = msg.GetFloat();
					WeaponForgeManager.SetAttribute(ref state_1.next_intensify_att, at_type, at_value);
				}

				if (state_1.weapon_data != null)
					weapons_state.Add(state_1);
			}

			// 按神兵品阶排序
			weapons_state.Sort((item1, item2) => item1.weapon_data.quality.CompareTo(item2.weapon_data.quality));

			// 重新计算总属性值
			CollectTotalAttributes();

			// 如果界面还在，则重新刷新预览的神兵
			WeaponForgeGUI gui = Control.guiManager.FindGUI(GUIDef.GUI_WeaponFrogeGUI) as WeaponForgeGUI;
			if (gui != null)
			{
				gui.SetDefaultDisplay();
			}

		}
	}
	#endregion

	#region 请求解锁神兵数据
	/// <summary>
	/// 请求解锁神兵
	/// </summary>
	public static void UnlockWeapon(bool isReq, int weapon_id, Message msg = null)
	{
		// 请求解锁神兵
		if (isReq)
		{
			msg = new Message(6301);
			msg.PutShort(1);					// 类型(此接口为单个解锁,预留批量接口)
			msg.PutInt(-1);						// 预留扩展参数
			msg.PutInt(weapon_id);				// 武将ID
			msg.Send();
			MessageHandler.EnableSendingStatus(16301);
		}
		// 解锁状态
		else
		{
			// 状态
			short state = msg.GetShort();
			if (state == 0)
			{

			}
			else if (state == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "解锁神兵失败！", Color.red, false));
				return;
			}
			else if (state == -2)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "解锁神兵失败,服务器错误！", Color.red, false));
				return;
			}
			else if (state == -3)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "解锁神兵失败,金元宝不足！", Color.red, false));
				return;
			}
            else if (state == -4)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "该神兵已解锁！", Color.red, false));
                return;
            }

            // 处理成功解锁的情况
            short flag_type = msg.GetShort();           // 返回的类型
			weapon_id = msg.GetInt();                   // 解锁的神兵对象
			int cost_num = msg.GetInt();				// 扣费额度
			if (cost_num > 0)
			{
				Control.playerManager.AddOrReduceExpAndMoney(0, 0, -cost_num, 0, 2);
				Statistics.UseCoins("[神兵解锁]", 1, "金元宝", cost_num);
			}

			if (weapons_state != null && weapons_state.Count > 0)
			{
				// 在已打造列表中查找对应的神兵，改变其状态
				WeaponState weapon_state = weapons_state.Find(s => { return s.weapon_id == weapon_id; });
				if (weapon_state == null) return;

				weapon_state.state = WeaponState.State.UnLocked;
			}

			Control.guiManager.OpenGUI(new ShowInfoGUI(true, "恭喜您！\n\n解锁了新的神兵！", string.Empty, null));
		}
	}
	#endregion

	#region 请求神兵打造及强化
	/// <summary>
	/// 请求神兵打造和强化
	/// </summary>
	public static void ForgeIntensifyWeapon(bool isReq, int weapon_id, Message msg = null)
	{
		// 请求打造或强化
		if (isReq)
		{
			msg = new Message(6302);
			msg.PutInt(weapon_id);			// 武将ID
			msg.Send();
			MessageHandler.EnableSendingStatus(16302);
		}
		// 强化处理状态
		else
		{
			// 状态
			short state = msg.GetShort();
			if (state == 0)
			{

			}
			else if (state == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "神兵打造（强化）失败！", Color.red, false));
				return;
			}
			else if (state == -2)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "神兵打造（强化）失败,服务器错误！", Color.red, false));
				return;
			}
			else if (state == -3)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "该神兵尚未解锁！", Color.red, false));
				return;
			}
			else if (state == -4)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "您的资金不足！", Color.red, false));
				return;
			}
			else if (state == -5)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "您的材料不足！", Color.red, false));
				return;
			}
			else if (state == -6)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "该神兵已强化至最高等级！", Color.red, false));
				return;
			}
            else if (state == -7)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "角色等级不足，无法继续强化！", Color.red, false));
                return;
            }

			weapon_id = msg.GetInt();           // 访问到的武将ID
			WeaponState weapon_state = weapons_state.Find(s => { return s.weapon_id == weapon_id; });
			if (weapon_state == null) return;

            if (weapon_state.state == WeaponState.State.Forged && weapon_state.weapon_data.max_deadline <= 0)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "强化成功！", CommonText.textColors[10], false));
            }
            else
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "打造成功！", CommonText.textColors[10], false));
            }

			byte cost_type = msg.GetByte();               // 消耗的物资类型
			int cost_num = msg.GetInt();                // 消耗的物资数量
			weapon_state.curr_intensify = msg.GetShort();                               // 当前的强化等级
			weapon_state.next_intensify_level_req = msg.GetShort();                     // 下一强化需要的等级
			weapon_state.state = WeaponState.State.Forged;                              // 已铸造
            weapon_state.next_star_att = null;                                          // 多星属性-清空，根据接下来的数据重新添加
            weapon_state.next_intensify_att = null;                                     // 多强化属性-清空，根据接下来的数据重新添加

			// 当前等级所拥有的属性
            short attnum = msg.GetShort();
            for (short ii = 0; ii < attnum; ii++)
			{
				byte at_type = msg.GetByte();
				float at_value = msg.GetFloat();
				WeaponForgeManager.SetAttribute(ref weapon_state.curr_attribute, at_type, at_value);
			}
			
			// 下一星级所属属性
            attnum = msg.GetShort();
            for (short ii = 0; ii < attnum; ii++)
			{
				byte at_type = msg.GetByte();
				float at_value = msg.GetFloat();
				WeaponForgeManager.SetAttribute(ref weapon_state.next_star_att, at_type, at_value);
			}

			// 下一强化等级所属属性
            attnum = msg.GetShort();
            for (short ii = 0; ii < attnum; ii++)
			{
				byte at_type = msg.GetByte();
				float at_value = msg.GetFloat();
				WeaponForgeManager.SetAttribute(ref weapon_state.next_intensify_att, at_type, at_value);
			}
			// 刷新持久度
			weapon_state.curr_deadline = msg.GetInt(); 			// 当前的持久度
			CollectTotalAttributes();

			// 如果已经打造的是已装备的神兵，则更新其数据
			Control.playerManager.AddOrReducePlayerValue((PlayerManager.EnumPlayerValue)cost_type, -cost_num, 3);
			Statistics.UseCoins("[神兵打造（强化）]", 1, PackageManager.strEnumReward[cost_type], cost_num);
			if (weapon_state.is_equiped)
			{
				PlayerManager.player.iWeaponID = weapon_id;
				PlayerManager.player.iWeaponIntensify = weapon_state.curr_intensify;
				SetWeaponToActor(PlayerManager.player.id, weapon_id, weapon_state.curr_intensify);

			}
			// 如果主界面正开着，则同时刷新预览模型
			WeaponForgeGUI gui = Control.guiManager.FindGUI(GUIDef.GUI_WeaponFrogeGUI) as WeaponForgeGUI;
			if (gui != null)
			{
				WeaponForgeManager.SetWeaponToEvent(new PreviewWeaponEvent(gui), weapon_id, weapon_state.curr_intensify);
			}

			Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
        }
	}
	#endregion 

	#region 请求升级神兵星级
	/// <summary>
	/// 请求升级神兵星级
	/// </summary>
	public static void UpgradeWeaponStar(bool isReq, int weapon_id, long guid, short num, Message msg)
	{
		// 请求升级神兵星级
		if (isReq)
		{
			WeaponState weapon_state = weapons_state.Find(state => { return state.weapon_id == weapon_id; });
			if (weapon_state != null && weapon_state.weapon_data != null)
			{
				if (weapon_state.curr_stars == weapon_state.weapon_data.max_star_level)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "已达最高星级,无法升星！", Color.red, false));
					return;
				}
			}
			else
			{

			}

			msg = new Message(6303);
			msg.PutInt(weapon_id);
			msg.PutLong(guid);				// 物品的GUID
			msg.PutShort(num);				// 一次使用多少个物品
			msg.Send();
			MessageHandler.EnableSendingStatus(16303);
		}
		// 处理服务器反馈状态
		else
		{
			// 状态
			short state = msg.GetShort();
			if (state == 0)
			{

			}
			else if (state == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "升星失败！", Color.red, false));
				return;
			}
			else if (state == -2)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "升星失败,服务器错误！", Color.red, false));
				return;
			}
			else if (state == -3)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "升星失败,金元宝不足！", Color.red, false));
				return;
			}
			else if (state == -4)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "升星失败,您的资金不足！", Color.red, false));
				return;
			}
			else if (state == -5)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "升星失败,已达最高星级！", Color.red, false));
				return;
			}

			weapon_id = msg.GetInt();

			WeaponState weapon_state = weapons_state.Find(st => { return st.weapon_id == weapon_id; });
			if (weapon_state == null) return;

			int old_star_exp = weapon_state.curr_star_exp;	// 记录升星之前的经验值
			int old_stars = weapon_state.curr_stars;		// 记录升星之前的星级

			// 升星是必然的，经验值一定会增加，所以在此直接赋值
			weapon_state.curr_stars = msg.GetShort();                                   // 当前的星级
			weapon_state.curr_star_exp = msg.GetInt();                                  // 当前的星级经验
			weapon_state.next_star_exp = msg.GetInt();                                  // 下一星级所需的星级经验
			weapon_state.next_star_att = null;                                          // 多星属性-清空，根据接下来的数据重新添加
			weapon_state.next_intensify_att = null;                                     // 多强化属性-清空，根据接下来的数据重新添加
			old_star_exp = weapon_state.curr_star_exp - old_star_exp;					// 得到本次升星增加的经验值
			
			// 当前等级所拥有的属性
            short attnum = msg.GetShort();
            for (short ii = 0; ii < attnum; ii++)
			{
				byte at_type = msg.GetByte();
				float at_value = msg.GetFloat();
				WeaponForgeManager.SetAttribute(ref weapon_state.curr_attribute, at_type, at_value);
			}

			// 下一星级所属属性
            attnum = msg.GetShort();
            for (short ii = 0; ii < attnum; ii++)
			{
				byte at_type = msg.GetByte();
				float at_value = msg.GetFloat();
				WeaponForgeManager.SetAttribute(ref weapon_state.next_star_att, at_type, at_value);
			}
			
			// 下一强化等级所属属性
            attnum = msg.GetShort();
            for (short ii = 0; ii < attnum; ii++)
			{
				byte at_type = msg.GetByte();
				float at_value = msg.GetFloat();
				WeaponForgeManager.SetAttribute(ref weapon_state.next_intensify_att, at_type, at_value);
			}

			CollectTotalAttributes();

			// 返回消耗材料的类型及数量(扣费已在锻造装备中同步)
			guid = msg.GetLong();
			num = msg.GetShort();
			Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, string.Format("获得经验+{0}", old_star_exp), Color.green, false));

			if (weapon_state.curr_stars > old_stars) 
			{
				Control.audioManager.PlayUISound("ui/sg_yx_chenggong", false);
            }
		}
	}
	#endregion

	#region 神兵装备与幻化
	/// <summary>
	/// 请求更换正在装备的神兵或幻化
	/// </summary>
	public static void EquipWeapon(bool isReq, int weapon_id, Message msg = null)
	{
		// 请求更换正在装备的神兵或幻化
		if (isReq)
		{
			msg = new Message(6304);
			msg.PutInt(weapon_id);
			msg.Send();
			MessageHandler.EnableSendingStatus(16304);
		}
		// 处理服务器反馈状态
		else
		{
			// 状态
			short state = msg.GetShort();
			if (state == 0)
			{

			}
			else if (state == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "装备神兵失败！", Color.red, false));
				return;
			}
			else if (state == -2)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "装备神兵失败,服务器错误！", Color.red, false));
				return;
			}
			else if (state == -3)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "装备神兵失败,您尚未打造该神兵！", Color.red, false));

				return;
			}
			weapon_id = msg.GetInt();
			bool flag = msg.GetByte() == 1;
			foreach (var item in weapons_state)
			{
				item.is_equiped = false;
			}

			WeaponState weaponstate = weapons_state.Find(state1 => { return state1.weapon_id == weapon_id; });
			if (weaponstate == null) return;
			weaponstate.is_equiped = flag;

			// 记录是否装备成功，应用到玩家模型上
			if (flag == true)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "成功装备神兵！", CommonText.textColors[10], false));
				PlayerManager.player.iWeaponID = weapon_id;                                 // 当前装备武将的基础ID
				PlayerManager.player.iWeaponIntensify = weaponstate.curr_intensify;
				SetWeaponToActor(PlayerManager.player.id, weapon_id, weaponstate.curr_intensify);

			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "成功卸下神兵!", CommonText.textColors[10], false));
				PlayerManager.player.iWeaponID = PlayerManager.player.iGeneralID;
				PlayerManager.player.iWeaponIntensify = weaponstate.curr_intensify;
				SetWeaponToActor(PlayerManager.player.id, PlayerManager.player.iGeneralID, weaponstate.curr_intensify);
            }
        }

	}
	#endregion 

	#region 玩家神兵同步
	/// <summary>
	/// 处理玩家神兵同步
	/// </summary>
	public static void HandlePlayerWeaponSyn(Message msg)
	{
		// 状态
		short state = msg.GetShort();
		if (state == 0)
		{

		}
		else if (state == -1)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "玩家神兵同步错误！", Color.red, false));
			return;
		}
		else if (state == -2)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "玩家神兵同步,服务器错误！", Color.red, false));
			return;
		}
        int player_id = msg.GetInt();
        int weapon_id = msg.GetInt();
        short weapon_intensify = msg.GetShort();
        SetWeaponToActor(player_id, weapon_id, weapon_intensify);
	}
	#endregion 

	#region 查看其他玩家的神兵
	/// <summary>
	/// 查看其他玩家的神兵
	/// </summary>
	public static void ViewPlayerWeapons(bool isReq, int player_id, Message msg)
	{
		// 请求
		if (isReq)
		{
			if (player_id < 0)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 2, "错误的玩家对象！", Color.red, false));
				return;
			}
			msg = new Message(6306);
			msg.PutInt(player_id);
			msg.Send();
			MessageHandler.EnableSendingStatus(16306);
		}

		// 反馈
		else
		{
			// 状态
			short state = msg.GetShort();
			if (state == 0)
			{

			}
			else if (state == -1)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 3, "获取玩家神兵数据错误！", Color.red, false));
				return;
			}
			else if (state == -2)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 3, "获取玩家神兵数据,服务器错误！", Color.red, false));
				return;
			}
			else if (state == -3)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(01, 3, "错误的玩家对象！", Color.red, false));
				return;
            }
            else if (state == -4)
            {
                Control.guiManager.OpenGUI(new TipsInfoGUI(01, 3, "该角色尚未打造任何神兵！", Color.red, false));
                return;
            }

			player_id = msg.GetInt();

			// 收取神兵数据
			short count = msg.GetShort();
			if (count > 0)
			{
				List<WeaponState> weapon_datas = new List<WeaponState>();
				for (short i = 0; i < count; i++)
				{
					WeaponState state_2 = new WeaponState();
					state_2.weapon_id = msg.GetInt();					// 神兵的基础ID
					state_2.curr_stars = msg.GetShort();				// 神兵当前星级
					state_2.curr_intensify = msg.GetShort();		    // 神兵当前强化等级
					
					// 神兵当前的属性
					state_2.curr_attribute = new WeaponAttribute();
					short attnum = msg.GetShort();
					for (short ii = 0; ii < attnum; ii++)
					{
						byte type = msg.GetByte();
						float att_value = msg.GetFloat();
						state_2.curr_attribute.AddAttribute(type, att_value);
					}
					state_2.curr_attribute.force = CalWeaponAttributesForce(state_2.curr_attribute);//神兵属性战力

					//神兵静态数据
					if (weapons_static_data.ContainsKey(state_2.weapon_id))
					{
						state_2.weapon_data = weapons_static_data[state_2.weapon_id];
					}
					else
					{
						continue;
					}

					weapon_datas.Add(state_2);
				}

				// 查看其他玩家的神兵，传入缓存数据
				OtherPlayerWeaponGUI gui = Control.guiManager.FindGUI(GUIDef.GUI_OtherPlayerWeaponGUI) as OtherPlayerWeaponGUI;
				if (gui != null)
				{
					gui.SetWeaponDatas(weapon_datas);
				}
			}
		}
	}
	#endregion

	#region 静态辅助方法
	/// <summary>
	/// 计算神兵的属性战力
	/// </summary>
	public static int CalWeaponAttributesForce(WeaponAttribute attribute)
	{
		if (attribute == null)
			return 0;

		if (EquipmentManager.dicEquipScoreFactor == null || EquipmentManager.dicEquipScoreFactor.Count <= 0)
		{
			Control.equipmentManager.InitEquipScoreFactor();
		}

		if (EquipmentManager.dicEquipScoreFactor == null)
		{
			return 0;
		}

		int num = 0;
		if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[3]))
		{
			num += Mathf.FloorToInt(attribute.Hp * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[3]]);//生命

		}

		if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[5]))
		{
			num += Mathf.FloorToInt(attribute.HpAdd * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[5]]);//生命回复

		}


		if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[4]))
		{
			num += Mathf.FloorToInt(attribute.Mp * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[4]]);//内力


		}

		if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[6]))
		{
			num += Mathf.FloorToInt(attribute.MpAdd * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[6]]);//内力回复

		}

		if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[7]))
		{
			num += Mathf.FloorToInt(attribute.Attack * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[7]]);//攻击

		}

		if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[8]))
		{
			num += Mathf.FloorToInt(attribute.Defense * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[8]]);//防御

		}

		if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[14]))
		{
			num += Mathf.FloorToInt(attribute.Crit * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[14]]);//暴击

		}

		if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[13]))
		{
			num += Mathf.FloorToInt(attribute.Dodge * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[13]]);//闪避

		}

		if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[11]))
		{
			num += Mathf.FloorToInt(attribute.PoFang * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[11]]);//破防

		}

		if (EquipmentManager.dicEquipScoreFactor.ContainsKey(PackageManager.iEnumAttr[12]))
		{
			num += Mathf.FloorToInt(attribute.Hit * EquipmentManager.dicEquipScoreFactor[PackageManager.iEnumAttr[12]]);//命中

		}

		return num;
	}

	/// <summary>
	/// 把指定神兵数据和神兵强化属性赋给指定接口处理
	/// </summary>
	public static void SetWeaponToEvent(IWeaponEvent handle, int weapon_id, short weapon_intensify)
	{
		if (!weapons_static_data.ContainsKey(weapon_id))
			return;
		
		WeaponData data = weapons_static_data[weapon_id];
		for (int i = 0; i < data.bind_bones.Length; i++)
		{
			BornSync born = new BornSync();
			born.bigType = 11;
			born.smallType = 2155;
			born.weaponEvent = handle;
			born.templateId = weapon_id;
			born.name = data.name;
			born.modelName = data.model_file;
			born.strBlindBone = data.bind_bones[i];
			born.scale = Vector3.one * data.scales[i];
			born.dir = data.eulars[i];
			born.position = data.offsets[i];
			born.enhancedLevel = weapon_intensify;
			born.level = data.max_intensify_level;
			Control.actorManager.SetActorBornSyncState(born);
		}
	}

	/// <summary>
	/// 把指定神兵数据和神兵强化属性模型化到指定武将身上
	/// </summary>
	public static void SetWeaponToActor(long actor_id, int weapon_id, short weapon_intensify)
	{
		SetWeaponToEvent(new WeaponToActorEvent(actor_id), weapon_id, weapon_intensify);
	}

	// 神兵映射场景武将接口
	private class WeaponToActorEvent : IWeaponEvent
	{
		private long actor_id;
		public WeaponToActorEvent(long actor_id)
		{
			this.actor_id = actor_id;
		}

		public bool OnSetWeapon(GameObject weapon, BornSync born)
		{
			if (!Control.actorManager.allActorScript.ContainsKey(actor_id))
			{
				return false;
			}
			MilitaryState actor = Control.actorManager.allActorScript[actor_id] as MilitaryState;
			return actor.SetWeapon(weapon, born);
        }
	}
	#endregion
}

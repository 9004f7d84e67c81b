/*
 * Shows a scrolling member list for the guild whose id is passed in, with a VIP icon, name, level,
 * duty and force rank on each row. Init loads twelve VIP icons, asks GuildManager for the members
 * and builds a Slide over the list area. Draw reads GuildManager.MemberCache every frame, so rows
 * appear whenever the cache holds an entry for guildID. Clicking a row stores that member in
 * select_player and sends GUIEvent_1 through GUIEvent, which builds the player popup menu. Close
 * releases the layout and the VIP icons, and calls Free on each cached member unless the guild is
 * the player's own.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class GuildInfoGUI : IGUI
{
	private GuiData guiData; 
	private GUIResource guiRes;	
	
	/// <summary>
	/// Scroll state for the member list. Init builds it over rect 1 shifted into screen space and
	/// gives it the row height. Its CurrSlidePos offsets every row in Draw.
	/// </summary>
	private Slide slide;
	
	// vip等级图片
	private Texture[] vip_icons;
	
	/// <summary>
	/// Member of the last clicked row. It is kept after the click so that GUIEvent can build the
	/// menu for it.
	/// </summary>
	private GuildMember select_player = null;
	
	/// <summary>
	/// Guild whose members are listed, used as the MemberCache key in Draw and Close. It stays -1
	/// until the constructor sets it.
	/// </summary>
	private int guildID = -1;
	
	public GuildInfoGUI(int guild_id)
	{
		guildID = guild_id;
	}
	
	public void Init()
	{
		guiRes = new GUIResource("GuildInfoGUI", true);
		
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_GuildInfoGUI;	
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		
		// Slot i-1 holds the icon for VIP level i, so vip_3 lands in index 2. Draw relies on this
		// when it indexes by vip_level-1.
		vip_icons = new Texture[12];
		for (int i = 1; i < 13; i++)
		{
			vip_icons[i-1] = Resource.GetIcon("vip_" + i, 60, 60);
		}
		
		// 获取军团成员
		GuildManager.GetGuildMembers(true, guildID, null);
		
		// 滚动条控制类
		slide = new Slide(new Rect(guiData.x + guiRes.rects[1].x, guiData.y + guiRes.rects[1].y,guiRes.rects[1].width,guiRes.rects[1].height) 
			,Control.inputManager,guiRes.rects[CommonValue.GUI_guildinfo_30_memberbg].height,SlideType.UpDown,1000f);
	}
	
	/// <summary>
	/// Open only flips the show flag, so Init must already have created guiData.
	/// </summary>
	public void Open()
	{
		guiData.isShow = true;
	}

	public void Close()
	{
		guiData.isShow = false;

		// Releases what Init loaded; the twelve icon names freed below are the same ones Init
		// loaded.
		guiRes.Free();
		
		// 清空图片列表
		for (int i = 1; i < 13; i++)
		{
			Resource.FreeIcon("vip_" + i);
		}
		
		// 清空
		vip_icons = null;
		
		// 释放军团成员
		if (guildID != GuildManager.PlayerGuild.guildID)
		{
			List<GuildMember> members = null;
	        if (GuildManager.MemberCache.ContainsKey(guildID))
	        {
	            members = GuildManager.MemberCache[guildID];
	        }
			
			if (members != null)
			{
				foreach (GuildMember m in members)
				{
					m.Free();
				}
			}
		}
	}
	
	public void Action()
	{
		// The Slide only takes input while this window has focus.
		slide.Enable = guiData.isFocus;
		slide.Update();
	}
	
	public void Draw()
	{
		if ((guiData != null)&&(guiData.isShow))
		{
			// GUI.enabled follows the focus flag only while this window is drawn and is restored
			// afterwards, so GUIs drawn later in the frame are unaffected.
			bool oldIsEnable = UnityEngine.GUI.enabled;
       		UnityEngine.GUI.enabled = guiData.isFocus;

	        UnityEngine.GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), 
				DrawWindow, string.Empty, UnityEngine.GUIStyle.none);

            UnityEngine.GUI.enabled = oldIsEnable;
           	// Called every frame, which keeps this window in front of the others.
           	UnityEngine.GUI.BringWindowToFront(guiData.id);
		}
	}
	
	void DrawWindow(int id)
	{
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_31_member_bg],guiRes.images[CommonValue.GUI_guildinfo_31_member_bg] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_32_member_bg],guiRes.images[CommonValue.GUI_guildinfo_32_member_bg] as Texture);	
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_33_member_bg],guiRes.images[CommonValue.GUI_guildinfo_33_member_bg] as Texture);			
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_34_member_bg],guiRes.images[CommonValue.GUI_guildinfo_34_member_bg] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_35_member_bg],guiRes.images[CommonValue.GUI_guildinfo_35_member_bg] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_36_member_bg],guiRes.images[CommonValue.GUI_guildinfo_36_member_bg] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_37_member_bg],guiRes.images[CommonValue.GUI_guildinfo_37_member_bg] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_38_member_bg],guiRes.images[CommonValue.GUI_guildinfo_38_member_bg] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_39_member_bg],guiRes.images[CommonValue.GUI_guildinfo_39_member_bg] as Texture);

		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_6_memberlistbg],guiRes.images[CommonValue.GUI_guildinfo_6_memberlistbg] as Texture);
		
		// 标题
		UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildinfo_100_title], "军团信息", CommonText.str22middleStyles[(int)UIColor.Yellow]);
		
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_3_memebertitlebg],guiRes.images[CommonValue.GUI_guildinfo_3_memebertitlebg] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_73_memberlistbg],guiRes.images[CommonValue.GUI_guildinfo_73_memberlistbg] as Texture);
		
		// 成员列表-vip等级，名字，级别，职位，战力排名
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_11_vip],guiRes.images[CommonValue.GUI_guildinfo_11_vip] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_12_name],guiRes.images[CommonValue.GUI_guildinfo_12_name] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_13_level],guiRes.images[CommonValue.GUI_guildinfo_13_level] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_14_offical],guiRes.images[CommonValue.GUI_guildinfo_14_offical] as Texture);	
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_15_fightrange],guiRes.images[CommonValue.GUI_guildinfo_15_fightrange] as Texture);	
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_16_offical],guiRes.images[CommonValue.GUI_guildinfo_16_offical] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_17_level],guiRes.images[CommonValue.GUI_guildinfo_17_level] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_18_name],guiRes.images[CommonValue.GUI_guildinfo_18_name] as Texture);		
		
		// 成员列表-vip等级，名字，级别，职位，战力排名
		UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildinfo_75_membertitle],"成员列表", CommonText.str18leftStyles[(int)UIColor.Orange]);
		
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_25_levelbg],guiRes.images[CommonValue.GUI_guildinfo_35_member_bg] as Texture);
		UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildinfo_85_level],"等级", CommonText.str18middleStyles[(int)UIColor.Orange]);
		
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_26_Dutybg],guiRes.images[CommonValue.GUI_guildinfo_35_member_bg] as Texture);
		UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildinfo_87_duty],"职务", CommonText.str18middleStyles[(int)UIColor.Orange]);

		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildinfo_27_forcerankbg],guiRes.images[CommonValue.GUI_guildinfo_35_member_bg] as Texture);	
		UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildinfo_22_player_force_range],"战力排名", CommonText.str18middleStyles[(int)UIColor.Orange]);
		
		// 军团成员
		List<GuildMember> members = null;
        if (GuildManager.MemberCache.ContainsKey(guildID))
        {
            members = GuildManager.MemberCache[guildID];
        }
		if (members != null)
		{	
			// MaxLength grows with the list: 20 members with 40-pixel rows give 800.
			slide.MaxLength = members.Count * guiRes.rects[CommonValue.GUI_guildinfo_30_memberbg].height;
			// Row rects are in window coordinates but are drawn inside a group whose origin is
			// rect 1, so subtracting rect 1's x and y moves them into group space, and adding
			// CurrSlidePos scrolls them. Example: rect 1 at (20, 80) with CurrSlidePos -40 gives
			// an offset of (-20, -120).
			Vector2 offl = new Vector2(-guiRes.rects[1].x, slide.CurrSlidePos - guiRes.rects[1].y);
			UnityEngine.GUI.BeginGroup(guiRes.rects[1]);
			for (int i = 0; i < members.Count; i++)
			{		
				// 颜色
				int _color = (int)UIColor.White;
				if (members[i].id == PlayerManager.player.id)
				{
					_color	= (int)UIColor.Green;
				}
				else if (members[i].duty == (int)GuildRelated.DutyType.GUILD_LEADER)
				{
					_color	= (int)UIColor.Red;
				}
				else if (!(members[i].is_online))
					_color	= (int)UIColor.Gray;
				
				// 成员列表-vip等级，名字，级别，职位，战力排名
				UnityEngine.GUI.DrawTexture(OffsetRect(guiRes.rects[CommonValue.GUI_guildinfo_24_member],offl),guiRes.images[CommonValue.GUI_guildinfo_24_member] as Texture);	
				UnityEngine.GUI.DrawTexture(OffsetRect(guiRes.rects[59],offl),guiRes.images[59] as Texture);	
				
				if (members[i].Icon != null)
				{
                    UnityEngine.GUI.DrawTexture(OffsetRect(guiRes.rects[CommonValue.GUI_guildinfo_151_memberrace],offl), members[i].Icon);
				}
				
				// Levels outside 1 to 12 draw no icon instead of indexing past vip_icons.
				if ((members[i].vip_level > 0)&&(members[i].vip_level) <= vip_icons.Length)
				{
                	UnityEngine.GUI.DrawTexture(OffsetRect(guiRes.rects[CommonValue.GUI_guildinfo_7_memberviplevel],offl), vip_icons[members[i].vip_level-1]);
				}
                UnityEngine.GUI.Label(OffsetRect(guiRes.rects[CommonValue.GUI_guildinfo_9_membername],offl),members[i].name,CommonText.str18leftStyles[_color]);
                UnityEngine.GUI.Label(OffsetRect(guiRes.rects[CommonValue.GUI_guildinfo_10_memberlevel],offl),members[i].level.ToString(),CommonText.str18middleStyles[_color]);
                	
				// 职位
				UnityEngine.GUI.Label(OffsetRect(guiRes.rects[CommonValue.GUI_guildinfo_19_memberofical],offl),GuildManager.DutyName(members[i].duty),CommonText.str18middleStyles[_color]);

				// 战力排名
				string rank = (members[i].force_rank == -1) ? "无" : members[i].force_rank.ToString();
				// A force_rank of -1 is shown as a placeholder label instead of a number.
				UnityEngine.GUI.Label(OffsetRect(guiRes.rects[CommonValue.GUI_guildinfo_20_memberrank],offl),rank,CommonText.str18middleStyles[_color]);
				
				// 交互按钮 
				if ((UnityEngine.GUI.Button(OffsetRect(guiRes.rects[CommonValue.GUI_guildinfo_30_memberbg],offl),string.Empty,CommonStyle.rectEmptyButtonStyle))
					&&(slide.IsClick))
				{		
					// The row button counts only when slide.IsClick is also true. The member is
					// stored before GUIEvent so that the GUIEvent_1 case finds it.
					select_player = members[i];
					
					GUIEvent(CommonValue.GUIEvent_1);
				}
				
				// Moves down one row height for the next member; the same height feeds MaxLength
				// above.
				offl.y += guiRes.rects[CommonValue.GUI_guildinfo_30_memberbg].height;
			}
			UnityEngine.GUI.EndGroup();
		}		
		
		// 关闭
		if (UnityEngine.GUI.Button(guiRes.rects[CommonValue.GUI_guildinfo_42_closebtn],string.Empty,CommonStyle.closeButtonStyle2))
		{
			GUIEvent(CommonValue.GUIEvent_Close);
		}
	}
	
	void GenerateMemberMenu(GuildMember member)
	{
		// No menu is built for a null member or for the player's own row.
		if ((member == null)||(member.id == PlayerManager.player.id))
			return;
		
		// The two lists are filled in step, so index k of each describes the same menu entry. The
		// cancel entry uses id 0.
		List<int> name_infos = new List<int>();
		List<string> item_names = new List<string>();
		
		// 查看社交信息
		name_infos.Add((int)GameMenuItem.MENUITEM_CHKPLAYER);
		item_names.Add("查    看");
		
		// 私聊
		if (member.is_online)
		{
			// Chat is offered only to online members.
			name_infos.Add((int)GameMenuItem.MENUITEM_CHAT);
			item_names.Add("私    聊");	
		}
		
		// 发邮件
		name_infos.Add((int)GameMenuItem.MENUITEM_POSTMAIL);
		item_names.Add("邮    件");
		
		// 加好友
		name_infos.Add((int)GameMenuItem.MENUITEM_ADDFRIEND);
		item_names.Add("添加好友");
		
		// 取消
		name_infos.Add(0);
		item_names.Add("取    消");
		
		// Input.mousePosition counts y from the bottom while GUI counts from the top, so y is
		// flipped. On a 720-pixel screen, a mouse y of 200 opens the menu at 520.
		Control.guiManager.OpenGUI(new PlayerMenuGUI((int)UnityEngine.Input.mousePosition.x, 
		(int)(UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y), (long)member.id, member.name,
		item_names.ToArray(), name_infos.ToArray()));	
		
		return;
	}
	
	Rect OffsetRect(Rect rect,Vector2 pos)
	{
		// Shifts rect by pos and keeps its size.
		return new Rect(rect.x + pos.x,rect.y + pos.y, rect.width,rect.height);
	}		
	
	/// <summary>
	/// Always -1; this window reports no clicked button.
	/// </summary>
	public int CurrentClickButton()
	{
		return -1;
	}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}
	
	public GuiData GetGUIData()
	{
		return guiData;
	}
	
	// 外部参数，eventMessage
	public void GUIEvent(int eventType)
	{
		// The status type is recorded before the focus and input checks, so it is set even when
		// the event is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		
		if ((!guiData.isFocus)||(!Control.inputManager.GetState()))
		{
			return;
		}
		
		if (eventType == CommonValue.GUIEvent_Close)
		{
			// Closes this window by its GUI id.
			Control.guiManager.CloseGUI(guiData.id);
			
			return ;	
		}
		
		// 交互
		switch (eventType)
		{
			case CommonValue.GUIEvent_1:
				if (select_player != null)
				{
					GenerateMemberMenu(select_player);
				}
				break;
		}
	}
	
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
}

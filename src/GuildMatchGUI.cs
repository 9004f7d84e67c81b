/*
 * Shows a knockout bracket and the player's bet for one of three matches chosen by match_type: the
 * guild match from GuildManager, or the CS personal or CS guild match from CSBattleManager. Open
 * asks the matching manager for the tree. DrawWindow rereads match_event from that manager every
 * frame, so the view follows whatever data the manager holds. DrawTreeNode walks the tree in
 * post-order and maps each node, by visit count, to a rect in tree_node_rect_id. The bet and
 * reward buttons go through GUIEvent, which opens GuildBetGUI or requests the reward, while Action
 * pulses the alpha of the two materials that tint bracket nodes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class GuildMatchGUI : IGUI
{
	private GuiData guiData; 
	private GUIResource guiRes;	
	
	/// <summary>
	/// Tint materials for bracket nodes: blue where match_flag is 0 and red otherwise. They are
	/// created in Init, pulsed in Action and destroyed in Close.
	/// </summary>
	private Material add_effcet_material_red = null;   
	private Material add_effcet_material_blue = null;    
	
	// 军团竞赛=0；个人=1，军团=2	
	private MatchEventType match_type; 
	
	/// <summary>
	/// Reassigned in each DrawWindow from the manager for match_type, then read by DrawTreeNode and
	/// GUIEvent. While it is null, nothing match-specific is drawn.
	/// </summary>
	private MatchEvent match_event;
	
	// 数字图片
	private Texture2D[] numberTextures = new Texture2D[10];
	
	public GuildMatchGUI(MatchEventType match_type)
	{
		this.match_type = match_type;
	}
	
	/// <summary>
	/// Rect ids in the order DrawTreeNode finishes nodes: left subtree, then right subtree, then
	/// the node itself, so the root, finished last, takes the final entry. With 31 entries, the
	/// table covers a tree of at most 31 nodes, which is a full bracket of 16 leaves.
	/// </summary>
	static int[] tree_node_rect_id = new int[]{
		CommonValue.GUI_guildbet_37_bg_level_7_1, CommonValue.GUI_guildbet_38_bg_level_7_2,  CommonValue.GUI_guildbet_57_bg_level_7_1_2,
		CommonValue.GUI_guildbet_39_bg_level_6_1,CommonValue.GUI_guildbet_42_bg_level_6_2,  CommonValue.GUI_guildbet_58_bg_level_6_1_2,
		CommonValue.GUI_guildbet_61_bg_level_6_2_2, CommonValue.GUI_guildbet_45_bg_level_5_1, CommonValue.GUI_guildbet_46_bg_level_5_2, 
		CommonValue.GUI_guildbet_59_bg_level_5_1_2,CommonValue.GUI_guildbet_47_bg_level_4_2_1, CommonValue.GUI_guildbet_48_bg_level_4_1_in, 
		CommonValue.GUI_guildbet_60_bg_level_4_1_in_2,CommonValue.GUI_guildbet_62_bg_level_4_2_in,CommonValue.GUI_guildbet_63_bg_level_4_1_2,
		CommonValue.GUI_guildbet_49_bg_level_3_1_1,CommonValue.GUI_guildbet_50_bg_level_3_2_1,CommonValue.GUI_guildbet_65_bg_level_3_1_1_2, 
		CommonValue.GUI_guildbet_51_bg_level_2_1, CommonValue.GUI_guildbet_52_bg_level_2_2, CommonValue.GUI_guildbet_66_bg_level_2_1_2,
		CommonValue.GUI_guildbet_69_bg_level_2_2_2, CommonValue.GUI_guildbet_53_bg_level_1_1, CommonValue.GUI_guildbet_54_bg_level_1_2,
		CommonValue.GUI_guildbet_67_bg_level_1_1_2, CommonValue.GUI_guildbet_55_bg_level_1_2_1,  CommonValue.GUI_guildbet_56_bg_level_1_1_1,
		CommonValue.GUI_guildbet_68_bg_level_1_2_2,CommonValue.GUI_guildbet_70_bg_level_1_3, CommonValue.GUI_guildbet_71_bg_level_1_4, 
		CommonValue.GUI_guildbet_75_bg_level_0
	}; 
	
	public void Init()
	{
		// Init must run before Open, since Open writes guiData. It must run again after Close,
		// which sets guiData and guiRes to null.
		guiRes = new GUIResource("GuildMatchGUI", true);
		
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_GuildMatchGUI;	
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		
		// 加载数字图片
		for(int i = 0; i < numberTextures.Length; i++)
		{
			// Ten textures are loaded in order 0 to 9 and later handed together to
			// Graphics.DrawNumber; any that fails to load stays null.
			numberTextures[i] = Resources.Load("UI3/number/sys1_lzhd_" + i, typeof(Texture2D)) as Texture2D;		
		}
		
		// Two separate materials from one shader, so that each can carry its own tint.
		add_effcet_material_red = new Material(Shader.Find("TalraLia/UI Effect/Alpha Blended"));
		add_effcet_material_blue = new Material(Shader.Find("TalraLia/UI Effect/Alpha Blended"));
	}
	
	public void Open()
	{
		switch (match_type)
		{
			case MatchEventType.GuildMatch:					
				// 取赛事树
				GuildManager.GetGuildMatchInfo(true, null);				
				break;
			case MatchEventType.CS_PersonalMatch:	
				// The numbers 1 and 2 select the CS personal and CS guild kinds; GUIEvent passes
				// the same values when it requests rewards.
				CSBattleManager.GetCSMatchTree(true, 1, null);
				break;
			case MatchEventType.CS_GuildMatch:	
				CSBattleManager.GetCSMatchTree(true, 2, null);
				break;
		}
		
		guiData.isShow = true;
	}

	public void Close()
	{
		guiData.isShow = false;
		// With guiData set to null, Draw skips this instance until Init runs again.
		guiData = null;
				
	    // 释放Material
        UnityEngine.Object.DestroyImmediate(add_effcet_material_red);
        UnityEngine.Object.DestroyImmediate(add_effcet_material_blue);
		
		// 释放图片
		for(int i = 0; i < numberTextures.Length; i++)
		{
			// Unloads each number texture that Init loaded.
			UnityEngine.Resources.UnloadAsset(numberTextures[i]);	
		}
					
		guiRes.Free();
		guiRes = null;			
	}
	
	public void Action()
	{
		// Alpha swings between 0.25 and 1.25 with sin(time); at time 0 it is 0.75. Both materials
		// share this alpha, so red and blue nodes pulse together.
		float alpha = (Mathf.Sin(Time.time) + 1.0f)*0.5f + 0.25f;
		add_effcet_material_red.SetColor("_TintColor", new Color(0.8f,0.2f,0.2f,alpha));
		add_effcet_material_blue.SetColor("_TintColor", new Color(0.0f,1f,1f,alpha));
	}
	
	public void Draw()
	{
		if ((guiData != null)&&(guiData.isShow))
		{
			bool oldIsEnable = UnityEngine.GUI.enabled;
       		// GUI.enabled follows focus only for this window and is restored right after.
       		UnityEngine.GUI.enabled = guiData.isFocus;

            UnityEngine.GUI.Window(guiData.id,
               new Rect(guiData.x, guiData.y, guiData.width, guiData.height),
				DrawWindow, string.Empty);

            UnityEngine.GUI.enabled = oldIsEnable;
           	UnityEngine.GUI.BringWindowToFront(guiData.id);
		}
	}
	
	void DrawWindow(int id)
	{
		// 背景
		Graphics.DrawUIGB((int)UIStyleDefine.UI_Brilliant);      
		
        UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_64_well1],guiRes.images[CommonValue.GUI_guildbet_64_well1] as Texture);	
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_80_coverbg],guiRes.images[CommonValue.GUI_guildbet_80_coverbg] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_35_icon_level],guiRes.images[CommonValue.GUI_guildbet_35_icon_level] as Texture);
        UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_36_icon_grade],guiRes.images[CommonValue.GUI_guildbet_36_icon_grade] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_19_titlebg],guiRes.images[CommonValue.GUI_guildbet_19_titlebg] as Texture);	
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_74_betbeakground],guiRes.images[CommonValue.GUI_guildbet_74_betbeakground] as Texture);
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_72_mybetbg],guiRes.images[CommonValue.GUI_guildbet_72_mybetbg] as Texture);	
		UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_73_mybetbg],guiRes.images[CommonValue.GUI_guildbet_72_mybetbg] as Texture);	
		
		// 标题
		switch (match_type)
		{
			case MatchEventType.GuildMatch:
				// Reassigned every frame, so match_event always points at the manager's current
				// object for this type.
				match_event = GuildManager.CurrGuildMatch;
				UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_100_title],"龙争虎斗",CommonText.str18middleStyles[(int)UIColor.Yellow]);
				break;
			case MatchEventType.CS_PersonalMatch:
				match_event = CSBattleManager.PersonalMatch;
				UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_100_title],"巅峰对决",CommonText.str18middleStyles[(int)UIColor.Yellow]);
				break;
			case MatchEventType.CS_GuildMatch:
				match_event = CSBattleManager.GuildMatch;
				UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_100_title],"军团争霸",CommonText.str18middleStyles[(int)UIColor.Yellow]);
				break;
		}
		
		if (match_event != null)
		{
			UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_78_betbg],guiRes.images[CommonValue.GUI_guildbet_78_betbg] as Texture);	
			UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_76_betbg],guiRes.images[CommonValue.GUI_guildbet_78_betbg] as Texture);	
			
			// state_flag indexes MatchEvent.state_string directly.
			UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_29_macth_state],
				ViewBlock.ColorText("当前状态：",CommonText.textColors[(int)UIColor.Orange])
				+ MatchEvent.state_string[(int)match_event.state_flag],CommonText.str16middleStyles[(int)UIColor.White]);
			
			
			UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_31_mybet],"我的竞猜:",CommonText.str16rightStyles[(int)UIColor.Orange]);
			// The chosen entry is shown by name only when bet_object_id is a key of
			// all_match_object; otherwise the not-yet-bet label appears.
			if (match_event.all_match_object.ContainsKey(match_event.bet_object_id))
			{
				UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_32_mybetname],
					match_event.all_match_object[match_event.bet_object_id].object_name,CommonText.str16rightStyles[(int)UIColor.White]);
			}
			else 
			{
				UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_32_mybetname],"尚未竞猜",CommonText.str16rightStyles[(int)UIColor.White]);	
			}
			
			
			UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_33_mybetvalue],"竞猜金额:",CommonText.str16rightStyles[(int)UIColor.Orange]);
			// An amount of -1 means no bet. Zero or more is shown with the reward type name taken
			// from PackageManager.strEnumReward.
			if (match_event.bet_value_num > -1)
			{
				UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_34_mybetvalue],
					match_event.bet_value_num.ToString() + ViewBlock.ColorText(PackageManager.strEnumReward[(int)match_event.bet_value_type],Color.yellow),
					CommonText.str16rightStyles[(int)UIColor.White]);	
			}
			else 
			{
				UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_34_mybetvalue],"尚未竞猜",CommonText.str16rightStyles[(int)UIColor.White]);
			}
			
			// Betting is open only in the Betting state and before any pick, when bet_object_id is
			// -1. Otherwise a gray button is drawn and its click is ignored.
			if ((match_event.state_flag == (byte)MatchEventState.Betting)&&(match_event.bet_object_id == -1))
			{
				if (UnityEngine.GUI.Button(guiRes.rects[CommonValue.GUI_guildbet_23_betbtn],"参与竞猜",CommonStyle.buttonStyle2))
				{
					GUIEvent(CommonValue.GUIEvent_1);
				}
			}
			else 
			{
				UnityEngine.GUI.Button(guiRes.rects[CommonValue.GUI_guildbet_23_betbtn],"参与竞猜",CommonStyle.buttonGrayStyle2);	
			}
			
			
			// The reward is claimable only once the match is Finalized, for a placed bet with a
			// positive amount, and only while is_got_reward is false.
			if ((!match_event.is_got_reward)&&(match_event.bet_value_num > 0)&&(match_event.bet_object_id > -1)
				&&(match_event.state_flag == (byte)MatchEventState.Finalized))
			{
				if (UnityEngine.GUI.Button(guiRes.rects[CommonValue.GUI_guildbet_25_rewardbtn],"领取奖金",CommonStyle.buttonStyle2))
				{
					GUIEvent(CommonValue.GUIEvent_2);
				}
			}
			else 
			{
				UnityEngine.GUI.Button(guiRes.rects[CommonValue.GUI_guildbet_25_rewardbtn],"领取奖金",CommonStyle.buttonGrayStyle2);	
			}
			
			
			// 画赛事树
			if (match_event.match_tree_root != null)
			{
				// root_id counts finished nodes through the recursion, starting at the first entry
				// of tree_node_rect_id.
				int root_id = 0;
				DrawTreeNode(match_event.match_tree_root,ref root_id);
			}
				
			// 底部提示
			UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_81_tiptitle],"温馨提示",CommonText.str18middleStyles[(int)UIColor.Yellow]);
			
			// Rates are fractions shown as percentages with one decimal, so 0.9 becomes 90.0. They
			// come from GuildManager for every match type.
			string str = string.Format("您可以对你心目中的冠军进行竞猜；若竞猜正确，您将获得竞猜金额的{0}%奖励，若竞猜失败，系统将返还{1}%竞猜资金。",
			    (GuildManager.GuildMatchBetParams.bet_win_rate * 100).ToString("#0.0"),(GuildManager.GuildMatchBetParams.bet_lose_rate * 100).ToString("#0.0"));
			
			UnityEngine.GUI.Label(guiRes.rects[CommonValue.GUI_guildbet_20_tiptext],str,CommonText.str16leftStyles[(int)UIColor.Orange]);
			
			UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_79_betbg],guiRes.images[CommonValue.GUI_guildbet_79_betbg] as Texture);
			UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_22_betbg],guiRes.images[CommonValue.GUI_guildbet_79_betbg] as Texture);
			UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_77_betbg],guiRes.images[CommonValue.GUI_guildbet_79_betbg] as Texture);
			UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_99_comeon],guiRes.images[CommonValue.GUI_guildbet_99_comeon] as Texture);
			UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_101_npc],guiRes.images[CommonValue.GUI_guildbet_101_npc] as Texture);
			UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_102_beticon],guiRes.images[CommonValue.GUI_guildbet_102_beticon] as Texture);
			UnityEngine.GUI.DrawTexture(guiRes.rects[CommonValue.GUI_guildbet_103_affordicon],guiRes.images[CommonValue.GUI_guildbet_103_affordicon] as Texture);
		}
		
        Graphics.DrawUIGBElement((int)UIStyleDefine.UI_Brilliant, guiData.width, guiData.height);
		// 关闭
		if (UnityEngine.GUI.Button(guiRes.rects[CommonValue.GUI_guildbet_9_closebtn],string.Empty,CommonStyle.closeButtonStyle2))
		{
			GUIEvent(CommonValue.GUIEvent_Close);
		}
	}
	
	public void DrawTreeNode(MatchNode root, ref int id)
	{	
		Dictionary<int, MatchItem> items = match_event.all_match_object;
		
		// Children are drawn before their node, and id grows only at the end, so a node's id
		// equals the number of nodes already finished.
		if (root.l_node != null)
		{
			DrawTreeNode(root.l_node, ref id);	
		}
		
		if (root.r_node != null)
		{
			DrawTreeNode(root.r_node, ref id);	
		}
		
		// 存在的id
		int rect_id = tree_node_rect_id[id];
		Rect rect = guiRes.rects[rect_id];
		
		// A node missing either child gets a name plate as wide as bg_27. On the left half of the
		// window the plate ends at the rect's right edge; otherwise it starts at the rect's left
		// edge. Example: rect from x 100 to 180 with a plate 120 wide, on the left half, gives a
		// plate from 60 to 180.
		if ((root.l_node == null)||(root.r_node == null))
		{
			if (rect.x < guiData.width * 0.5f)
				rect.x = rect.xMax - guiRes.rects[CommonValue.GUI_guildbet_27_bg].width;
			else
				rect.x = rect.xMin;
			
			rect.width = guiRes.rects[CommonValue.GUI_guildbet_27_bg].width;
            UnityEngine.GUI.DrawTexture(rect, guiRes.images[CommonValue.GUI_guildbet_27_bg] as Texture);	
			
			if (items.ContainsKey(root.object_id))
			{
				// 角逐赛中多一个显示区域
				string extend_name = string.Empty;
				// Only events other than GuildMatch add the bracketed extend_name, and only when
				// it is non-empty.
				if (match_event.type != MatchEventType.GuildMatch)
				{
					if (items[root.object_id].extend_name != null)
					{
						if (items[root.object_id].extend_name.Length > 0)
							extend_name = ViewBlock.ColorText(string.Format("[{0}]",items[root.object_id].extend_name), Color.yellow);
					}
				}
				
				// An entry whose object_id equals the player's guild id is written in yellow.
				if (items[root.object_id].object_id == GuildManager.PlayerGuild.guildID)
				{
                	UnityEngine.GUI.Label(rect,items[root.object_id].object_name + extend_name,CommonText.str14middleStyles[(int)UIColor.Yellow]);
				}
				else 
				{
					UnityEngine.GUI.Label(rect,items[root.object_id].object_name + extend_name,CommonText.str14middleStyles[(int)UIColor.White]);
				}
			}
			else 
			{
				// A node whose object_id has no entry shows a placeholder.
				UnityEngine.GUI.Label(rect,"空",CommonText.str18middleStyles[(int)UIColor.White]);	
			}
		}
		
		// rect is reloaded because the plate code above changed its x and width.
		rect = guiRes.rects[rect_id];
		// The root shows the winner's name only when match_flag is 0 and the object exists.
		// Otherwise it shows a placeholder, or dashes when match_flag is not 0.
		if (root == match_event.match_tree_root)
		{
			if (root.match_flag == 0)
			{
				if (items.ContainsKey(root.object_id))
                	UnityEngine.GUI.Label(rect,items[root.object_id].object_name,CommonText.str18middleStyles[(int)UIColor.White]);
				else 
					UnityEngine.GUI.Label(rect,"尚无冠军产生",CommonText.str18middleStyles[(int)UIColor.White]);
			}			
			else
				UnityEngine.GUI.Label(rect,"------",CommonText.str18middleStyles[(int)UIColor.White]);
		}
		else
		{
			// 按比例拉伸数字大小
			float number_scale = Utils.scaleX;
			// Digit scale is the target number width divided by the width of texture 0; if that
			// texture failed to load, Utils.scaleX is used instead.
			if (numberTextures[0] != null)
			{
				number_scale = guiRes.rects[CommonValue.GUI_guildbet_83_number].width / numberTextures[0].width;	
			}
			
			// When match_flag is 0 the node is tinted blue; any other value tints it red and
			// overlays the nogift image. Both branches draw the object's index at the node centre
			// when the object exists.
			if (root.match_flag == 0)
			{
                UnityEngine.Graphics.DrawTexture(rect, guiRes.images[CommonValue.GUI_guildbet_37_bg_level_7_1] as Texture, add_effcet_material_blue);	
				
				if (items.ContainsKey(root.object_id))
				{
					Graphics.DrawNumber(items[root.object_id].index, rect.center.x, rect.center.y, number_scale, numberTextures);			
				}	
			}
			else
			{
                UnityEngine.Graphics.DrawTexture(rect, guiRes.images[CommonValue.GUI_guildbet_37_bg_level_7_1] as Texture, add_effcet_material_red);	
				
				if (items.ContainsKey(root.object_id))
				{
					Graphics.DrawNumber(items[root.object_id].index, rect.center.x, rect.center.y, number_scale, numberTextures);			
				}
			
				UnityEngine.GUI.DrawTexture(rect, guiRes.images[CommonValue.GUI_guildbet_84_nogift] as Texture);
				
			}
		}
		
		
		// Increments only after this node is drawn, which gives post-order numbering.
		id++;
	}
	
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
		// The status type is set before the focus and input checks, so it is recorded even when
		// the event is ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		
		if ((!guiData.isFocus)||(!Control.inputManager.GetState()))
		{
			return;
		}
		
		if (eventType == CommonValue.GUIEvent_Close)
		{
			// Closes by passing this instance rather than a GUI id.
			Control.guiManager.CloseGUI(this);
			
			return ;	
		}
		
		// 交互
		switch (eventType)
		{
			case CommonValue.GUIEvent_1:
				// The bet window receives the match_event read during the latest DrawWindow.
				Control.guiManager.OpenGUI(new GuildBetGUI(match_event));
				break;
			case CommonValue.GUIEvent_2:
				// The reward request goes to the same manager, with the same kind number, that
				// Open used for the tree.
				switch (match_type)
				{
					case MatchEventType.GuildMatch:
						GuildManager.GetBetReward(true, null);
						break;
					case MatchEventType.CS_PersonalMatch:	
						CSBattleManager.GetBetAwards(true, 1, null);
						break;
					case MatchEventType.CS_GuildMatch:	
						CSBattleManager.GetBetAwards(true, 2, null);
						break;
				}
				break;	
		}
		
	}
	
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
}

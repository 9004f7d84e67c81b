/*
 * Shows a betting window for one MatchEvent: a scrollable list of candidates from
 * match.all_match_object, a stake selector and a confirm button. The bet tiers come from
 * GuildManager or CSBattleManager depending on match.type, and DrawWindow and GUIEvent choose
 * between them with the same switch. Init must run before Open because it creates guiData, and
 * Close nulls guiData and guiRes, so the window needs Init again before reuse. Every button press
 * goes through GUIEvent, which moves bet_index, changes the tier, or sends the bet.
 */
using System;
using UnityEngine;

public class GuildBetGUI : IGUI
{
	 
	public GUIResource guiRes;
	public GuiData guiData;
	
	/// <summary>
	/// The event being bet on, set by the constructor; Action closes the window if it is null.
	/// </summary>
	public MatchEvent match;
	
	public Slide slide;
	
	/// <summary>
	/// Index into the current tier list; GUIEvent moves it one step at a time, undoing steps past
	/// the last tier or to a tier above the player's level, and clamps it at 0 going down.
	/// </summary>
	public int bet_index = 0;
	
	/// <summary>
	/// object_id of the chosen candidate, a key of match.all_match_object, or -1 for none;
	/// DrawWindow resets it to -1 when the key is no longer present.
	/// </summary>
	public int select_guild_id = -1;
	
	public GuildBetGUI(MatchEvent guild_Match)
	{
		match = guild_Match;
	}
	
	public void Init()
	{
		guiRes = new GUIResource("GuildBetGUI", true, -1, -1);
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_GuildBetGUI;
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		
		// The slide covers list area rects[1] in screen coordinates; its content length is set
		// later through slide.MaxLength in DrawWindow.
		slide = new Slide(new Rect(guiData.x + guiRes.rects[1].x, guiData.y + guiRes.rects[1].y,
			guiRes.rects[1].width, guiRes.rects[1].height),Control.inputManager,-1,SlideType.UpDown);
	}

	public void Open()
	{
		guiData.isShow = true;
		// GuildMatch requests nothing here; the two CS_ types request tier data with 1 or 2, the
		// same numbers BetMatch later sends for them.
		switch (match.type)
		{
		case MatchEventType.GuildMatch:
			break;
			case MatchEventType.CS_PersonalMatch:
		       	CSBattleManager.GetMatchBetData(true,1);
			break;
			case MatchEventType.CS_GuildMatch:
				CSBattleManager.GetMatchBetData(true,2);
				break;
		}
	}
	
	public void Close()
	{
		guiData.isShow = false;
		guiData = null;
		
		guiRes.Free();
		guiRes = null;
	}
	
	public void Action()
	{
		// Without a match the window closes itself instead of updating the slide.
		if (match == null)
		{
			Control.guiManager.CloseGUI(this);
			return ;
		}
		
		slide.Update();
	}
	
	public void Draw()
	{
		if (guiData != null && guiData.isShow == true)
        {
			bool tempEnabled = GUI.enabled;
			GUI.enabled = guiData.isFocus;
			GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), DrawWindow, string.Empty, GUIStyle.none);
			GUI.enabled = tempEnabled;
			GUI.BringWindowToFront(guiData.id );
        }
	}
	
	private void DrawWindow(int id)
	{
		
		GUI.DrawTexture(guiRes.rects[31],guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[32],guiRes.images[32]);
		GUI.DrawTexture(guiRes.rects[33],guiRes.images[33]);
		GUI.DrawTexture(guiRes.rects[34],guiRes.images[34]);
		GUI.DrawTexture(guiRes.rects[35],guiRes.images[35]);
		GUI.DrawTexture(guiRes.rects[36],guiRes.images[36]);
		GUI.DrawTexture(guiRes.rects[37],guiRes.images[37]);
		GUI.DrawTexture(guiRes.rects[38],guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);
		GUI.DrawTexture(guiRes.rects[4],guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[73],guiRes.images[73]);
		// Headings depend on match.type; comparing with 0 selects the enum member whose underlying
		// value is 0.
		if (match.type == MatchEventType.CS_GuildMatch || match.type == 0)
		{
			GUI.Label(guiRes.rects[75],"军团",CommonText.str18middleStyles[14]);
		}
		else if (match.type == MatchEventType.CS_PersonalMatch)
		{
			GUI.Label(guiRes.rects[75],"玩家",CommonText.str18middleStyles[14]);
		}
		GUI.DrawTexture(guiRes.rects[25],guiRes.images[35]);
		if (match.type == 0)
		{
			GUI.Label(guiRes.rects[85],"团长",CommonText.str18middleStyles[14]);
		}
		else if (match.type == MatchEventType.CS_PersonalMatch || match.type == MatchEventType.CS_GuildMatch)
		{
			GUI.Label(guiRes.rects[85],"服务器",CommonText.str18middleStyles[14]);
		}
		
		GUI.DrawTexture(guiRes.rects[26],guiRes.images[35]);
		GUI.Label (guiRes.rects[87],"选择",CommonText.str18middleStyles[14]);
		GUI.DrawTexture(guiRes.rects[27],guiRes.images[35]);
		GUI.Label (guiRes.rects[22],"竞猜",CommonText.str18middleStyles[14]);
		
		GUI.DrawTexture(guiRes.rects[11],guiRes.images[11]);
		GUI.DrawTexture(guiRes.rects[12],guiRes.images[12]);
		GUI.DrawTexture(guiRes.rects[13],guiRes.images[13]);
		GUI.DrawTexture(guiRes.rects[14],guiRes.images[14]);
		GUI.DrawTexture(guiRes.rects[16],guiRes.images[16]);
		GUI.DrawTexture(guiRes.rects[17],guiRes.images[17]);
		GUI.DrawTexture(guiRes.rects[18],guiRes.images[18]);
		
		
		
		GUI.DrawTexture(guiRes.rects[3],guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[6],guiRes.images[6]);
		GUI.Label(guiRes.rects[100],"冠军竞猜",CommonText.str22middleStyles[0]);
		
		GUI.DrawTexture(guiRes.rects[80],guiRes.images[73]);
		GUI.Label(guiRes.rects[79],"当前选中",CommonText.str18middleStyles[14]);
		// The name is shown only while its id is still a key of all_match_object; otherwise the
		// selection is cleared, so confirming cannot send an id that has gone.
		if (select_guild_id > -1 && match.all_match_object.ContainsKey(select_guild_id))
		{
		    GUI.Label(guiRes.rects[96],match.all_match_object[select_guild_id].object_name,CommonText.str18middleStyles[2]);
		}
		else
		{
			select_guild_id = -1;
		}
		
		// If match.type fits none of the three cases, bet_data stays null and neither the stake
		// controls nor the candidate list are drawn.
		BetMatchParams bet_data =  null;
		switch (match.type)
		{
		case MatchEventType.GuildMatch:
			bet_data = GuildManager.GuildMatchBetParams;
			break;
		case MatchEventType.CS_PersonalMatch:
			bet_data = CSBattleManager.PersonalMatchBetData;
			break;
		case MatchEventType.CS_GuildMatch:
			bet_data = CSBattleManager.GuildMatchBetData;
			break;
		}

		if (bet_data != null)
		{
			GUI.Label(guiRes.rects[82],"竞猜资金",CommonText.str18middleStyles[14]);
		
		GUI.DrawTexture(guiRes.rects[78],guiRes.images[73]);
		
		// With no tiers the label shows 0 with reward name index 3, and that same betType chooses
		// the balance shown below.
		byte betType = 3;
		int betValue = 0;
		
		if (bet_data.Count > 0) 
		{
			var betItem =  bet_data [bet_index];
			betValue = betItem.bet_value_count;
			betType = betItem.bet_value_type;
		}
		GUI.Label(guiRes.rects[81], string.Format("{0}{1}",betValue,ViewBlock.ColorText(PackageManager.strEnumReward[(int)betType],Color.yellow)),CommonText.str18rightStyles[2]);
		if (GUI.Button(guiRes.rects[83],string.Empty,CommonStyle.reduceButtonStyle2))
		{
			GUIEvent(2);
		}
        
		if (GUI.Button(guiRes.rects[84],string.Empty,CommonStyle.addButtonStyle2))
		{
			GUIEvent(1);
		}
		
		GUI.DrawTexture(guiRes.rects[88],guiRes.images[3]);
		GUI.Label(guiRes.rects[89],"角色等级越高可竞猜金额越大",CommonText.str18middleStyles[14]);
		// Confirming is offered only while match.bet_object_id is -1; otherwise a grey button is
		// drawn and its press is ignored.
		if (match.bet_object_id == -1)
		{
			if (GUI.Button(guiRes.rects[90],"确定竞猜",CommonStyle.buttonStyle2))
			{
				GUIEvent(3);
			}
		}
		else
		{
			GUI.Button(guiRes.rects[90],"已竞猜",CommonStyle.buttonGrayStyle2);
		}
		
		GUI.DrawTexture(guiRes.rects[92],guiRes.images[92]);
		GUI.Label(guiRes.rects[94],PlayerManager.player.GetValue(betType).ToString(),CommonText.str18rightStyles[2]);
		GUI.Label(guiRes.rects[95],string.Format("我的{0}：",PackageManager.strEnumReward[(int)betType]),CommonText.str18leftStyles[14]);
		GUI.BeginGroup(guiRes.rects[1]);
		// Group-local coordinates: subtracting rects[1].x and y places window-space layout rects,
		// slide.CurrSlidePos scrolls them, and each row is rects[15].height below the last.
		Vector2 pos = new Vector2(-guiRes.rects[1].x,slide.CurrSlidePos - guiRes.rects[1].y);
		foreach (MatchItem match_item in match.all_match_object.Values)
		{
			
		   GUI.DrawTexture(OffsetRect(guiRes.rects[2],pos),guiRes.images[73]);
			
		   GUI.DrawTexture(OffsetRect(guiRes.rects[5],pos),guiRes.images[73]);
	
		   GUI.DrawTexture(OffsetRect(guiRes.rects[7],pos),guiRes.images[73]);
			
		   GUI.Label(OffsetRect(guiRes.rects[48],pos),match_item.object_name,CommonText.str18middleStyles[2]);
	
		   GUI.Label(OffsetRect(guiRes.rects[55],pos),match_item.extend_name,CommonText.str18middleStyles[2]);
			
		   GUI.DrawTexture(OffsetRect(guiRes.rects[62],pos),guiRes.images[62]);
		   
		   // The invisible row button selects a candidate only when slide.IsClick is true; the
		   // selected row then gets images[65] drawn over its rects[62] slot.
		   if (GUI.Button(OffsetRect(guiRes.rects[15],pos),string.Empty,CommonStyle.rectEmptyButtonStyle))
		   {
			   if (slide.IsClick)
			   {
				   select_guild_id = match_item.object_id;
			   }
		   } 
		   if (select_guild_id == match_item.object_id)
		   {
			   GUI.DrawTexture(OffsetRect(guiRes.rects[62],pos),guiRes.images[65]);
		   }
			
			   
		   pos.y += guiRes.rects[15].height;
			
			
		}

		
		// The slide bar sits at the group's right edge, 10 * Utils.scaleX wide and as tall as the
		// list.
		slide.DrawSlideBar(new Rect(guiRes.rects[1].width - 10 * Utils.scaleX, 0, 10 * Utils.scaleX,guiRes.rects[1].height ),null);
		GUI.EndGroup();
		
		// Content length is set after drawing, so slide.Update sees it on its next call; e.g. 6
		// candidates with 40-pixel rows give 240.
		slide.MaxLength = match.all_match_object.Values.Count * guiRes.rects[15].height;
		}
		
		if (GUI.Button(guiRes.rects[42],string.Empty,CommonStyle.closeButtonStyle2))
		{
			GUIEvent(0);
		}

	}

	private Rect OffsetRect(Rect rect, Vector2 pos)
	{
		return new Rect(rect.x + pos.x,rect.y + pos.y,rect.width,rect.height);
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
	
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		if (guiData.isFocus == false || Control.inputManager.GetState() == false)
			return;
		
		// Every event except close is dropped when no tier source matches match.type.
		BetMatchParams bet_data =  null;
		switch (match.type)
		{
		case MatchEventType.GuildMatch:
			bet_data = GuildManager.GuildMatchBetParams;
			break;
		case MatchEventType.CS_PersonalMatch:
			bet_data = CSBattleManager.PersonalMatchBetData;
			break;
		case MatchEventType.CS_GuildMatch:
			bet_data = CSBattleManager.GuildMatchBetData;
			break;
		}

		if (bet_data == null && eventType != 0) 
		{
			return;
		}
		
		switch (eventType)
		{
			case 0:
				Control.guiManager.CloseGUI(this);
				break;
            case 1:
				if (bet_data.Count == 0)
				{
					break;
				}
				
				// The old index is kept so a refused step can be undone. With 3 tiers and
				// bet_index 2, the step to 3 shows a tip and bet_index stays 2; a step to a tier
				// whose bet_base_level exceeds the player's iLevel is refused the same way.
				int save_index = bet_index;
				bet_index ++;
				if (bet_index >= bet_data.Count)
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"您竞猜的金额已达竞猜活动的上限",false));
					bet_index = save_index;
				}
				else 
				{
					if (bet_data[bet_index].bet_base_level > PlayerManager.player.iLevel)
					{
						Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,
							string.Format ("您当前的等级不足,需要达到{0}级以上才能进行更高级别的竞猜",bet_data[bet_index].bet_base_level),false));
						bet_index = save_index;
					}
				}
				break;
		    case 2:
				bet_index --;
				if (bet_index < 0)
				{
					bet_index  = 0;
				}
				break;
		case 3:
				// A bet needs a tier in range and a chosen candidate, and the player's balance in
				// the tier's reward type must cover bet_value_count, otherwise a tip is shown and
				// nothing is sent.
				if (bet_index < 0 || bet_index >= bet_data.Count || select_guild_id == -1)
				{
				    break;
				}
				
				if (bet_data[bet_index].bet_value_count > PlayerManager.player.GetValue(bet_data[bet_index].bet_value_type))
				{
					Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,
						string.Format ("您的{0}不足{1},无法下注",PackageManager.strEnumReward[(int)bet_data[bet_index].bet_value_type],bet_data[bet_index].bet_value_count),false));
					break;
				}
				
				// GuildMatch bets send only the amount, while the CS_ types also send the reward
				// type and code 1 or 2, matching the codes Open used.
				switch (match.type)
				{
					case MatchEventType.GuildMatch:
					      GuildManager.BetGuildMatch(true,select_guild_id,bet_data[bet_index].bet_value_count);
						break;
					case MatchEventType.CS_PersonalMatch:
						CSBattleManager.BetMatch(true,1,select_guild_id,bet_data[bet_index].bet_value_type,bet_data[bet_index].bet_value_count);
						break;
						case MatchEventType.CS_GuildMatch:
						CSBattleManager.BetMatch(true,2,select_guild_id,bet_data[bet_index].bet_value_type,bet_data[bet_index].bet_value_count);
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

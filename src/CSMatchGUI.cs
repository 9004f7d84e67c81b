/*
 * A window for a guild match activity, built on IGUI. Init loads the layout, the item border
 * textures and a scroll slider. Open asks CSBattleManager for the rules and the guild's match
 * state. Each frame Draw renders the window, where a two-tab toolbar switches between the rule
 * text and a scrolling reward table, and Action moves the slider only while the reward tab is
 * shown. Buttons go through GUIEvent, which needs focus and live input. Close frees the resources
 * and nulls guiData, so Init must run again before the window is reused.
 */
using UnityEngine;

/// <summary>
/// 军团赛界面
/// </summary>
public class CSMatchGUI : IGUI
{
	#region data
	GuiData guiData = null;			// 界面通用数据
	GUIResource guiRes = null;
	/// <summary>
	/// Index into tab_tips: 0 shows match info and 1 shows rank rewards. It starts at 0.
	/// </summary>
	private int select_tab;
	private static string[] tab_tips = new string[]{"赛事信息","排行奖励"};
	CSBattleActivity activity;
	/// <summary>
	/// Scrolls the reward rows. DrawWindow resets and rebuilds its MaxLength every frame.
	/// </summary>
	Slide award_slider;
	#endregion
	
	public CSMatchGUI(CSBattleActivity activity)
	{
		this.activity = activity;
	}
	
	public void Init()
	{
		guiRes = new GUIResource("CSMatchGUI", true, -1, -1);
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_CSMatchGUI;
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;	
		// 加载物品边框颜色纹理
		CommonTexture2.LoadPropsColorBGSquare(true);
		// The slider gets rects[49] shifted by the window origin, so its rect is absolute. The
		// drawing code uses rects[49] directly, inside the window's own coordinates.
		award_slider = new Slide(new Rect(guiData.x+guiRes.rects[49].x,guiData.y+guiRes.rects[49].y,guiRes.rects[49].width,guiRes.rects[49].height),Control.inputManager,-1,SlideType.UpDown,1000);
	}
	
	public void Open()
	{
		//活动规则
		if (activity.rule == null || activity.rule.Length < 1)
		{
			// The rule is requested only when it is missing or empty. Otherwise the text already
			// on the activity is reused.
			CSBattleManager.GetActivityRule(true,2,null);
		}
		
		guiData.isShow = true;
		// Match state is requested on every open for the player's guild, so
		// GuildManager.PlayerGuild must be set by then.
		CSBattleManager.GetMatchState(true,GuildManager.PlayerGuild.guildID,null);
	}
	
	public void Close()
	{
		// Releases the border textures that Init loaded.
		CommonTexture2.LoadPropsColorBGSquare(false);
		
		guiData.isShow = false;
		guiData = null;
		guiRes.Free();
		guiRes = null;
	}
	
	public void Action()
	{
		// Only the reward tab scrolls, so the slider is updated only while that tab is selected.
		switch(select_tab)
		{
		case 0:
			break;
		case 1:
			award_slider.Update();
			break;
		}
		
	}
	
	public void Draw()
	{
		if(guiData == null || !guiData.isShow)
		{
			return;
		}
		
		bool last_enable = GUI.enabled;
		// Controls are disabled while another window has focus. The old GUI.enabled value is
		// restored afterwards so other windows are not affected.
		GUI.enabled = guiData.isFocus;
		GUI.Window(guiData.id,new Rect(guiData.x, guiData.y, guiData.width, guiData.height), DrawWindow, string.Empty, GUIStyle.none);
		GUI.enabled = last_enable;
		GUI.BringWindowToFront(guiData.id);
	}
	
	private void DrawWindow(int id)
	{
		Graphics.DrawUIGB(0);
		// 背景框
		GUI.DrawTexture(guiRes.rects[31],guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[10],guiRes.images[10]);
		GUI.DrawTexture(guiRes.rects[52],guiRes.images[52]);
		GUI.DrawTexture(guiRes.rects[51],guiRes.images[51]);
		GUI.DrawTexture(guiRes.rects[50],guiRes.images[50]);
		GUI.DrawTexture(guiRes.rects[33],guiRes.images[50]);
		GUI.DrawTexture(guiRes.rects[32],guiRes.images[32]);

		GUI.DrawTexture(guiRes.rects[29],guiRes.images[29]);
		GUI.DrawTexture(guiRes.rects[34],guiRes.images[34]);
		GUI.DrawTexture(guiRes.rects[35],guiRes.images[35]);
		GUI.DrawTexture(guiRes.rects[36],guiRes.images[36]);
		GUI.DrawTexture(guiRes.rects[37],guiRes.images[50]);
		GUI.DrawTexture(guiRes.rects[38],guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[39],guiRes.images[39]);


	
		GUI.DrawTexture(guiRes.rects[42],guiRes.images[42]);
		GUI.Label(guiRes.rects[47],"军团争霸",CommonText.str18middleStyles[0]);

		GUI.DrawTexture(guiRes.rects[8],guiRes.images[8]);
		GUI.DrawTexture(guiRes.rects[9],guiRes.images[8]);

		// The join button is live only when state is 1. In any other state a gray label with the
		// same text is drawn, and it does nothing when clicked.
		if(activity.state == 1)
		{
			if(GUI.Button(guiRes.rects[7],"参战",CommonStyle.buttonStyle2))
			{
				GUIEvent(3);
			}
		}
		else
		{
			GUI.Label(guiRes.rects[7],"参战",CommonStyle.buttonGrayStyle2);
		}

		if(GUI.Button(guiRes.rects[6],"查看",CommonStyle.buttonGreenStyle2))
		{
			GUIEvent(2);
		}

		if ( GUI.Button(guiRes.rects[149], string.Empty,ChatSystemGUI.hideButtonStyle) )
		{
			GUIEvent(1);
		}
		// Toolbar returns the clicked index, but the change is kept only when this window has
		// focus.
		int new_tab = GUI.Toolbar(guiRes.rects[5], select_tab, tab_tips, CommonStyle.selectionGridStyle2);
		if(guiData.isFocus && select_tab != new_tab)
		{
			select_tab = new_tab;
			switch(select_tab)
			{
			case 0:
				break;
			case 1:
				// Switching to rewards fetches the table that matches extend, and only if it is
				// not cached yet. For an extend other than 1 or 2 nothing is requested.
				if (activity.extend == 1 && CSBattleManager.PersonalMatchRewards == null)
				{
					CSBattleManager.GetActivityRewards(true,1,null);
				}
				if (activity.extend == 2 && CSBattleManager.GuildMatchRewards == null)
				{
					CSBattleManager.GetActivityRewards(true,2,null);
				}
				break;
			}
		}
		// Uses the tab chosen above, so a switch shows its content in the same frame.
		switch(select_tab)
		{
		case 0:
			DrawMatchInfo();
			break;
		case 1:
			DrawMatchAwards();
			break;
		}
		
		if ( GUI.Button(guiRes.rects[30], string.Empty, CommonStyle.closeButtonStyle2) )
		{
			GUIEvent(0);
		}
	}
	
	//竞技赛信息
	private void DrawMatchInfo()
	{
		
		if (activity != null)
		{
			
			GUI.Label(guiRes.rects[81],activity.rule,CommonText.str18leftStyles[2]);
		}
	}
	#region
	
	void DrawMatchAwards()
	{
		// The table is picked by extend. Until the reply is cached, or for any other extend, data
		// stays null and the tab draws nothing.
		CSActivityRewards data = null;
		if (activity.extend == 1)
		{
			data = CSBattleManager.PersonalMatchRewards;
		}
		if (activity.extend == 2)
		{
			data = CSBattleManager.GuildMatchRewards;
		}
		if(data == null)
		{
			return;
		}
		
		GUI.DrawTexture(guiRes.rects[56],guiRes.images[56]);//绘制标题框1
		GUI.DrawTexture(guiRes.rects[58],guiRes.images[56]);//绘制标题框2
		GUI.DrawTexture(guiRes.rects[59],guiRes.images[56]);//绘制标题框3
		GUI.Label(guiRes.rects[60],"排名",CommonText.str18middleStyles[14]);
		GUI.Label(guiRes.rects[61],"奖励",CommonText.str18middleStyles[14]);
		GUI.Label(guiRes.rects[62],"荣誉",CommonText.str18middleStyles[14]);
		
		// Turns window-space rects into group-local positions and adds the scroll offset. For
		// example, with rects[49] at (20,100), CurrSlidePos at 0 and a row rect at (30,110), the
		// row draws at (10,10) inside the group.
		Vector2 pos = new Vector2(-guiRes.rects[49].x,award_slider.CurrSlidePos - guiRes.rects[49].y);
				 
		// Rebuilt from the row count. For example, 5 rows with a rects[63] height of 60 give 300.
		award_slider.MaxLength = 0f;
		GUI.BeginGroup(guiRes.rects[49]);
		for ( int i = 0 ; i < data.Count ; i++ )
		{
			CSActivityRewards.RewardData item = data[i];
			
			int minRank = item.min_rank;
			// max_rank is exclusive. Min 5 and max 9 show "5-8", and min 3 with max 4 shows "3".
			// The first four rows always use rank_title, whatever their ranks are.
			int maxRank = item.max_rank - 1;
			string rank = i < rank_title.Length ? rank_title[i]: minRank == maxRank ? minRank.ToString() : string.Format("{0}-{1}", minRank, maxRank);
			
			GUI.Label(OffsetRect(guiRes.rects[67],pos),rank,CommonText.str18middleStyles[2]);
							
			GUI.DrawTexture(OffsetRect(guiRes.rects[68],pos),guiRes.images[68]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[69],pos),guiRes.images[68]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[70],pos),guiRes.images[68]);
			if(item.props != null)
			{
				if ( item.props.Length > 0 )
				{	
					// The icon is loaded once and cached on the item. In the frame it is fetched
					// no icon is drawn, but the quality border still is.
					if (item.props[0].texPicture == null)
					{
						item.props[0].texPicture = Resource.GetIcon(item.props[0].strPictureName,1,1);
					}	
					else
					{
						GUI.DrawTexture(OffsetRect(guiRes.rects[68],pos),item.props[0].texPicture);
					}
					
					// iQuality indexes the border textures loaded in Init.
					GUI.DrawTexture(OffsetRect(guiRes.rects[68],pos),CommonTexture2.PropsColorBGSquare[item.props[0].iQuality]);
				
					// Draws the bottom quarter of the slot at 70% alpha behind the stack count.
					// GUI.color is restored so later draws keep their color.
					Rect rectTemp = new Rect(guiRes.rects[68]);
					rectTemp.y += rectTemp.height * 0.75f;
					rectTemp.height *= 0.25f;
					Color tempColor2 = GUI.color;
					GUI.color = new Color(1f,1f,1f,0.7f);
					GUI.DrawTexture(OffsetRect(rectTemp,pos),FadeInOut.fadeOutTexture);
					GUI.color = tempColor2;
					
					GUI.Label(OffsetRect(guiRes.rects[68],pos),item.props[0].iCurStack.ToString(),CommonText.str14lowerrightStyles[2]);
				
					
					// The info window opens only when the slider reports a click, so a drag that
					// scrolls the list opens nothing.
					if(guiData.isFocus && GUI.Button(OffsetRect(guiRes.rects[68],pos),string.Empty,GUIStyle.none))
					{
						if(award_slider.IsClick)
							Control.guiManager.OpenGUI(new PropsInfoGUI(item.props[0].iPropsId,false));
					}
				}
				
				// Same drawing for the second and third items. A row shows at most three items,
				// and any extra ones are ignored.
				if ( item.props.Length > 1 )
				{	
					if (item.props[1].texPicture == null)
					{
						item.props[1].texPicture = Resource.GetIcon(item.props[1].strPictureName,1,1);
					}	
					else
					{
						GUI.DrawTexture(OffsetRect(guiRes.rects[69],pos),item.props[1].texPicture);
					}
					
					GUI.DrawTexture(OffsetRect(guiRes.rects[69],pos),CommonTexture2.PropsColorBGSquare[item.props[1].iQuality]);

					Rect rectTemp = new Rect(guiRes.rects[69]);
					rectTemp.y += rectTemp.height * 0.75f;
					rectTemp.height *= 0.25f;
					Color tempColor2 = GUI.color;
					GUI.color = new Color(1f,1f,1f,0.7f);
					GUI.DrawTexture(OffsetRect(rectTemp,pos),FadeInOut.fadeOutTexture);
					GUI.color = tempColor2;
					
					GUI.Label(OffsetRect(guiRes.rects[69],pos),item.props[1].iCurStack.ToString(),CommonText.str14lowerrightStyles[2]);
				
					if(guiData.isFocus && GUI.Button(OffsetRect(guiRes.rects[69],pos),string.Empty,GUIStyle.none))
					{
						if(award_slider.IsClick)
							Control.guiManager.OpenGUI(new PropsInfoGUI(item.props[1].iPropsId,false));
					}
				}
				
				if ( item.props.Length > 2 )
				{	
					if (item.props[2].texPicture == null)
					{
						item.props[2].texPicture = Resource.GetIcon(item.props[2].strPictureName,1,1);
					}	
					else
					{
						GUI.DrawTexture(OffsetRect(guiRes.rects[70],pos),item.props[2].texPicture);
					}
					
					GUI.DrawTexture(OffsetRect(guiRes.rects[70],pos),CommonTexture2.PropsColorBGSquare[item.props[2].iQuality]);
					
					Rect rectTemp = new Rect(guiRes.rects[70]);
					rectTemp.y += rectTemp.height * 0.75f;
					rectTemp.height *= 0.25f;
					Color tempColor2 = GUI.color;
					GUI.color = new Color(1f,1f,1f,0.7f);
					GUI.DrawTexture(OffsetRect(rectTemp,pos),FadeInOut.fadeOutTexture);
					GUI.color = tempColor2;
					
					GUI.Label(OffsetRect(guiRes.rects[70],pos),item.props[2].iCurStack.ToString(),CommonText.str14lowerrightStyles[2]);
				
					if(guiData.isFocus && GUI.Button(OffsetRect(guiRes.rects[70],pos),string.Empty,GUIStyle.none))
					{
						if(award_slider.IsClick)
							Control.guiManager.OpenGUI(new PropsInfoGUI(item.props[2].iPropsId,false));
					}
				}
			}
			
			GUI.Label(OffsetRect(guiRes.rects[2],pos),item.honor,CommonText.str18leftStyles[2]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[4],pos),guiRes.images[50]);
			
			// Moves the next row down by one row height and adds that height to the scroll length.
			pos.y += guiRes.rects[63].height;
			award_slider.MaxLength += guiRes.rects[63].height;
		}
		GUI.EndGroup();
		
		// Drawn after EndGroup, in window coordinates, so the description does not scroll.
		GUI.Label(guiRes.rects[72],data.reward_desc,CommonText.str18upperleftStyles[2]);
	}
	string[] rank_title = new string[]{"冠军","双雄","四强","八强"};
	/// <summary>
	/// Returns a shifted copy. The width and height stay the same.
	/// </summary>
	Rect OffsetRect(Rect rect, Vector2 pos)
	{
		return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
	}
	#endregion
	
	public int CurrentClickButton()
	{
		return -1;
	}
	
	public void DrawHintBox(Rect targetposition,bool showme,HintType type)
	{
		
	}
	
	public GuiData GetGUIData()
	{
		return guiData;
	}
	
	public void GUIEvent(int eventType)
	{
		// The status type is recorded even when the event is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		//如果该界面是当前操作对象
		if(!guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		
		switch(eventType)
		{
		case 0:
			Control.guiManager.CloseGUI(this);
			break;
		case 1:
			ChatSystemGUI.ShowMainWindow = true;
			break;
		case 2:
			Control.guiManager.OpenGUI(new GuildMatchGUI(MatchEventType.CS_GuildMatch));
			break;
		case 3:
			// Joining needs the guild activity whose id is 6. If it is missing, a red tip is shown
			// and nothing else opens.
			GuildActivity guildActivity = GuildManager.GuildActivities.Find(delegate(GuildActivity _activity)
			{
					return _activity.id == 6;
			});
			if (guildActivity == null)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,3,"军团活动数据丢失,无法参加", Color.red,false));
				return;
			}
			Control.guiManager.OpenGUI(new GuildWarGUI(guildActivity)); 
			break;
		}
	}
	
	public void SetFoucs(bool ok)
	{
		// Ties slider input to window focus, so the list cannot scroll while another window is
		// active.
		award_slider.Enable = guiData.isFocus = ok;
	}
}

/*
 * Shows a guild ranking window with two tabs: guild level and weekly contribution. Init builds the
 * window data, a tab style and a vertical Slide scroller. Open calls GuildManager's two rank
 * getters and shows the window. Each frame, Action updates the scroller and Draw hosts DrawWindow,
 * which draws the header, the tab toggles and the rows of the active tab. Row buttons store the
 * clicked row index and raise GUIEvent, which looks the index up in the active tab's list and
 * opens guild info, joins the guild or calls the callback. Init must run before Open, Action or
 * Draw, and Close releases what Init loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildRankGUI:IGUI
{
    /// <summary>
    /// Receives the id and name of the guild whose select button was pressed; when one is supplied,
    /// it replaces joining the guild.
    /// </summary>
    public delegate void SelectGuildCallBack(int guildID,string guildName);
    private GuiData guiData = null;//界面GUI数据
    private GUIResource guiRes = null; //界面元素资源
	private Slide slide = null;//界面滚动条
	/// <summary>
	/// Row index in the active tab's list, set by a row button during drawing and read by GUIEvent;
	/// -1 means no row is pending and is restored after each use.
	/// </summary>
	private int selectGuildIndex = -1;
	private string title = "军团排行榜";
	private string buttonName = "申请";
	
	/// <summary>
	/// 1 shows the level tab and 2 the weekly contribution tab; GUIEvent also uses it to choose
	/// which list selectGuildIndex refers to.
	/// </summary>
	private int selectRank = 1;
	
	/// <summary>
	/// Null makes the select button call GuildManager.JoinGuild; otherwise the chosen guild is
	/// handed to this delegate.
	/// </summary>
	private SelectGuildCallBack callBack = null;
	
	/// <summary>
	/// Built in Init and released in Close, so Init has to run again before the window is drawn
	/// after a Close.
	/// </summary>
	private GUIStyle toggleStyle = null;
	
	/// <summary>
	/// Keeps the default title, the "申请" button text and a null callback, so the row button joins
	/// the chosen guild.
	/// </summary>
	public GuildRankGUI()
	{
	}
	/// <summary>
	/// With this constructor the button text defaults to "选择" instead of "申请", and a non-null
	/// callback changes which rows get an active button.
	/// </summary>
	public GuildRankGUI(string title,SelectGuildCallBack callBack,string btnName = "选择")
	{
		this.title = title;
		this.callBack = callBack;
		this.buttonName = btnName;
	}
	
	public void Init()
	{
		// Position and size of the window come from the "GuildRankGUI" resource's origin and
		// dimensions.
		guiRes = new GUIResource("GuildRankGUI");
		guiData = new GuiData();
		
		guiData.isShow = false;//一开始是不显示的
		guiData.id = GUIDef.GUI_GuildRankGUI;//界面Id
		guiData.x = (int)(guiRes.ox);
		guiData.y = (int)(guiRes.oy);
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		
		toggleStyle = new GUIStyle();
		toggleStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up",typeof(Texture2D));
		toggleStyle.onNormal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down",typeof(Texture2D));
		toggleStyle.font = CommonFont.commonFont;
		toggleStyle.fontSize = CommonFont.normalSize;
		toggleStyle.normal.textColor = Color.white;
		toggleStyle.onNormal.textColor = Color.white;
		toggleStyle.alignment = TextAnchor.MiddleCenter;
		toggleStyle.wordWrap = true;
		
		// SlideRect is relative to the window, so the window origin is added to give the scroller
		// a screen rectangle; one row's height is passed as its step.
		slide = new Slide(new Rect(guiData.x + guiRes.rects[(int)GUIElement.SlideRect].x,
								   guiData.y + guiRes.rects[(int)GUIElement.SlideRect].y,
								   guiRes.rects[(int)GUIElement.SlideRect].width,
								   guiRes.rects[(int)GUIElement.SlideRect].height),
		                             Control.inputManager, guiRes.rects[(int)GUIElement.RankItem].height,
		                             SlideType.UpDown, 1000.0f);
	}

	public void Open()
	{
		// Both rankings are requested on opening, so switching tabs later makes no further
		// request.
		GuildManager.GetGuildRank(true);
		GuildManager.GetGuildWeekContributionRank(true);
		
		guiData.isShow = true;
	}
	
	public void Close()
	{
		// Unloads the two textures that Init loaded for the tab style before the resources are
		// freed.
		Resources.UnloadAsset(toggleStyle.normal.background);
		Resources.UnloadAsset(toggleStyle.onNormal.background);
		toggleStyle = null;
		
		guiData.isShow = false;
		guiRes.Free();
	}
	
	public void Action()//处理每帧的程序运行
	{
		// The scroller only takes input while this window has focus.
		slide.Enable = guiData.isFocus;
		slide.Update();
	}
	
	public void Draw()//显示界面
	{
        if (guiData != null && guiData.isShow)
        {
			// GUI.enabled is saved and restored so that disabling an unfocused window does not
			// carry over to GUI drawn after it.
			bool tempGUIEnable = GUI.enabled;
			GUI.enabled = guiData.isFocus;
            GUI.Window(guiData.id,
                new Rect(guiData.x, guiData.y, guiData.width, guiData.height), DrawWindow, string.Empty);
			GUI.enabled = tempGUIEnable;
			
            // Called on every Draw, which keeps this window above other windows.
            GUI.BringWindowToFront(guiData.id);
        }
	}
	
	private void DrawWindow(int id)
	{
		// All drawing in here uses coordinates relative to the window; both slide backgrounds
		// reuse the WeekRankItemBk image.
		Graphics.DrawUIGB(0);
		
		GUI.DrawTexture(guiRes.rects[(int)GUIElement.TitleBackground],guiRes.images[(int)GUIElement.TitleBackground]);
		GUI.DrawTexture(guiRes.rects[(int)GUIElement.WeekRankItemBk],guiRes.images[(int)GUIElement.WeekRankItemBk]);
		GUI.DrawTexture(guiRes.rects[(int)GUIElement.SlideBackground],guiRes.images[(int)GUIElement.WeekRankItemBk]);
		GUI.DrawTexture(guiRes.rects[(int)GUIElement.SlideBackground2],guiRes.images[(int)GUIElement.WeekRankItemBk]);
		
		GUI.DrawTexture(guiRes.rects[(int)GUIElement.Title3BkLeft],guiRes.images[(int)GUIElement.Title3BkLeft]);
		GUI.DrawTexture(guiRes.rects[(int)GUIElement.Title5BkLeft],guiRes.images[(int)GUIElement.Title5BkLeft]);
		
		//标题
		GUI.Label(guiRes.rects[(int)GUIElement.Title],title,CommonText.str22middleStyles[(int)FontColor.Normal]);
		// The create button works only for a player without a guild; otherwise a gray button is
		// drawn and its result is ignored.
		if(!GuildManager.IsHasGuild)
		{
			if(GUI.Button(guiRes.rects[(int)GUIElement.CreateButton],"创建军团",CommonStyle.buttonGreenStyle2))
			{
				GUIEvent((int)GUIAction.GUI_CREATE_GUILD);
			}
		}
		else
		{
			GUI.Button(guiRes.rects[(int)GUIElement.CreateButton],"创建军团",CommonStyle.buttonGrayStyle2);
		}
		
		// The toggles act as tabs. Clicking the tab that is already on returns false and leaves
		// selectRank as it is, while clicking the other tab returns true and switches to it.
		if(GUI.Toggle(guiRes.rects[(int)GUIElement.LevelRankBtn],selectRank == 1,"等级榜",toggleStyle))
		{
			selectRank = 1;
		}
		
		if(GUI.Toggle(guiRes.rects[(int)GUIElement.WeekRankBtn],selectRank == 2,"周贡榜",toggleStyle))
		{
			selectRank = 2;
		}
		
		// Any value other than 1 or 2 draws no list.
		switch(selectRank)
		{
		case 1:
			DrawLevelRank();
			break;
		case 2:
			DrawWeekContributionRank();
			break;
		}
		
		// The frame is drawn after the content so that it lies on top.
		Graphics.DrawUIGBElement(0,guiData.width,guiData.height);
        if (GUI.Button(guiRes.rects[(int)GUIElement.CloseButton],string.Empty, CommonStyle.closeButtonStyle2))//关闭按钮
		{
			GUIEvent((int)GUIAction.GUI_CLOSE);
		}
		
        // Dims the whole screen over this window while it is unfocused and the manager's mask flag
        // is set.
        if (guiData != null && !guiData.isFocus && Control.guiManager.maskFlag)
            FadeInOut.DrawAlpha(new Rect(0, 0, Screen.width, Screen.height), -1);
	}
	
	private void DrawLevelRank()
	{
		GUI.Label(guiRes.rects[(int)GUIElement.HintText1],"提示：",CommonText.str18leftStyles[(int)FontColor.Yellow]);
		GUI.Label(guiRes.rects[(int)GUIElement.HintText2],"排行榜只显示前50名的军团",CommonText.str18leftStyles[(int)FontColor.White]);
		
		GUI.Label(guiRes.rects[(int)GUIElement.RankText1],"排名",CommonText.str18middleStyles[(int)FontColor.Yellow]);
		GUI.Label(guiRes.rects[(int)GUIElement.RankText2],"军团",CommonText.str18middleStyles[(int)FontColor.Yellow]);
		GUI.Label(guiRes.rects[(int)GUIElement.RankText5],"团长",CommonText.str18middleStyles[(int)FontColor.Yellow]);
		GUI.Label(guiRes.rects[(int)GUIElement.RankText3],"等级",CommonText.str18middleStyles[(int)FontColor.Yellow]);
		GUI.Label(guiRes.rects[(int)GUIElement.RankText6],"人数",CommonText.str18middleStyles[(int)FontColor.Yellow]);
		GUI.Label(guiRes.rects[(int)GUIElement.RankText7],"操作",CommonText.str18middleStyles[(int)FontColor.Yellow]);
		
		// Element rects are stored in window coordinates, but the group starts at SlideRect, so
		// SlideRect's x and y are subtracted and the scroll position is added. With SlideRect.y =
		// 100 and CurrSlidePos = 0, a row element at y = 110 is drawn at 10 inside the group.
		Vector2 slidePos = new Vector2(- guiRes.rects[(int)GUIElement.SlideRect].x, slide.CurrSlidePos - guiRes.rects[(int)GUIElement.SlideRect].y);
        GUI.BeginGroup(guiRes.rects[(int)GUIElement.SlideRect]);
        for (int i = 0; i < GuildManager.GuildLevelRank.Count ; ++i)
        {
			// Index into the text style array: 2 is the same index as FontColor.White, and 3 marks
			// the player's own guild.
			int colorIdx = 2;
			if(GuildManager.GuildLevelRank[i].guild_id == GuildManager.PlayerGuild.guildID)
			{
				colorIdx = 3;
			}
			
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk1],slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk2],slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk3],slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk4],slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk5],slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk6],slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk7],slidePos),guiRes.images[(int)GUIElement.Split]);
			
			// The top three rows show images at Rank1–Rank3 instead of a number; every other row i
			// shows the text i+1.
			if(i == 0)
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.Rank1],slidePos),guiRes.images[(int)GUIElement.Rank1]);
			}
			else if(i == 1)
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.Rank2],slidePos),guiRes.images[(int)GUIElement.Rank2]);
			}
			else if(i == 2)
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.Rank3],slidePos),guiRes.images[(int)GUIElement.Rank3]);
			}
			else
			{
				GUI.Label(OffsetRect(guiRes.rects[(int)GUIElement.RankItemText1],slidePos),(i+1).ToString(),CommonText.str18middleStyles[(int)colorIdx]);
			}
			
			GUI.Label(OffsetRect(guiRes.rects[(int)GUIElement.RankItemText2],slidePos),GuildManager.GuildLevelRank[i].guild_name,CommonText.str18middleStyles[(int)colorIdx]);
			GUI.Label(OffsetRect(guiRes.rects[(int)GUIElement.RankItemText5],slidePos),GuildManager.GuildLevelRank[i].leader_name,CommonText.str18middleStyles[(int)colorIdx]);
			GUI.Label(OffsetRect(guiRes.rects[(int)GUIElement.RankItemText3],slidePos),GuildManager.GuildLevelRank[i].guild_level.ToString(),CommonText.str18middleStyles[(int)colorIdx]);
			GUI.Label(OffsetRect(guiRes.rects[(int)GUIElement.RankItemText4],slidePos),string.Empty + GuildManager.GuildLevelRank[i].member_num + "/" + GuildManager.GuildLevelRank[i].member_limit,CommonText.str18middleStyles[(int)colorIdx]);
			
			// With a callback, every row except the player's own guild gets an active button.
			// Without one, all rows are active only if the player has no guild.
			bool isApply = true;
			if(callBack != null)
			{
				isApply = (GuildManager.GuildLevelRank[i].guild_id != GuildManager.PlayerGuild.guildID);
			}
			else
			{
				isApply = !GuildManager.IsHasGuild;
			}
			
			if(isApply)
			{
				// A press counts only when slide.IsClick is also true, and it records the row
				// before raising the event.
				if(GUI.Button(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBtn1],slidePos),buttonName,CommonStyle.buttonStyle2) && slide.IsClick)
				{
					selectGuildIndex = i;
					GUIEvent((int)GUIAction.SELECT_GUILD);
				}
			}
			else
			{
				GUI.Button(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBtn1],slidePos),buttonName,CommonStyle.buttonGrayStyle2);
			}
			
			// The view button is grayed out for the player's own guild.
			if(GuildManager.GuildLevelRank[i].guild_id != GuildManager.PlayerGuild.guildID)
			{
				if(GUI.Button(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBtn2],slidePos),"查看",CommonStyle.buttonGreenStyle2) && slide.IsClick)
				{
					selectGuildIndex = i;
					GUIEvent((int)GUIAction.VIEW_GUILD);
				}
			}
			else
			{
				GUI.Button(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBtn2],slidePos),"查看",CommonStyle.buttonGrayStyle2);
			}
			
			// Moves the next row down by one RankItem height.
			slidePos.y += guiRes.rects[(int)GUIElement.RankItem].height;
        }
        GUI.EndGroup();
		
		// Set after drawing and used by later scroller updates, for example 50 rows × 40 height =
		// 2000.
		slide.MaxLength = GuildManager.GuildLevelRank.Count * guiRes.rects[(int)GUIElement.RankItem].height;
	}
	
	/// <summary>
	/// Same layout as the level tab, except that the level and member-count columns are joined into
	/// one column that holds the week's contribution.
	/// </summary>
	private void DrawWeekContributionRank()
	{
		GUI.Label(guiRes.rects[(int)GUIElement.HintText1],"提示：",CommonText.str18leftStyles[(int)FontColor.Yellow]);
		GUI.Label(guiRes.rects[(int)GUIElement.HintText2],"周贡献（仅限木材贡献）前16名，可参与每周的龙争虎斗。",CommonText.str18leftStyles[(int)FontColor.White]);
		
		GUI.Label(guiRes.rects[(int)GUIElement.RankText1],"排名",CommonText.str18middleStyles[(int)FontColor.Yellow]);
		GUI.Label(guiRes.rects[(int)GUIElement.RankText2],"军团",CommonText.str18middleStyles[(int)FontColor.Yellow]);
		GUI.Label(guiRes.rects[(int)GUIElement.RankText5],"团长",CommonText.str18middleStyles[(int)FontColor.Yellow]);
		// The header spans the combined width of RankText3 and RankText6, matching the merged
		// column of the rows below.
		GUI.Label(CombineRectW(guiRes.rects[(int)GUIElement.RankText3],guiRes.rects[(int)GUIElement.RankText6]),"本周总贡献", CommonText.str18middleStyles[(int)FontColor.Yellow]);
		GUI.Label(guiRes.rects[(int)GUIElement.RankText7],"操作",CommonText.str18middleStyles[(int)FontColor.Yellow]);
		
		Vector2 slidePos = new Vector2(- guiRes.rects[(int)GUIElement.SlideRect].x, slide.CurrSlidePos - guiRes.rects[(int)GUIElement.SlideRect].y);
        GUI.BeginGroup(guiRes.rects[(int)GUIElement.SlideRect]);
		
        for (int i = 0; i < GuildManager.GuildWeekContributionRank.Count ; ++i)
        {
			int colorIdx = 2;
			if(GuildManager.GuildWeekContributionRank[i].guild_id == GuildManager.PlayerGuild.guildID)
			{
				colorIdx = 3;
			}
			
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk1],slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk2],slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk3],slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(CombineRectW(guiRes.rects[(int)GUIElement.RankItemBk4],guiRes.rects[(int)GUIElement.RankItemBk5]),slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk6],slidePos),guiRes.images[(int)GUIElement.RankItemBk1]);
			GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBk7],slidePos),guiRes.images[(int)GUIElement.Split]);
			
			if(i == 0)
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.Rank1],slidePos),guiRes.images[(int)GUIElement.Rank1]);
			}
			else if(i == 1)
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.Rank2],slidePos),guiRes.images[(int)GUIElement.Rank2]);
			}
			else if(i == 2)
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[(int)GUIElement.Rank3],slidePos),guiRes.images[(int)GUIElement.Rank3]);
			}
			else
			{
				GUI.Label(OffsetRect(guiRes.rects[(int)GUIElement.RankItemText1],slidePos),(i+1).ToString(),CommonText.str18middleStyles[(int)colorIdx]);
			}
			
			GUI.Label(OffsetRect(guiRes.rects[(int)GUIElement.RankItemText2],slidePos),GuildManager.GuildWeekContributionRank[i].guild_name,CommonText.str18middleStyles[(int)colorIdx]);
			GUI.Label(OffsetRect(guiRes.rects[(int)GUIElement.RankItemText5],slidePos),GuildManager.GuildWeekContributionRank[i].leader_name,CommonText.str18middleStyles[(int)colorIdx]);
			GUI.Label(OffsetRect(CombineRectW(guiRes.rects[(int)GUIElement.RankItemText3],guiRes.rects[(int)GUIElement.RankItemText4]),slidePos),GuildManager.GuildWeekContributionRank[i].week_contribution.ToString(),CommonText.str18middleStyles[(int)colorIdx]);
			
			bool isApply = true;
			if(callBack != null)
			{
				isApply = (GuildManager.GuildWeekContributionRank[i].guild_id != GuildManager.PlayerGuild.guildID);
			}
			else
			{
				isApply = !GuildManager.IsHasGuild;
			}
			
			if(isApply)
			{
				if(GUI.Button(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBtn1],slidePos),buttonName,CommonStyle.buttonStyle2) && slide.IsClick)
				{
					selectGuildIndex = i;
					GUIEvent((int)GUIAction.SELECT_GUILD);
				}
			}
			else
			{
				GUI.Button(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBtn1],slidePos),buttonName,CommonStyle.buttonGrayStyle2);
			}
			
			if(GuildManager.GuildWeekContributionRank[i].guild_id != GuildManager.PlayerGuild.guildID)
			{
				if(GUI.Button(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBtn2],slidePos),"查看",CommonStyle.buttonGreenStyle2) && slide.IsClick)
				{
					selectGuildIndex = i;
					GUIEvent((int)GUIAction.VIEW_GUILD);
				}
			}
			else
			{
				GUI.Button(OffsetRect(guiRes.rects[(int)GUIElement.RankItemBtn2],slidePos),"查看",CommonStyle.buttonGrayStyle2);
			}
			
			slidePos.y += guiRes.rects[(int)GUIElement.RankItem].height;
        }
        GUI.EndGroup();
		
		slide.MaxLength = GuildManager.GuildWeekContributionRank.Count * guiRes.rects[(int)GUIElement.RankItem].height;
	}
	
	private Rect OffsetRect(Rect rect,Vector2 pos)
	{
		// Moves the rect by pos and keeps its size.
		return new Rect(rect.x + pos.x,rect.y + pos.y,rect.width,rect.height);
	}
	
	private Rect CombineRectW(Rect rect1,Rect rect2)
	{
		// Keeps rect1's position and height and adds the widths, for example (100,0,60,20) with a
		// 40-wide rect2 gives (100,0,100,20); rect2's position is not used.
		return new Rect(rect1.x,rect1.y,rect1.width + rect2.width,rect1.height);
	}
	
	/// <summary>
	/// Always returns -1.
	/// </summary>
	public int CurrentClickButton()
	{
		return -1;
	}
	
	/// <summary>
	/// Does nothing.
	/// </summary>
	public void DrawHintBox(Rect targetposition,bool showme,HintType type)
	{
		return;
	}
	
	public GuiData GetGUIData()
	{
		return guiData;
	}
	
	public void GUIEvent(int eventType)//用户操作界面事件
	{
		// The event type is recorded before the focus and input check, so it is stored even when
		// the event is then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		if(!guiData.isFocus || !Control.inputManager.GetState())
            return;
		
        if (eventType == (int)GUIAction.GUI_CLOSE)
        {
            Control.guiManager.CloseGUI(guiData.id);
        }
		else
		{
			// The list is chosen from the current tab, which is the tab whose rows set
			// selectGuildIndex on this frame.
			List<GuildRankItem> rankGuild = null;
			switch(selectRank)
			{
			case 1:
				rankGuild = GuildManager.GuildLevelRank;
				break;
			case 2:
				rankGuild = GuildManager.GuildWeekContributionRank;
				break;
			}
			
			switch(eventType)
			{
			case (int)GUIAction.GUI_CREATE_GUILD:
				{
					// Fills the hint with the level, office and gold requirements from
					// GuildManager, then appends the red warning line.
					string str = string.Format("提示:创建军团需要角色达到{0}级, 且官职达到{1},需要花费{2}黄金\n",
						ViewBlock.ColorText(GuildManager.CreateGuildLvReq.ToString(),CommonText.textColors[(int)TextColor.Yellow])
						,ViewBlock.ColorText(GuildManager.CreateGuildOfficeReq,CommonText.textColors[(int)TextColor.Yellow])
						,ViewBlock.ColorText(GuildManager.CreateGuildGoldReq.ToString(),CommonText.textColors[(int)TextColor.Yellow]));
					string str2 = str + ViewBlock.ColorText("注意:军团建立后无法解散,团长只能禅让退出!",CommonText.textColors[(int)TextColor.Red]);
					// CreateGuildEventFunc receives the entered name when the input box returns.
					Control.guiManager.OpenGUI(new InputBoxGUI(CreateGuildEventFunc,"请输入军团名称",12,false,string.Empty,str2));
				}
				break;
			case (int)GUIAction.VIEW_GUILD:
				// The bounds check rejects an index that falls outside the current list, including
				// the -1 left after an earlier use.
				if(rankGuild != null && selectGuildIndex >= 0 && selectGuildIndex < rankGuild.Count)
				{
					Control.guiManager.OpenGUI(new GuildInfoGUI(rankGuild[selectGuildIndex].guild_id));
					selectGuildIndex = -1;
				}
				break;
			case (int)GUIAction.SELECT_GUILD:
				if(rankGuild != null && selectGuildIndex >= 0 && selectGuildIndex < rankGuild.Count)
				{
					// With no callback, the select button joins the guild; otherwise the guild's
					// id and name go to the callback.
					if(callBack == null)
					{
						GuildManager.JoinGuild(true,rankGuild[selectGuildIndex].guild_id);
					}
					else
					{
						callBack(rankGuild[selectGuildIndex].guild_id,rankGuild[selectGuildIndex].guild_name);
					}
					selectGuildIndex = -1;
				}
				break;
			}
		}
	}
	
	private void CreateGuildEventFunc(string name)
	{
		// A null or empty name opens a tip and sends no create request.
		if(name == null || name.Length == 0)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"请输入正确的名称",Color.red,false));
			return;
		}
		
		GuildManager.CreateGuild(true,name);
	}
	
	/// <summary>
	/// Focus controls scroller input in Action, GUI.enabled in Draw, and whether GUIEvent acts.
	/// </summary>
	public void SetFoucs(bool ok)
	{
        guiData.isFocus = ok;
	}
	
	/// <summary>
	/// Slot indices into guiRes.rects and guiRes.images; RankItemBk7 and Split share slot 10, so
	/// both refer to the same rect and image.
	/// </summary>
	private enum GUIElement
	{
		CreateButton = 2,
		RankText2 = 3,
		RankItemText2 = 4,
		RankText7 = 7,
		RankText5 = 9,
		RankItemBk7 = 10,
		Split = 10,
		RankItemBk3 = 11,
		RankItemBk1 = 12,
		CloseButton = 13,
		RankItemText5 = 14,
		RankItemText1 = 15,
		RankItemBk2 = 16,
		Title = 17,
		RankItemBtn1 = 18,
		RankItemBk6 = 19,
		WeekRankItemBk = 20,
		LevelRankBtn = 21,
		TitleBackground = 22,
		WeekRankBtn = 24,
		RankItem = 27,
		RankText3 = 30,
		RankItemBk4 = 31,
		RankItemText3 = 33,
		Title3BkLeft = 34,
		SlideBackground = 38,
		Title5BkLeft = 40,
		RankText1 = 42,
		RankItemBtn2 = 51,
		SlideBackground2 = 68,
		RankText6 = 69,
		RankItemBk5 = 70,
		RankItemText4 = 71,
		SlideRect = 72,
		HintText1 = 74,
		HintText2 = 75,
		Rank1 = 78,
		Rank2 = 79,
		Rank3 = 80,
	}
	
	/// <summary>
	/// Event codes passed to GUIEvent and stored in the manager's currentGUIStatusType.
	/// </summary>
	private enum GUIAction
	{
		GUI_CLOSE = 0,
		GUI_CREATE_GUILD = 1,
		VIEW_GUILD = 2,
		SELECT_GUILD = 3,
	}
	
	/// <summary>
	/// Indices into CommonText's str18 and str22 style arrays.
	/// </summary>
	private enum FontColor
	{
		Normal = 0,
		White = 2,
		Yellow = 14,
	}
	
	/// <summary>
	/// Indices into CommonText.textColors, used to color parts of the create-guild hint.
	/// </summary>
	private enum TextColor
	{
		Yellow = 3,
		Red = 9,
	}
}

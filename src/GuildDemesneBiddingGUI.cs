/*
 * A Unity immediate-mode window that lets the player's guild set and submit a gold bid for one
 * guild demesne. The constructor picks a starting bid, Init loads the layout resource and window
 * data, and Draw hands DrawWindow to GUI.Window each frame. Buttons in DrawWindow route through
 * GUIEvent by code: 0 closes, 1 confirms, 2 and 3 step the bid, and 4 opens a number pad. The
 * number pad's NumpadEvent reports back through SetBidNum, which applies the same bounds as the
 * step buttons.
 */
using UnityEngine;

public class GuildDemesneBiddingGUI: IGUI{

	
	private GuiData guiData = null;
	private GUIResource guiRes;
	
	private GuildDemesne demesne;
	
	/// <summary>
	/// Bid the player is preparing; the step buttons and SetBidNum keep it between biding_base_gold
	/// and the guild's gold.
	/// </summary>
	private int biding_curr_gold;
	/// <summary>
	/// Lowest allowed bid for this window, fixed in the constructor rather than taken from the
	/// demesne's own base.
	/// </summary>
	private int biding_base_gold;
	
	public GuildDemesneBiddingGUI(GuildDemesne demesne)
	{
	
		this.demesne = demesne;
		
		if(demesne!=null)
		{
			// The start is one increment above the current top bid, or the demesne's base if that
			// is higher. For example, current 500, increment 100 and base 300 give max(600, 300) =
			// 600, so 600 is also the floor.
			biding_curr_gold = biding_base_gold = Mathf.Max(demesne.biding_curr_gold+demesne.biding_add_gold, demesne.biding_base_gold);
			GuildManager.GetDemesneBidingData(true, demesne.id, null);
		}
		
	}
	
	public void Init ()
	{
		
		// Init must run before Open, SetFoucs or GUIEvent, because they read guiData and guiRes
		// without a null check.
		guiRes = new GUIResource("GuildDemesneBiddingGUI", true, -1, -1);
		
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_GuildDemesneBiddingGUI;
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		
	}
	public void Open()
	{
		guiData.isShow = true;
	}
	public void Close()
	{
		guiData.isShow = false;
		// Releases the layout resource, so DrawWindow cannot run again on this instance without a
		// new Init.
		guiRes.Free();
	}
	public void Action()
	{
		if(this.demesne==null)
		{
			Control.guiManager.CloseGUI(this);
		}
		
	}
	public void Draw()
	{
		if(guiData != null && guiData.isShow)
		{
			bool bEnabled = GUI.enabled;
			// Controls are disabled while the window lacks focus, and the previous GUI.enabled
			// value is restored afterwards so other windows are not affected.
			GUI.enabled = guiData.isFocus;
			GUI.Window(guiData.id,new Rect(guiData.x, guiData.y, guiData.width, guiData.height), DrawWindow, string.Empty, GUIStyle.none);
			GUI.enabled = bEnabled;
			GUI.BringWindowToFront (guiData.id);
		}
	}
	
	
	private void DrawWindow(int id)
	{
		
		GUI.DrawTexture(guiRes.rects[31],guiRes.images[31],ScaleMode.StretchToFill,true,0);		
		GUI.DrawTexture (guiRes.rects[32], guiRes.images[32], ScaleMode.StretchToFill, true,0);		
		GUI.DrawTexture (guiRes.rects[33], guiRes.images[33], ScaleMode.StretchToFill, true,0);		
		GUI.DrawTexture (guiRes.rects[34], guiRes.images[34], ScaleMode.StretchToFill, true,0);		
		GUI.DrawTexture (guiRes.rects[35], guiRes.images[35], ScaleMode.StretchToFill, true,0);		
		GUI.DrawTexture (guiRes.rects[36], guiRes.images[36], ScaleMode.StretchToFill, true,0);		
		GUI.DrawTexture (guiRes.rects[37], guiRes.images[37], ScaleMode.StretchToFill, true,0);		
		GUI.DrawTexture (guiRes.rects[38], guiRes.images[38], ScaleMode.StretchToFill, true,0);		
		GUI.DrawTexture (guiRes.rects[39], guiRes.images[39], ScaleMode.StretchToFill, true,0);
		
		GUI.DrawTexture (guiRes.rects[4], guiRes.images[31], ScaleMode.StretchToFill, true,0);		
		GUI.DrawTexture (guiRes.rects[73], guiRes.images[73], ScaleMode.StretchToFill, true,0);							
		GUI.Label (guiRes.rects[85], "当前最高竞价军团",CommonText.str18middleStyles[14]);		
		GUI.Label (guiRes.rects[87], "竞价/底价金额(黄金)",CommonText.str18middleStyles[14]);
		
		
		        ///frame 2 dikuang
		GUI.DrawTexture(guiRes.rects[5],guiRes.images[73],ScaleMode.StretchToFill,true,0);
		        ///frame 3 dikuang
		GUI.DrawTexture(guiRes.rects[7],guiRes.images[73],ScaleMode.StretchToFill,true,0);
		
		        ///竞价榜第一名
		GUI.Label (guiRes.rects[27], Mathf.Max(demesne.biding_curr_gold, demesne.biding_base_gold).ToString() ,CommonText.str18middleStyles[2]);
		        ///联盟名
		GUI.Label (guiRes.rects[55], demesne.biding_guild_name,CommonText.str18middleStyles[2]);
		
		GUI.DrawTexture (guiRes.rects[11], guiRes.images[11], ScaleMode.StretchToFill, true,0);		
		GUI.DrawTexture (guiRes.rects[12], guiRes.images[12], ScaleMode.StretchToFill, true,0);
		GUI.DrawTexture (guiRes.rects[13], guiRes.images[13], ScaleMode.StretchToFill, true,0);
		GUI.DrawTexture (guiRes.rects[14], guiRes.images[14], ScaleMode.StretchToFill, true,0);
		GUI.DrawTexture (guiRes.rects[15], guiRes.images[15], ScaleMode.StretchToFill, true,0);		
		GUI.DrawTexture (guiRes.rects[16], guiRes.images[16], ScaleMode.StretchToFill, true,0);
		GUI.DrawTexture (guiRes.rects[17], guiRes.images[17], ScaleMode.StretchToFill, true,0);
		GUI.DrawTexture (guiRes.rects[18], guiRes.images[18], ScaleMode.StretchToFill, true,0);	
		
		        ///绿色条
		GUI.DrawTexture(guiRes.rects[6],guiRes.images[6],ScaleMode.StretchToFill,true,0);
        ///竞价窗口
		GUI.Label(guiRes.rects[100],"[" +demesne.name + "]竞价",CommonText.str18middleStyles[0]);
		        ///剩余竞价时间
		GUI.Label(guiRes.rects[95],"剩余竞价时间：",CommonText.str18leftStyles[14]);
		        ///时间数值
		int remain_time = Mathf.Max(0, demesne.biding_remain_time-(int)((Time.time-demesne.get_biding_data_time)));
		// Counts down locally from the last fetched data: remaining 120 fetched at time 10 shows
		// 90 at time 40. It is clamped so it never drops below 0.
		GUI.Label(guiRes.rects[48],Utils.TimeFormate(remain_time, true), CommonText.str18leftStyles[2]);
		        ///字红(大)
		GUI.Label(guiRes.rects[49],"竞价榜第一的军团才能参与领地争夺！",CommonText.str18leftStyles[14]);
		
		// Bidding is blocked when the player's guild already owns the demesne or time has run out.
		// A grey label then stands in for the button.
		if(demesne.belong_guild_id==GuildManager.PlayerGuild.guildID || remain_time<=0)
		        ///灰按钮(大)
			GUI.Label(guiRes.rects[122],"竞价",CommonStyle.buttonGrayStyle2);
		else if(GUI.Button(guiRes.rects[122],"竞价",CommonStyle.buttonGreenStyle2))
			GUIEvent(1);
		
		        ///底框
		GUI.DrawTexture(guiRes.rects[1],guiRes.images[1],ScaleMode.StretchToFill,true,0);
		GUI.DrawTexture(guiRes.rects[3],guiRes.images[3],ScaleMode.StretchToFill,true,0);
		
        ///军团主黄金数
		GUI.Label(guiRes.rects[8],GuildManager.PlayerGuild.Gold.ToString(),CommonText.str18rightStyles[2]);
		        ///底框
		GUI.DrawTexture(guiRes.rects[9],guiRes.images[1],ScaleMode.StretchToFill,true,0);
        ///竞价金额
		GUI.Label(guiRes.rects[10],biding_curr_gold.ToString(),CommonText.str18rightStyles[2]);		
		// The hint and the amount share one rect, and the invisible button below covers them so
		// that clicking the amount opens the number pad.
		GUI.Label(guiRes.rects[10],"点击输入",CommonText.str18leftStyles[1]);	

		if(GUI.Button(guiRes.rects[10],string.Empty,GUIStyle.none))
			GUIEvent(4);
		
		        ///加号(大)
		if(GUI.Button(guiRes.rects[19],string.Empty,CommonStyle.addButtonStyle2))
			GUIEvent(2);
		        ///减号(大)
		if(GUI.Button(guiRes.rects[20],string.Empty,CommonStyle.reduceButtonStyle2))
			GUIEvent(3);
		
		
		GUI.Label(guiRes.rects[21],"军团黄金:",CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[23],"竞价金额:",CommonText.str18leftStyles[14]);
		

		GUI.DrawTexture(guiRes.rects[24],guiRes.images[3],ScaleMode.StretchToFill,true,0);
		
		
		///关闭按钮(大)
		if(GUI.Button(guiRes.rects[42],"",CommonStyle.closeButtonStyle2))
			GUIEvent(0);
		
	}
	
	private Rect OffsetRect(Rect rect,Vector2 pos)
	{
		return new Rect(rect.x+pos.x,rect.y+pos.y,rect.width,rect.height);
	}
	
	public int CurrentClickButton(){return -1;}
	public void DrawHintBox(Rect targetposition,bool showme,HintType type)
	{
		
	}
		
	public GuiData GetGUIData()
	{return guiData;}
	
	public void GUIEvent(int eventType)
	{
		// The status type is recorded before the focus and input check, so it updates even for
		// clicks that are ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		
		if(!guiData.isFocus || !Control.inputManager.GetState())
			return;
		
		if (eventType == 0)
		{
            Control.guiManager.CloseGUI(guiData.id);
		}
		else
		{
			int old_gold = biding_curr_gold;
			switch (eventType)
			{
				case 1:
					//提示是否花费军团资金竞价?
					Control.guiManager.OpenGUI(new QuestionGUI(ViewBlock.ColorText(string.Format("您确定花费军团资金{0}黄金来竞价[{1}]的夺取资格?(确认竞价后将扣除相应的军团资金,若最终竞价失败系统将自动返还相应的军团资金)",biding_curr_gold, demesne.name), CommonText.textColors[0]),new BidGuildDemesneEvent(demesne.id, biding_curr_gold)));
					break;
				case 2:
					// Steps up by one increment, then reverts to the old value and shows a tip if
					// the result exceeds the guild's gold.
					biding_curr_gold += demesne.biding_add_gold;
					if(biding_curr_gold>GuildManager.PlayerGuild.Gold)
					{
						Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"贵军团资金(黄金)不足", Color.red));
						biding_curr_gold = old_gold;
					}
					break;
				case 3:
					// Steps down by one increment, reverting if the result falls below the floor
					// set in the constructor.
					biding_curr_gold -= demesne.biding_add_gold;
					if(biding_curr_gold<biding_base_gold)
					{
						Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"不得低于当前竞价的金额或底价", Color.red));
						biding_curr_gold = old_gold;
					}
					break;
				case 4:
				
					// The pad is bounded by the guild's gold and the current bid. The entered
					// value comes back through SetBidNum.
					Control.guiManager.OpenGUI(new NumberPadGUI(new NumpadEvent(GuildManager.PlayerGuild.Gold, biding_curr_gold, this), "输入军团资金"));
					break;
			}
			
		}
	}
	
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
	
	public void SetBidNum(int inputNum)
	{
		// Snaps the input down to the demesne base plus whole increments. With base 300 and
		// increment 100, 750 becomes 700. Because C# keeps the dividend's sign, 250 gives a
		// remainder of -50 and becomes 300.
		int n = inputNum - (inputNum-demesne.biding_base_gold)%demesne.biding_add_gold;
		if(n>GuildManager.PlayerGuild.Gold)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"贵军团资金(黄金)不足", Color.red));
			return;
		}
		if(n<biding_base_gold)
		{
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"不得低于当前竞价的金额或底价", Color.red));
			return;
		}
		// A tip is shown only when snapping changed the value, and the snapped value is still
		// applied.
		if(n!=inputNum)
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,string.Format("自动截取为单次竞价({0})的整倍数",demesne.biding_add_gold)));
			
		biding_curr_gold = n;
	}
	
	public class NumpadEvent:INumPadEvent
	{
		/// <summary>
		/// Upper bound handed to the number pad, set from the guild's gold.
		/// </summary>
		int max;
		int min;
		
		GuildDemesneBiddingGUI gui;
		
		public NumpadEvent(int max, int min, GuildDemesneBiddingGUI gui)
		{
			this.max = max;
			this.min = min;
			this.gui = gui;
		}
		
		public int CalculationMax()
		{return max;}
		
		public int CalculationMin()
		{return min;}
		
		public void ProcessOK(int inputNum)
		{
			if(gui!=null)
			{
				gui.SetBidNum(inputNum);
			}
		}
		
		public void ProcessCancel()
		{}
	}
}

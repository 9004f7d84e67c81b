/*
 * Runs the arena contest window as a lazily created singleton. InitAttribute parses the full
 * contest state from a server message, and Init loads the layout and builds three scroll slides
 * sized from the lists. Each frame, Action advances the countdown and per-arena timers while Draw
 * and ShowWindow render arenas, wait queue, top three, own stats and battle logs. Clicks go
 * through GUIEvent, which opens confirmations and menus or calls ArenacontestManager. Later server
 * syncs reach the open window through ModifyWaitRole, ModifyTops and ModifyArenacontest, while the
 * static AddBattleLog writes to static log lists that outlive the window; Close frees resources
 * and drops the singleton, so the next Instance call starts with empty instance fields.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ArenacontestGUI:IGUI{

	private ArenacontestGUI(){
	}

	private GUIResource guiRes;
	private GuiData guiData;

	/// <summary>
	/// Action counts it down and clamps it at 0, so the displayed timer never goes negative.
	/// </summary>
	private float fSurplusTime=0;//比赛倒计时
	/// <summary>
	/// Inside this class the name refers to the nested private Arenacontest below, which shadows
	/// the top-level one and carries the locally advanced timer fTime.
	/// </summary>
	private List<Arenacontest> allArena;//所有擂台
	private List<WaitRole> waitRoles;//等待比赛
	/// <summary>
	/// Three fixed slots filled by InitAttribute and ModifyTops; unfilled slots stay null and
	/// ShowTop skips them.
	/// </summary>
	private Top[] tops;//排行
	/// <summary>
	/// One rect per top row, precomputed in Init so ShowTop only draws.
	/// </summary>
	private Rect [] topNamesRect;
	private Rect [] topCountRect;
	/// <summary>
	/// Role id picked by a click in the queue, the top list or a battle log; -1 means none, and
	/// GUIEvent case 6 opens the player menu only for ids above 0.
	/// </summary>
	int iSelectedPlayer=-1;
	string strSelectedPlayer;
	/// <summary>
	/// Position handed to PlayerMenuGUI together with the selected player.
	/// </summary>
	int iClickX;
	int iClickY;
	/// <summary>
	/// Arena id set just before GUIEvent(4), which passes it to the cutting confirmation.
	/// </summary>
	int iSelectedArenacontest=-1;

	/// <summary>
	/// Static, so battle logs keep accumulating while the window is closed and only ClearBattleLog
	/// empties them; selfLogs holds the subset in which the local player fought.
	/// </summary>
	private static List<BattleLog> allLogs = new List<BattleLog>();
	private static List<BattleLog> selfLogs = new List<BattleLog>();
	int iMaxDefenseTime;
	int iCurrDefenseTime;//当前纪录

	int iWin;
	int iLose;

	int iGolden;
	int iReputation;

	/// <summary>
	/// iCuttingNeed is the gold-ingot cost shown in the confirmation; iCuttingTime is the remaining
	/// count, and a value of 0 or less blocks the request with a tip.
	/// </summary>
	int iCuttingNeed;
	int iCuttingTime;

	Slide roleSlide;
	Slide arenaconSlide;

	//全部战报与个人战报切换
	private static bool isShowAllLogs;
	/// <summary>
	/// Static so the static AddBattleLog can lengthen and scroll it; it stays null until the first
	/// Init.
	/// </summary>
	private static Slide logSlide = null;

	/// <summary>
	/// Size given to each new log's MyTextView; these defaults apply until Init copies the size of
	/// rects[48].
	/// </summary>
	private static float fWidth = 419f;
	private static float fHeight = 36f;

	/// <summary>
	/// The single instance; Free sets it back to null.
	/// </summary>
	private static ArenacontestGUI arenacontestGUI;

	/// <summary>
	/// Hex colour put into the winner's markup, stored without the first character of the converted
	/// string; filled in Init.
	/// </summary>
	private static string colorGrey;

	/// <summary>
	/// The constructor is private, so every caller gets the shared instance from here.
	/// </summary>
	public static ArenacontestGUI Instance(){
		if(arenacontestGUI==null){
			arenacontestGUI=new ArenacontestGUI();
		}
		return arenacontestGUI;
	}

	public void Open()
	{
		guiData.isShow = true;
	}

	/// <summary>
	/// Free runs first; then the manager sends the exit request and clears its arena and queue
	/// flags.
	/// </summary>
	public void Close(){
		Free ();
		Control.arenacontestManager.HandleExitArenacontestGUI(true);
	}
	public void Init(){
		guiData = new GuiData ();
		guiData.isShow = false;
		// ArenacontestManager passes this same id to FindGUI to reach the window for sync updates.
		guiData.id = 804;
		guiRes = new GUIResource("ArenacontestGUI",true);
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		guiData.isSingleUI = true;

		if(fSurplusTime<0){
			fSurplusTime=0;
		}
		// Guarded because InitAttribute may already have created and filled the array.
		if(tops==null){
			tops=new Top[3];
		}

		topNamesRect=new Rect[3];
		topCountRect=new Rect[3];
		// Each row steps down by rects[199].height; with a 30 px step, row 2 sits at rects[32].y +
		// 60.
		for(int i=0;i<topNamesRect.Length;i++){
			topNamesRect[i]=guiRes.rects[32];
			topNamesRect[i].y+=guiRes.rects[199].height*i;
		
			topCountRect[i]=guiRes.rects[77];
			topCountRect[i].y+=guiRes.rects[199].height*i;

		}

		// Kept when InitAttribute already filled them, so parsed data survives Init.
		if(allArena==null){
			allArena=new List<Arenacontest>();
		}
		if(waitRoles==null){
			waitRoles=new List<WaitRole>();
		}
		
	
		// Slide rects are moved from window space to screen space by the centred window's top-left
		// corner; a 1280 px wide screen with a 960 px wide window adds 160 to x.
		logSlide = new Slide(OffsetRect(guiRes.rects[144],new Vector2((Screen.width-guiData.width)/2,(Screen.height-guiData.height)/2)),Control.inputManager,-1);
		// roleSlide scrolls vertically by one queue row height, and arenaconSlide scrolls sideways
		// by one arena column width.
		roleSlide = new Slide(OffsetRect(guiRes.rects[145], new Vector2((Screen.width - guiData.width) / 2, (Screen.height - guiData.height) / 2)), Control.inputManager, guiRes.rects[200].height, SlideType.UpDown);
		arenaconSlide = new Slide(OffsetRect(guiRes.rects[147], new Vector2((Screen.width - guiData.width) / 2, (Screen.height - guiData.height) / 2)), Control.inputManager, guiRes.rects[146].width, SlideType.LeftRight);
		// Every Init opens on the all-logs tab, so the log slide is sized from allLogs just below.
		isShowAllLogs = true;

		// The scroll range is rows times row size; 5 waiting roles at 40 px give 200.
		roleSlide.MaxLength = waitRoles.Count * guiRes.rects[200].height;
		arenaconSlide.MaxLength = allArena.Count * guiRes.rects[146].width;
		if (isShowAllLogs)
		{
			logSlide.MaxLength = GetBattleLogSlideLength(allLogs);
		}
		else
		{
			logSlide.MaxLength = GetBattleLogSlideLength(selfLogs);
		}
		// Opens scrolled to the newest log.
		logSlide.MoveToBottom();
		
		colorGrey = Utils.ColorToHex(CommonText.textColors[4]);
		// Substring drops the first character of the converted colour string before it goes into
		// the markup.
		colorGrey = colorGrey.Substring(1, colorGrey.Length - 1);

		fWidth = guiRes.rects[48].width;
		fHeight = guiRes.rects[48].height;

		// Resets the local queue flag on every open; ModifyWaitRole sets it again when the server
		// lists the local player.
		ArenacontestManager.isInWaitQueue = false;
	}
	/// <summary>
	/// Releases only the layout resources and the instance reference; the static log lists stay,
	/// and Instance builds a fresh window next time.
	/// </summary>
	private void Free(){
		if (guiRes!=null) {
			guiRes.Free ();
			guiRes=null;
		}

		guiData=null;
		arenacontestGUI=null;
	}
	/// <summary>
	/// Runs every frame: counts the contest timer down, updates the three slides and advances each
	/// arena's timer.
	/// </summary>
	public void Action(){
		if (fSurplusTime>0) {
			fSurplusTime-=Time.deltaTime;
			if(fSurplusTime <=0){
				fSurplusTime=0;
			}
		}
		arenaconSlide.Update ();
		roleSlide.Update();
		logSlide.Update();

		//更新擂台戳
		if(allArena.Count>0){ 
			// fTime starts from the server value and counts up here; it is shown as waiting or
			// fighting time.
			foreach(Arenacontest arena in allArena){
				if( arena==null ){
					continue ;
				}
				arena.fTime+=Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// The status type is recorded for every event, but an action runs only while the window has
	/// focus and inputManager.GetState() returns true.
	/// </summary>
	public void GUIEvent(int eventType) {
		Control.guiManager.currentGUIStatusType = eventType;
		if (guiData.isFocus && Control.inputManager.GetState()) {
			Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);
			switch (eventType) {
			case 1:
				// Leaving while in an arena or in the queue first asks for confirmation; otherwise
				// the window closes directly.
				if(PlayerManager.isInScene){
					if(ArenacontestManager.isInArenacontest || ArenacontestManager.isInWaitQueue){
						QuestionGUI questionGUI=new QuestionGUI("擂台等待中,确定要离开??",new CloseArenacontestQuestion());
                        Control.guiManager.OpenGUI((IGUI)questionGUI);
					}else{
						Control.guiManager.CloseGUI(guiData.id);
					}
				}else{
					Control.guiManager.CloseGUI(guiData.id);
				}
				break;
			case 2:
				Control.arenacontestManager.HandleApplyArenacontest(true);
				break;
			case 3:
				Control.arenacontestManager.HandleExitWaitQueue(true);
				break;
			case 4:
			// Needs an arena picked in ShowAllArenacontest; CuttingArenacontestQuestion receives
			// that arena id.
			if(iSelectedArenacontest>=0){
					if(iCuttingTime<=0){
						Control.guiManager.OpenGUI(new TipsInfoGUI(1,2, "插队次数不足了,请等待系统分配!"));
						return;
					}

					QuestionGUI questionGUI=new QuestionGUI(string.Format("是否消耗<color=yellow>金元宝X{0}</color>进行插队?",iCuttingNeed),new CuttingArenacontestQuestion(iSelectedArenacontest));
                    Control.guiManager.OpenGUI((IGUI)questionGUI);
				}
				break;
			case 5:
				ChatSystemGUI.ShowMainWindow=true;
				break;
			case 6:
				// Ignores ids of 0 or below, including the -1 default.
				if(iSelectedPlayer>0){
					Control.guiManager.OpenGUI(new PlayerMenuGUI(iClickX,iClickY,iSelectedPlayer,strSelectedPlayer));
				}
				break;
			}
		}
	}

	/// <summary>
	/// The window is centred and disabled while unfocused, and BringWindowToFront keeps it above
	/// other windows on every frame.
	/// </summary>
	public void Draw(){
		if (guiData != null && guiData.isShow) {
			GUI.enabled = guiData.isFocus;
			GUI.Window(guiData.id, new Rect((Screen.width - guiData.width) / 2, (Screen.height - guiData.height) / 2, guiData.width, guiData.height), ShowWindow, string.Empty, string.Empty);
			GUI.BringWindowToFront(guiData.id);
			GUI.enabled = true;
		}
	}

	void ShowWindow (int windowID)
	{
		// Immediate-mode drawing paints later calls over earlier ones, so backgrounds come first
		// and the frame overlay and close button last.
		Graphics.DrawUIGB(0);
		GUI.DrawTexture(guiRes.rects[235], guiRes.images[235]);

		GUI.DrawTexture(guiRes.rects[141], guiRes.images[141]);
		GUI.DrawTexture(guiRes.rects[183], guiRes.images[141]);
		GUI.DrawTexture(guiRes.rects[68], guiRes.images[141]);
		GUI.DrawTexture(guiRes.rects[90], guiRes.images[90]);
		GUI.DrawTexture(guiRes.rects[140], guiRes.images[90]);
		GUI.DrawTexture(guiRes.rects[142], guiRes.images[141]);
		GUI.DrawTexture(guiRes.rects[185], guiRes.images[90]);
		GUI.DrawTexture(guiRes.rects[186], guiRes.images[90]);
		GUI.DrawTexture(guiRes.rects[139], guiRes.images[139]);
		GUI.DrawTexture(guiRes.rects[237], guiRes.images[139]);

		GUI.DrawTexture (guiRes.rects [64], guiRes.images [141]);


		GUI.Label(guiRes.rects[67],"个人信息",CommonText.str18leftStyles[0]);
		GUI.DrawTexture (guiRes.rects [75], guiRes.images [141]);
		GUI.DrawTexture (guiRes.rects [88], guiRes.images [141]);
		GUI.DrawTexture(guiRes.rects[133], guiRes.images[90]);
		GUI.DrawTexture(guiRes.rects[130], guiRes.images[90]);
		GUI.DrawTexture(guiRes.rects[131], guiRes.images[141]);
		GUI.DrawTexture(guiRes.rects[181], guiRes.images[90]);
		GUI.DrawTexture(guiRes.rects[129], guiRes.images[141]);

		GUI.DrawTexture(guiRes.rects[134], guiRes.images[134]);
		GUI.DrawTexture(guiRes.rects[135], guiRes.images[134]);

 		GUI.DrawTexture(guiRes.rects[127], guiRes.images[127]);
 		GUI.DrawTexture(guiRes.rects[128], guiRes.images[127]);

		GUI.DrawTexture (guiRes.rects [188], guiRes.images [188]);
		GUI.DrawTexture (guiRes.rects [189], guiRes.images [189]);
		GUI.DrawTexture (guiRes.rects [190], guiRes.images [190]);
		GUI.DrawTexture (guiRes.rects [191], guiRes.images [191]);
		GUI.DrawTexture (guiRes.rects [192], guiRes.images [192]);
		GUI.DrawTexture (guiRes.rects [193], guiRes.images [127]);
		GUI.DrawTexture (guiRes.rects [194], guiRes.images [194]);
 		GUI.DrawTexture(guiRes.rects[195],guiRes.images[134]);


		ShowAllArenacontest();
 
		GUI.Label(guiRes.rects[25],"排队列表",CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[26],"擂台赛倒计时：",CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[27],Utils.GetTimeFormat(fSurplusTime),CommonText.str18leftStyles[2]);


		GUI.DrawTexture(guiRes.rects[69],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[70],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[71],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[72],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[73],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[74],guiRes.images[69]);
		ShowSelfData();

		ShowBattleLog();

		ShowAllWaitRole();
		ShowTop();

		// With the contest not running, or the player already in an arena, a grey button is drawn
		// and its click is ignored; in the queue it offers leaving (event 3), and otherwise
		// joining (event 2).
		if(!ArenacontestManager.isOnGoing){
			GUI.Button(guiRes.rects[110],"参加比赛",CommonStyle.buttonGrayStyle2);	 
		}else{
			if(ArenacontestManager.isInArenacontest){
				GUI.Button(guiRes.rects[110],"退出比赛",CommonStyle.buttonGrayStyle2);	
			}else if(ArenacontestManager.isInWaitQueue){
				if(GUI.Button(guiRes.rects[110],"退出等待",CommonStyle.buttonStyle2)){
					GUIEvent(3);
				}			
			}else{
				if(GUI.Button(guiRes.rects[110],"参加比赛",CommonStyle.buttonStyle2)){
					GUIEvent(2);
				}	
			}		
		}
		// Invisible button that opens the chat window.
		if(GUI.Button(guiRes.rects[149],string.Empty,ChatSystemGUI.hideButtonStyle)){
			GUIEvent(5);
		}
		
		// Drawn after the content so the frame sits on top of it.
		Graphics.DrawUIGBElement(0,guiData.width,guiData.height);
		if (GUI.Button(guiRes.rects[13], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(1); ;
			return;
		}
	}	



	void ShowSelfData(){
		GUI.DrawTexture(guiRes.rects[35],guiRes.images[35]);
		// The photo is drawn only when the player texture exists.
		if (PlayerManager.player.texPhoto)
			GUI.DrawTexture(guiRes.rects[36],PlayerManager.player.texPhoto);

		GUI.Label(guiRes.rects[89],"最大守擂：",CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[91],"" + iMaxDefenseTime, CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[65], "胜场：", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[66], "" + iWin, CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[62], "输场：", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[63], "" + iLose , CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[38], "当前守擂：", CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[39],"" + iCurrDefenseTime, CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[40], "黄金：",CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[41],"" + iGolden , CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[42], "声望：",CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[43], "" + iReputation, CommonText.str18leftStyles[2]);

	}

	/// <summary>
	/// Draws arenas as columns inside the rects[147] clip group. pos starts at the slide offset
	/// minus the rects[146] template origin, so template rects land relative to the group, and each
	/// arena moves right by one column width; with 200 px columns and slide position -200, the
	/// second arena appears at the left edge.
	/// </summary>
	void ShowAllArenacontest(){
 		GUI.Label(guiRes.rects[180],"擂台列表",CommonText.str18middleStyles[0]);
		if(allArena.Count>0){
			Vector2 pos=new Vector2(arenaconSlide.CurrSlidePos -guiRes.rects[146].x,-guiRes.rects[146].y);
			GUI.BeginGroup(guiRes.rects[147]);
			int j=0;
			for(int i=0;i<allArena.Count;i++){
				if( allArena[i]==null ){
					continue ;
				}

				GUI.Label(OffsetRect(guiRes.rects[2],pos),"擂台",CommonText.str18middleStyles[2]);
				GUI.Label(OffsetRect(guiRes.rects[3],pos),"擂主:",CommonText.str18leftStyles[14]);
				GUI.Label(OffsetRect(guiRes.rects[5],pos),"挑战:",CommonText.str18leftStyles[14]);
				// Three states: no champion shows an empty arena with a set-up button, a champion
				// without a challenger shows the name, a challenge button and the waiting time,
				// and both present shows both names and the fighting time.
				if(allArena[j].iChampion<=0){
					// The set-up and challenge buttons are grey and ignore clicks while the player
					// is already in an arena or the queue.
					if(ArenacontestManager.isInArenacontest || ArenacontestManager.isInWaitQueue){
						GUI.Button(OffsetRect(guiRes.rects[112],pos),"摆擂",CommonStyle.buttonGrayStyle2);
					}else if(GUI.Button(OffsetRect(guiRes.rects[112],pos),"摆擂",CommonStyle.buttonGreenStyle2)){
						iSelectedArenacontest=allArena[j].iArenaId;
						GUIEvent(4);
					}
					GUI.Label(OffsetRect(guiRes.rects[187],pos),"   -----  ", CommonText.str18leftStyles[2]);
					GUI.Label(OffsetRect(guiRes.rects[8],pos),"等待:",CommonText.str18leftStyles[14]);
					GUI.Label(OffsetRect(guiRes.rects[9],pos),"   -----  ", CommonText.str18leftStyles[2]);

				}else if(allArena[j].iChallenger<=0){
					GUI.Label(OffsetRect(guiRes.rects[4],pos),allArena[j].strChampion, CommonText.str18leftStyles[2]);
					if(ArenacontestManager.isInArenacontest || ArenacontestManager.isInWaitQueue){
						GUI.Button(OffsetRect(guiRes.rects[187],pos),"抢擂",CommonStyle.buttonGrayStyle2);
					}else if(GUI.Button(OffsetRect(guiRes.rects[187],pos),"抢擂",CommonStyle.buttonGreenStyle2)){
						iSelectedArenacontest=allArena[j].iArenaId;
						GUIEvent(4);
					}

					GUI.Label(OffsetRect(guiRes.rects[8],pos),"等待:",CommonText.str18leftStyles[14]);
					GUI.Label(OffsetRect(guiRes.rects[9],pos),Utils.GetTimeFormat(allArena[j].fTime), CommonText.str18leftStyles[2]);

				}else{
					GUI.Label(OffsetRect(guiRes.rects[4],pos),allArena[j].strChampion, CommonText.str18leftStyles[2]);
					GUI.Label(OffsetRect(guiRes.rects[7],pos),allArena[j].strChallenger, CommonText.str18leftStyles[2]);
					GUI.Label(OffsetRect(guiRes.rects[8],pos),"战斗:",CommonText.str18leftStyles[14]);
					GUI.Label(OffsetRect(guiRes.rects[9],pos),Utils.GetTimeFormat(allArena[j].fTime), CommonText.str18leftStyles[2]);

				}
				pos.x+=guiRes.rects[146].width;
				j++;
			}
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Row backgrounds alternate by even or odd i, and an invisible button over each row records
	/// the role and opens the player menu.
	/// </summary>
	void ShowAllWaitRole(){
		if(waitRoles.Count>0){
			Vector2 pos=new Vector2(-guiRes.rects[200].x,roleSlide.CurrSlidePos - guiRes.rects[200].y);
			GUI.BeginGroup(guiRes.rects[145]);
			int i=0;
			foreach(WaitRole wait in waitRoles){
				if(wait==null){
					continue;
				}
				GUI.DrawTexture(OffsetRect(guiRes.rects[59],pos),guiRes.images[35]);
				Rect perRect = OffsetRect(guiRes.rects[200], pos);
				if (i % 2 == 0)
				{
					GUI.DrawTexture(perRect, guiRes.images[141]);
				}
				else
				{
					GUI.DrawTexture(perRect, guiRes.images[69]);
				}

				if(wait.icon!=null){
					GUI.DrawTexture(OffsetRect(guiRes.rects[151],pos),wait.icon);
				}
				GUI.Label(OffsetRect(guiRes.rects[28],pos),wait.strName,CommonText.str18leftStyles[2]);
				if(GUI.Button(perRect,string.Empty,GUIStyle.none)){
					iSelectedPlayer=wait.iRole;
					strSelectedPlayer=wait.strName;
					// perRect is relative to the group, so the group origin rects[145] is added to
					// get window coordinates for the menu.
					iClickX=(int)(guiRes.rects[145].x+perRect.x);
					iClickY=(int)(guiRes.rects[145].y+perRect.y);
					GUIEvent(6);
				}
				pos.y+=guiRes.rects[200].height;
				i++;
			}
			GUI.EndGroup();
		}
	}

	void ShowTop(){
		GUI.Label(guiRes.rects[44],"排行榜",CommonText.str18middleStyles[0]);
		GUI.DrawTexture(guiRes.rects[29],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[30],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[31],guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[78],guiRes.images[78]);

		GUI.DrawTexture(guiRes.rects[33],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[34],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[45],guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[79],guiRes.images[79]);

		GUI.DrawTexture(guiRes.rects[47],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[57],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[58],guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[80],guiRes.images[80]);

		GUI.DrawTexture(guiRes.rects[76],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[81],guiRes.images[69]);
		GUI.DrawTexture(guiRes.rects[83],guiRes.images[69]);

		int j=0;
		// j counts only filled slots, so a null slot leaves no gap among the rows.
		for(int i=0;i<tops.Length;i++){
			if(tops[i]==null){
				continue;
			}
			GUI.Label(topNamesRect[j],tops[i].strName,CommonText.str18leftStyles[2]);
			GUI.Label(topCountRect[j],tops[i].iCount+" 场",CommonText.str18leftStyles[2]);

			if(GUI.Button(topNamesRect[j],string.Empty,GUIStyle.none)){
				iSelectedPlayer=tops[i].iRole;
				strSelectedPlayer=tops[i].strName;
				iClickX=(int)(topNamesRect[j].x);
				iClickY=(int)(topNamesRect[j].y);
				GUIEvent(6);
			}
			j++;
		}
	}
	
	/// <summary>
	/// A tab button acts only when switching to the other tab; each switch resizes the slide to
	/// that list's height and scrolls to the bottom.
	/// </summary>
	void ShowBattleLog(){
		GUI.Label(guiRes.rects[124],"全部战报",CommonText.str18leftStyles[0]);
		GUI.Label(guiRes.rects[126],"个人战报",CommonText.str18leftStyles[0]);
		if (GUI.Button(guiRes.rects[75], string.Empty, GUIStyle.none) && !isShowAllLogs)
		{
			isShowAllLogs = true;

			logSlide.MaxLength = GetBattleLogSlideLength(allLogs);
			logSlide.MoveToBottom();
		}
		if (GUI.Button(guiRes.rects[88], string.Empty, GUIStyle.none) && isShowAllLogs)
		{
			isShowAllLogs = false;
			
			logSlide.MaxLength = GetBattleLogSlideLength(selfLogs);
			logSlide.MoveToBottom();
		}

		// Swapping the two tab textures marks the active tab.
		if (isShowAllLogs)
		{
			GUI.DrawTexture(guiRes.rects[123], guiRes.images[123]);
			GUI.DrawTexture(guiRes.rects[125], guiRes.images[125]);
			DrawBattleLog(allLogs);
		}
		else
		{
			GUI.DrawTexture(guiRes.rects[123], guiRes.images[125]);
			GUI.DrawTexture(guiRes.rects[125], guiRes.images[123]);
			DrawBattleLog(selfLogs);
		}
	}

	/// <summary>
	/// Entries are stacked by height: the first sits at rects[48] shifted by the slide, and each
	/// next one starts right below the previous entry's RealRect, so multi-line logs take more
	/// room.
	/// </summary>
	private void DrawBattleLog(List<BattleLog> logs)
	{
		if (logs != null && logs.Count > 0)
		{
			Vector2 pos = new Vector2(-guiRes.rects[148].x, logSlide.CurrSlidePos - guiRes.rects[148].y);
			GUI.BeginGroup(guiRes.rects[144]);
			for (int i = 0; i < logs.Count; i++)
			{
				if(logs[i] == null)
				{
					continue;
				}

				Rect rect = new Rect();
				if (i == 0)
				{
					rect = OffsetRect(guiRes.rects[48], pos);
				}
				if (i > 0)
				{
					rect = logs[i - 1].textView.RealRect;
					rect.y += rect.height;
				}
				logs[i].textView.SetStartPos(rect.x, rect.y);
				// Draw returns a role id above 0 when a name in the text is clicked; the menu name
				// is then taken from whichever side of the fight has that id.
				iSelectedPlayer = logs[i].textView.Draw();
				if (iSelectedPlayer > 0)
				{
					if(logs[i].iLoser == iSelectedPlayer)
					{
						strSelectedPlayer = logs[i].strLoser;
						iClickX = (int)guiRes.rects[50].x;
						iClickY = (int)guiRes.rects[50].y;
					}else{
						strSelectedPlayer = logs[i].strWinner;
						iClickX = (int)guiRes.rects[150].x;
						iClickY = (int)guiRes.rects[150].y;
					}
					
					GUIEvent(6);
				}
			}
			GUI.EndGroup();
		}


	}

	/// <summary>
	/// Sum of all log heights, which is the full scroll range; returns 0 for a null or empty list.
	/// </summary>
	float GetBattleLogSlideLength(List<BattleLog> logs)
	{
		if (logs == null || logs.Count < 1)
		{
			return 0;
		}
		float length = 0;
		foreach (BattleLog log in logs)
		{
			if(log == null)
			{
				continue;
			}
			length += log.textView.RealRect.height;
		}
		return length;
	}

	/// <summary>
	/// Static, so logs are recorded even while the window is closed. The fields are read in message
	/// order: winner id and name, loser id and name, streak byte, gold, reputation, then a byte
	/// where 0 means the winner was the champion.
	/// </summary>
	public static void AddBattleLog(Message reMsg)
	{
		if(reMsg == null)
		{
			return;
		}
		ArenacontestGUI.BattleLog log = new ArenacontestGUI.BattleLog();

		log.iWinner = reMsg.GetInt();
		log.strWinner = reMsg.GetString();
		log.iLoser = reMsg.GetInt();
		log.strLoser = reMsg.GetString();
		log.iTime = reMsg.GetByte();
		log.iGolden = reMsg.GetInt();
		log.iReputation = reMsg.GetInt();
		log.isWinerChampion = reMsg.GetByte() == 0;
		bool isSelfInScene = false;
		string strWinner = string.Format("<Attr e{0}C{1}>[{2}]</Attr>", log.iWinner, colorGrey, log.strWinner);
		string strLoser = string.Format("<Attr e{0}CW>[{1}]</Attr>", log.iLoser, log.strLoser);
		// The local player's name is replaced with "you", and its markup drops the e{id} part that
		// the other names carry.
		if (log.iWinner == PlayerManager.player.id)
		{
			log.strWinner = "你";
			isSelfInScene = true;
			strWinner = string.Format("<Attr C{0}>[{1}]</Attr>", colorGrey, log.strWinner);
		}
		else if (log.iLoser == PlayerManager.player.id)
		{
			log.strLoser = "你";
			isSelfInScene = true;
			strLoser = string.Format("<Attr CW>[{0}]</Attr>",log.strLoser); 
		}
		log.strDes = strWinner;
		// Example: champion A beats B with a streak of 3, and the text adds that A is at 3
		// straight defences; if challenger A beats B, who held a streak of 4, the text says A
		// ended B's run of 4; at a streak of 1 both cases read as a plain win.
		if (log.isWinerChampion)
		{
			log.strDes += "击败了";
			log.strDes += strLoser;
			if (log.iTime>1)
			{
				log.strDes += "已";
				log.strDes += string.Format("<Attr CW>{0}</Attr>", log.iTime);
				log.strDes += "连擂";
			}
		}else{
			if (log.iTime > 1)
			{
				log.strDes += "终结了";
				log.strDes += strLoser;
				log.strDes += "的";
				log.strDes += string.Format("<Attr CW>{0}</Attr>", log.iTime);
				log.strDes += "连擂";
			}else{
				log.strDes += "击败了";
				log.strDes += strLoser;
			}

		}
		log.strDes += ",获得";
		log.strDes += string.Format("<Attr CW>{0}</Attr>", log.iGolden);
		log.strDes += "黄金 ";
		log.strDes += string.Format("<Attr CW>{0}</Attr>", log.iReputation);
		log.strDes += "声望";

		// MyTextView lays out the markup with the current fWidth and fHeight; its RealRect height
		// then feeds the slide length and the stacking.
		log.textView = new MyTextView(log.strDes, CommonText.textColors[14],fWidth,fHeight);
		
		//全部战报
		allLogs.Add(log);
		// selfLogs gets the same object, and only for fights that involve the local player.
		if (isSelfInScene)
		{
			//个人战报
			selfLogs.Add(log);
		}
		// Before the first Init there is no slide; Init later computes the whole length at once.
		if (logSlide != null)
		{
			if (isShowAllLogs)
			{
				logSlide.MaxLength += log.textView.RealRect.height;
			}
			else
			{
				logSlide.MaxLength += log.textView.RealRect.height;
			}
			logSlide.MoveToBottom();
		}
	}
	
	public static void ClearBattleLog()
	{
		if(allLogs != null)
		{
			allLogs.Clear();
		}
		if(selfLogs != null)
		{
			selfLogs.Clear();
		}
	}

	/// <summary>
	/// Reads the contest state in the server's field order: stats, cutting cost and count, then
	/// arenas, waiting roles and top entries, each list prefixed by a short count. Parsed entries
	/// are appended to the lists. Returns the singleton field, which is this object when obtained
	/// through Instance.
	/// </summary>
	public ArenacontestGUI InitAttribute(Message reMsg,int surTime){
		fSurplusTime=surTime;
		iMaxDefenseTime=reMsg.GetByte();
		iCurrDefenseTime=reMsg.GetByte();
		iWin=reMsg.GetByte();
		iLose=reMsg.GetByte();
		iGolden=reMsg.GetInt();
		iReputation=reMsg.GetInt();

		iCuttingNeed=reMsg.GetInt();
		// Copied to the manager so code outside this window can read the cost.
		ArenacontestManager.iCuttingNeed=iCuttingNeed;
		iCuttingTime=reMsg.GetByte();

		if(tops==null){
			tops=new Top[3];
		}
		if(allArena==null){
			allArena=new List<Arenacontest>();
		}
		if(waitRoles==null){
			waitRoles=new List<WaitRole>();
		}
		int allArenaSize=reMsg.GetShort();
		for(int i=0;i<allArenaSize ;i++){
			Arenacontest arena=new Arenacontest();
			arena.iArenaId=reMsg.GetByte();
			arena.iChampion=reMsg.GetInt();
			arena.strChampion=reMsg.GetString();
			arena.iChallenger=reMsg.GetInt();
			arena.strChallenger=reMsg.GetString();
			arena.fTime=reMsg.GetInt();

			// A challenger id above 0 means a fight is on; otherwise the arena waits for a
			// challenger, even when it has no champion.
			if(arena.iChallenger>0){
				arena.status=ArenacontestStatus.EFighting;
			}else{
				arena.status=ArenacontestStatus.EWaitChallenger;
			}

			// Marks the local player as in an arena when they hold either side.
			if(arena.iChampion == PlayerManager.player.id || arena.iChallenger == PlayerManager.player.id ){
				ArenacontestManager.isInArenacontest=true;
			}
			allArena.Add(arena);
		}

		int waitRoleSize=reMsg.GetShort();
		for(int i=0;i<waitRoleSize;i++){
			WaitRole wait=new WaitRole();
			wait.iRole=reMsg.GetInt();
			wait.strName=reMsg.GetString();
			wait.strIcon=reMsg.GetString();
			// Icon loaded at 60x60; RemoveWaitRole frees it through Resource.FreeIcon.
			wait.icon=Resource.GetIcon(wait.strIcon,60,60);
			waitRoles.Add(wait);
		}

		int topsSize=reMsg.GetShort();
		for(int i=0;i<topsSize;i++){
			// At most tops.Length, which is 3, entries are kept; reading stops once the array is
			// full.
			if(i>=tops.Length){
				break;
			}
			tops[i]=new Top();
			tops[i].iRole=reMsg.GetInt();
			tops[i].strName=reMsg.GetString();
			tops[i].iCount=reMsg.GetByte();
		}
		return arenacontestGUI;
	}
	/// <summary>
	/// Type 1 adds a role with name and icon; any other type removes that role by id.
	/// </summary>
	public void ModifyWaitRole(Message reMsg){
		if(reMsg==null){
			return;
		}
		int type=reMsg.GetByte();
		int role=reMsg.GetInt();

		if(type == 1){
			WaitRole wait=new WaitRole();
			wait.iRole=role;
			wait.strName=reMsg.GetString();
			wait.strIcon=reMsg.GetString();
			wait.icon=Resource.GetIcon(wait.strIcon,60,60);

			// Being listed in the queue means the local player is waiting, not fighting.
			if(wait.iRole == PlayerManager.player.id){
				ArenacontestManager.isInWaitQueue = true;
				ArenacontestManager.isInArenacontest=false;
			}
			waitRoles.Add(wait);
		}else{
			RemoveWaitRole(role);

		}
	}
	/// <summary>
	/// Removes the first matching role. The break is required because removing from waitRoles while
	/// enumerating it would make the next iteration throw. The local queue flag is cleared even
	/// when no entry matched.
	/// </summary>
	private void RemoveWaitRole(int role){
		foreach(WaitRole wait in waitRoles){
			if(wait!=null && wait.iRole == role){
				Resource.FreeIcon(wait.strIcon);
				wait.icon=null;
				waitRoles.Remove(wait);
				break;
			}
		}
		if(role == PlayerManager.player.id){
			ArenacontestManager.isInWaitQueue=false;
		}
	}
	public void ModifyTops(Message reMsg){
		if(reMsg==null){
			return;
		}
		// Overwrites slots from index 0 with up to three entries.
		int topsSize=reMsg.GetShort();
		for(int i=0;i<topsSize;i++){
			if(i>=tops.Length){
				break;
			}
			tops[i]=new Top();
			tops[i].iRole=reMsg.GetInt();
			tops[i].strName=reMsg.GetString();
			tops[i].iCount=reMsg.GetByte();
		}

	}
	/// <summary>
	/// Updates the matching arena in place; if no arena has the id, the rest of the message is left
	/// unread. The champion and challenger are then dropped from the wait queue, since they are now
	/// on the arena.
	/// </summary>
	public void ModifyArenacontest(Message reMsg){
		if(reMsg==null){
			return;
		}

		int arenaId=reMsg.GetByte();
		foreach(Arenacontest arena in allArena){
			if(arena!=null && arena.iArenaId == arenaId){
				arena.iChampion=reMsg.GetInt();
				arena.strChampion=reMsg.GetString();
				arena.iChallenger=reMsg.GetInt();
				arena.strChallenger=reMsg.GetString();
				arena.fTime=reMsg.GetInt();

				if(arena.iChallenger>0){
					arena.status=ArenacontestStatus.EFighting;
				}else{
					arena.status=ArenacontestStatus.EWaitChallenger;
				}

				if(arena.iChampion == PlayerManager.player.id || arena.iChallenger == PlayerManager.player.id ){
					ArenacontestManager.isInArenacontest=true;
				}
				RemoveWaitRole(arena.iChampion);
				RemoveWaitRole(arena.iChallenger);
			}
		}
	}

	private enum ArenacontestStatus{
		ENull,
		EWaitChallenger,
		EFighting
	}
	/// <summary>
	/// Inside this class it shadows the top-level Arenacontest; fTime holds seconds that Action
	/// counts up.
	/// </summary>
	private class Arenacontest{
		public int iArenaId;//擂台id
		public int iChampion;
		public string strChampion;
		public int iChallenger;
		public string strChallenger;
		public ArenacontestStatus status;//当前状态
		public float fTime;

	}
	/// <summary>
	/// Public, unlike the other nested types; iTime is the streak count shown in the text.
	/// </summary>
	public class BattleLog
	{
		public int iWinner;
		public int iLoser;
		public string strWinner;
		public string strLoser;

		public int iGolden;//胜利者获得奖励
		public int iReputation;

		/// <summary>
		/// True when the winner was the arena holder; it picks the wording in AddBattleLog.
		/// </summary>
		public bool isWinerChampion;
		public int iTime;

		public string strDes;

		public MyTextView textView;
	}

	/// <summary>
	/// Shadows the top-level Top inside this class.
	/// </summary>
	private class Top{
		public int iRole;
		public string strName;
		public int iCount;
	}

	private class WaitRole{
		public int iRole;
		public string strIcon;
		public string strName;
		public Texture2D icon;

	}

    /// <summary>
    /// Always returns 0.
    /// </summary>
    public int CurrentClickButton()
    {
        return 0;
    }

    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {
        
    }

    public GuiData GetGUIData()
    {
        return guiData;
    }

    /// <summary>
    /// Draw and GUIEvent read the isFocus flag set here.
    /// </summary>
    public void SetFoucs(bool ok)
    {
        guiData.isFocus = ok;
    }

    /// <summary>
    /// Shifts a rect by pos and keeps its size.
    /// </summary>
    private Rect OffsetRect(Rect rect,Vector2 pos){
		return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
	}
}

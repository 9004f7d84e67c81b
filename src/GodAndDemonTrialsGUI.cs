/*
 * Shows a daily trial panel where the player picks one of three paths, plus a ranking list whose
 * entries can be worshipped and opened for details. Init builds the panel from its layout
 * resource, creates a button style from two loaded textures, and asks RankManager for the rank
 * boards if none are cached. Action runs each frame to animate a highlight material and to poll
 * for the ranking list until GetRankData finds it. showWindow draws everything from
 * DailyLoginManager state, and its buttons route through GUIEvent, which sends the trial, worship
 * and player-detail requests. Free releases the layout, the material and the two button textures.
 */
using UnityEngine;

public class GodAndDemonTrialsGUI : IGUI {
	
	GUIResource guiRes;
	GuiData gdata;
	
	/// <summary>
	/// Cached ranking entries for board type 6. This stays null until GetRankData finds them, after
	/// which the polling stops.
	/// </summary>
	RankInfo[] ranks;
	/// <summary>
	/// Built in Init from two textures loaded through Resources. Free unloads those textures, so
	/// Free expects Init to have run.
	/// </summary>
	GUIStyle btStyle;
	
	/// <summary>
	/// Rank argument for the worship request. GUIEvent(4) overwrites it with a random value before
	/// each use, so the initial 1 is not what gets sent.
	/// </summary>
	int iSelectMingCi = 1;
	/// <summary>
	/// Role id of the last clicked ranking name, set in showWindow just before GUIEvent(5) reads
	/// it.
	/// </summary>
	int iSelectPlayerID;
	
	/// <summary>
	/// Highlight material for the chosen trial picture, created in Action and destroyed in Free.
	/// </summary>
	Material material;
	
	public GodAndDemonTrialsGUI(){}
	
	public void Open(){
		gdata.isShow = true;
		
	}
	
	public void Close(){
		Free();
	}	
	public void Init(){
		gdata = new GuiData();
		gdata.isShow = false;		
		gdata.id = GUIDef.GUI_GodAndDemonTrialsGUI;	
		guiRes = new GUIResource("GodAndDemonTrialsGUI",true,-1,-1);
		
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		
		btStyle = new GUIStyle();
		btStyle.normal.textColor = CommonText.textColors[0];
		btStyle.active.textColor = CommonText.textColors[0];
		btStyle.normal.background = Resources.Load("UI3/sys1_renwu_btn_up",typeof(Texture2D)) as Texture2D;
		btStyle.active.background = Resources.Load("UI3/sys1_renwu_btn_down",typeof(Texture2D)) as Texture2D;
		btStyle.alignment = TextAnchor.MiddleCenter;
		btStyle.font = CommonFont.commonFont;
		btStyle.fontSize = CommonFont.normalSize;
		// Rank boards are requested only when none are cached; GetRankData then waits for them to
		// arrive.
		if(RankManager.RankBoards==null){
			RankManager.GetRankBoard(true,0,null);
		}
		
	}
	
	void Free(){
		if(guiRes!=null){
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		// The material is created at runtime, so it is destroyed explicitly here along with the
		// other resources.
		if(material!=null){
			Object.DestroyImmediate(material);
		}
		
		Resources.UnloadAsset(btStyle.active.background);
		Resources.UnloadAsset(btStyle.normal.background);
		
		btStyle = null;
		ranks = null;
		
	}
	
	public void Action(){
		// Action has no show or focus check. The first call builds the highlight material with a
		// fixed width, power and angle, and later calls move its light position with time.
		if(material==null){
			material = new Material(Shader.Find("TalraLia/UI Effect/HighLight"));
			material.SetFloat("_LightWidth",0.1f);
			material.SetFloat("_LightPower",1.5f);
			material.SetFloat("_LightAngel",0.785f);
		}else{
			// The position grows by 0.5 per second of game time; for example, at Time.time 4 it is
			// 2.
			material.SetFloat("_LightPos",Time.time*0.5f);
		}
		// Polled every frame, and it returns at once after the list is cached.
		GetRankData();
	}
	
	void GetRankData(){
		if(ranks!=null){
			return;
		}
		// The boards may still be loading from Init's request. Until they arrive nothing happens
		// here, and the next frame tries again.
		if(RankManager.RankBoards!=null){
			RankBoard board = null;
			for(int i=0;i<RankManager.RankBoards.Length;i++){
				// Takes the first board with Type 6. If there is none, ranks stays null and the
				// list area shows no names.
				if(RankManager.RankBoards[i].Type == 6){
					board = RankManager.RankBoards[i];
					break;
				}
			}
			
			if(board!=null){
				// Uses the list if RankManager already holds it. Otherwise it requests the list,
				// skipping the request while IsGettingData reports one pending, and picks the list
				// up on a later frame.
				if(RankManager.RankLists.ContainsKey(board.Type)){
					ranks = RankManager.RankLists[board.Type];
				}else if(board.IsGettingData==false){
					RankManager.GetRankList(true,0,board.Type,null);
				}
			}
		}
	}
	
	
	public	void Draw(){
		if(gdata!=null&&gdata.isShow){
			GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), showWindow,string.Empty,GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}	
	
	}
	void showWindow(int windowID)
	{
		
		
		// Draws the window background, then the three trial pictures. iCurTrials 1, 3 and 2 draw
		// the pictures in rects 98, 99 and 100 through the highlight material, and the others are
		// drawn plainly.
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_31],guiRes.images[UIRect.GodAndDemonTrialsGUI_31]);
		
		//按钮
		if(DailyLoginManager.iCurTrials==1){
			Graphics.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_98],guiRes.images[UIRect.GodAndDemonTrialsGUI_98],material);
		}else{
			GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_98],guiRes.images[UIRect.GodAndDemonTrialsGUI_98]);
		}
		if(DailyLoginManager.iCurTrials==3){
			Graphics.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_99],guiRes.images[UIRect.GodAndDemonTrialsGUI_99],material);
		}else{
			GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_99],guiRes.images[UIRect.GodAndDemonTrialsGUI_99]);
		}
		if(DailyLoginManager.iCurTrials==2){
			Graphics.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_100],guiRes.images[UIRect.GodAndDemonTrialsGUI_100],material);
		}else{
			GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_100],guiRes.images[UIRect.GodAndDemonTrialsGUI_100]);
		}
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_109],guiRes.images[UIRect.GodAndDemonTrialsGUI_109]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_101],guiRes.images[UIRect.GodAndDemonTrialsGUI_109]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_97],guiRes.images[UIRect.GodAndDemonTrialsGUI_109]);
		//各种背景
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_32],guiRes.images[UIRect.GodAndDemonTrialsGUI_32]);
		
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_29],guiRes.images[UIRect.GodAndDemonTrialsGUI_29]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_34],guiRes.images[UIRect.GodAndDemonTrialsGUI_34]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_35],guiRes.images[UIRect.GodAndDemonTrialsGUI_35]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_36],guiRes.images[UIRect.GodAndDemonTrialsGUI_36]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_37],guiRes.images[UIRect.GodAndDemonTrialsGUI_109]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_38],guiRes.images[UIRect.GodAndDemonTrialsGUI_38]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_39],guiRes.images[UIRect.GodAndDemonTrialsGUI_39]);
		
		// Rects 1 to 9 repeat the background set drawn above, using the same images in the same
		// order.
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_1],guiRes.images[UIRect.GodAndDemonTrialsGUI_31]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_2],guiRes.images[UIRect.GodAndDemonTrialsGUI_32]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_3],guiRes.images[UIRect.GodAndDemonTrialsGUI_29]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_4],guiRes.images[UIRect.GodAndDemonTrialsGUI_34]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_5],guiRes.images[UIRect.GodAndDemonTrialsGUI_35]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_6],guiRes.images[UIRect.GodAndDemonTrialsGUI_36]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_7],guiRes.images[UIRect.GodAndDemonTrialsGUI_109]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_8],guiRes.images[UIRect.GodAndDemonTrialsGUI_38]);
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_9],guiRes.images[UIRect.GodAndDemonTrialsGUI_39]);
		
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_42],guiRes.images[UIRect.GodAndDemonTrialsGUI_42]);
		//文本
		GUI.Label(guiRes.rects[UIRect.GodAndDemonTrialsGUI_47],"仙魔试炼",CommonText.str22middleStyles[0]);
		
		GUI.Label(guiRes.rects[UIRect.GodAndDemonTrialsGUI_110],"三界沉浮，只在一念之间！",CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[UIRect.GodAndDemonTrialsGUI_112],"试问：仙、魔、人，谁才是你的归依！?",CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[UIRect.GodAndDemonTrialsGUI_113],"每天做出一次正确的选择，坚定你的信念吧！",CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[UIRect.GodAndDemonTrialsGUI_114],"大神是寻回神玉的希望，膜拜他们，你就可以获得大量黄金。",CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[UIRect.GodAndDemonTrialsGUI_71],"当然，大神也会迷失自我，当他们被膜拜一定次数时，心魔将现！",CommonText.str18leftStyles[14]);
		GUI.Label(guiRes.rects[UIRect.GodAndDemonTrialsGUI_72],"所有玩家均可前往击杀，获得丰厚励！",CommonText.str18leftStyles[14]);
		
		GUI.DrawTexture(guiRes.rects[UIRect.GodAndDemonTrialsGUI_10],guiRes.images[UIRect.GodAndDemonTrialsGUI_42]);
		GUI.Label(guiRes.rects[UIRect.GodAndDemonTrialsGUI_11],"膜拜大神",CommonText.str22middleStyles[0]);
		
		
		
		// Returns at once so nothing else is drawn in the frame where the close is requested.
		if(GUI.Button(guiRes.rects[UIRect.GodAndDemonTrialsGUI_30],string.Empty,CommonStyle.closeButtonStyle2)){
			GUIEvent(0);
			return;
		}
		// With iCurTrials 0, three active buttons send choices 1, 2 and 3 through GUIEvent. Once a
		// pick is stored, only a gray button with that pick's caption is drawn in the middle slot,
		// and its click result is ignored.
		if(DailyLoginManager.iCurTrials==0){
			if(GUI.Button(guiRes.rects[UIRect.GodAndDemonTrialsGUI_102],"我欲成仙",CommonStyle.buttonStyle2)){
				GUIEvent(1);
			}
			if(GUI.Button(guiRes.rects[UIRect.GodAndDemonTrialsGUI_104],"我誓成魔",CommonStyle.buttonStyle2)){
				GUIEvent(2);
			}
			if(GUI.Button(guiRes.rects[UIRect.GodAndDemonTrialsGUI_106],"甘为凡人",CommonStyle.buttonStyle2)){
				GUIEvent(3);
			}
		}else if(DailyLoginManager.iCurTrials==1){
			GUI.Button(guiRes.rects[UIRect.GodAndDemonTrialsGUI_104],"我欲成仙",CommonStyle.buttonGrayStyle2);
		}else if(DailyLoginManager.iCurTrials==2){
			GUI.Button(guiRes.rects[UIRect.GodAndDemonTrialsGUI_104],"我誓成魔",CommonStyle.buttonGrayStyle2);
		}else if(DailyLoginManager.iCurTrials==3){
			GUI.Button(guiRes.rects[UIRect.GodAndDemonTrialsGUI_104],"甘为凡人",CommonStyle.buttonGrayStyle2);
		}
				
		// The rows come from aWorshipFlags. Without it, nothing below is drawn, including the
		// worship button.
		if(DailyLoginManager.aWorshipFlags==null){return;}
		for(int i=0;i<DailyLoginManager.aWorshipFlags.Length;i++){
			// Each row shifts down by one row height of rect 12. For example, with a 40 px row,
			// row i = 3 sits 120 px below the first.
			float height = i*guiRes.rects[UIRect.GodAndDemonTrialsGUI_12].height;
			
			GUI.DrawTexture(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_12].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_12].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_12].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_12].height),guiRes.images[UIRect.GodAndDemonTrialsGUI_108]);
			GUI.DrawTexture(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_13].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_13].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_13].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_13].height),guiRes.images[UIRect.GodAndDemonTrialsGUI_13]);
			// Rows 0 to 2 get a badge image (78, 79, 80), and later rows show their 1-based number
			// instead, so i = 3 shows 4.
			if(i==0){
				GUI.DrawTexture(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].height),guiRes.images[UIRect.GodAndDemonTrialsGUI_78]);
			}else if(i==1){
				GUI.DrawTexture(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].height),guiRes.images[UIRect.GodAndDemonTrialsGUI_79]);
			}else if(i==2){
				GUI.DrawTexture(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_78].height),guiRes.images[UIRect.GodAndDemonTrialsGUI_80]);
			}else{
				GUI.Label(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_13].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_13].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_13].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_13].height),""+(i+1),CommonText.str18middleStyles[2]);
				
			}
			GUI.DrawTexture(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_16].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_16].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_16].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_16].height),guiRes.images[UIRect.GodAndDemonTrialsGUI_108]);
			
			// The name, click target and flag text need a matching rank entry, so rows beyond the
			// loaded list show only their frames and their badge or number.
			if(ranks!=null&&i<ranks.Length){
				GUI.Label(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_14].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_14].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_14].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_14].height),ranks[i].RoleName,CommonText.str18middleStyles[2]);
				
				// An invisible button laid over the name makes it clickable, and the clicked role
				// id is stored for GUIEvent(5).
				if(GUI.Button(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_14].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_14].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_14].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_14].height),string.Empty,CommonStyle.rectEmptyButtonStyle)){
					iSelectPlayerID = ranks[i].RoleID;
					GUIEvent(5);
				}
				
				// A flag of 0 picks one label and any other value picks the other, each in its own
				// text style.
				if(DailyLoginManager.aWorshipFlags[i]==0){
					GUI.Label(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_115].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_115].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_115].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_115].height),"未激活",CommonText.str18middleStyles[9]);
				}else{
					GUI.Label(new Rect(guiRes.rects[UIRect.GodAndDemonTrialsGUI_115].x,guiRes.rects[UIRect.GodAndDemonTrialsGUI_115].y+height,
				guiRes.rects[UIRect.GodAndDemonTrialsGUI_115].width,guiRes.rects[UIRect.GodAndDemonTrialsGUI_115].height),"已激活",CommonText.str18middleStyles[10]);
				}
			}
		}
		
		// The worship button is active only while iCurWorship is 0. Otherwise a gray button is
		// drawn and its click is ignored.
		if(DailyLoginManager.iCurWorship==0){
			if(GUI.Button(guiRes.rects[UIRect.GodAndDemonTrialsGUI_73],"膜拜大神",CommonStyle.buttonGreenStyle2)){
				GUIEvent(4);
			}
		}else{
			GUI.Button(guiRes.rects[UIRect.GodAndDemonTrialsGUI_73],"已膜拜",CommonStyle.buttonGrayStyle2);
			
		}
	}

	public int CurrentClickButton()
	{
		return 0;
	}
	public void DrawHintBox(Rect targetposition,bool showme,HintType type)
	{
		
	}
	public GuiData GetGUIData()
	{
		return gdata;
	} 
	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		// The event type is stored before this check, so it is set even when the event is dropped
		// for lack of focus or input.
		if(gdata.isFocus == false||Control.inputManager.GetState()==false)
		{
			return;
		}	
		
		Control.audioManager.PlayUISound("ui/sg_yx_dianji",false);
		if(eventType == 0){
			// Closes through the GUI manager without passing this panel's id.
			Control.guiManager.CloseGUI();
		}else if(eventType == 1){// 成仙
			// Choices 1 to 3 each send their own number as the trial pick and update the
			// xianmoshilian twinkler on the fight GUI in the same way.
			Control.dailyLoginManager.StartTrials(true,1,null);
			Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.xianmoshilian,false,1);
		}else if(eventType == 2){//成魔
			Control.dailyLoginManager.StartTrials(true,2,null);
			Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.xianmoshilian,false,1);
		}else if(eventType == 3){//凡人
			Control.dailyLoginManager.StartTrials(true,3,null);
			Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.xianmoshilian,false,1);
		}else if(eventType == 4){//膜拜
			// Random.Range with integer bounds excludes the upper bound, so the rank sent is 1
			// through 9.
			iSelectMingCi = Random.Range(1,10);
			Control.dailyLoginManager.WorshipTheSupperMan(true,iSelectMingCi,null);		
			Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.xianmoshilian,false,1);
		}else if(eventType == 5){//显示玩家
			// Uses the role id stored when a ranking name was clicked.
			Control.playerManager.RequestOtherPlayerData(true,iSelectPlayerID,null);
		}
	}
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
	
	
}

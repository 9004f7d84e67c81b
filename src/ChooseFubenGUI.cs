/*
 * Shows a stage-selection window for one dungeon chapter: a list of sub-stages with star ratings,
 * a normal/elite toggle, rewards, recommended power and network latency, plus buttons to start,
 * form a team, sweep or go back to the map. InitAttribute turns stage ids into SubFuben records
 * and loads their icons. Draw renders each frame through Window, DrawCrossings and DrawAward, and
 * those send button clicks to GUIEvent. Action handles per-frame input and the periodic latency
 * check. The selection is shared state: iSelectedNormalSub indexes subs, iSelectedEliteSub indexes
 * elites, and isElite picks which of the two drives the detail panel and the start buttons. Init
 * must run before InitAttribute and before drawing, and Close frees the icons and clears the
 * singleton so the next Instance call builds a new object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChooseFubenGUI : IGUI
{
	public const float FUBEN_CHECK_NETWORK_INTER = 6f;
	/// <summary>
	/// Seconds between latency checks; Action counts fCheckNetwork down from this value and resets
	/// it after each check.
	/// </summary>
	public const float UI_CHECK_NETWORK_INTER = 3f;

	private GuiData guiData;
	private GUIResource guiRes;
	/// <summary>
	/// Index into subs of the highlighted stage; DrawCrossings and GUIEvent index subs with it
	/// directly, so it must stay below subs.Count.
	/// </summary>
	private int iSelectedNormalSub;
	/// <summary>
	/// Index into elites, copied from the selected stage's iEliteIndex when the elite tab is
	/// chosen.
	/// </summary>
	private int iSelectedEliteSub;
	private string strMainPort;
	private string strDes;
	private List<SubFuben> subs;
	private List<SubFuben> elites;
	private bool isElite;
	/// <summary>
	/// Horizontal step between stars, taken in Init from the gap between two layout rects.
	/// </summary>
	private float fStarWidth;
	/// <summary>
	/// This flag and the next are recomputed every frame by DrawCrossings from the stage shown,
	/// then read by Window to enable or gray out the team and sweep buttons.
	/// </summary>
	private bool isCanTeam;
	private bool isCanOnHook;
	/// <summary>
	/// Row clicked in DrawCrossings; it reaches GUIEvent through this field because GUIEvent takes
	/// only the event type.
	/// </summary>
	private int selectIndex;
	/// <summary>
	/// True while the extra-rewards popup is open; it blocks row clicks and is cleared by a click
	/// outside otherAwardArea.
	/// </summary>
	private bool isShowOtherAwardDes;
	/// <summary>
	/// Five reward slots in one row.
	/// </summary>
	private Rect[] awardRects;
	/// <summary>
	/// Ten slots for the popup, laid out as two rows of five.
	/// </summary>
	private Rect[] otherAwardRects;
	/// <summary>
	/// Popup bounds shifted by the window origin, used for hit testing in Action.
	/// </summary>
	private Rect otherAwardArea;
	/// <summary>
	/// Item id of the last clicked reward, read by GUIEvent to open the item-info window.
	/// </summary>
	private int iSelectedPropsId;
	private float fCheckNetwork;
	private int iCurrFighting;

	public static long lSendTime;
	/// <summary>
	/// Latest latency in milliseconds, compared against 100, 200 and 350 in Window; nothing in this
	/// class writes it.
	/// </summary>
	public static long lCurrNetwork;

	private static ChooseFubenGUI chooseFubenGUI;

	private ChooseFubenGUI ()
	{
	}

	/// <summary>
	/// Creates the single instance on first use; Close sets it back to null.
	/// </summary>
	public static ChooseFubenGUI Instance ()
	{
		if (chooseFubenGUI == null){
			chooseFubenGUI = new ChooseFubenGUI ();
		}
		return chooseFubenGUI;
	}

	/// <summary>
	/// Builds the window data and layout from the ChooseFubenGUI resource and sends a first latency
	/// check, so a reading can arrive before the first timer tick.
	/// </summary>
	public void Init ()
	{
		guiData = new GuiData ();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_ChooseFubenGUI;
		guiData.isSingleUI = true;
		
		guiRes = new GUIResource ("ChooseFubenGUI", true);
		guiData.width = guiRes.width;
		guiData.height = guiRes.height;
		guiData.x = (int)guiRes.ox;
		guiData.y = (int)guiRes.oy;

		// For example, if star rect 24 is at x=100 and rect 25 at x=130, each star is drawn 30
		// further right than the one before.
		fStarWidth = guiRes.rects [25].x - guiRes.rects [24].x;

		awardRects = new Rect[5];
		for(int i=0; i<awardRects.Length; ++i){
			// Slot i is shifted right from rect 30 by i times rect 153's width; with a width of
			// 70, slot 2 starts 140 right of slot 0.
			float x = i * guiRes.rects [153].width + guiRes.rects [30].x;
			awardRects [i] = new Rect (x, guiRes.rects [30].y, guiRes.rects [30].width, guiRes.rects [30].height);
		}

		otherAwardRects = new Rect[10];
		for(int i=0; i<otherAwardRects.Length; ++i){
			// i%5 picks the column and i/5 the row, so index 7 lands in column 2 of row 1.
			float x = (float)(i%5) * guiRes.rects [146].width + guiRes.rects [144].x;
			float y = (float)(i/5) * guiRes.rects [146].height + guiRes.rects [144].y;
			otherAwardRects [i] = new Rect (x, y, guiRes.rects [144].width, guiRes.rects [144].height);
		}

		Control.playerManager.HandleCheckNetwrok (true, null);

		fCheckNetwork = UI_CHECK_NETWORK_INTER;
		iCurrFighting = PlayerManager.player.iPlayerTotalZhanLi;

		// Rect 132 is relative to the window because it is drawn inside GUI.Window, so the window
		// origin is added before Action tests it against the input position.
		otherAwardArea = guiRes.rects [132];
		otherAwardArea.x += guiData.x;
		otherAwardArea.y += guiData.y;
	}

	/// <summary>
	/// Resolves each id in sub into a normal stage and, where one exists, its elite stage, loading
	/// icons for both and for their rewards; returns the singleton so the call can be chained.
	/// </summary>
	public ChooseFubenGUI InitAttribute (string name, string des, List<int> sub, int selected = -1, bool isShowElite = false)
	{
		strMainPort = name;
		strDes = des;
		subs = new List<SubFuben> ();
		elites = new List<SubFuben> ();

		int breakThroughLevel = VIPManager.iPlayerVIPLevel;
		if (sub != null) {
			for(int i=0; i<sub.Count; ++i){
				SubFuben sf = FubenMapGUI.GetSubFuben (sub[i]);
				// The selected index counts positions in subs, so ids whose stage lookup returns
				// null are not counted.
				if (sf != null && sub [i] == selected) {
					iSelectedNormalSub = subs.Count;
				}
				if (sf == null){
					continue;
				}
				sf.icon = Resource.GetIcon (sf.strIcon, 60, 60);
				for(int j=0; j<sf.propsAward.Length; ++j){
					if (sf.propsAward[j] == null){
						continue;
					}
					sf.propsAward [j].icon = Resource.GetIcon (sf.propsAward [j].strIcon, 60, 60);
				}
				SubFuben sfErlite = FubenMapGUI.GetEliteFuben (sf.iEliteCrossing);
				if (sfErlite != null){
					sfErlite.icon = Resource.GetIcon (sfErlite.strIcon, 60, 60);
					// Elite counts are requested only for elites whose normal stage is passed and
					// whose stored VIP level differs from the current one; RefreshSubFubenTime
					// stores the current level along with the new counts, so a later InitAttribute
					// does not ask again.
					if (breakThroughLevel != sfErlite.iVipLevel && sf.state == (int)FubenState.FUBEN_PASSED){
						Control.playerManager.HandleRefreshEliteFubenCount(true, sfErlite.iCroID, null);
					}
					for(int j=0; j<sfErlite.propsAward.Length; ++j){
						if (sfErlite.propsAward[j] == null){
							continue;
						}
						sfErlite.propsAward [j].icon = Resource.GetIcon (sfErlite.propsAward [j].strIcon, 60, 60);
					}
					elites.Add (sfErlite);
					// Links the normal stage to its elite by position in elites; DrawCrossings
					// shows the normal/elite toggle only when this index is zero or more.
					sf.iEliteIndex = elites.Count - 1;
				}

				subs.Add (sf);
			}
		}
		isElite = isShowElite;

		return chooseFubenGUI;
	}

	public void Open (){
		guiData.isShow = true;
	}
	
	/// <summary>
	/// Frees the icons loaded by InitAttribute, then drops the singleton and releases the layout
	/// resource; Draw does nothing afterwards because guiData is null.
	/// </summary>
	public void Close (){
		FreeAllIcons ();

		if(guiData != null)
		{
			guiData.isShow = false;
		}
		chooseFubenGUI = null;
		guiData = null;
		subs.Clear ();
		guiRes.Free ();
	}
	
	/// <summary>
	/// Returns early when the window lacks focus, so neither popup dismissal nor latency checks run
	/// behind other windows.
	/// </summary>
	public void Action ()
	{
		if(guiData != null)
		{
			if (!guiData.isFocus)
				return;
		}

		if (Control.inputManager.GetMouseButtonDown (0)) {
			Vector2 mousePosition = Control.inputManager.GetPosition();
			// A click outside the popup closes it; clicks inside keep it open so its item buttons
			// can still be pressed.
			if(!otherAwardArea.Contains(mousePosition)){
				isShowOtherAwardDes = false;
			}
		}

		// Counts down by frame time, so at 60 fps a check is sent about every 180 frames.
		fCheckNetwork -= Time.deltaTime;
		if (fCheckNetwork <= 0f) {
			fCheckNetwork = UI_CHECK_NETWORK_INTER;
			Control.playerManager.HandleCheckNetwrok (true, null);
		}
	}
	
	/// <summary>
	/// guiData.OnStatus runs before the window is drawn, and BringWindowToFront keeps this window
	/// above the others every frame.
	/// </summary>
	public void Draw ()
	{
		if(guiData != null && guiData.isShow)
		{
			guiData.OnStatus();

			GUI.Window (guiData.id, new Rect (guiData.x, guiData.y, guiData.width, guiData.height), Window, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront (guiData.id);
		}
	}

	private void Window (int windowId)
	{
		GUI.DrawTexture (guiRes.rects [31], guiRes.images [31]);	//5上中下左右边框
		GUI.DrawTexture (guiRes.rects [32], guiRes.images [32]);
		GUI.DrawTexture (guiRes.rects [33], guiRes.images [33]);
		GUI.DrawTexture (guiRes.rects [34], guiRes.images [34]);
		GUI.DrawTexture (guiRes.rects [35], guiRes.images [35]);
		GUI.DrawTexture (guiRes.rects [36], guiRes.images [36]);
		GUI.DrawTexture (guiRes.rects [37], guiRes.images [37]);
		GUI.DrawTexture (guiRes.rects [38], guiRes.images [38]);
		GUI.DrawTexture (guiRes.rects [39], guiRes.images [39]);
		GUI.DrawTexture (guiRes.rects [47], guiRes.images [47]);
		GUI.DrawTexture (guiRes.rects [49], guiRes.images [49]);
		GUI.DrawTexture (guiRes.rects [51], guiRes.images [51]);
		GUI.DrawTexture (guiRes.rects [52], guiRes.images [52]);
		GUI.DrawTexture (guiRes.rects [53], guiRes.images [53]);
		GUI.DrawTexture (guiRes.rects [54], guiRes.images [54]);
		GUI.DrawTexture (guiRes.rects [55], guiRes.images [55]);
		GUI.DrawTexture (guiRes.rects [57], guiRes.images [57]);

		// DrawCrossings must run before the team and sweep buttons so they read flags for the
		// stage shown in this frame.
		DrawCrossings ();

		GUI.DrawTexture (guiRes.rects [2], guiRes.images [2]);
		GUI.Label (guiRes.rects [46], strMainPort, CommonText.str18middleStyles [2]);
		GUI.DrawTexture (guiRes.rects [6], guiRes.images [6]);
		if (GUI.Button (guiRes.rects [29], "快速", CommonStyle.buttonGreenStyle2)) {
			GUIEvent (GUIEventType.BUTTON_CHOOSE_FUBEN_QUICK_START);
		}
		if (isCanTeam) {
			if(GUI.Button (guiRes.rects [95], "组队", CommonStyle.buttonStyle2)) {
				GUIEvent (GUIEventType.BUTTON_CHOOSE_FUBEN_TEAM);
			}
			if(Control.tipsGuildManager.IsShowTeamGuild()){
				Graphics.DrawFlashTexture(guiRes.rects [95], CommonTexture2.BtnClickNotification);
			}
		} else {
			GUI.Button (guiRes.rects [95], "组队", CommonStyle.buttonGrayStyle2);
		}

		GUI.DrawTexture (guiRes.rects [106], guiRes.images [6]);
		GUI.Label (guiRes.rects [147], "随机掉落：", CommonText.str14leftStyles [14]);

		if (GUI.Button (guiRes.rects [107], "地图", CommonStyle.buttonStyle2)) {
			GUIEvent (GUIEventType.BUTTON_CHOOSE_FUBEN_MAP);
			// Stops drawing once the map event has run, because that event asks the GUI manager to
			// close this window.
			return;
		}
		if (isCanOnHook){
			if(GUI.Button (guiRes.rects [109], "扫荡", CommonStyle.buttonStyle2)) {
				GUIEvent (GUIEventType.BUTTON_CHOOSE_FUBEN_AUTO_FIGHT);
				return;
			}
		} else {
			GUI.Button (guiRes.rects [109], "扫荡", CommonStyle.buttonGrayStyle2);
		}

		GUI.DrawTexture (guiRes.rects [121], guiRes.images [121]);
		GUI.Label (guiRes.rects [122], "网络延迟：", CommonText.str18leftStyles [14]);
		// A latency of 150 falls in the second band and 400 in the last band.
		if (lCurrNetwork < 100) {
			GUI.Label (guiRes.rects [123], "优 <100ms", CommonText.str14leftStyles [3]);
		} else if (lCurrNetwork < 200) {
			GUI.Label (guiRes.rects [123], "良 <200ms", CommonText.str14leftStyles [3]);
		} else if (lCurrNetwork < 350) {
			GUI.Label (guiRes.rects [123], "中 <350ms", CommonText.str14leftStyles [12]);
		} else {
			GUI.Label (guiRes.rects [123], "差 >350ms", CommonText.str14leftStyles [9]);
		}

		if(GUI.Button (guiRes.rects [9], string.Empty, CommonStyle.closeButtonStyle2)){
			GUIEvent (GUIEventType.BUTTON_CHOOSE_FUBEN_CLOSE);
		}
	}

	/// <summary>
	/// Draws one row per stage plus the detail panel for the selection; locked rows show a cloud
	/// and five gray stars and take no clicks, while other rows are clickable unless the popup is
	/// open.
	/// </summary>
	private void DrawCrossings(){
		if (subs == null || subs.Count < 1) {
			return;
		}
		for (int i=0; i<subs.Count; ++i) {
			// With a row height of 80, row 3 is drawn 240 below row 0.
			float fOffsetY=guiRes.rects[22].height*i;
			if(subs [i].state == (int)FubenState.FUBEN_CANT_ENTER){
				GUI.DrawTexture (new Rect (guiRes.rects [16].x, guiRes.rects [16].y + fOffsetY, guiRes.rects [16].width, guiRes.rects [16].height), guiRes.images [16]);//云
				GUI.Label (new Rect (guiRes.rects [23].x, guiRes.rects [23].y + fOffsetY, guiRes.rects [23].width, guiRes.rects [23].height), string.Format ("{0}({1}体力)",subs [i].strName, subs [i].iSpentTili), CommonText.str18leftStyles [0]);
				for (int j=0; j<5; ++j) {
					float xx=fStarWidth*(float)(j);
					GUI.DrawTexture (new Rect (guiRes.rects [24].x+xx, guiRes.rects [24].y + fOffsetY, guiRes.rects [24].width, guiRes.rects [24].height), guiRes.images [24]);
				}
			} else {
				GUI.DrawTexture (new Rect (guiRes.rects [20].x, guiRes.rects [20].y + fOffsetY, guiRes.rects [20].width, guiRes.rects [20].height), guiRes.images [20]);
				if (!isShowOtherAwardDes){
					if(GUI.Button(new Rect(guiRes.rects [20].x,guiRes.rects [20].y + fOffsetY,guiRes.rects [20].width,guiRes.rects [20].height), string.Empty, GUIStyle.none)){
						selectIndex = i;
						GUIEvent(GUIEventType.BUTTON_CHOOSE_FUBEN_CROSSINGS_SELECT);
					}
				}
				int iAppraisal = subs[i].iAppraisal;
				// On the selected row in elite mode, the stars show the elite stage's rating
				// instead of the normal one.
				if (iSelectedNormalSub == i){
					GUI.DrawTexture (new Rect (guiRes.rects [17].x, guiRes.rects [17].y + fOffsetY, guiRes.rects [17].width, guiRes.rects [17].height), guiRes.images [17]);//选中框
					if (isElite){
						iAppraisal = elites[iSelectedEliteSub].iAppraisal;
					}
				}
				GUI.Label (new Rect (guiRes.rects [23].x, guiRes.rects [23].y + fOffsetY, guiRes.rects [23].width, guiRes.rects [23].height), string.Format ("{0}({1}体力)",subs [i].strName, subs [i].iSpentTili), CommonText.str18leftStyles [0]);
				for (int j=0; j<5; ++j) {
					float xx=fStarWidth*(float)(j);
					// An iAppraisal of 3 fills stars one to three and leaves stars four and five
					// gray.
					if(iAppraisal >= j + 1){
						GUI.DrawTexture (new Rect (guiRes.rects [24].x+xx, guiRes.rects [24].y + fOffsetY, guiRes.rects [24].width, guiRes.rects [24].height), guiRes.images [21]);//星
					} else {
						GUI.DrawTexture (new Rect (guiRes.rects [24].x+xx, guiRes.rects [24].y + fOffsetY, guiRes.rects [24].width, guiRes.rects [24].height), guiRes.images [24]);//空灰星
					}
				}
			}
		}
		GUI.Label (guiRes.rects [18], strDes, CommonText.str14upperleftStyles [14]);

		GUI.DrawTexture (guiRes.rects [7], guiRes.images [6]);
		// The normal/elite toggle appears only when the selected stage has an elite counterpart.
		if (subs [iSelectedNormalSub].iEliteIndex >= 0) {
			if(GUI.Button (guiRes.rects [11], string.Empty, GUIStyle.none)){
				GUIEvent (GUIEventType.BUTTON_CHOOSE_FUBEN_NORMAL);
			}
			if(GUI.Button (guiRes.rects [48], string.Empty, GUIStyle.none)){
				GUIEvent (GUIEventType.BUTTON_CHOOSE_FUBEN_ELITE);
			}
			if(!isElite){
				// Images 105 and 11 mark the selected and unselected tabs; the elite branch swaps
				// them, and swaps the two check-mark images as well.
				GUI.DrawTexture (guiRes.rects [11], guiRes.images [105]);//选中状态的按钮
				GUI.DrawTexture (guiRes.rects [48], guiRes.images [11]);//没有选中状态的按钮
				GUI.DrawTexture (guiRes.rects [70], guiRes.images [70]);//按钮勾 半
				GUI.DrawTexture (guiRes.rects [71], guiRes.images [71]);//按钮勾 全
			}else{
				GUI.DrawTexture (guiRes.rects [11], guiRes.images [11]);
				GUI.DrawTexture (guiRes.rects [48], guiRes.images [105]);
				GUI.DrawTexture (guiRes.rects [70], guiRes.images [71]);
				GUI.DrawTexture (guiRes.rects [71], guiRes.images [70]);
			}
			GUI.Label (guiRes.rects [12], "普通 ", CommonText.str18leftStyles [14]);
			GUI.Label (guiRes.rects [13], "精英", CommonText.str18leftStyles [14]);
		}
		if (!isElite) {
			if (subs [iSelectedNormalSub].icon != null) {
				GUI.DrawTexture (guiRes.rects [19], subs [iSelectedNormalSub].icon);//图标
			}
			isCanTeam = subs [iSelectedNormalSub].isTeam;
			// Sweep is offered only for a stage already passed.
			isCanOnHook = subs [iSelectedNormalSub].state == (int)FubenState.FUBEN_PASSED;
			GUI.DrawTexture (guiRes.rects [127], guiRes.images [121]);
			GUI.Label (guiRes.rects [128], "推荐战力：", CommonText.str14leftStyles [14]);
			// iCurrFighting was captured in Init, so the style shows whether the power at opening
			// meets the recommendation: style 3 when it does and style 9 when it does not.
			if(iCurrFighting >= subs [iSelectedNormalSub].iFighting){
				GUI.Label (guiRes.rects [129], string.Empty + subs[iSelectedNormalSub].iFighting, CommonText.str14leftStyles [3]);
			}else{
				GUI.Label (guiRes.rects [129], string.Empty + subs[iSelectedNormalSub].iFighting, CommonText.str14leftStyles [9]);
			}
			DrawAward (subs [iSelectedNormalSub].propsAward);
		} else {
			if (elites [iSelectedEliteSub].icon != null) {
				GUI.DrawTexture (guiRes.rects [19], elites [iSelectedEliteSub].icon);//图标
			}
			isCanTeam = elites [iSelectedEliteSub].isTeam;
			isCanOnHook = elites [iSelectedEliteSub].state == (int)FubenState.FUBEN_PASSED;
			GUI.DrawTexture (guiRes.rects [126], guiRes.images [121]);
			GUI.DrawTexture (guiRes.rects [125], guiRes.images [121]);
			GUI.Label (guiRes.rects [8], "剩余次数:", CommonText.str18leftStyles [14]);
			GUI.Label (guiRes.rects [14], string.Empty + elites [iSelectedEliteSub].iSurpTime, CommonText.str18leftStyles [3]);
			GUI.Label (guiRes.rects [15], "购买次数:", CommonText.str18leftStyles [14]);
			GUI.Label (guiRes.rects [124], string.Empty + elites [iSelectedEliteSub].iSurpBuyTime, CommonText.str18leftStyles [3]);
			GUI.DrawTexture (guiRes.rects [127], guiRes.images [121]);
			GUI.Label (guiRes.rects [128], "推荐战力：", CommonText.str14leftStyles [14]);
			if(iCurrFighting >= elites [iSelectedEliteSub].iFighting){
				GUI.Label (guiRes.rects [129], string.Empty + elites [iSelectedEliteSub].iFighting, CommonText.str14leftStyles [3]);
			}else{
				GUI.Label (guiRes.rects [129], string.Empty + elites [iSelectedEliteSub].iFighting, CommonText.str14leftStyles [9]);
			}
			DrawAward (elites [iSelectedEliteSub].propsAward);
		}
	}

	/// <summary>
	/// With five or fewer rewards, every non-null one fills the slots in order; with more than
	/// five, up to four fill slots and a more button opens the popup for the rest.
	/// </summary>
	private void DrawAward (Award[] awards)
	{
		if (awards == null || awards.Length < 1) {
			return;
		}
		int index = 0;
		if (awards.Length > 5) {
			// Only the first four array entries are checked, so a null among them leaves one fewer
			// slot used instead of pulling a later reward forward.
			for(int i=0; i<4; ++i){
				if (awards[i] == null){
					continue;
				}
				if (index >= 4) {
					break;
				}
				GUI.DrawTexture (awardRects [index], guiRes.images [30]);
				if (awards[i].icon != null) {
					GUI.DrawTexture (awardRects [index], awards[i].icon);
				}
				if(GUI.Button (awardRects [index], string.Empty, GUIStyle.none)){
					iSelectedPropsId = awards[i].iProps;
					GUIEvent (GUIEventType.BUTTON_CHOOSE_FUBEN_PROPS);
				}
				++index;
			}
			if(GUI.Button (guiRes.rects [131], string.Empty, CommonStyle.rightPageButtonStyle2)){
				GUIEvent(GUIEventType.BUTTON_CHOOSE_FUBEN_AWARD_MORE);
			}
		} else {//现在规定加上额外奖励最多5个
			for(int i=0; i<awards.Length; ++i){
				if (awards[i] == null){
					continue;
				}
				if (index >= awardRects.Length) {
					break;
				}
				GUI.DrawTexture (awardRects [index], guiRes.images [30]);
				if (awards[i].icon != null) {
					GUI.DrawTexture (awardRects [index], awards[i].icon);
				}
				if(GUI.Button (awardRects [index], string.Empty, GUIStyle.none)){
					iSelectedPropsId = awards[i].iProps;
					GUIEvent (GUIEventType.BUTTON_CHOOSE_FUBEN_PROPS);
				}
				++index;
			}
		}

		// The popup is drawn after the slots so it sits on top of them.
		if (isShowOtherAwardDes) {
			DrawOtherAward(awards);
		}
	}

	/// <summary>
	/// Draws the popup frame, then the rewards from array index 4 onward in up to ten slots; for 12
	/// rewards, entries 4 to 11 fill eight slots.
	/// </summary>
	private void DrawOtherAward(Award[] awards)
	{
		GUI.DrawTexture (guiRes.rects [132], guiRes.images [31]);
		GUI.DrawTexture (guiRes.rects [134], guiRes.images [47]);
		GUI.DrawTexture (guiRes.rects [135], guiRes.images [49]);
		GUI.DrawTexture (guiRes.rects [137], guiRes.images [51]);
		GUI.DrawTexture (guiRes.rects [138], guiRes.images [52]);
		GUI.DrawTexture (guiRes.rects [140], guiRes.images [53]);
		GUI.DrawTexture (guiRes.rects [141], guiRes.images [54]);
		GUI.DrawTexture (guiRes.rects [142], guiRes.images [55]);
		GUI.DrawTexture (guiRes.rects [143], guiRes.images [57]);

		// The frame is still drawn when there are five or fewer rewards; only the items are
		// skipped.
		if(awards == null || awards.Length <= 5){
			return;
		}

		int index = 0;
		for (int i=4; i<awards.Length; ++i) {
			if(awards[i] == null){
				continue;
			}
			if(index >= otherAwardRects.Length){
				break;
			}
			GUI.DrawTexture (otherAwardRects [index], guiRes.images [30]);
			if (awards[i].icon != null) {
				GUI.DrawTexture (otherAwardRects [index], awards[i].icon);
			}
			if(GUI.Button (otherAwardRects [index], string.Empty, GUIStyle.none)){
				iSelectedPropsId = awards[i].iProps;
				GUIEvent (GUIEventType.BUTTON_CHOOSE_FUBEN_PROPS);
			}
			++ index;
		}
	}
	
	public int CurrentClickButton()
	{
		return -1;
	}

	public void DrawHintBox (Rect targetposition, bool showme, HintType type)
	{
	}
	
	public GuiData GetGUIData ()
	{
		return guiData;
	}

	/// <summary>
	/// Drops events blocked by filterEvent, records the event as the current GUI status even
	/// without focus, and acts on it only when focused.
	/// </summary>
	public void GUIEvent (int eventType)
	{
		if(guiData.filterEvent != -1 && guiData.filterEvent != eventType)
		{
			return;
		}
		Control.guiManager.currentGUIStatusType = eventType;
		
		if(!guiData.isFocus)
		{
			return;
		}

		switch (eventType)
		{
		case GUIEventType.BUTTON_CHOOSE_FUBEN_CLOSE: 
			Control.guiManager.CloseGUI();
			break;
		case GUIEventType.BUTTON_CHOOSE_FUBEN_QUICK_START:
		case GUIEventType.BUTTON_CHOOSE_FUBEN_TEAM:
			// Starts from the normal stage; in elite mode it switches to the linked elite record
			// and requires the normal stage to be passed and entries to be left or buyable.
			SubFuben fubenInfo = subs [iSelectedNormalSub];
			if (isElite) {
				fubenInfo = elites [(subs[iSelectedNormalSub].iEliteIndex)];
				if(subs[iSelectedNormalSub].state != (int)FubenState.FUBEN_PASSED){
					Control.guiManager.OpenGUI (new TipsInfoGUI (1, (int)GUIDepth.DEPTH_2, "请先通关普通模式", false));
					return;
				}
				// With no entries left, a purchase is offered if buys remain and a notice is shown
				// otherwise; either way the start is cancelled.
				if(fubenInfo.iSurpTime <= 0){
					if(fubenInfo.iSurpBuyTime > 0){
						string title = string.Empty;
						// The prompt wording depends on which currency FubenMapGUI says buys are
						// paid in.
						if(FubenMapGUI.iMoneyForBuyTime == (int)MoneyType.BIND_INGOT){
							title +=  string.Format("次数不足,是否花费{0}银元宝购买{1}次\n\n(银元宝不足时将扣除等值金元宝)", FubenMapGUI.iIngotForBuy, FubenMapGUI.iTimeByBuy);
						}else{
							title +=  string.Format("次数不足,是否花费{0}金元宝购买{1}次", FubenMapGUI.iIngotForBuy, FubenMapGUI.iTimeByBuy);
						}
						QuestionGUI questionGUI = new QuestionGUI (title, new BuyEliteFubenTimeQuestion(fubenInfo.iCroID), null);
						Control.guiManager.OpenGUI (questionGUI);
					}else{
						ShowInfoGUI questionGUI = new ShowInfoGUI (false, string.Format ("今日所有进入次数已经用完,请明天再来"), string.Empty, null);
						Control.guiManager.OpenGUI (questionGUI);
					}
					return;
				}
			}
			// The stamina check applies to both normal and elite mode.
			if(fubenInfo.iSpentTili > PlayerManager.player.iTiLi){
				QuestionGUI questionGUI = new QuestionGUI ("体力不足,无法进入副本,是否前往购买体力", new BuyTiliQuestion(), null);
				Control.guiManager.OpenGUI (questionGUI);
				return;
			}
			// The low-power warning is skipped while the guide is active; the dialog gets the
			// event type, so continuing can go on to either a quick start or a team.
			if (!Control.guideManager.GetState() && fubenInfo.iFighting > iCurrFighting) {
				QuestionGUI questionGUI = new QuestionGUI (
					string.Format ("当前战力({0})小于推荐值{1},确定开始副本?", iCurrFighting, fubenInfo.iFighting), 
					"提示", 
					"继续副本", 
					"提升战力", 
					new BeginFubenQuestion (eventType, fubenInfo.strName, fubenInfo.iCroID, fubenInfo.strIcon));
				Control.guiManager.OpenGUI (questionGUI);
				return;
			}
			if(eventType == GUIEventType.BUTTON_CHOOSE_FUBEN_QUICK_START){
				Control.sceneManager.HandleLoginFuben(true, fubenInfo.iCroID, null);
			}else{
				Control.guiManager.OpenGUI(TeamGUI.Instance().InitAttribute(fubenInfo.strName, fubenInfo.iCroID, fubenInfo.strIcon));
			}
			break;
		case GUIEventType.BUTTON_CHOOSE_FUBEN_MAP:
			// If the map window is already open only this window closes; otherwise the map opens
			// first and this window closes after it.
			if(Control.guiManager.FindGUI(GUIDef.GUI_FubenMapGUI) != null){
				Control.guiManager.CloseGUI(guiData.id);
				return;
			}
			Control.guiManager.OpenGUI (FubenMapGUI.Instance());
			Control.guiManager.CloseGUI (guiData.id);
			break;
		case GUIEventType.BUTTON_CHOOSE_FUBEN_AUTO_FIGHT:
			SubFuben fuben = subs[iSelectedNormalSub];
			if (isElite){
				fuben = elites[subs[iSelectedNormalSub].iEliteIndex];
				// An elite sweep also needs the VIP permission check to pass.
				if(!Control.vipManager.CheckPermisssion(EnumPermission.JingYingFuBenOnHook)){
					return;
				}
			}
			Control.playerManager.HandleOnHookInit(true, fuben.iCroID, null);
			break;
		case GUIEventType.BUTTON_CHOOSE_FUBEN_CROSSINGS_SELECT:
			// Clicks on the current row, or any click while the popup is open, are ignored;
			// picking a new row switches back to normal mode.
			if (!isShowOtherAwardDes && selectIndex != iSelectedNormalSub){
				iSelectedNormalSub = selectIndex;
				isElite = false;
			}
			break;
		case GUIEventType.BUTTON_CHOOSE_FUBEN_AWARD_MORE:
			isShowOtherAwardDes = true;
			break;
		case GUIEventType.BUTTON_CHOOSE_FUBEN_PROPS:
			if (iSelectedPropsId > 0){
				Control.guiManager.OpenGUI (new PropsInfoGUI(iSelectedPropsId, false));
			}
			break;
		case GUIEventType.BUTTON_CHOOSE_FUBEN_NEW_UNLOCK:
			// Unlike CROSSINGS_SELECT, this takes selectIndex without checking the popup or the
			// current row.
			iSelectedNormalSub = selectIndex;
			isElite = false;
			break;
		case GUIEventType.BUTTON_CHOOSE_FUBEN_NORMAL:
			isElite = false;
			break;
		case GUIEventType.BUTTON_CHOOSE_FUBEN_ELITE:
			iSelectedEliteSub = subs[iSelectedNormalSub].iEliteIndex;
			isElite = true;
			break;
		default :
			break;
		}
	}
	
	public void SetFoucs (bool ok)
	{
		guiData.isFocus = ok;
	}

	/// <summary>
	/// Releases each icon by its name and clears the reference so the records no longer point at a
	/// released texture; InitAttribute reloads them on the next open.
	/// </summary>
	private void FreeAllIcons(){
		foreach(SubFuben subFuben in subs){
			if (subFuben.icon != null) {
				Resource.FreeIcon(subFuben.strIcon);
				subFuben.icon = null;
			}
			if(subFuben.propsAward != null && subFuben.propsAward.Length > 0){
				for(int j=0; j<subFuben.propsAward.Length; ++j){
					if (subFuben.propsAward[j] != null && subFuben.propsAward[j].icon != null) {
						Resource.FreeIcon(subFuben.propsAward[j].strIcon);
						subFuben.propsAward[j].icon = null;
					}
				}
			}
		}
		foreach(SubFuben subFuben in elites){
			if (subFuben.icon != null) {
				Resource.FreeIcon(subFuben.strIcon);
				subFuben.icon = null;
			}
			if(subFuben.propsAward != null && subFuben.propsAward.Length > 0){
				for(int j=0; j<subFuben.propsAward.Length; ++j){
					if (subFuben.propsAward[j] != null && subFuben.propsAward[j].icon != null) {
						Resource.FreeIcon(subFuben.propsAward[j].strIcon);
						subFuben.propsAward[j].icon = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Stores the new remaining and buyable counts in the elite whose stage id equals scene and
	/// stamps it with the current VIP level, which InitAttribute compares against; stops at the
	/// first match and does nothing when none match.
	/// </summary>
	public void RefreshSubFubenTime(int scene, int surTime, int surBuy){
		foreach(SubFuben elite in elites){
			if(elite.iCroID == scene){
				elite.iVipLevel = VIPManager.iPlayerVIPLevel;
				elite.iSurpTime = surTime;
				elite.iSurpBuyTime = surBuy;
				return;
			}
		}
	}
}

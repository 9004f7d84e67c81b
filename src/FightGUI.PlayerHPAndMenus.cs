/*
 * Draws the player's corner HUD (portrait, stamina or HP/MP bars, experience, level, buff icons,
 * combat power) with immediate-mode GUI, and lays out the menu buttons. GroupButtons sorts
 * unlocked buttons into area lists. UpdateMenuWidthHeight turns those list counts into menu
 * extents and sets updateBtnsFlag, which GroupButtons resets to false. UpdateRects interpolates
 * button rects from those extents for the open and close animation. CheckTipsGuild uses HandleTips
 * to rebuild the list of system ids open at the player's level, then compares it with the previous
 * list to fire tips for newly opened systems.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class FightGUI: MonoBehaviour {
	public bool ShiftPerspective{
		get {
			return isShiftPerspective;
		}
		set {
			// Assigning the current value returns at once, so repeated sets never redo the camera
			// and actor work below.
			if(isShiftPerspective == value){ return;}
			isShiftPerspective= value;
			if(isShiftPerspective){
				isInSpectatorMode = true;
			}else{
				// Leaving the shifted view clears spectator mode only when isAvatarBody is false;
				// otherwise the player stays in spectator mode.
				if(!isAvatarBody){
					isInSpectatorMode = false;
				}
				// The current camera distance is read first so the camera can be re-pointed at the
				// local player without changing its zoom.
				float dist = Control.sceneManager.GetCameraDist();
				Transform mTransform = PlayerManager.playerState.GetLocalTrans();
				// With no local transform the method returns after the flag and spectator mode
				// have changed, leaving the camera, the actors and the joystick as they were.
				if(mTransform == null){return;}
				
				Control.sceneManager.SetCamera(mTransform, dist, mTransform.position, -1);
				Control.sceneManager.SetTargetFlag(false);
				// Each MilitaryState actor gets the local player's transform; null entries in the
				// actor table are skipped.
				foreach(IMonoBehaviour obj in Control.actorManager.allActorScript.Values){
					if(obj == null){continue;}
					if(obj is MilitaryState){
						((MilitaryState)obj).SetLocalPlayer(mTransform);
					}
				}
				//显示摇杆
				if(InputManager.joySticks != null  && !InputManager.joySticks.activeSelf ){
					InputManager.joySticks.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Runs inside OnGUI drawing, so every element is redrawn each GUI pass from the current
	/// PlayerManager values.
	/// </summary>
	private void DrawPlayerHPMP(){
		//[右上角]的玩家头像和任务栏
		GUI.DrawTexture(playerHPMPRects[0], texPlayerBG);
		if(PlayerManager.player.texPhoto != null){
			GUI.DrawTexture(playerHPMPRects[1], PlayerManager.player.texPhoto);
			// When all these conditions hold, a flashing combat-power icon and a circular button
			// replace the plain portrait button, and the click goes to a different GUIEvent.
			if(PlayerManager.isInScene && TipsGuildManager.isShowRaiseZhanLiIcon && TipsGuildManager.isExistSystemToRaiseZhanLi && !Control.guideManager.GetState()){
				Graphics.DrawFlashTexture(playerHPMPRects[1],texZhanLiIcon);
				if(GUI.Button(playerHPMPRects[1], string.Empty, CommonStyle.circleEmptyButtonStyle)){
					// The touch flag is set on every click, even when IsBtnEnableClick blocks the
					// event.
					SceneManager.isTouchGUIButton = true;
					if(Control.taskManager.IsBtnEnableClick()){ GUIEvent((int)FightGUI.Func.Zhanli_top_left_icon); }
				}
			}
			else if(GUI.Button(playerHPMPRects[1], string.Empty, menuStyle)){
				SceneManager.isTouchGUIButton = true;
				if(Control.taskManager.IsBtnEnableClick()){ GUIEvent((int)FightGUI.Func.PlayerInfo); }
			}
		}
		
		//体力
		if(PlayerManager.isInScene)
		{
			// BeginGroup clips the full-width texture to a fraction of the rect. With iTiLi 30,
			// iBaseTiLi 120 and width 200, the group is 50 wide. When stamina is at or above the
			// base, the bar is drawn full without clipping.
			if(PlayerManager.player.iBaseTiLi > PlayerManager.player.iTiLi){
				GUI.BeginGroup(new Rect(playerHPMPRects[7].x, playerHPMPRects[7].y, playerHPMPRects[7].width * ((float)PlayerManager.player.iTiLi / (float)PlayerManager.player.iBaseTiLi), playerHPMPRects[7].height));
				GUI.DrawTexture(new Rect(0f, 0f, playerHPMPRects[7].width,  playerHPMPRects[7].height), sinewBar);
				GUI.EndGroup();
			}else{
				GUI.DrawTexture(new Rect(playerHPMPRects[7].x, playerHPMPRects[7].y, playerHPMPRects[7].width, playerHPMPRects[7].height), sinewBar);
			}
			// Each label is drawn twice: first offset by one pixel in style 11, then in place in
			// style 2. The first copy shows as an edge behind the text.
			GUI.Label(new Rect(playerHPMPRects[7].x+1f , playerHPMPRects[7].y+1f ,playerHPMPRects[7].width, playerHPMPRects[7].height), " 体力:", CommonText.str14leftStyles[11]);
			GUI.Label(playerHPMPRects[7], " 体力:", CommonText.str14leftStyles[2]);

			GUI.Label(new Rect(playerHPMPRects[7].x+1f , playerHPMPRects[7].y+1f ,playerHPMPRects[7].width, playerHPMPRects[7].height), "　" + PlayerManager.player.iTiLi+"/"+PlayerManager.player.iBaseTiLi, CommonText.str18middleStyles[11]);
			GUI.Label(playerHPMPRects[7], "　" + PlayerManager.player.iTiLi+"/"+PlayerManager.player.iBaseTiLi, CommonText.str18middleStyles[2]);
		}else{
			// Outside a scene, HP and MP replace the stamina bar. They use the same clipping, with
			// a width of cur/max of the rect.
			GUI.BeginGroup(new Rect(playerHPMPRects[2].x, playerHPMPRects[2].y, playerHPMPRects[2].width * ((float)PlayerManager.player.iCurHP / (float)PlayerManager.player.iMaxHP), playerHPMPRects[2].height));
			GUI.DrawTexture(new Rect(0f, 0f, playerHPMPRects[2].width,  playerHPMPRects[2].height), texHP);
			GUI.EndGroup();	
			//血量值
			GUI.Label(new Rect(playerHPMPRects[2].x+1f , playerHPMPRects[2].y+1f ,playerHPMPRects[2].width, playerHPMPRects[2].height), PlayerManager.player.iCurHP+"/"+PlayerManager.player.iMaxHP, playerHpMpNumStyle2);
			GUI.Label(playerHPMPRects[2], PlayerManager.player.iCurHP+"/"+PlayerManager.player.iMaxHP, playerHpMpNumStyle);
			
			GUI.BeginGroup(new Rect(playerHPMPRects[3].x, playerHPMPRects[3].y,  playerHPMPRects[3].width * ((float)PlayerManager.player.iCurMP / (float)PlayerManager.player.iMaxMP), playerHPMPRects[3].height));
			GUI.DrawTexture(new Rect(0f, 0f, playerHPMPRects[3].width,  playerHPMPRects[3].height), texMP);
			GUI.EndGroup();
			//魔法值
			GUI.Label(new Rect(playerHPMPRects[3].x+1f , playerHPMPRects[3].y+1f ,playerHPMPRects[3].width, playerHPMPRects[3].height), PlayerManager.player.iCurMP+"/"+PlayerManager.player.iMaxMP, playerHpMpNumStyle2);
			GUI.Label(playerHPMPRects[3], PlayerManager.player.iCurMP+"/"+PlayerManager.player.iMaxMP, playerHpMpNumStyle);
		}	
		
		// The positive check keeps the experience ratio from dividing by zero. For example, 250 of
		// 1000 gives a quarter-width bar and the label "25.00%".
		if( PlayerManager.player.iUpdateExperience  > 0){
			GUI.BeginGroup(new Rect(playerHPMPRects[4].x, playerHPMPRects[4].y, playerHPMPRects[4].width *((float)PlayerManager.player.iCurExperience/ (float)PlayerManager.player.iUpdateExperience), playerHPMPRects[4].height));
			GUI.DrawTexture(new Rect(0f, 0f, playerHPMPRects[4].width,  playerHPMPRects[4].height), texExpBar);
			GUI.EndGroup();
			//经验百分比
			GUI.Label(new Rect(playerHPMPRects[4].x+1f , playerHPMPRects[4].y+1f ,playerHPMPRects[4].width, playerHPMPRects[4].height), ((float)PlayerManager.player.iCurExperience / (float)PlayerManager.player.iUpdateExperience * 100f).ToString("F2")+"%", playerHpMpNumStyle2);
			GUI.Label(playerHPMPRects[4], ((float)PlayerManager.player.iCurExperience / (float)PlayerManager.player.iUpdateExperience * 100f).ToString("F2")+"%", playerHpMpNumStyle);
		}
		
		//等级底
		GUI.DrawTexture(playerHPMPRects[5], texLevelBG);
		GUI.Label(playerHPMPRects[6], "" + PlayerManager.player.iLevel, CommonText.str18middleStyles[2]);
		
		// buffIndex is shared by both buff loops, so item buffs take the slots after status buffs
		// and drawing stops once buffRects is full.
		bool isNoBuff = true;
		int buffIndex = 0;
		List<Buffer> bufferList = Control.bufferManager.GetBuffers(PlayerManager.player.id);
		if( bufferList != null && bufferList.Count>0){
			isNoBuff= false;
			for(int i=0; i<bufferList.Count; i++){
				// Buffs with no time left take no slot, but a non-empty list has already cleared
				// isNoBuff.
				if(buffIndex < buffRects.Length &&  bufferList[i].fSurplusTime >0 ){
					GUI.DrawTexture(buffRects[buffIndex], bufferList[i].icon);
					string bufTime_str = Utils.TimeFormateToSMH((int)bufferList[i].fSurplusTime);
					// The time text is drawn at +1 and -1 pixel offsets in the second style, then
					// in place, so it gets a two-sided edge.
					GUI.Label(new Rect(buffRects[buffIndex].x+1f, buffRects[buffIndex].y+1f, buffRects[buffIndex].width , buffRects[buffIndex].height ), bufTime_str, propsBuffnumStyle2);
					GUI.Label(new Rect(buffRects[buffIndex].x-1f, buffRects[buffIndex].y-1f, buffRects[buffIndex].width , buffRects[buffIndex].height ), bufTime_str, propsBuffnumStyle2);
					GUI.Label(buffRects[buffIndex],bufTime_str,propsBuffnumStyle);
					buffIndex ++;
				}
			}
		}
	
		//添加道具可触发buff展示icon显示
		if(Control.packageManager.PropsBufferList.Count > 0)
		{
			// Any item buff entry clears isNoBuff, even if every slot is already used.
			isNoBuff= false;
			for(int i=0; i<Control.packageManager.PropsBufferList.Count; i++){
				if(buffIndex < buffRects.Length){
					if(Control.packageManager.PropsBufferList[i].texIcon != null){
						GUI.DrawTexture(buffRects[buffIndex], Control.packageManager.PropsBufferList[i].texIcon);
					}
			
					// Item buffs without a timer show their iMaxStack value in place of a
					// remaining time.
					if(Control.packageManager.PropsBufferList[i].leftTimeEvent != null){
						string bufTime_str = Utils.TimeFormateToSMH(Control.packageManager.PropsBufferList[i].leftTimeEvent.GetSurplusTime());
						GUI.Label(new Rect(buffRects[buffIndex].x+1f, buffRects[buffIndex].y+1f, buffRects[buffIndex].width , buffRects[buffIndex].height ), bufTime_str, propsBuffnumStyle2);
						GUI.Label(new Rect(buffRects[buffIndex].x-1f, buffRects[buffIndex].y-1f, buffRects[buffIndex].width , buffRects[buffIndex].height ), bufTime_str, propsBuffnumStyle2);
						GUI.Label(buffRects[buffIndex],bufTime_str,propsBuffnumStyle);
					}else{
						GUI.Label(new Rect(buffRects[buffIndex].x-1f, buffRects[buffIndex].y-1f, buffRects[buffIndex].width , buffRects[buffIndex].height ), "" + Control.packageManager.PropsBufferList[i].iMaxStack, propsBuffnumStyle2);
						GUI.Label(new Rect(buffRects[buffIndex].x+1f, buffRects[buffIndex].y+1f, buffRects[buffIndex].width , buffRects[buffIndex].height ), "" + Control.packageManager.PropsBufferList[i].iMaxStack, propsBuffnumStyle2);
						GUI.Label(buffRects[buffIndex],"" + Control.packageManager.PropsBufferList[i].iMaxStack,propsBuffnumStyle);
					}
					buffIndex ++;
				}
			}
		}
		
		// Combat power shows only when both buff lists are empty, and never when
		// sceneManager.bigType is 19.
		if(isNoBuff){
			//[右上角]的战斗力值---副本内 竞技场的 排除
			if(texZhanLi != null && texZhanLiBG != null && Control.sceneManager.bigType != 19)
			{
				GUI.DrawTexture(rectZhanLiBG, texZhanLiBG);
				GUI.DrawTexture(rectZhanLi, texZhanLi);
				
				int zhanliNum = PlayerManager.player.iPlayerTotalZhanLi;
				int numLength = zhanliNum.ToString().Length;
				// w is the digit count times one digit width. For example, 12345 gives 5 × width,
				// and that is added to the x passed to DrawBattleNumber.
				float w = numLength * rectZhanLiValue.width;
				
				Graphics.DrawBattleNumber(zhanliNum, 1.0f, rectZhanLiValue.x+w, rectZhanLiValue.y, rectZhanLiValue.width, rectZhanLiValue.height, Resource.bigWhiteNumberTexture);
			}
			
		}
		
	}
	
	/// <summary>
	/// The notification rect is reset only when the list is empty, so later notifications share the
	/// rect set for the first one.
	/// </summary>
	public void AddNotification(Notification notification){
		if(notifications.Count == 0){
			// Integer division centres it. On a 1280-wide screen, x = (1280 − 86) / 2 = 597.
			notificationRect = new Rect((Screen.width - 86) / 2 , 100f, 45f, 45f);
		}
		notifications.Add(notification);
	}

	/// <summary>
	/// Extents are one item's size times the item count, so six right items 60 high give
	/// rightHeight 360. Run this after GroupButtons has filled the lists.
	/// </summary>
	private void UpdateMenuWidthHeight()
	{
		rightHeight								= initRectRight.height * rightArea.Count;
		bottomWidth_1							= initRectBottom_1.width * bottomArea_1.Count;
		bottomWidth_2							= initRectBottom_2.width * bottomArea_2.Count;
		
		updateBtnsFlag						= true;
	}

	/// <summary>
	/// speed is the Lerp parameter (clamped to 0..1 by Mathf.Lerp). The shejiao button shifts by up
	/// to 76, and the npc, word and photo buttons shift by up to 85.
	/// </summary>
	private void UpdateRects(float speed){
		float shejiaoDist = Mathf.Lerp(0, 76, speed);
		float npcDist 		= Mathf.Lerp(0, 85, speed);
		float currentRightHeight 	= Mathf.Lerp(0, rightHeight, speed);
		float currentBottomWidth_1	= Mathf.Lerp(0, bottomWidth_1, speed);
		float currentBottomWidth_2	= Mathf.Lerp(0, bottomWidth_2, speed);
		
		// When isMenuStatus is false, buttons start one full extent away and slide to their rest
		// positions as speed reaches 1. The toggle rotates from 0 to 45 degrees.
		if(!isMenuStatus){
			rotateAngle											= Mathf.Lerp(0, 45, speed);
			shejiaoBtnDisRect								= new Rect(shejiaoBtnRect.x + shejiaoDist	, shejiaoBtnRect	.y, shejiaoBtnRect	.width, shejiaoBtnRect	.height);
			npcBtnDisRect										= new Rect(npcBtnRect			.x							, npcBtnRect		.y+npcDist, npcBtnRect			.width, npcBtnRect		.height);
			wordBtnDisRect									= new Rect(wordBtnRect			.x							, wordBtnRect		.y+npcDist, wordBtnRect			.width, wordBtnRect		.height);
			photoBtnDisRect									= new Rect(photoBtnRect			.x							, photoBtnRect	.y+npcDist, photoBtnRect		.width, photoBtnRect	.height);
			
			
			for(int i=0; i<rightArea.Count; i++){
				// With rightHeight 360 and speed 0.5, current is 180, so item 0 sits at y 180 and
				// item 1 at 180 plus the item height. At speed 1, item 0 reaches y 0.
				rightArea[i].rect = new Rect(0, rightHeight - currentRightHeight + i*initRectRight.height, initRectRight.width, initRectRight.height);
			}
			
			for(int i=0; i<bottomArea_1.Count; i++){
				bottomArea_1[i].rect = new Rect(bottomWidth_1 - currentBottomWidth_1 + i*initRectBottom_1.width, 0, initRectBottom_1.width, initRectBottom_1.height);
			}
			
			for(int i=0; i<bottomArea_2.Count; i++){
				bottomArea_2[i].rect = new Rect(bottomWidth_2 - currentBottomWidth_2 + i*initRectBottom_2.width, 0, initRectBottom_2.width, initRectBottom_2.height);
			}
		}else{
			// In menu status the motion runs backwards: rotation goes from 45 to 0, and buttons
			// move away from their end rects by a growing offset.
			rotateAngle											= Mathf.Lerp(45, 0, speed);
			shejiaoBtnDisRect								= new Rect(shejiaoBtnEndRect.x - shejiaoDist, shejiaoBtnEndRect.y, shejiaoBtnEndRect.width, shejiaoBtnEndRect.height);
			npcBtnDisRect										= new Rect(npcBtnEndRect.x						, npcBtnEndRect.y		- npcDist	, npcBtnEndRect.width, npcBtnEndRect.height);
			wordBtnDisRect									= new Rect(wordBtnEndRect.x						, wordBtnEndRect.y	- npcDist	, wordBtnEndRect.width, wordBtnEndRect.height);
			photoBtnDisRect									= new Rect(photoBtnEndRect.x					, photoBtnEndRect.y	- npcDist	, photoBtnEndRect.width, photoBtnEndRect.height);
			
			for(int i=0; i<rightArea.Count; i++){
				rightArea[i].rect = new Rect(0, currentRightHeight + i*initRectRight.height, initRectRight.width, initRectRight.height);
			}
			
			for(int i=0; i<bottomArea_1.Count; i++){
				bottomArea_1[i].rect = new Rect(currentBottomWidth_1 + i*initRectBottom_1.width, 0, initRectBottom_1.width, initRectBottom_1.height);
			}
			
			for(int i=0; i<bottomArea_2.Count; i++){
				bottomArea_2[i].rect = new Rect(currentBottomWidth_2 + i*initRectBottom_2.width, 0, initRectBottom_2.width, initRectBottom_2.height);
			}
		}
	}

	/// <summary>
	/// key:功能Fun,value:开启等级;重新分组方法
	/// </summary>
	private void GroupButtons()
	{
		// The flag is cleared first and every area list is rebuilt from scratch, so a regroup
		// never keeps stale entries.
		updateBtnsFlag													= false;
		
		topRightArea.Clear();
		rightArea.Clear();	
		bottomArea_1.Clear();			
		bottomArea_2.Clear();
		homeland_button.Clear();
		fubenBtnArea.Clear();
		crossBtnTwinkleCompareList.Clear();
		
		foreach(BtnItem btnItem in allBtns.Values){
			// Buttons whose unlock level is above the player's level go into no list at all.
			if(btnItem.level <= PlayerManager.player.iLevel){
				if(btnItem.showArea == FightGUI.ShowArea.topRight){
					topRightArea.Add(btnItem);
				}else if(btnItem.showArea == FightGUI.ShowArea.right){
					rightArea.Add(btnItem);
					crossBtnTwinkleCompareList.Add(btnItem.func);
				}else if(btnItem.showArea == FightGUI.ShowArea.bottom_1){
					bottomArea_1.Add(btnItem);
					crossBtnTwinkleCompareList.Add(btnItem.func);
				}else if(btnItem.showArea == FightGUI.ShowArea.homeland){
					homeland_button.Add(btnItem);
				}else if(btnItem.showArea == FightGUI.ShowArea.fubenBtn){
					fubenBtnArea.Add(btnItem);
				}else{
					bottomArea_2.Add(btnItem);
					crossBtnTwinkleCompareList.Add(btnItem.func);
				}
			}
		}
	}
	
	/// <summary>
	/// flag:系统小功能开启与Tips提示信息设置
	/// 0:刚进游戏登录后调用
	/// 1: 系统小武侠, 按钮功能设置
	/// </summary>
	public void CheckTipsGuild(int flag)
	{
		// Flag 0 runs HandleTips only while tipFlag is true, which makes it a one-time call after
		// login. Other flag values besides 0 and 1 do nothing.
		if(flag == 0 && tipFlag){
			HandleTips();
			tipFlag													= false;
		}
		
		if(flag == 1){
			// The previous ids are copied before HandleTips rebuilds sysIdList. Any id in the new
			// list but not the old one then triggers its open tip.
			oldSysIdList.Clear();
			oldSysIdList.AddRange(sysIdList);
			
			HandleTips();
			foreach(int sysId in sysIdList){
				//这里为新显示的模块开启小提示
				if(!oldSysIdList.Contains(sysId)){
					Control.tipsGuildManager.CheckOpenSystemTips(sysId);
				}
			}
		}
	}
	
	/*
	 * =====================================================================
	 * 系统小武侠 Tips提示信息
	 * =====================================================================
	 */
	
	void HandleTips()
	{
		// Button functions count as open when mols has an entry for them with open_level at or
		// below the player's level.
		sysIdList.Clear();
		foreach(BtnItem btnItem in allBtns.Values){
			if(mols.ContainsKey((int)btnItem.func) &&  mols[(int)btnItem.func].open_level <= PlayerManager.player.iLevel){
				sysIdList.Add((int)btnItem.func);
			}
		}
		
		// Activity ids in [ACTIVITY_START_NUM, ACTIVITY_END_NUM) are read from mols without a
		// ContainsKey check, so each one must be present.
		for(int j = ACTIVITY_START_NUM; j < ACTIVITY_END_NUM; j++)
		{
			if(mols[j].open_level <= PlayerManager.player.iLevel){
				sysIdList.Add(j);
			}
		}
	}
}

/*
 * Draws the recharge-ranking activity panel inside the parent pay-activity window: a scrollable
 * list of reward packages, the player's own recharge total and rank, the top ranking table, and a
 * claim button. The constructor requests ranking data for activity 10. Init looks that activity
 * up, sizes the scroll content from its suit count and builds layout rects from the GUIResource.
 * Each frame, Action reads the slider offset while the panel has focus, and Draw renders the list
 * shifted by that offset. Button clicks go through GUIEvent, which claims awards or opens a props
 * info window; Init must run before Draw, and Close frees what Init loaded.
 */
using UnityEngine;

public class RechargeRankingGUI : IGUI {
		GUIResource guiRes = null;
		GuiData gdata = null;
		PayActivityMainGUI pam = null;
		SliderControl sliderControl = null;
		/// <summary>
		/// Vertical offset returned by SliderUpDown in Action and used as the inner group's y in
		/// ShowArea.
		/// </summary>
		float sliderY;
		/// <summary>
		/// Extra content height beyond the visible area: total suit count times rects[3].height, or
		/// 0 when the activity has no packs.
		/// </summary>
		float sideHeight;
		Activity act = null;
		GUIStyle labelStyle = null;
		Texture2D picTexture = null;
		#region button area 按钮区域

		public int selectType = 0;
		public int tempSelectType = 0;

		/// <summary>
		/// Start/end time line shown under the activity description; empty when the activity has no
		/// packs.
		/// </summary>
		string actTimeDes = string.Empty;
		
		/// <summary>
		/// heightSpace is the vertical step between suit rows; widthSpace is the horizontal step
		/// between item slots within a row.
		/// </summary>
		float heightSpace;
		float widthSpace;

		/// <summary>
		/// Claim state for this activity's type: times above 0 is the claimable count, 0 draws a
		/// gray claim button, below 0 draws the claimed state.
		/// </summary>
		ActBtn ab;
		
		/// <summary>
		/// rect_3, rect_4 and rect_5 are stored relative to rects[14] because they are drawn inside
		/// the area placed at rect_7, which is rects[14] itself.
		/// </summary>
		Rect rect_0; Rect rect_2; Rect rect_3; Rect rect_4; Rect rect_5;
		Rect rect_7; Rect rect_8; Rect rect_9; Rect rect_10;
		/// <summary>
		/// Screen offset of this child panel (parent position plus SonGUIRect), so the slider's
		/// input rect is in screen space while drawing uses group-local coordinates.
		/// </summary>
		int TEMP_X; int TEMP_Y;


		/// <summary>
		/// Ids sent when claiming; pack and set come from the first pack and its first suit only.
		/// </summary>
		int act_id; int  pack_id; int set_id;

		/// <summary>
		/// One horizontal scroll position per suit, indexed in the same pack-then-suit order that
		/// ShowArea uses for j.
		/// </summary>
		public Vector2[] vects = null;

		/// <summary>
		/// Id of the last clicked prop slot, read by GUIEvent(5) to open its info window.
		/// </summary>
		int tempInt;
		#endregion
		
		public RechargeRankingGUI(PayActivityMainGUI mainGUI) {
				pam = mainGUI;
				// The ranking list, player ingots and position drawn later are read from the
				// manager's fields, not from this call's result.
				Control.rechargeAwardsManager.Ranking (true, 10, null);
		}
		
		public void Init () {
				gdata = new GuiData ();
				gdata.isShow = false;
				gdata.id = GUIDef.GUI_RechargeRankingGUI;
				guiRes = new GUIResource ("RechargeRankingGUI", true, 0, 0);
				gdata.x = (int)guiRes.ox;
				gdata.y = (int)guiRes.oy;
				gdata.width = guiRes.width;
				gdata.height = guiRes.height;
				
				#region style
				labelStyle = new GUIStyle ();
				labelStyle.richText = true;
				labelStyle.wordWrap = true;
				labelStyle.normal.textColor = Color.white;
				labelStyle.alignment = TextAnchor.MiddleLeft;
				labelStyle.font = CommonFont.commonFont;
				labelStyle.fontSize = CommonFont.smallSize;
				#endregion
				
				#region area1
				// Activity 10 is the one shown; if it is absent, act stays null.
				if (Control.rechargeAwardsManager.acts.TryGetValue (10, out act)) {
						int temp = 0;
						if (act.packs != null) {
								actTimeDes = string.Format("活动时间：<color=lime>{0}</color> 至 <color=lime>{1}</color>" ,act.start_time , act.end_time);
								foreach (Pack p in act.packs) {
										temp += p.suits.Count;
								}
								// Example: two packs with 1 and 3 suits give temp 4, so sideHeight
								// is 4 × rects[3].height and vects gets 4 entries.
								sideHeight = temp * guiRes.rects[3].height;
								vects = new Vector2[temp];
								for (int i = 0 ; i < vects.Length ; i++){
										vects[i] = Vector2.zero;
								} 
						}else {
								actTimeDes = string.Empty;
								sideHeight = 0f;
						}
						
						
				}
				picTexture = (Texture2D)Resources.Load ("UI3/sys1_cz_libao", typeof(Texture2D));
				heightSpace = guiRes.rects[3].height;
				widthSpace = guiRes.rects[54].width;
				Control.rechargeAwardsManager.actBtnDic.TryGetValue ((int)act.type , out ab);

				rect_0 = new Rect (guiRes.rects[2].x , guiRes.rects[2].y , guiRes.rects[2].width , guiRes.rects[2].height);
				rect_2 = new Rect (guiRes.rects[18].x , guiRes.rects[18].y , guiRes.rects[18].width , guiRes.rects[18].height);
				rect_3 = new Rect (guiRes.rects[49].x - guiRes.rects[14].x, guiRes.rects[49].y-guiRes.rects[14].y, guiRes.rects[49].width, guiRes.rects[49].height);
				rect_4 = new Rect (guiRes.rects[16].x - guiRes.rects[14].x , guiRes.rects[16].y- guiRes.rects[14].y, guiRes.rects[16].width, guiRes.rects[16].height);
				rect_5 = new Rect (guiRes.rects[56].x - guiRes.rects[14].x , guiRes.rects[56].y- guiRes.rects[14].y, guiRes.rects[56].width, guiRes.rects[56].height);
				rect_7 = new Rect (guiRes.rects[14].x, guiRes.rects[14].y, guiRes.rects[14].width, guiRes.rects[14].height);
				rect_8 = new Rect (guiRes.rects[95].x, guiRes.rects[95].y, guiRes.rects[95].width , guiRes.rects[95].height);
				rect_9 = new Rect (guiRes.rects[20].x , guiRes.rects[20].y, guiRes.rects[20].width, guiRes.rects[20].height);
				rect_10 = new Rect (guiRes.rects[4].x, guiRes.rects[4].y , guiRes.rects[4].width , guiRes.rects[4].height);
				
				// Parent window position plus this panel's offset inside it.
				TEMP_X = pam.GetGUIData().x + (int)pam.SonGUIRect.x;
				TEMP_Y = pam.GetGUIData().y + (int)pam.SonGUIRect.y;
				sliderControl = new SliderControl (new Rect (guiRes.rects[1].x + TEMP_X , guiRes.rects[1].y + TEMP_Y , guiRes.rects[1].width , guiRes.rects[1].height), Control.inputManager);

				
				#endregion

				CommonTexture2.LoadPropsColorBGSquare (true);
				CommonTexture2.LoadPropsBGSquare (true);

				act_id = act.id;
				if (act.packs != null) {
						// Assumes the first pack has at least one suit; the claim in GUIEvent(1)
						// always targets this pack and suit.
						pack_id = act.packs[0].id;set_id = act.packs[0].suits[0].id;
				}
				// Starts the list scrolled to the top each time Init runs.
				sliderControl.SlideToTop();
		}
		
		
		/// <summary>
		/// Releases the GUI resource and the loaded picture texture, passes false to the shared
		/// prop background loaders, and nulls gdata so Draw and Action stop through their null
		/// checks.
		/// </summary>
		private void Free () {
				if (guiRes != null) {
						guiRes.Free ();
						guiRes = null;
				}
				gdata = null;


				act = null;
				labelStyle = null;
				Resources.UnloadAsset (picTexture);
				picTexture = null;
				
				sliderControl = null;
				CommonTexture2.LoadPropsColorBGSquare (false);
				CommonTexture2.LoadPropsBGSquare (false);

				actTimeDes = null;

				vects = null;

		}
		
		public void Open() {
				gdata.isShow = true;
		}
		
		public void Close() {
				Free ();
		}

		#region gui action function 动作渲染
		/// <summary>
		/// The slider only reacts while this panel has focus; otherwise sliderY keeps its last
		/// value.
		/// </summary>
		public void Action () {
				if (sliderControl != null && gdata != null && gdata.isFocus) {
						sliderY = sliderControl.SliderUpDown (sideHeight, 0f, false);
				}
		}
		
		#endregion
		#region gui draw function 直接渲染
		public void Draw() {
				if (gdata != null && gdata.isShow) {
						ShowArea();

				}
		}

		
		private void ShowArea () {

				GUI.DrawTexture (guiRes.rects[126] , guiRes.images[126]);

				GUI.DrawTexture (new Rect(rect_0) , guiRes.images[29]);
				GUI.Label (rect_0 , string.Format ("活动期间你充值的金元宝：{0}        你的排名：{1}" ,Control.rechargeAwardsManager.chongzhi_ingots , Control.rechargeAwardsManager.chongzhi_position == -1 ? "未上榜":Control.rechargeAwardsManager.chongzhi_position.ToString() ) , CommonText.str18middleStyles[0]);	
				// The outer group clips to the list area; the inner group is shifted by sliderY
				// and made taller by sideHeight, so scrolling reveals rows below the visible area.
				GUI.BeginGroup (guiRes.rects[1]);

				GUI.BeginGroup (new Rect (0f ,sliderY , guiRes.rects[1].width , guiRes.rects[1].height + sideHeight));

				if (act.packs != null) {
						// i accumulates each row's y offset by heightSpace; j counts suits across
						// all packs to index vects.
						float i = 0f;
						int j = 0 ;
						for (int t = 0; t< act.packs.Length; t++){

								for (int m = 0; m< act.packs[t].suits.Count; m++){
										GUI.DrawTexture (new Rect (rect_9.x , rect_9.y + i , rect_9.width, rect_9.height) ,guiRes.images[20]);
										// When a pack has more than one suit, each row gets the
										// option number m + 1 in its title.
										if (act.packs[t].suits.Count > 1){
												GUI.Label (new Rect (rect_2.x , rect_2.y + i, rect_2.width, rect_2.height) , act.packs[t].name + "<color=lime>[可选套餐"+(m+1)+"]</color>" , CommonText.str18leftStyles[0]);	
										}else{
												GUI.Label (new Rect (rect_2.x , rect_2.y + i, rect_2.width, rect_2.height) , act.packs[t].name , CommonText.str18leftStyles[0]);	
										}
										
										GUILayout.BeginArea (new Rect(rect_7.x , rect_7.y + i ,rect_7.width , rect_7.height));

										// Scroll content width: (prop count + prize count) ×
										// widthSpace, e.g. 3 props and 2 prizes with widthSpace 80
										// give 400.
										float temp = 0f;

										if (act.packs[t].suits[m].pas != null) {
												temp += (act.packs[t].suits[m].pas.Length * widthSpace)
														;
										}
										if (act.packs[t].suits[m].prizes != null) {
												temp += (act.packs[t].suits[m].prizes.Length * widthSpace);
										}
										
										// The returned scroll position is written back to
										// vects[j], so each row keeps its own horizontal offset
										// across frames.
										vects[j] = GUI.BeginScrollView (new Rect(0f ,0f , rect_7.width , guiRes.rects[54].height) , vects[j] , new Rect (0f , 0f , temp , rect_7.height) , false ,false );



										int n =0;
										if (act.packs[t].suits[m].pas != null) {
												for (int k = 0; k < act.packs[t].suits[m].pas.Length; k++){
														
														Rect r1 = new Rect (k * widthSpace , 0 , rect_3.width, rect_3.height);
														Rect r2 = new Rect (rect_5.x + k * widthSpace , rect_5.y , rect_5.width , rect_5.height);
														
														GUI.DrawTexture (r1,  CommonTexture2.PropsBGSquare);
														GUI.DrawTexture (r1, act.packs[t].suits[m].pas[k].propsTexture);
														
														
														// A quality overlay is drawn only for pinzhi 1 to 7,
														// used directly as the index into
														// PropsColorBGSquare.
														if (act.packs[t].suits[m].pas[k].pinzhi > 0 && act.packs[t].suits[m].pas[k].pinzhi <= 7) {
																if (act.packs[t].suits[m].pas[k].pinzhi < 5){
																		
																		GUI.DrawTexture (r1, CommonTexture2.PropsColorBGSquare[act.packs[t].suits[m].pas[k].pinzhi]);
																}else{
																		GUI.DrawTexture (r1, CommonTexture2.PropsColorBGSquare[act.packs[t].suits[m].pas[k].pinzhi]);
																}
														}
														// A click counts only when the slider reports
														// IsClick, so dragging the list does not open the
														// info window.
														if (GUI.Button (r1 , string.Empty, GUIStyle.none) && sliderControl.IsClick){
																
																this.tempInt = act.packs[t].suits[m].pas[k].id;
																this.GUIEvent (5);
														}
														
														GUI.DrawTexture (r2 , guiRes.images[29]);
														// The count is drawn twice, first one pixel offset
														// in another style, giving a shadow under the front
														// label.
														GUI.Label (new Rect (r2.x + 1f , r2.y +1f , r2.width, r2.height ), string.Empty + act.packs[t].suits[m].pas[k].count, CommonText.str14rightStyles[11]);
														GUI.Label (r2, string.Empty + act.packs[t].suits[m].pas[k].count, CommonText.str14rightStyles[2]);
												}
												n = act.packs[t].suits[m].pas.Length;
										}
										
										if (act.packs[t].suits[m].prizes != null) {
												for (int k = 0; k < act.packs[t].suits[m].prizes.Length; k++) {
														// Prize slots continue after the n prop slots in the
														// same row, so slot index n + k keeps them from
														// overlapping.
														Rect r1 = new Rect ((n + k) * widthSpace , 0 , rect_3.width, rect_3.height);
														Rect r2 = new Rect (rect_5.x + (n + k) * widthSpace , rect_5.y , rect_5.width , rect_5.height);
														Rect r3 = new Rect (rect_4.x + (n + k) * widthSpace , rect_4.y , rect_4.width , rect_4.height);
														
														GUI.DrawTexture (r1,  CommonTexture2.PropsBGSquare);
														GUI.DrawTexture (r1, picTexture);
														// The reward type name is drawn at +1 and -1 pixel
														// offsets before the centered label, giving an
														// outline effect.
														GUI.Label (new Rect (r3.x + 1f , r3.y +1f , r3.width, r3.height), PackageManager.strEnumReward[(int)act.packs[t].suits[m].prizes[k].type] ,CommonText.str18middleStyles[11]);
														GUI.Label (new Rect (r3.x - 1f , r3.y -1f , r3.width, r3.height), PackageManager.strEnumReward[(int)act.packs[t].suits[m].prizes[k].type] ,CommonText.str18middleStyles[11]);
														GUI.Label (r3, PackageManager.strEnumReward[(int)act.packs[t].suits[m].prizes[k].type] ,CommonText.str18middleStyles[7]);
														GUI.DrawTexture (r2 , guiRes.images[29]);
														GUI.Label (r2, string.Empty + act.packs[t].suits[m].prizes[k].count, CommonText.str14rightStyles[2]);
												}
										}

										GUI.EndScrollView ();
										GUILayout.EndArea ();
										
										GUI.DrawTexture (new Rect (rect_10.x , rect_10.y + i , rect_10.width, rect_10.height) , guiRes.images[29]);
										
										i += heightSpace;	
										j ++;
								}
						}
				}


				GUI.EndGroup ();
				
				if (sliderControl != null) {
						// Drawn after the inner group ends, so the arrow stays fixed in the list
						// area instead of scrolling with the content.
						sliderControl.DrawFlashingArrow (false);
						
						
						
				}
				
				
				GUI.EndGroup ();
				
				
				
				#region area1

				
				#region title 活动介绍
				GUI.DrawTexture (guiRes.rects[29] , guiRes.images[29]);
				GUI.Label (guiRes.rects[29], "<color=orange>"+act.des+"</color>\n" + actTimeDes, labelStyle);
				#endregion
				
				GUI.DrawTexture (guiRes.rects[5], guiRes.images[5]);
				GUI.DrawTexture (guiRes.rects[6], guiRes.images[29]);
				
				GUI.DrawTexture (guiRes.rects[9], guiRes.images[9]);

				#region 排行榜
				GUI.DrawTexture (guiRes.rects[10], guiRes.images[20]); // 排名条
				GUI.DrawTexture (guiRes.rects[11], guiRes.images[20]); // 充值元宝条
				if (Control.rechargeAwardsManager.chongzhi_ranking.Count > 0) {
						// Each ranking entry is one row: rank number, a dash and ingots, placed at
						// rects[7], [12] and [13] shifted down by i row heights.
						for (int i = 0; i < Control.rechargeAwardsManager.chongzhi_ranking.Count; i ++){
								GUI.Label (new Rect (guiRes.rects[7].x , guiRes.rects[7].y + i * guiRes.rects[7].height, guiRes.rects[7].width, guiRes.rects[7].height ), Control.rechargeAwardsManager.chongzhi_ranking[i].num.ToString() , CommonText.str18middleStyles[0]);

								GUI.Label (new Rect (guiRes.rects[12].x , guiRes.rects[12].y + i * guiRes.rects[12].height, guiRes.rects[12].width, guiRes.rects[12].height ), "-" , CommonText.str18middleStyles[0]);

								GUI.Label (new Rect (guiRes.rects[13].x , guiRes.rects[13].y + i * guiRes.rects[13].height, guiRes.rects[13].width, guiRes.rects[13].height ), Control.rechargeAwardsManager.chongzhi_ranking[i].ingots.ToString() , CommonText.str18middleStyles[0]);

						}
				}
				#endregion
				
				
				// Only a positive claim count draws an active button; 0 and negative counts draw
				// gray buttons that do nothing when clicked.
				if (ab.times == 0) {
						GUI.Button (new Rect (rect_8.x , rect_8.y , rect_8.width, rect_8.height), "领取" , CommonStyle.buttonGrayStyle2);
				}else if (ab.times < 0) {
						GUI.Button (new Rect (rect_8.x , rect_8.y , rect_8.width, rect_8.height), "已领取" , CommonStyle.buttonGrayStyle2);
				}else if (GUI.Button (new Rect (rect_8.x , rect_8.y , rect_8.width, rect_8.height), "领取("+ab.times +")" , CommonStyle.buttonStyle2)) {
						GUIEvent (1);
				}
				#endregion

		}
		
		
		#endregion
		#region gui event function 事件回调
		public int CurrentClickButton() {
				return 0;
		}
		
		public void DrawHintBox (Rect targetposition , bool showme , HintType type) {
				
		}
		
		public GuiData GetGUIData () {
				return gdata;
		}
		
		/// <summary>
		/// Records the event type with the GUI manager even when the event is then ignored; nothing
		/// happens unless this panel has focus and the input manager's state is true.
		/// </summary>
		public void GUIEvent (int eventType) {
				Control.guiManager.currentGUIStatusType = eventType;
				if (!gdata.isFocus || !Control.inputManager.GetState()) {
						return;
				}
				
				if (eventType == 1) {
						// Claims with the activity, pack and suit ids captured in Init.
						Control.rechargeAwardsManager.GetAwards (true , act_id , pack_id , set_id ,null);
				}else if (eventType == 5) {
						Control.guiManager.OpenGUI (new PropsInfoGUI ( tempInt , false));
				}
				
				
		}
		
		#endregion
		
		/// <summary>
		/// Focus is forwarded to the slider so it stops taking input together with the panel.
		/// </summary>
		public void SetFoucs (bool ok) {
				gdata.isFocus = ok;
				if (sliderControl != null) {
						sliderControl.SetFoucs (ok);
				}
		}
}

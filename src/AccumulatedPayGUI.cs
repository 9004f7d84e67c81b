/*
 * Renders the reward bundles of the recharge activity stored under key 3 in the awards manager.
 * Each suit of each pack gets one row, with a horizontal strip of item and prize icons and a claim
 * button. Init builds the layout rects, sizes the vertical scroll extent, and allocates one
 * horizontal scroll offset per row. While focused, Action reads the vertical offset from the
 * slider, and Draw lays the rows out at that offset. Icon and claim clicks store ids in fields and
 * call GUIEvent. Close calls Free, which nulls the fields, so Init must run again before reuse.
 */
using System;
using UnityEngine;

public class AccumulatedPayGUI : IGUI {
	private GUIResource guiRes;
	private GuiData gdata;
	private PayActivityMainGUI pam;
	private SliderControl sliderControl;
	private float sliderY;
	private float sideHeight;
	private Activity act;
	private GUIStyle labelStyle;
	private Texture2D picTexture;

	public int selectType = 0,tempSelectType;
	string actTimeDes = string.Empty;
	private float heightSpace,widthSpace;
	Rect rect_2,rect_3,rect_4,rect_5,rect_7,rect_8;
	/// <summary>
	/// TEMP_X and TEMP_Y are the parent's child-area origin on screen. act_id, pack_id and set_id
	/// hold the ids of the last claim button pressed, for GUIEvent(1).
	/// </summary>
	int TEMP_X,TEMP_Y,act_id,pack_id,set_id;
	public AccumulatedPayGUI(PayActivityMainGUI mainGUI){
		pam = mainGUI;
	}
	
	public void Init(){
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_AccumulatedPayGUI;
		guiRes = new GUIResource("AccumulatedPayGUI",true,0,0);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		labelStyle = new GUIStyle();
		labelStyle.richText = true;
		labelStyle.wordWrap = true;
		labelStyle.normal.textColor = Color.white;
		labelStyle.alignment = TextAnchor.MiddleLeft;
		labelStyle.font = CommonFont.commonFont;
		labelStyle.fontSize = CommonFont.smallSize;

		// Only activity 3 is read. If it is absent, act stays null and Draw skips ShowArea.
		if(Control.rechargeAwardsManager.acts.TryGetValue(3,out act)){
			// Each suit becomes one row of height rects[3].height. For example, packs with 3 and 1
			// suits give count 4, so sideHeight is 4 times that height and vects holds 4 offsets.
			int count = 0;
			if(act.packs != null){
				actTimeDes = string.Format("活动时间：<color=lime>{0}</color> 至 <color=lime>{1}</color>",act.start_time,act.end_time);
				for(int i = 0;i < act.packs.Length;i++){
					count += act.packs[i].suits.Count;
				}
				sideHeight = count*guiRes.rects[3].height;
				vects = new Vector2[count];
				for(int i = 0;i < vects.Length;i++){
					vects[i] = Vector2.zero;
				}
			}else{
				// With no packs the scroll extent is 0 and vects is left unallocated; ShowArea
				// skips its row loop in that case.
				actTimeDes = string.Empty;
				sideHeight = 0;
			}
		}
		picTexture = (Texture2D)Resources.Load("UI3/sys1_cz_libao",typeof(Texture2D));
		heightSpace = guiRes.rects[3].height;
		widthSpace = guiRes.rects[54].width;
		rect_2 = new Rect(guiRes.rects[2].x,guiRes.rects[2].y,guiRes.rects[2].width,guiRes.rects[2].height);
		// rect_3, rect_4 and rect_5 are taken relative to rects[14] (rect_7), because ShowArea
		// draws them inside the area opened at rect_7.
		rect_3 = new Rect(guiRes.rects[49].x-guiRes.rects[14].x,guiRes.rects[49].y-guiRes.rects[14].y,guiRes.rects[49].width,guiRes.rects[49].height);
		rect_4 = new Rect(guiRes.rects[16].x-guiRes.rects[14].x,guiRes.rects[16].y-guiRes.rects[14].y,guiRes.rects[16].width,guiRes.rects[16].height);
		rect_5 = new Rect(guiRes.rects[56].x-guiRes.rects[14].x,guiRes.rects[56].y-guiRes.rects[14].y,guiRes.rects[56].width,guiRes.rects[56].height);
		rect_7 = new Rect(guiRes.rects[14].x,guiRes.rects[14].y,guiRes.rects[14].width,guiRes.rects[14].height);
		rect_8 = new Rect(guiRes.rects[95].x,guiRes.rects[95].y,guiRes.rects[95].width,guiRes.rects[95].height);
		TEMP_X = pam.GetGUIData().x+(int)pam.SonGUIRect.x;
		TEMP_Y = pam.GetGUIData().y+(int)pam.SonGUIRect.y;
		// The slider works in screen coordinates, so its rect adds the parent origin, while
		// drawing uses the group-local rects[1].
		sliderControl = new SliderControl(new Rect(guiRes.rects[1].x+TEMP_X,guiRes.rects[1].y+TEMP_Y,guiRes.rects[1].width,guiRes.rects[1].height),Control.inputManager);

		CommonTexture2.LoadPropsColorBGSquare(true);
		CommonTexture2.LoadPropsBGSquare(true);

		sliderControl.SlideToTop();
	}

	private void Free(){
		pam = null;
		if(guiRes != null){
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		act = null;
		labelStyle = null;
		// Free releases what Init loaded: the prize picture and the two shared square texture
		// sets.
		Resources.UnloadAsset(picTexture);
		picTexture = null;
		sliderControl = null;
		CommonTexture2.LoadPropsColorBGSquare(false);
		CommonTexture2.LoadPropsBGSquare(false);

		actTimeDes = null;
		vects = null;
	}

	public void Open(){
		gdata.isShow = true;
	}
	
	public void Close(){
		Free();
	}
	
	public void Action(){
		if(sliderControl != null && gdata != null){
			if(gdata.isFocus){
				// The slider gets sideHeight as the content extent, and its result becomes the y
				// of the inner group in ShowArea.
				sliderY = sliderControl.SliderUpDown(sideHeight,0,false);
			}
		}
	}
	
	public void Draw(){
		if(gdata != null && gdata.isShow && act != null){
			ShowArea();
		}
	}
	
	void ShowArea(){
		GUI.DrawTexture(guiRes.rects[126],guiRes.images[126]);
		
		GUI.BeginGroup(guiRes.rects[1]);
		// The inner group is shifted by sliderY and made sideHeight taller, so rows below the
		// visible window still fall inside it.
		GUI.BeginGroup(new Rect(0,sliderY,guiRes.rects[1].width,guiRes.rects[1].height+sideHeight));
		if(act.packs != null){
			float locatonY = 0;
			// ii counts rows across all packs in the same order Init counted them, so it indexes
			// vects in step with that allocation.
			int ii = 0;

			for(int i = 0;i < act.packs.Length;i++){
				for(int j = 0;j < act.packs[i].suits.Count;j++){
					GUI.DrawTexture(new Rect( rect_2.x ,rect_2.y+locatonY ,rect_2.width,rect_2.height),guiRes.images[29]);
					
					if(act.packs[i].suits.Count > 1)
						GUI.Label(new Rect(rect_2.x,rect_2.y+locatonY,rect_2.width,rect_2.height),act.packs[i].name+"<color=lime>[可选套餐"+(j+1)+"]</color>",CommonText.str22middleStyles[0]);
					else
						GUI.Label(new Rect(rect_2.x,rect_2.y+locatonY,rect_2.width,rect_2.height),act.packs[i].name,CommonText.str22middleStyles[0]);
					GUILayout.BeginArea(new Rect(rect_7.x,rect_7.y+locatonY,rect_7.width,rect_7.height));

					//水平滑动用的
					float totalWidth = 0;
					if (act.packs [i].suits [j].pas != null) {
						totalWidth += act.packs [i].suits [j].pas.Length * widthSpace;
					}
					if (act.packs [i].suits [j].prizes != null) {
						totalWidth += act.packs [i].suits [j].prizes.Length * widthSpace;
					}
					vects [ii] = GUI.BeginScrollView (new Rect (0, 0, rect_7.width, guiRes.rects [54].height), vects [ii], new Rect (0, 0, totalWidth, rect_7.height), false, false);
					int len = 0;
					//显示道具们
					if (act.packs [i].suits [j].pas != null) {
						for (int m = 0; m < act.packs [i].suits [j].pas.Length; m++) {
							Rect iconRect = new Rect (m * widthSpace, 0, rect_3.width, rect_3.height);
							Rect iconCountRect = new Rect (rect_5.x + m * widthSpace, rect_5.y, rect_5.width, rect_5.height);
							GUI.DrawTexture (iconRect, CommonTexture2.PropsBGSquare);
							GUI.DrawTexture (iconRect, act.packs [i].suits [j].pas [m].propsTexture);
							// Only quality values 1 through 7 draw a coloured frame, and that
							// value is used directly as the index into PropsColorBGSquare.
							if (act.packs [i].suits [j].pas [m].pinzhi > 0 && act.packs [i].suits [j].pas [m].pinzhi <= 7) {
								if (act.packs [i].suits [j].pas [m].pinzhi < 5) {
									GUI.DrawTexture (iconRect, CommonTexture2.PropsColorBGSquare [act.packs [i].suits [j].pas [m].pinzhi]);
								} else {
									GUI.DrawTexture (iconRect, CommonTexture2.PropsColorBGSquare [act.packs [i].suits [j].pas [m].pinzhi]);
								}
							}
							// A press acts only when the slider's IsClick is also true. The item
							// id is kept in tempInt for GUIEvent(5).
							if (GUI.Button (iconRect, string.Empty, GUIStyle.none) && sliderControl.IsClick) {
								tempInt = act.packs [i].suits [j].pas [m].id;
								GUIEvent (5);
							}
							GUI.DrawTexture (iconCountRect, guiRes.images [29]);
							// A copy drawn one pixel down and right in another style sits under
							// the main count label.
							GUI.Label (new Rect (iconCountRect.x + 1, iconCountRect.y + 1, iconCountRect.width, iconCountRect.height), string.Empty + act.packs [i].suits [j].pas [m].count, CommonText.str14rightStyles [11]);
							GUI.Label (iconCountRect, string.Empty + act.packs [i].suits [j].pas [m].count, CommonText.str14rightStyles [2]);
						}
						len = act.packs [i].suits [j].pas.Length;
					}
					if (act.packs [i].suits [j].prizes != null) {
						for (int m = 0; m < act.packs [i].suits [j].prizes.Length; m++) {
							// Prizes continue the strip after the items, starting at slot len.
							Rect lab1Rect = new Rect ((len + m) * widthSpace, 0, rect_3.width, rect_3.height);
							Rect iconCountRect = new Rect (rect_5.x + (len + m) * widthSpace, rect_5.y, rect_5.width, rect_5.height);
							Rect titleRect = new Rect (rect_4.x + (len + m) * widthSpace, rect_4.y, rect_4.width, rect_4.height);
							GUI.DrawTexture (lab1Rect, CommonTexture2.PropsBGSquare);
							GUI.DrawTexture (lab1Rect, picTexture);
							// Two copies offset by one pixel each way are drawn before the main
							// title, giving it an outline.
							GUI.Label (new Rect (titleRect.x + 1, titleRect.y + 1, titleRect.width, titleRect.height), PackageManager.strEnumReward [act.packs [i].suits [j].prizes [m].type], CommonText.str18middleStyles [11]);
							GUI.Label (new Rect (titleRect.x - 1, titleRect.y - 1, titleRect.width, titleRect.height), PackageManager.strEnumReward [act.packs [i].suits [j].prizes [m].type], CommonText.str18middleStyles [11]);
							GUI.Label (titleRect, PackageManager.strEnumReward [act.packs [i].suits [j].prizes [m].type], CommonText.str18middleStyles [7]);
							GUI.DrawTexture (iconCountRect, guiRes.images [29]);
							GUI.Label (iconCountRect, string.Empty + act.packs [i].suits [j].prizes [m].count, CommonText.str14rightStyles [2]);
						}
					}

					GUI.EndScrollView ();
					
					GUILayout.EndArea();
					
					// times is per pack, so every suit row of a pack shows the same state. At 0 or
					// below, a grey button is drawn whose press is ignored. A positive value gives
					// a live button showing the count, which records this row's suit id.
					if(act.packs[i].times == 0){
						GUI.Button(new Rect( rect_8.x ,rect_8.y+locatonY ,rect_8.width,rect_8.height),"领取",CommonStyle.buttonGrayStyle2);
					}else if(act.packs[i].times < 0 ){
						GUI.Button(new Rect( rect_8.x ,rect_8.y+locatonY ,rect_8.width,rect_8.height),"已领取",CommonStyle.buttonGrayStyle2);
					}else if(GUI.Button(new Rect( rect_8.x ,rect_8.y+locatonY ,rect_8.width,rect_8.height),"领取("+act.packs[i].times+")",CommonStyle.buttonStyle2)){
						act_id = act.id;
						pack_id = act.packs[i].id;
						set_id = act.packs[i].suits[j].id;
						GUIEvent(1);
					}
					// Rows are stacked heightSpace apart, matching the height used for sideHeight.
					locatonY += heightSpace;
					++ii;
				}
			}
		}
		GUI.EndGroup();
		// The arrow is drawn inside the outer group but after the scrolled group ends, so it does
		// not move with the rows.
		if(sliderControl != null){
			sliderControl.DrawFlashingArrow(false);
		}
		GUI.EndGroup();
		
		// The description box is drawn outside both groups, so it stays fixed while the list
		// scrolls.
		GUI.DrawTexture(guiRes.rects[29],guiRes.images[29]);
		GUI.Label(guiRes.rects[29],"<color=orange>"+act.des+"</color>\n"+actTimeDes,labelStyle);
	}
	

	public int CurrentClickButton(){
		return 0;
	}
	
	public void DrawHintBox(Rect targetposition,bool showme, HintType type){}
	
	public GuiData GetGUIData(){
		return gdata;
	}
	
	public void GUIEvent(int eventType){
		// The status type is set even when the focus and input check below fails.
		Control.guiManager.currentGUIStatusType = eventType;
		// Both actions need focus and a true input-manager state; otherwise the click stored
		// earlier is dropped.
		if(gdata.isFocus && Control.inputManager.GetState())
		{
			if(eventType == 1){//领取奖励。
				Control.rechargeAwardsManager.GetAwards(true,act_id,pack_id,set_id,null);
			}else if(eventType == 5){
				// tempInt holds the item id stored by the icon press in ShowArea.
				Control.guiManager.OpenGUI(new PropsInfoGUI(tempInt,false));
			}
		}
	}
	
	/// <summary>
	/// Focus is passed on to the slider, so scrolling follows the same focus as GUIEvent's check.
	/// </summary>
	public void SetFoucs(bool ok){
		gdata.isFocus = ok;
		if(sliderControl != null)
			sliderControl.SetFoucs(ok);
	}

	/// <summary>
	/// One horizontal scroll position per row, indexed by ii in ShowArea.
	/// </summary>
	public Vector2[] vects;
	private int tempInt;
}

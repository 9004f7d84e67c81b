/*
 * Shows the consumption-ranking activity panel inside the pay-activity main window. The
 * constructor asks the server for the ranking. Init reads layout rects and the activity's packs
 * from Control.rechargeAwardsManager. Draw renders the player's spend and rank, a vertically
 * scrolled list with one horizontal strip of items per suit, the ranking table and the claim
 * button. Action turns slider input into sliderY, which Draw uses as the vertical offset of the
 * list. Init has to run before Open and Draw because both use gdata, guiRes, act and the cached
 * rects, and Close clears gdata so Draw and Action stop.
 */
using System;
using UnityEngine;
public class ConsumedRankingGUI : IGUI {
	private GUIResource guiRes;
	private GuiData gdata;
	private PayActivityMainGUI pam;
	/// <summary>
	/// Prefix texts that ShowArea joins with the server's spend amount and rank position on one
	/// label.
	/// </summary>
	private string str1 = "活动期间你消费的金元宝：";
	private string str2 = " 你的排名：";
	private SliderControl sliderControl;
	/// <summary>
	/// Vertical scroll offset returned by SliderUpDown in Action and used as the y of the inner
	/// list group.
	/// </summary>
	private float sliderY;
	/// <summary>
	/// Total list height, which is the suit count times the row height; it is added to the inner
	/// group's height so every row lies inside the group.
	/// </summary>
	private float sideHeight;
	private Activity act;
	private GUIStyle labelStyle;
	private Texture2D picTexture;
	private string actTimeDes = string.Empty;
	public int selectType;
	public int tempSelectType;
	/// <summary>
	/// Row step between suits (heightSpace) and column step between items in a strip (widthSpace).
	/// </summary>
	private float heightSpace;
	private float widthSpace;
	private ActBtn ab;
	private Rect rect_0, rect_2, rect_3, rect_4, rect_5, rect_7, rect_8, rect_9, rect_10;
	/// <summary>
	/// Screen offset of this sub-panel: the parent window position plus the parent's child-area
	/// offset.
	/// </summary>
	private int TEMP_X, TEMP_Y;
	/// <summary>
	/// Ids sent with the claim request; pack_id and set_id come from the first suit of the first
	/// pack.
	/// </summary>
	private int act_id;
	private int pack_id;
	private int set_id;
	/// <summary>
	/// One horizontal scroll position per suit, in the same flattened pack-then-suit order that
	/// ShowArea uses for its index.
	/// </summary>
	public Vector2[] vects;
	/// <summary>
	/// Id of the last clicked prop, passed to PropsInfoGUI by GUIEvent.
	/// </summary>
	private int tempInt;

	public ConsumedRankingGUI(PayActivityMainGUI mainGUI) {
		pam = mainGUI;
		Control.rechargeAwardsManager.Ranking(true, 8, null);//向服务器请求排行
	}

	// 初始化
	public void Init() {
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_ConsumedRankingGUI;
		guiRes = new GUIResource("ConsumedRankingGUI", true);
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
		
		// Packs are counted only when the activity is found. For example, packs with 2 and 3 suits
		// give count 5, a sideHeight of 5 row heights and 5 scroll positions.
		if (Control.rechargeAwardsManager.acts.TryGetValue((int)ActType.ConsumedRanking, out act)) {
			int count = 0;
			if (act.packs != null) {
				actTimeDes = string.Format("活动时间：<color=lime>{0}</color> 至 <color=lime>{1}</color>", act.start_time, act.end_time);

				foreach (Pack p in act.packs) {
					count += p.suits.Count;
				}
				sideHeight = count * guiRes.rects [(int)EnumRect.rectList].height;
				vects = new Vector2[count];
				for (int i = 0; i < vects.Length; i++) {
					vects [i] = Vector2.zero;
				}
			} else {
				actTimeDes = string.Empty;
				sideHeight = 0;
			}
		}
		picTexture = (Texture2D)Resources.Load("UI3/sys1_cz_libao", typeof(Texture2D));

		heightSpace = guiRes.rects [(int)EnumRect.rectList].height;
		widthSpace = guiRes.rects [(int)EnumRect.rectprops].width;
		Control.rechargeAwardsManager.actBtnDic.TryGetValue((int)act.type, out ab);
		rect_0 = new Rect(guiRes.rects [(int)EnumRect.rectTipsLabel].x,
			guiRes.rects [(int)EnumRect.rectTipsLabel].y,
			guiRes.rects [(int)EnumRect.rectTipsLabel].width,
			guiRes.rects [(int)EnumRect.rectTipsLabel].height);

		rect_2 = new Rect(guiRes.rects [(int)EnumRect.rectList2].x,
			guiRes.rects [(int)EnumRect.rectList2].y,
			guiRes.rects [(int)EnumRect.rectList2].width,
			guiRes.rects [(int)EnumRect.rectList2].height);

		// rect_3, rect_4 and rect_5 are made relative to the scroll background by subtracting its
		// origin, because ShowArea draws them inside an area placed at rect_7.
		rect_3 = new Rect(guiRes.rects [(int)EnumRect.rectPropsBg].x - guiRes.rects [(int)EnumRect.rectScrollBg].x,
			guiRes.rects [(int)EnumRect.rectPropsBg].y - guiRes.rects [(int)EnumRect.rectScrollBg].y,
			guiRes.rects [(int)EnumRect.rectPropsBg].width,
			guiRes.rects [(int)EnumRect.rectPropsBg].height);

		rect_4 = new Rect(guiRes.rects [(int)EnumRect.rectProps].x - guiRes.rects [(int)EnumRect.rectScrollBg].x,
			guiRes.rects [(int)EnumRect.rectProps].y - guiRes.rects [(int)EnumRect.rectScrollBg].y,
			guiRes.rects [(int)EnumRect.rectProps].width,
			guiRes.rects [(int)EnumRect.rectProps].height);

		rect_5 = new Rect(guiRes.rects [(int)EnumRect.rectCount].x - guiRes.rects [(int)EnumRect.rectScrollBg].x,
			guiRes.rects [(int)EnumRect.rectCount].y - guiRes.rects [(int)EnumRect.rectScrollBg].y,
			guiRes.rects [(int)EnumRect.rectCount].width,
			guiRes.rects [(int)EnumRect.rectCount].height);

		rect_7 = new Rect(guiRes.rects [(int)EnumRect.rectScrollBg].x,
			guiRes.rects [(int)EnumRect.rectScrollBg].y,
			guiRes.rects [(int)EnumRect.rectScrollBg].width,
			guiRes.rects [(int)EnumRect.rectScrollBg].height);

		rect_8 = new Rect(guiRes.rects [(int)EnumRect.rectMyPrizeBtn].x,
			guiRes.rects [(int)EnumRect.rectMyPrizeBtn].y,
			guiRes.rects [(int)EnumRect.rectMyPrizeBtn].width,
			guiRes.rects [(int)EnumRect.rectMyPrizeBtn].height);

		rect_9 = new Rect(guiRes.rects [(int)EnumRect.rectListbg2].x,
			guiRes.rects [(int)EnumRect.rectListbg2].y,
			guiRes.rects [(int)EnumRect.rectListbg2].width,
			guiRes.rects [(int)EnumRect.rectListbg2].height);
		rect_10 = new Rect(guiRes.rects[(int)EnumRect.rectPrizeTitleLine].x,guiRes.rects[(int)EnumRect.rectPrizeTitleLine].y,guiRes.rects[(int)EnumRect.rectPrizeTitleLine].width,guiRes.rects[(int)EnumRect.rectPrizeTitleLine].height);

		// The slider is given the scroll-area rect shifted into screen space by this offset, while
		// ShowArea draws the same rect unshifted inside GUI groups.
		TEMP_X = pam.GetGUIData().x + (int)pam.SonGUIRect.x;
		TEMP_Y = pam.GetGUIData().y + (int)pam.SonGUIRect.y;
		
		sliderControl = new SliderControl(new Rect(guiRes.rects[(int)EnumRect.rectScrollArea].x + TEMP_X, guiRes.rects[(int)EnumRect.rectScrollArea].y + TEMP_Y, guiRes.rects[(int)EnumRect.rectScrollArea].width, guiRes.rects[(int)EnumRect.rectScrollArea].height),Control.inputManager);
		CommonTexture2.LoadPropsColorBGSquare (true);
		CommonTexture2.LoadPropsBGSquare (true);
		act_id = act.id;
		// This guard keeps pack_id and set_id at 0 when the first pack has no suits, so no
		// out-of-range index is read.
		if (act.packs != null && act.packs.Length > 0 && act.packs [0].suits != null && act.packs [0].suits.Count > 0) {
			pack_id = act.packs [0].id;
			set_id = act.packs [0].suits [0].id;
		}
		sliderControl.SlideToTop();
	}

	/// <summary>
	/// Undoes Init. It unloads picTexture and calls the shared texture loaders with false to mirror
	/// Init's true. It clears gdata so Draw and Action skip from then on.
	/// </summary>
	private void Free() {
		pam = null;
		if (guiRes != null) {
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		act = null;
		labelStyle = null;
		Resources.UnloadAsset(picTexture);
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
		Free();
	}

	public void Action() {
		// Scrolling is read only while this panel has focus, so an unfocused panel keeps its last
		// offset.
		if (sliderControl != null && gdata != null && gdata.isFocus) {
			sliderY = sliderControl.SliderUpDown (sideHeight,0,false);
		}
	}

	public void Draw() {
		if (gdata != null && gdata.isShow) {
			ShowArea();
		}
	}

	private void ShowArea() {
		GUI.DrawTexture (guiRes.rects [(int)EnumRect.rectALL], guiRes.images [(int)EnumRect.rectALL]);
		GUI.DrawTexture (new Rect(rect_0), guiRes.images [(int)EnumRect.rectDescriptionTitle]);
		// A position of -1 is shown as the not-ranked text instead of a number.
		GUI.Label (rect_0, str1 + Control.rechargeAwardsManager.xiaofei_ingots + "       " + str2 + (Control.rechargeAwardsManager.xiaofei_position == -1 ? "未上榜" : Control.rechargeAwardsManager.xiaofei_position.ToString()), CommonText.str18middleStyles [0]);
		GUI.BeginGroup (guiRes.rects [(int)EnumRect.rectScrollArea]);
		// The inner group moves by sliderY and is taller by sideHeight, so scrolling shows rows
		// below the visible area.
		GUI.BeginGroup (new Rect (0f, sliderY, guiRes.rects [(int)EnumRect.rectScrollArea].width, guiRes.rects [(int)EnumRect.rectScrollArea].height + sideHeight));
		if (act.packs != null) {
			float pos_Y = 0;
			int index = 0;
			for (int i = 0; i < act.packs.Length; i++) {
				for (int j = 0; j < act.packs [i].suits.Count; j++) {
					GUI.DrawTexture (new Rect(rect_9.x, rect_9.y + pos_Y, rect_9.width, rect_9.height), guiRes.images [(int)EnumRect.rectListbg2]);
					// Only packs with more than one suit label each row with an option number, j +
					// 1, so the first option reads 1.
					if (act.packs [i].suits.Count > 1) {
						GUI.Label (new Rect(rect_2.x, rect_2.y + pos_Y, rect_2.width, rect_2.height), act.packs [i].name + "<color=lime>[可选套餐" + (j + 1) + "]</color>", CommonText.str18leftStyles [0]);
					} else {
						GUI.Label (new Rect(rect_2.x, rect_2.y + pos_Y, rect_2.width, rect_2.height), act.packs [i].name, CommonText.str18leftStyles [0]);
					}
					
					GUILayout.BeginArea (new Rect(rect_7.x, rect_7.y + pos_Y, rect_7.width, rect_7.height));
					// The strip width is (props + prizes) × widthSpace. For example, 3 props and 2
					// prizes with widthSpace 80 give 400, and anything wider than rect_7 scrolls.
					float scroll_w = 0;
					if (act.packs [i].suits [j].pas != null) {
						scroll_w += act.packs [i].suits [j].pas.Length * widthSpace;
					}
					if (act.packs [i].suits [j].prizes != null) {
						scroll_w += act.packs [i].suits [j].prizes.Length * widthSpace;
					}

					// The view is one prop-row high. The returned position is stored back in
					// vects[index] so each suit keeps its own horizontal scroll between frames.
					vects [index] = GUI.BeginScrollView (new Rect (0, 0, rect_7.width, guiRes.rects [(int)EnumRect.rectprops].height), vects [index], new Rect (0, 0, scroll_w, rect_7.height),false,false);
					int baseCount = 0;
					if (act.packs [i].suits [j].pas != null) {
						for (int z = 0; z < act.packs [i].suits [j].pas.Length; z ++) {
							Rect rect_1 = new Rect(z*widthSpace,0,rect_3.width,rect_3.height);
							Rect rect_6 = new Rect(rect_5.x + z * widthSpace,rect_5.y,rect_5.width,rect_5.height);
							GUI.DrawTexture(rect_1,CommonTexture2.PropsBGSquare);
							GUI.DrawTexture(rect_1,act.packs [i].suits [j].pas[z].propsTexture);
							// Qualities 1 to 7 draw a colour frame indexed by the quality. Quality
							// 0 or above 7 draws only the plain background and icon.
							if ((int)act.packs [i].suits [j].pas[z].pinzhi>0&&(int)act.packs [i].suits [j].pas[z].pinzhi <= 7) {
								if ((int)act.packs [i].suits [j].pas[z].pinzhi < 5) {
									GUI.DrawTexture (rect_1, CommonTexture2.PropsColorBGSquare[(int) act.packs [i].suits [j].pas[z].pinzhi]);
								} else {
									GUI.DrawTexture (rect_1, CommonTexture2.PropsColorBGSquare[(int) act.packs [i].suits [j].pas[z].pinzhi]);
								}
							}

							// The click counts only when sliderControl.IsClick is also true, in
							// addition to the button press.
							if (GUI.Button(rect_1,string.Empty,GUIStyle.none)&&sliderControl.IsClick) {
								tempInt = act.packs[i].suits[j].pas[z].id;
								GUIEvent((int)EnumGUIEvent.toPropInfoGUI);
							}
							GUI.DrawTexture(rect_6,guiRes.images[(int)EnumRect.rectDescriptionTitle]);
							// The count is drawn twice, first offset by one pixel in style 11 and
							// then in style 2, which gives a shadowed number.
							GUI.Label(new Rect(rect_6.x+1,rect_6.y+1,rect_6.width,rect_6.height),string.Empty+act.packs [i].suits [j].pas[z].count,CommonText.str14rightStyles[11]);
							GUI.Label(rect_6,string.Empty+act.packs [i].suits [j].pas[z].count,CommonText.str14rightStyles[2]);
						}
						// Prize columns start after the prop columns, so they continue the same
						// strip instead of overlapping it.
						baseCount = act.packs [i].suits [j].pas.Length;
					}
					if (act.packs [i].suits [j].prizes != null) {
						
						for (int z = 0; z < act.packs [i].suits [j].prizes.Length; z ++) {
							Rect rect_1 = new Rect((baseCount+z)*widthSpace,0,rect_3.width,rect_3.height);
							Rect rect_6 = new Rect(rect_5.x + (baseCount+z) * widthSpace,rect_5.y,rect_5.width,rect_5.height);
							Rect rect_11 = new Rect(rect_4.x + (baseCount+z) * widthSpace,rect_4.y,rect_4.width,rect_4.height);
							GUI.DrawTexture(rect_1,CommonTexture2.PropsBGSquare);
							GUI.DrawTexture(rect_1,picTexture);
							// The reward name is drawn at +1 and -1 offsets in style 11 and then
							// in style 7 on top, giving outlined text.
							GUI.Label(new Rect(rect_11.x+1,rect_11.y+1,rect_11.width,rect_11.height),PackageManager.strEnumReward[(int)act.packs [i].suits [j].prizes[z].type],CommonText.str18middleStyles[11]);
							GUI.Label(new Rect(rect_11.x-1,rect_11.y-1,rect_11.width,rect_11.height),PackageManager.strEnumReward[(int)act.packs [i].suits [j].prizes[z].type],CommonText.str18middleStyles[11]);
							GUI.Label(rect_11,PackageManager.strEnumReward[(int)act.packs [i].suits [j].prizes[z].type],CommonText.str18middleStyles[7]);
							GUI.DrawTexture(rect_6,guiRes.images[(int)EnumRect.rectDescriptionTitle]);
							GUI.Label(rect_6,string.Empty+act.packs [i].suits [j].prizes[z].count,CommonText.str14rightStyles[2]);
						}
					}
					GUI.EndScrollView ();
					GUILayout.EndArea ();
					GUI.DrawTexture(new Rect (rect_10.x , rect_10.y + pos_Y,rect_10.width,rect_10.height),guiRes.images[(int)EnumRect.rectDescriptionTitle]);
					// Advances to the next suit's row. index stays aligned with the vects entries
					// that Init sized from the same suit count.
					pos_Y += heightSpace;
					index ++;
				}
			}
		}
		GUI.EndGroup ();
		if(sliderControl != null)
		{
			sliderControl.DrawFlashingArrow(false);
		}
		GUI.EndGroup ();

		GUI.DrawTexture (guiRes.rects [(int)EnumRect.rectDescriptionTitle], guiRes.images [(int)EnumRect.rectDescriptionTitle]);
		GUI.Label(guiRes.rects[(int)EnumRect.rectDescriptionTitle],"<color=orange>" + act.des + "</color>\n" + actTimeDes, labelStyle);
		GUI.DrawTexture (guiRes.rects [(int)EnumRect.rectTipsBg2], guiRes.images [(int)EnumRect.rectTipsBg2]);
		GUI.DrawTexture (guiRes.rects [(int)EnumRect.rectRankBg], guiRes.images [(int)EnumRect.rectDescriptionTitle]);
		GUI.DrawTexture (guiRes.rects [(int)EnumRect.rectYetPrizes], guiRes.images [(int)EnumRect.rectYetPrizes]);
		GUI.DrawTexture (guiRes.rects [(int)EnumRect.rectRankTitleLine], guiRes.images [(int)EnumRect.rectListbg2]);
		GUI.DrawTexture (guiRes.rects [(int)EnumRect.rectBottomTitleLine], guiRes.images [(int)EnumRect.rectListbg2]);
		// Ranking entries are stacked by k times each column rect's height, so the rows start at
		// the rect positions from the layout.
		if (Control.rechargeAwardsManager.xiaofei_ranking.Count > 0) {
			for (int k = 0; k < Control.rechargeAwardsManager.xiaofei_ranking.Count; k ++) {
				GUI.Label (new Rect (guiRes.rects [(int)EnumRect.rectRankNum].x, guiRes.rects [(int)EnumRect.rectRankNum].y + k * guiRes.rects [(int)EnumRect.rectRankNum].height, guiRes.rects [(int)EnumRect.rectRankNum].width, guiRes.rects [(int)EnumRect.rectRankNum].height), Control.rechargeAwardsManager.xiaofei_ranking [k].num.ToString (), CommonText.str18middleStyles [0]);

				GUI.Label (new Rect (guiRes.rects [(int)EnumRect.rectVtitle].x, guiRes.rects [(int)EnumRect.rectVtitle].y + k * guiRes.rects [(int)EnumRect.rectVtitle].height, guiRes.rects [(int)EnumRect.rectVtitle].width, guiRes.rects [(int)EnumRect.rectVtitle].height), "-", CommonText.str18middleStyles [0]);

				GUI.Label (new Rect (guiRes.rects [(int)EnumRect.rectPrizesBg].x, guiRes.rects [(int)EnumRect.rectPrizesBg].y + k * guiRes.rects [(int)EnumRect.rectPrizesBg].height, guiRes.rects [(int)EnumRect.rectPrizesBg].width, guiRes.rects [(int)EnumRect.rectPrizesBg].height), Control.rechargeAwardsManager.xiaofei_ranking [k].ingots.ToString (), CommonText.str18middleStyles [0]);
			}
		}
		// ab.times chooses the button. A value of 0 draws a grey claim button and a negative value
		// a grey claimed button, and clicks on either are ignored. A positive value draws an
		// active button showing the count that sends the claim event.
		if(ab.times == 0)
		{
			GUI.Button(new Rect(rect_8.x,rect_8.y,rect_8.width,rect_8.height),"领取",CommonStyle.buttonGrayStyle2);
		}
		else if(ab.times<0)
		{
			GUI.Button(new Rect(rect_8.x,rect_8.y,rect_8.width,rect_8.height),"已领取",CommonStyle.buttonGrayStyle2);
		}
		else if( GUI.Button( new Rect(rect_8.x,rect_8.y,rect_8.width,rect_8.height), "领取(" + ab.times + ")" ,CommonStyle.buttonStyle2 ) )
		{
			GUIEvent((int)EnumGUIEvent.toGetRechargeAwards);
		}
	}

	public int CurrentClickButton() {
		return 0;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type) {
	}

	public GuiData GetGUIData() {
		return gdata;
	}

	/// <summary>
	/// The event type is written to guiManager before the focus and input check, so it is recorded
	/// even when the action itself is skipped.
	/// </summary>
	public void GUIEvent(int eventType) {
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus || !Control.inputManager.GetState()) {
			return;
		}
		if (eventType == (int)EnumGUIEvent.toGetRechargeAwards) {
			// The claim request always uses the ids cached in Init, i.e. the first suit of the
			// first pack.
			Control.rechargeAwardsManager.GetAwards(true,act_id, pack_id, set_id, null);
		} else if (eventType == (int)EnumGUIEvent.toPropInfoGUI) {
			Control.guiManager.OpenGUI(new PropsInfoGUI(tempInt, false));
		}
	}

	/// <summary>
	/// Focus is passed on to the slider so that it also stops or starts taking input together with
	/// the panel.
	/// </summary>
	public void SetFoucs(bool ok) {
		gdata.isFocus = ok;
		if(sliderControl != null)
		{
			sliderControl.SetFoucs(ok);
		}
	}
}

/*
 * Draws a vertically scrolling list of consumption rewards for the activity stored under key 7,
 * with one row per suit across all packs; each row shows its props and prizes in a horizontal
 * scroll view next to a claim button. Init reads layout rects from guiRes and sizes the scroll
 * state from the activity data. Action turns slider input into sliderY each frame while focused,
 * and Draw renders the rows shifted by sliderY. Clicks store the chosen ids in fields and then go
 * through GUIEvent, which either requests an award or opens a props info window. Close calls Free,
 * which nulls gdata, so Draw and Action then do nothing.
 */
using UnityEngine;
using System;

public class ConsumedGiftGUI : IGUI {
	private GUIResource guiRes;
	private GuiData gdata;
	private PayActivityMainGUI pam;
	private SliderControl sliderControl;
	private float sliderY;
	private float sideHeight;

	private string str1 = "活动期间你消费的元宝：";
	private string str2 = "距下一奖励差：";

	private Activity act;
	private string actTimeDes = string.Empty;
	private GUIStyle labelStyle;
	private Texture2D picTexture;

	public int selectType;
	public int tempSelectType;

	private float heightSpace;
	private float widthSpace;
	private Rect rect_0;
	private Rect rect_2;
	private Rect rect_3;
	private Rect rect_4;
	private Rect rect_5;
	private Rect rect_7;
	private Rect rect_8;
	private Rect rect_9;
	private Rect rect_10;
	private int TEMP_X;
	private int TEMP_Y;
	private int act_id;
	private int pack_id;
	private int set_id;
	public Vector2[] vects;
	private int tempInt;

	/// <summary>
	/// The parent is kept because Init needs its window position to place the slider, and the
	/// Consume request is sent at construction, before Init runs.
	/// </summary>
	public ConsumedGiftGUI(PayActivityMainGUI mainGUI) {
		pam = mainGUI;
		Control.rechargeAwardsManager.Consume(true, null);
	}
	
	public void Init() {
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_ConsumedGiftGUI;
		guiRes = new GUIResource ("ConsumedGiftGUI", true, 0, 0);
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

		// When the lookup fails, actTimeDes stays empty, sideHeight stays 0 and vects stays null.
		if(Control.rechargeAwardsManager.acts.TryGetValue(7, out act)) {
			int count = 0;
			if(act.packs != null) {
				actTimeDes = string.Format("活动时间：<color=lime>{0}</color> 至 <color=lime>{1}</color>", act.start_time, act.end_time);
				foreach(Pack pack in act.packs) {
					count += pack.suits.Count;
				}
				// The total scroll height is rows times row height; for example, two packs with 3
				// and 1 suits and a row height of 120 give 4 rows and a sideHeight of 480.
				sideHeight = count * guiRes.rects[3].height;
				// There is one horizontal scroll position per suit row, indexed by the running
				// counter addint in ShowArea, so the length must equal the number of rows that
				// loop draws.
				vects = new Vector2[count];
				for(int j=0; j<vects.Length; j++) {
					vects[j] = Vector2.zero;
				}
			} else {
				actTimeDes = string.Empty;
				sideHeight = 0;
			}
		}

		picTexture = (Texture2D)Resources.Load("UI3/sys1_cz_libao", typeof(Texture2D));

		heightSpace = guiRes.rects[3].height;
		widthSpace = guiRes.rects[54].width;
		rect_0 = new Rect(guiRes.rects[2].x, guiRes.rects[2].y, guiRes.rects[2].width, guiRes.rects[2].height);
		// rect_2, rect_7, rect_8, rect_9 and rect_10 are made relative to rects[3] so each row can
		// shift them down by addY. rect_3, rect_4 and rect_5 are relative to rects[14], the origin
		// of rect_7, so they place icons inside the row's scroll view.
		rect_2 = new Rect(guiRes.rects[18].x-guiRes.rects[3].x, guiRes.rects[18].y-guiRes.rects[3].y, guiRes.rects[18].width, guiRes.rects[18].height);
		rect_3 = new Rect(guiRes.rects[49].x-guiRes.rects[14].x, guiRes.rects[49].y-guiRes.rects[14].y, guiRes.rects[49].width, guiRes.rects[49].height);
		rect_4 = new Rect(guiRes.rects[16].x-guiRes.rects[14].x, guiRes.rects[16].y-guiRes.rects[14].y, guiRes.rects[16].width, guiRes.rects[16].height);
		rect_5 = new Rect(guiRes.rects[56].x-guiRes.rects[14].x, guiRes.rects[56].y-guiRes.rects[14].y, guiRes.rects[56].width, guiRes.rects[56].height);
		rect_7 = new Rect(guiRes.rects[14].x-guiRes.rects[3].x, guiRes.rects[14].y-guiRes.rects[3].y, guiRes.rects[14].width, guiRes.rects[14].height);
		rect_8 = new Rect(guiRes.rects[95].x-guiRes.rects[3].x, guiRes.rects[95].y-guiRes.rects[3].y, guiRes.rects[95].width, guiRes.rects[95].height);
		rect_9 = new Rect(guiRes.rects[20].x-guiRes.rects[3].x, guiRes.rects[20].y-guiRes.rects[3].y, guiRes.rects[20].width, guiRes.rects[20].height);
		rect_10 = new Rect(guiRes.rects[4].x-guiRes.rects[3].x, guiRes.rects[4].y-guiRes.rects[3].y, guiRes.rects[4].width, guiRes.rects[4].height);

		// The slider rect is offset by the parent's window position plus its child area position,
		// while ShowArea uses rects[1] unshifted inside its group.
		TEMP_X = this.pam.GetGUIData().x + (int)this.pam.SonGUIRect.x;
		TEMP_Y = this.pam.GetGUIData().y + (int)this.pam.SonGUIRect.y;
		sliderControl = new SliderControl(new Rect(guiRes.rects[1].x + TEMP_X, guiRes.rects[1].y + TEMP_Y, guiRes.rects[1].width, guiRes.rects[1].height), Control.inputManager);

		// The shared background squares are loaded here and released in Free with false, so every
		// Init needs a matching Free.
		CommonTexture2.LoadPropsColorBGSquare(true);
		CommonTexture2.LoadPropsBGSquare(true);

		sliderControl.SlideToTop();
	}
	
	private void Free() {
		pam = null;
		if(guiRes != null) {
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		act = null;
		labelStyle = null;
		Resources.UnloadAsset(picTexture);
		picTexture = null;
		sliderControl = null;
		CommonTexture2.LoadPropsColorBGSquare(false);
		CommonTexture2.LoadPropsBGSquare(false);
		actTimeDes = null;
		vects = null;
	}
	
	public void Open() {
		this.gdata.isShow = true;
	}
	
	public void Close() {
		Free();
	}
	
	public void Action() {
		if(sliderControl != null) {
			if(gdata != null && gdata.isFocus) {
				// sliderY is updated only while the panel has focus. It is the offset for content
				// that is sideHeight taller than the view.
				sliderY = sliderControl.SliderUpDown(sideHeight, 0, false);
			}
		}
	}
	
	public void Draw() {
		if(gdata != null && gdata.isShow) {
			ShowArea();
		}
	}
	
	private void ShowArea() {
		GUI.DrawTexture(guiRes.rects[126], guiRes.images[126]);

		GUI.DrawTexture(rect_0, guiRes.images[29]);
		GUI.Label(rect_0, str1+Control.rechargeAwardsManager.xiaofeiyouli_ingots+"       "+str2+Control.rechargeAwardsManager.xiaofeiyouli_next_award, CommonText.str18middleStyles[0]);
		GUI.BeginGroup(guiRes.rects[1]);
		// The outer group clips the list to rects[1], and this inner group moves by sliderY and is
		// tall enough for every row, so rows lower down scroll into view.
		GUI.BeginGroup(new Rect(0, sliderY, guiRes.rects[1].width, guiRes.rects[1].height+sideHeight));
		if(act != null && act.packs != null) {
			float addY=0;
			int addint=0;
			// addY and addint advance once per suit across all packs, so the rows of consecutive
			// packs stack without any gap or header.
			for(int i=0; i<act.packs.Length; i++) {
				for(int j=0; j<act.packs[i].suits.Count; j++) {
					GUI.DrawTexture(new Rect(rect_9.x, rect_9.y+addY, rect_9.width, rect_9.height), guiRes.images[20]);
					// When a pack has more than one suit, each row's name gets a 1-based option
					// number.
					if(act.packs[i].suits.Count>1) {
						GUI.Label(new Rect(rect_2.x, rect_2.y+addY, rect_2.width, rect_2.height), act.packs[i].name+"<color=lime>[可选套餐"+(j+1)+"]</color>", CommonText.str18leftStyles[0]);
					} else {
						GUI.Label(new Rect(rect_2.x, rect_2.y+addY, rect_2.width, rect_2.height), act.packs[i].name, CommonText.str18leftStyles[0]);
					}
					GUILayout.BeginArea(new Rect(rect_7.x, rect_7.y+addY, rect_7.width, rect_7.height));
					float totalWidth = 0;
					// The content width is (props + prizes) × widthSpace; for example, 3 props and
					// 2 prizes with a widthSpace of 80 give 400.
					if(act.packs[i].suits[j].pas != null) {
						totalWidth += act.packs[i].suits[j].pas.Length*widthSpace;
					}
					if(act.packs[i].suits[j].prizes != null) {
						totalWidth += act.packs[i].suits[j].prizes.Length*widthSpace;
					}
					vects[addint]=GUI.BeginScrollView(new Rect(0, 0, rect_7.width, guiRes.rects[54].height), vects[addint], new Rect(0, 0, totalWidth, rect_7.height), false, false);
					int indexNum = 0;
					if(act.packs[i].suits[j].pas != null) {
						for(int k=0; k<act.packs[i].suits[j].pas.Length; k++) {
							Rect curRect = new Rect(k*widthSpace, 0, rect_3.width, rect_3.height);
							Rect labelRect = new Rect(rect_5.x+k*widthSpace, rect_5.y, rect_5.width, rect_5.height);
							GUI.DrawTexture(curRect, CommonTexture2.PropsBGSquare);
							GUI.DrawTexture(curRect, act.packs[i].suits[j].pas[k].propsTexture);
							// The quality square is drawn only for pinzhi values from 1 to 7, and
							// that value is used directly as the index.
							if(act.packs[i].suits[j].pas[k].pinzhi > 0 && act.packs[i].suits[j].pas[k].pinzhi <= 7) {
								if(act.packs[i].suits[j].pas[k].pinzhi < 5) {
									GUI.DrawTexture(curRect, CommonTexture2.PropsColorBGSquare[act.packs[i].suits[j].pas[k].pinzhi]);
								} else {
									GUI.DrawTexture(curRect, CommonTexture2.PropsColorBGSquare[act.packs[i].suits[j].pas[k].pinzhi]);
								}
							}
							// The invisible button opens details only when sliderControl reports
							// IsClick, so the press alone is not enough.
							if(GUI.Button(curRect, string.Empty, GUIStyle.none)) {
								if(sliderControl.IsClick) {
									// GUIEvent takes only an event type, so the prop id is handed
									// over through tempInt.
									tempInt = act.packs[i].suits[j].pas[k].id;
									GUIEvent(5);
								}
							}
							GUI.DrawTexture(labelRect, guiRes.images[29]);
							// The count is drawn first one pixel down and right in a second style,
							// then on top, to give it a shadow.
							GUI.Label(new Rect(labelRect.x+1, labelRect.y+1, labelRect.width, labelRect.height), string.Empty+act.packs[i].suits[j].pas[k].count, CommonText.str14rightStyles[11]);
							GUI.Label(labelRect, string.Empty+act.packs[i].suits[j].pas[k].count, CommonText.str14rightStyles[2]);
						}
						indexNum = act.packs[i].suits[j].pas.Length;
					}
					if(act.packs[i].suits[j].prizes != null) {
						for(int k=0; k<act.packs[i].suits[j].prizes.Length; k++) {
							// Prizes continue in the slots after the props, starting indexNum
							// slots in.
							Rect curRect = new Rect((indexNum+k)*widthSpace, 0, rect_3.width, rect_3.height);
							Rect labelRect = new Rect(rect_5.x+(indexNum+k)*widthSpace, rect_5.y, rect_5.width, rect_5.height);
							Rect nameRect = new Rect(rect_4.x+(indexNum+k)*widthSpace, rect_4.y, rect_4.width, rect_4.height);
							GUI.DrawTexture(curRect, CommonTexture2.PropsBGSquare);
							GUI.DrawTexture(curRect, picTexture);
							// The name is drawn at offsets of +1 and -1 and then on top to give it
							// an outline; the text comes from strEnumReward, indexed by the reward
							// type.
							GUI.Label(new Rect(nameRect.x+1, nameRect.y+1, nameRect.width, nameRect.height), PackageManager.strEnumReward[(int)act.packs[i].suits[j].prizes[k].type], CommonText.str18middleStyles[11]);
							GUI.Label(new Rect(nameRect.x-1, nameRect.y-1, nameRect.width, nameRect.height), PackageManager.strEnumReward[(int)act.packs[i].suits[j].prizes[k].type], CommonText.str18middleStyles[11]);
							GUI.Label(nameRect, PackageManager.strEnumReward[(int)act.packs[i].suits[j].prizes[k].type], CommonText.str18middleStyles[7]);
							GUI.DrawTexture(labelRect, guiRes.images[29]);
							GUI.Label(labelRect, string.Empty+act.packs[i].suits[j].prizes[k].count, CommonText.str14rightStyles[2]);
						}
					}
					GUI.EndScrollView();
					GUILayout.EndArea();
					// times is stored per pack: 0 shows a gray button, a negative value shows the
					// claimed gray button, and a positive value shows the remaining count. Only
					// the positive case can be clicked, and it sends the clicked row's suit id.
					if(act.packs[i].times == 0) {
						GUI.Button(new Rect(rect_8.x, rect_8.y+addY, rect_8.width, rect_8.height), "领取", CommonStyle.buttonGrayStyle2);
					} else if(act.packs[i].times < 0) {
						GUI.Button(new Rect(rect_8.x, rect_8.y+addY, rect_8.width, rect_8.height), "已领取", CommonStyle.buttonGrayStyle2);
					} else if(GUI.Button(new Rect(rect_8.x, rect_8.y+addY, rect_8.width, rect_8.height), "领取("+act.packs[i].times+")", CommonStyle.buttonStyle2)) {
						// The ids are stored in fields because GUIEvent receives only the event
						// type.
						act_id = act.id;
						pack_id = act.packs[i].id;
						set_id = act.packs[i].suits[j].id;
						GUIEvent(1);
					}
					GUI.DrawTexture(new Rect(rect_10.x, rect_10.y+addY, rect_10.width, rect_10.height), guiRes.images[29]);
					addY+=heightSpace;
					addint++;
				}
			}
		}
		GUI.EndGroup();
		if(sliderControl != null) {
			sliderControl.DrawFlashingArrow(false);
		}
		GUI.EndGroup();
		GUI.DrawTexture(guiRes.rects[29], guiRes.images[29]);
		// The activity description is shown above the time range, or an empty line when there is
		// no activity.
		GUI.Label(guiRes.rects[29], "<color=orange>"+(act != null ? act.des : string.Empty)+"</color>\n" + actTimeDes, labelStyle);
	}
	
	public int CurrentClickButton() {
		return 0;
	}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type) {
		
	}
	
	public GuiData GetGUIData() {
		return gdata;
	}

	public void GUIEvent(int eventType) {
		// The status type is set even when the event is then ignored; the event runs only while
		// the panel has focus and inputManager.GetState() returns true.
		Control.guiManager.currentGUIStatusType = eventType;
		if(!gdata.isFocus || !Control.inputManager.GetState()) return;
		if(eventType == 1) {
			Control.rechargeAwardsManager.GetAwards(true, act_id, pack_id, set_id, null);
		} else if(eventType == 5) {
			Control.guiManager.OpenGUI(new PropsInfoGUI(tempInt, false));
		}
	}
	
	public void SetFoucs(bool ok) {
		// Focus is passed on to the slider so that scrolling stops together with the panel.
		gdata.isFocus = ok;
		if(sliderControl != null) {
			sliderControl.SetFoucs(ok);
		}
	}
}

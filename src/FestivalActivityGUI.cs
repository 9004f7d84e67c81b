/*
 * Shows a festival-activity window built from Control.festEventsManger.fests. It has a scrolling
 * left column of festival buttons, a scrolling middle area with the selected festival's post text,
 * and a right strip of reward cells that scrolls sideways when there are more than six. Init must
 * run first: it picks fests[0], loads textures and sizes the three scroll areas. Each frame Action
 * reads the slider offsets and Window uses them to shift the inner groups. Picking a festival
 * swaps the shared fest field, reloads its goods icons and recomputes the content sizes. Free
 * releases what Init and the selections loaded.
 */
using UnityEngine;

public class FestivalActivityGUI : IGUI {

	private GuiData gdata = null;
	private GUIResource guiRes = null;
	private Texture2D title_texture = null;
	private GUIStyle btnStyle = null;
	private GUIStyle titleStyle = null;
	private string festname;
	private Festival fest = null;
	private int selectType = 0;
	private SliderControl sliderControl1;
	private SliderControl sliderControl2;
	private SliderControl sliderControl3;
	private float sliderY1, sliderY2, sliderx3;
	private float sideHeight1, sideHeight2, sideWidth3;
	private float Y_14;
	private Rect rect_num, rect_name;
	private int tempInt;
	private Texture2D picTexture;
	
	public FestivalActivityGUI() { }
	
	public void Init() {
		// Starts on the first festival, so the list must hold at least one entry before Init is
		// called.
		fest = Control.festEventsManger.fests[0];
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_FestivalActivityGUI;
		guiRes = new GUIResource("FestivalActivityGUI");
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		title_texture = Resource.GetIcon(fest.image, (int)guiRes.rects[40].width, (int)guiRes.rects[40].height);
		// rect_num and rect_name are stored relative to the origin of rects[32], so showJiangLi
		// can shift them by whole cell widths. For example, rects[56].x = 500 and rects[32].x =
		// 480 give x = 20; cell 2 with a 70-wide cell then draws at 160.
		rect_num = new Rect(guiRes.rects[56].x - guiRes.rects[32].x, guiRes.rects[56].y - guiRes.rects[32].y, guiRes.rects[56].width, guiRes.rects[56].height);
		rect_name = new Rect(guiRes.rects[35].x - guiRes.rects[32].x, guiRes.rects[35].y - guiRes.rects[32].y, guiRes.rects[35].width, guiRes.rects[35].height);
		btnStyle = new GUIStyle();
		btnStyle.normal.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_up", typeof(Texture2D));
		btnStyle.active.background = (Texture2D)Resources.Load("UI3/sys1_renwu_btn_down", typeof(Texture2D));
		btnStyle.font = CommonFont.commonFont;
		btnStyle.fontSize = CommonFont.normalSize;
		btnStyle.normal.textColor = CommonText.textColors[2];
		btnStyle.active.textColor = CommonText.textColors[2];
		btnStyle.onNormal.textColor = CommonText.textColors[2];
		btnStyle.alignment = TextAnchor.MiddleCenter;
		titleStyle = new GUIStyle();
		titleStyle.font = CommonFont.commonFont;
		titleStyle.fontSize = CommonFont.bigSize;
		titleStyle.normal.textColor = CommonText.textColors[9];
		titleStyle.active.textColor = CommonText.textColors[9];
		titleStyle.onNormal.textColor = CommonText.textColors[9];
		titleStyle.alignment = TextAnchor.MiddleCenter;
		picTexture = (Texture2D)Resources.Load("UI3/sys1_cz_libao", typeof(Texture2D));
		
		// The slider areas are offset by the window origin (gdata.x/y), while Window draws with
		// window-local rects. That is why Window subtracts gdata.x/y again when it draws the
		// slider bars.
		sliderControl1 = new SliderControl(new Rect(guiRes.rects[25].x + gdata.x, guiRes.rects[25].y + gdata.y, guiRes.rects[25].width, guiRes.rects[25].height), Control.inputManager, 12, 0);
		// Content height is the row count times the row height; for example, 5 festivals with
		// 40-high rows give 200.
		sideHeight1 = Control.festEventsManger.fests.Count * guiRes.rects[26].height;

		sliderControl2 = new SliderControl(new Rect(guiRes.rects[72].x + gdata.x, guiRes.rects[72].y + gdata.y, guiRes.rects[72].width, guiRes.rects[72].height), Control.inputManager);
		// When the festival has no post contents, sideHeight2 keeps its default of 0, so the
		// middle area does not scroll.
		if (fest.listPostContents != null) {
			sideHeight2 = fest.listPostContents.Count * guiRes.rects[74].height;
		}
		sliderControl3 = new SliderControl(new Rect(guiRes.rects[41].x + gdata.x, guiRes.rects[41].y + gdata.y, guiRes.rects[41].width, guiRes.rects[41].height), Control.inputManager, 12, 1);
		calcSideWidth3();

		// These shared background squares are loaded with true here and released with false in
		// Free, so the two calls must stay paired.
		CommonTexture2.LoadPropsColorBGSquare(true);
		CommonTexture2.LoadPropsBGSquare(true);
		loadGoodsPic(fest);
	}

	/// <summary>
	/// Works on the current fest field, because the parameter is reassigned to it. It stores a
	/// 60x60 icon in each goods entry's propsTexture, which showJiangLi then draws.
	/// </summary>
	private void loadGoodsPic(Festival fest) {
		fest = this.fest;
		if (fest.goods == null) {
			return;
		}
		for (int i = 0; i < fest.goods.Length; i++) {
			fest.goods[i].propsTexture = Resource.GetIcon(fest.goods[i].icon, 60, 60);
		}
	}

	/// <summary>
	/// Frees the icon only for entries whose texture was loaded, which mirrors loadGoodsPic for the
	/// current festival.
	/// </summary>
	private void unloadGoodsPic(Festival fest) {
		fest = this.fest;
		if (fest.goods == null) {
			return;
		}
		for (int i = 0; i < fest.goods.Length; i++) {
			if (fest.goods[i].propsTexture != null) {
				Resource.FreeIcon(fest.goods[i].icon);
			}
		}
	}
	
	#region IGUI implementation
	public void Close() {
		Free();
	}
	
	/// <summary>
	/// Dereferences btnStyle and fest, so it expects Init to have run. The shared square
	/// backgrounds are released last, matching their load in Init.
	/// </summary>
	private void Free() {
		if (guiRes != null) {
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		Resources.UnloadAsset(btnStyle.normal.background);
		Resources.UnloadAsset(btnStyle.active.background);
		btnStyle = null;
		titleStyle = null;
		Graphics.FreeFlyIconAndString();
		sliderControl1 = null;
		sliderControl2 = null;
		sliderControl3 = null;
		Resources.UnloadAsset(picTexture);
		picTexture = null;
		// Only the currently selected festival's title icon is freed here.
		if (fest.image != null) {
			Resource.FreeIcon(fest.image);
		}
		unloadGoodsPic(fest);
		CommonTexture2.LoadPropsColorBGSquare(false);
		CommonTexture2.LoadPropsBGSquare(false);
	}
	
	/// <summary>
	/// Runs every frame before drawing. The three offsets it stores are read by Window to scroll
	/// the inner groups; the horizontal slider is bounded by one cell width from rects[54].
	/// </summary>
	public void Action() {
		sliderY1 = sliderControl1.SliderUpDown(sideHeight1, 0, false);
		sliderY2 = sliderControl2.SliderUpDown(sideHeight2, 0, false);
		sliderx3 = sliderControl3.SliderLeftRight(sideWidth3, guiRes.rects[54].width);
	}
	
	public void Draw() {
		// Draws nothing until Open sets isShow. BringWindowToFront keeps this window above the
		// others while it is shown.
		if (gdata != null && gdata.isShow) {
			gdata.OnStatus();
			GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}
	}
	
	private void Window(int windowID) {
		GUI.DrawTexture(guiRes.rects[1], guiRes.images[1]);
		
		//左侧描述
		GUI.DrawTexture(guiRes.rects[6], guiRes.images[6]);
		GUI.DrawTexture(guiRes.rects[7], guiRes.images[7]);
		GUI.DrawTexture(guiRes.rects[8], guiRes.images[8]);
		GUI.DrawTexture(guiRes.rects[9], guiRes.images[9]);
		GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]);
		GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]);
		GUI.DrawTexture(guiRes.rects[13], guiRes.images[13]);
		GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);

		GUI.Label(guiRes.rects[100], "节日活动", CommonText.str22middleStyles[(int)WordColor.Green]);

		//右侧描述
		GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]);
		GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
		GUI.DrawTexture(guiRes.rects[17], guiRes.images[17]);
		GUI.DrawTexture(guiRes.rects[18], guiRes.images[18]);
		GUI.DrawTexture(guiRes.rects[19], guiRes.images[19]);
		GUI.DrawTexture(guiRes.rects[20], guiRes.images[20]);
		GUI.DrawTexture(guiRes.rects[21], guiRes.images[21]);
		GUI.DrawTexture(guiRes.rects[22], guiRes.images[22]);
		GUI.DrawTexture(guiRes.rects[23], guiRes.images[21]);
		
		GUI.DrawTexture(guiRes.rects[97], guiRes.images[97]);
		GUI.Label(guiRes.rects[38], "有几率获得：", CommonText.str18leftStyles[4]);
		// GUIEvent(1) may close this window, so drawing stops here for the frame.
		if (GUI.Button(guiRes.rects[95], "参与活动", CommonStyle.buttonStyle2)) {
			GUIEvent(1);
			return;
		}

		// 左边按钮
		GUI.BeginGroup(guiRes.rects[25]);
			// The outer group clips to rects[25]. The inner group is moved by sliderY1 and made
			// taller by sideHeight1, which scrolls the button list.
			GUI.BeginGroup(new Rect(0, sliderY1, guiRes.rects[25].width, guiRes.rects[25].height + sideHeight1));
		for (int i = 0; i < Control.festEventsManger.fests.Count; i++) {
			if (GUI.Button(new Rect(0, i * guiRes.rects[26].height, guiRes.rects[42].width, guiRes.rects[42].height), Control.festEventsManger.fests[i].name, btnStyle)) {
				// The selection and the goods-icon swap happen only when sliderControl1.IsClick is
				// true. The scroll reset, title reload and size recomputation below run on any
				// press of the button.
				if (sliderControl1.IsClick) {
					selectType = i;

					unloadGoodsPic(fest);
					fest = Control.festEventsManger.fests[i];
					loadGoodsPic(fest);
				}
				sliderControl3.SlideToTop();
				sliderControl2.SlideToTop();
				title_texture = Resource.GetIcon(fest.image, (int)guiRes.rects[40].width, (int)guiRes.rects[40].height);
				festname = Control.festEventsManger.fests[i].name;
				calcSideWidth3();
				// Recomputes the middle area's height for the new festival, using 0 when it has no
				// post contents.
				sideHeight2 = fest.listPostContents != null ? fest.listPostContents.Count * guiRes.rects[74].height : 0;
				
			}
			if (selectType == i) {
				// Centers the highlight marker on row i: its y is rects[45].y - rects[25].y + i *
				// rowHeight - markerHeight / 2. For example, with 40-high rows, row 2 is shifted
				// down by 80.
				GUI.DrawTexture(new Rect(guiRes.rects[45].x - guiRes.rects[25].x, guiRes.rects[45].y - guiRes.rects[25].y + i * guiRes.rects[26].height - guiRes.rects[45].height / 2, guiRes.rects[45].width, guiRes.rects[45].height), guiRes.images[45]);
			}
		}
				GUI.EndGroup();
			GUI.EndGroup();
		// The title source is chosen in order: the image texture, then fest.title, then festname,
		// which is set only when a festival button is clicked.
		if (fest.image != null) {
        	GUI.DrawTexture(guiRes.rects[40], title_texture);
        } else if (fest.title != null) {
        	GUI.Label(guiRes.rects[40], fest.title, titleStyle);
        } else {
        	GUI.Label(guiRes.rects[40], festname, titleStyle);
        }

		// 描述的文本
		GUI.BeginGroup(guiRes.rects[72]);
			// Scrolls the post text the same way as the left list, using sliderY2 and sideHeight2,
			// with one label per rects[74]-high row.
			GUI.BeginGroup(new Rect(0, sliderY2, guiRes.rects[72].width, guiRes.rects[72].height + sideHeight2));
			if (fest.listPostContents != null) {
			for (int i = 0; i < fest.listPostContents.Count; i++) {
				GUI.Label(new Rect(guiRes.rects[74].x - guiRes.rects[72].x, i * guiRes.rects[74].height, guiRes.rects[74].width, guiRes.rects[74].height), fest.listPostContents[i], CommonText.str18upperleftStyles[(int)WordColor.White0]);
			}
			}
				GUI.EndGroup();
			if (sliderControl2 != null) {
    			sliderControl2.DrawFlashingArrow(false);
    		}
		GUI.EndGroup();
		
		// 右边按钮
		int length = 0;
		if (fest.goods != null && fest.shuzhi != null) {
			length = fest.goods.Length + fest.shuzhi.Length;
		} else if (fest.goods != null) {
			length = fest.goods.Length;
		} else if (fest.shuzhi != null) {
			length = fest.shuzhi.Length;
		}

		// When there are more than six cells, the strip scrolls through an inner group shifted by
		// sliderx3 and the two extra textures from rects[33] and rects[34] are drawn. Otherwise
		// the cells are drawn in place.
		if (length > 6) {
			GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
			GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
		
			GUI.BeginGroup(guiRes.rects[41]);
				GUI.BeginGroup(new Rect(sliderx3, 0, sideWidth3, guiRes.rects[41].height));
			showJiangLi();
				GUI.EndGroup();
			GUI.EndGroup();

		}else {
			GUI.BeginGroup(guiRes.rects[41]);
				showJiangLi();
			GUI.EndGroup();
		}
		
		// SliderBarRect is given in screen space, so the window origin is subtracted to place the
		// bar in the window's local coordinates.
		if (sliderControl1.IsNeedDrawBar) {
			GUI.Label(new Rect(sliderControl1.SliderBarRect().x - gdata.x, sliderControl1.SliderBarRect().y - gdata.y, sliderControl1.SliderBarRect().width, sliderControl1.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);
		}
		if (sliderControl2.IsNeedDrawBar) {
			GUI.Label(new Rect(sliderControl2.SliderBarRect().x - gdata.x, sliderControl2.SliderBarRect().y - gdata.y, sliderControl2.SliderBarRect().width, sliderControl2.SliderBarRect().height), string.Empty, CommonStyle.sliderBarStyle2);
		}
		Graphics.DrawUIGBElement(0, gdata.width, gdata.height);
		// Closing goes through GUIEvent(0), and the return stops drawing into the GUI that is
		// being closed.
		if (GUI.Button(guiRes.rects[28], string.Empty, CommonStyle.closeButtonStyle2)) {
			GUIEvent(0);
			return;
		}
	}
	
	/// <summary>
	/// Sets the strip width to the cell count times the cell width; for example, 4 goods and 3
	/// shuzhi with 70-wide cells give 490.
	/// </summary>
	private void calcSideWidth3() {
		if (fest.goods != null && fest.shuzhi != null) {
			sideWidth3 = (fest.goods.Length + fest.shuzhi.Length) * guiRes.rects[54].width;
		} else if (fest.goods != null) {
			sideWidth3 = fest.goods.Length * guiRes.rects[54].width;
		} else if (fest.shuzhi != null) {
			sideWidth3 = fest.shuzhi.Length * guiRes.rects[54].width;
		} else {
			sideWidth3 = 0;
		}
	}

	/// <summary>
	/// Lays the reward cells out in one row: goods take columns 0 to n-1, and shuzhi follow after
	/// them. Each text is drawn first in black, offset by a pixel, and then in its color on top.
	/// </summary>
	private void showJiangLi() {
		if (fest.goods != null) {
			for (int i = 0; i < fest.goods.Length; i++) {
				Rect position = new Rect(i * guiRes.rects[54].width, 0, guiRes.rects[54].width, guiRes.rects[54].height);
				Rect position_num = new Rect(rect_num.x + i * guiRes.rects[54].width, rect_num.y, rect_num.width, rect_num.height);

				GUI.DrawTexture(position, CommonTexture2.PropsBGSquare);
				GUI.DrawTexture(position, fest.goods[i].propsTexture);
	
				// Only pinzhi values from 1 to 6 draw a colored frame, with pinzhi used as the
				// index into PropsColorBGSquare.
				if (fest.goods[i].pinzhi > 0 && fest.goods[i].pinzhi < 7) {
					if (fest.goods[i].pinzhi < 5) {
						GUI.DrawTexture(position, CommonTexture2.PropsColorBGSquare[(int)fest.goods[i].pinzhi]);
					} else {
						GUI.DrawTexture(position, CommonTexture2.PropsColorBGSquare[(int)fest.goods[i].pinzhi]);
					}
				}
				
				if (GUI.Button(position, string.Empty, GUIStyle.none)) {
					// A click on a goods cell stores its id in tempInt and raises event 5, which
					// opens the item-info window for that id.
					if (sliderControl3.IsClick) {
						tempInt = fest.goods[i].id;
						GUIEvent(5);
					}
				}
				
				GUI.Label(new Rect(position_num.x + 1, position_num.y + 1, position_num.width, position_num.height), string.Empty + fest.goods[i].count, CommonText.str14rightStyles[(int)WordColor.Black]);
				GUI.Label(position_num, string.Empty + fest.goods[i].count, CommonText.str14rightStyles[(int)WordColor.White0]);
			}
		}
		
		if (fest.shuzhi != null) {
			if (fest.goods != null) {
				// Shifts the shuzhi cells past the goods cells; for example, with 3 goods, shuzhi
				// 0 sits in column 3.
				int offset = fest.goods.Length;
				for (int i = 0; i < fest.shuzhi.Length; i++) {
					Rect position = new Rect((offset + i) * guiRes.rects[54].width, 0, guiRes.rects[54].width, guiRes.rects[54].height);
					Rect position_num = new Rect(rect_num.x + (offset + i) * guiRes.rects[54].width, rect_num.y, rect_num.width, rect_num.height);
					Rect position_name = new Rect(rect_name.x + (offset + i) * guiRes.rects[54].width, rect_name.y, rect_name.width, rect_name.height);

					GUI.DrawTexture(position, CommonTexture2.PropsBGSquare);
					GUI.DrawTexture(position, picTexture);

					// The name is drawn in black at +1 and at -1 pixels and then in style 7 on
					// top, which gives it an outline.
					GUI.Label(new Rect(position_name.x + 1, position_name.y + 1, position_name.width, position_name.height), PackageManager.strEnumReward[(int)fest.shuzhi[i].type], CommonText.str18middleStyles[(int)WordColor.Black]);
					GUI.Label(new Rect(position_name.x - 1, position_name.y - 1, position_name.width, position_name.height), PackageManager.strEnumReward[(int)fest.shuzhi[i].type], CommonText.str18middleStyles[(int)WordColor.Black]);
					GUI.Label(position_name, PackageManager.strEnumReward[(int)fest.shuzhi[i].type], CommonText.str18middleStyles[7]);
					GUI.DrawTexture(position_num, guiRes.images[44]);
					GUI.Label(position_num, string.Empty + fest.shuzhi[i].count, CommonText.str14rightStyles[(int)WordColor.White0]);
				}
			} else {
				// With no goods, the shuzhi cells start at column 0.
				for (int i = 0; i < fest.shuzhi.Length; i++) {
					Rect position = new Rect(i * guiRes.rects[54].width, 0, guiRes.rects[54].width, guiRes.rects[54].height);
					Rect position_num = new Rect(rect_num.x + i * guiRes.rects[54].width, rect_num.y, rect_num.width, rect_num.height);
					Rect position_name = new Rect(rect_name.x + i * guiRes.rects[54].width, rect_name.y, rect_name.width, rect_name.height);

					GUI.DrawTexture(position, CommonTexture2.PropsBGSquare);
					GUI.DrawTexture(position, picTexture);

					GUI.Label(new Rect(position_name.x + 1, position_name.y + 1, position_name.width, position_name.height), PackageManager.strEnumReward[(int)fest.shuzhi[i].type], CommonText.str18middleStyles[(int)WordColor.Black]);
					GUI.Label(new Rect(position_name.x - 1, position_name.y - 1, position_name.width, position_name.height), PackageManager.strEnumReward[(int)fest.shuzhi[i].type], CommonText.str18middleStyles[(int)WordColor.Black]);
					GUI.Label(position_name, PackageManager.strEnumReward[(int)fest.shuzhi[i].type], CommonText.str18middleStyles[7]);
					GUI.DrawTexture(position_num, guiRes.images[44]);
					GUI.Label(position_num, string.Empty + fest.shuzhi[i].count, CommonText.str14rightStyles[(int)WordColor.White0]);
				}
			}
		}
	}
	
	/// <summary>
	/// Records eventType as the GUI status even when the event is then ignored because the window
	/// is unfocused or inputManager.GetState() is false. Event 0 closes the window; 1 switches the
	/// fight module to fest.tiaozhuan and then closes; 5 opens PropsInfoGUI for tempInt. Any other
	/// value only sets the status.
	/// </summary>
	public void GUIEvent(int eventType) {
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus || !Control.inputManager.GetState()) {
			return;
		}
		
		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		
		if (eventType == 0) {
			Control.guiManager.CloseGUI(GUIDef.GUI_FestivalActivityGUI);
			return;
			
		} else if (eventType == 1) {
			Control.fightGUI.SwitchModule(fest.tiaozhuan);
			Control.guiManager.CloseGUI(GUIDef.GUI_FestivalActivityGUI);
			return;
		}else if (eventType == 5) {
			Control.guiManager.OpenGUI(new PropsInfoGUI(tempInt, false));
		}
	}
	
	public void Open() {
		gdata.isShow = true;
	}
	
	/// <summary>
	/// Always returns 0.
	/// </summary>
	public int CurrentClickButton() {
		return 0;
	}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type) {
	}
	
	public GuiData GetGUIData() {
		return gdata;
	}

	public void SetFoucs(bool ok) {
		gdata.isFocus = ok;
	}
	#endregion
}

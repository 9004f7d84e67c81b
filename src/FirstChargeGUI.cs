/*
 * Shows a first-recharge offer window with a background, a title, a horizontally scrolling strip
 * of reward cells, a recharge button and a close button. Init reads activity 1 from the recharge
 * awards manager, takes the first suit of its first pack and sizes the strip from the number of
 * items and prizes. Free releases the loaded textures and drops this state, so Init must come
 * before Open and Draw. Each frame Action reads the slider offset while the window has focus, and
 * ShowMainWindow draws the strip shifted by that offset inside a clipping group. GUIEvent handles
 * clicks: it opens an item tip, closes all windows and starts a recharge, or closes this window.
 */
using UnityEngine;

public class FirstChargeGUI : IGUI
{
#region 变量
	private GUIResource guiRes;
	private GuiData gdata;
	/// <summary>
	/// Large background picture from the icon cache; Free releases it by name.
	/// </summary>
	private Texture2D texBigPic = null;

	private Activity act = null;
	/// <summary>
	/// Source of the items and prizes in the strip. It stays null when activity 1 is missing or has
	/// no packs, and the strip is then empty.
	/// </summary>
	private Suit suit = null;

	private Rect oriRectWupin;
	private Rect oriRectName;
	private Rect oriRectShuliang;

	private float oriRectGap;
	private Texture2D picTexture;
	/// <summary>
	/// Id of the last clicked item, which GUIEvent passes to the tip window.
	/// </summary>
	private int tempInt;

	private SliderControl sliderControl;
	/// <summary>
	/// Current horizontal scroll offset of the strip, written by Action and read by ShowMainWindow.
	/// </summary>
	private float sliderW = 0;
	/// <summary>
	/// Total width of all cells; it is passed to the slider and widens the inner drawing group.
	/// </summary>
	private float sideWidth;
	/// <summary>
	/// Window position saved in Init so the slider area can be given in screen coordinates instead
	/// of window coordinates.
	/// </summary>
	private int TEMP_X = 0;
	private int TEMP_Y = 0;
#endregion

#region GUI接口方法
	public FirstChargeGUI ()
	{
	}

	public void Open ()
	{
		gdata.isShow = true;
	}

	public void Close ()
	{
		Free ();
	}

	public void Init ()
	{
		//定义GUI数据
		gdata = new GuiData ();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_FirstChargeGUI;
		//载入GUI资源
		guiRes = new GUIResource ("FirstChargeGUI", true, 0, 0);
		gdata.width = this.guiRes.width;
		gdata.height = this.guiRes.height;
		gdata.x = (Screen.width - gdata.width) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;

		texBigPic = Resource.GetIcon ("UI_ShouChong", 1, 1, false, false);

		// Only the first suit of the first pack is shown.
		if (Control.rechargeAwardsManager.acts.TryGetValue (1, out act)) {
			if (act.packs.Length > 0) {
				suit = act.packs [0].suits [0];
			}
		}
		if (suit != null && suit.prizes != null) {
			// One cell width per item and prize. Example: 3 items and 2 prizes with 100-pixel
			// cells give a 500-pixel strip. With no suit the width stays at its default of zero.
			sideWidth = (suit.pas.Length + suit.prizes.Length) * this.guiRes.rects [12].width;
		} else if (suit != null) {
			sideWidth = suit.pas.Length * this.guiRes.rects [12].width;
		}
		sliderW = 0;
		oriRectWupin = new Rect (guiRes.rects [4].x, guiRes.rects [4].y, guiRes.rects [4].width, guiRes.rects [4].height);
		oriRectName = new Rect (guiRes.rects [14].x, guiRes.rects [14].y, guiRes.rects [14].width, guiRes.rects [14].height);
		oriRectShuliang = new Rect (guiRes.rects [29].x, guiRes.rects [29].y, guiRes.rects [29].width, guiRes.rects [29].height);

		oriRectGap = guiRes.rects [12].width;

		TEMP_X = gdata.x;
		TEMP_Y = gdata.y;
		//载入控制器
		sliderControl = new SliderControl (new Rect (guiRes.rects [13].x + TEMP_X, guiRes.rects [13].y + TEMP_Y, guiRes.rects [13].width, guiRes.rects [13].height), Control.inputManager);
		//加载礼包底图
		picTexture = (Texture2D)Resources.Load ("UI3/sys1_cz_libao", typeof(Texture2D));

		// The shared square backgrounds are loaded here and released by the matching false calls
		// in Free.
		CommonTexture2.LoadPropsColorBGSquare (true);
		CommonTexture2.LoadPropsBGSquare (true);
	}

	private void Free ()
	{
		if (guiRes != null) {
			guiRes.Free ();
			guiRes = null;
		}
		gdata = null;
		if (texBigPic != null) {
			Resource.FreeIcon ("UI_ShouChong");
			texBigPic = null;
		}
		Resources.UnloadAsset (picTexture);
		picTexture = null;
		
		sliderControl = null;
		suit = null;
		act = null;
		CommonTexture2.LoadPropsColorBGSquare (false);
		CommonTexture2.LoadPropsBGSquare (false);
	}

	public void Action ()
	{
		//动画、游戏逻辑等一系列action来自Control对象的update方法定时调用
		if (sliderControl != null) {
			// Scrolling is read only while the window has focus, so the strip keeps its offset
			// otherwise.
			if (this.gdata != null && this.gdata.isFocus) {
				//滑动条控制交互
				this.sliderW = sliderControl.SliderLeftRight (sideWidth, 0, false);
			}
		}
	}

	public void Draw ()
	{
		if (gdata != null && gdata.isShow) {
			GUI.Window (gdata.id, new Rect (gdata.x, gdata.y, gdata.width, gdata.height), ShowMainWindow,
               string.Empty, GUIStyle.none);
			GUI.BringWindowToFront (gdata.id);
		}
	}
	//绘制窗体
	void ShowMainWindow (int windowID)
	{
		//绘制背景底板
		GUI.DrawTexture (guiRes.rects [31], guiRes.images [31]);
		GUI.DrawTexture (guiRes.rects [32], guiRes.images [32]);
		GUI.DrawTexture (guiRes.rects [33], guiRes.images [33]);
		GUI.DrawTexture (guiRes.rects [34], guiRes.images [34]);
		GUI.DrawTexture (guiRes.rects [35], guiRes.images [35]);
		GUI.DrawTexture (guiRes.rects [36], guiRes.images [36]);
		GUI.DrawTexture (guiRes.rects [37], guiRes.images [37]);
		GUI.DrawTexture (guiRes.rects [38], guiRes.images [38]);
		GUI.DrawTexture (guiRes.rects [39], guiRes.images [39]);
		//绘制背景大图
		if (texBigPic != null)
			GUI.DrawTexture (guiRes.rects [1], texBigPic);
		//绘制标题底图
		GUI.DrawTexture (guiRes.rects [2], guiRes.images [2]);
		GUI.Label (guiRes.rects [100], "首充好礼", CommonText.str22middleStyles [0]);
		//绘制左右控制按钮
		GUI.DrawTexture (guiRes.rects [3], guiRes.images [3]);
		//绘制内容项
		//用区域剔除掉多出的部分
		GUI.BeginGroup (guiRes.rects [13]);
		// The outer group clips to the visible area. The inner group is shifted by sliderW and is
		// wide enough for every cell, so cells are placed from x = 0 in strip coordinates.
		GUI.BeginGroup (new Rect (sliderW, 0, sideWidth + guiRes.rects [13].width, guiRes.rects [13].height));

		if (suit != null) {
			// i counts the items drawn so that the prizes continue after them, with cell k at
			// k*oriRectGap. Example: with 3 items, prize 0 is the fourth cell at 3*oriRectGap.
			int i = 0;
			if (suit.pas != null) {
				for (int j=0; j<suit.pas.Length; j++) {
					//绘制物品
					Rect tempWupinRect = new Rect (i * oriRectGap, 0, oriRectWupin.width, oriRectWupin.height);
					// Subtracting the origin of rects[13] turns the window position of the count
					// label into a position inside the strip group.
					Rect tempNumRect = new Rect (oriRectShuliang.x - guiRes.rects [13].x + i * oriRectGap, oriRectShuliang.y - guiRes.rects [13].y, oriRectShuliang.width, oriRectShuliang.height);

					GUI.DrawTexture (tempWupinRect, CommonTexture2.PropsBGSquare);
					//绘制物品主体
					GUI.DrawTexture (tempWupinRect, suit.pas [j].propsTexture);
					// Only quality levels 1 to 7 get a coloured frame.
					if (suit.pas [j].pinzhi > 0 && suit.pas [j].pinzhi <= 7) {
						if (suit.pas [j].pinzhi < 5) {
							GUI.DrawTexture (tempWupinRect, CommonTexture2.PropsColorBGSquare [suit.pas [j].pinzhi]);
						} else {
							GUI.DrawTexture (tempWupinRect, CommonTexture2.PropsColorBGSquare [suit.pas [j].pinzhi]);
						} 
					}
					// An invisible button over the cell saves the item id and raises the tip
					// event.
					if (GUI.Button (tempWupinRect, string.Empty, GUIStyle.none)) {
						tempInt = suit.pas [j].id;
						GUIEvent (EnumGUIEvent.BTN_WUPINTIP);
					}
					//绘制底图
					GUI.DrawTexture (tempNumRect, guiRes.images [29]);
					// Drawn one pixel down and right in a second style before the main label,
					// giving it a shadow.
					GUI.Label (new Rect (tempNumRect.x + 1, tempNumRect.y + 1, tempNumRect.width, tempNumRect.height), string.Empty + suit.pas [j].count, CommonText.str14rightStyles [11]);
					GUI.Label (tempNumRect, string.Empty + suit.pas [j].count, CommonText.str14rightStyles [2]);
					
					i++;
				}
			}

			if (suit.prizes != null) {
				for (int j=0; j<suit.prizes.Length; j++) {
					//绘制文本
					Rect tempWupinRect = new Rect ((i + j) * oriRectGap, 0, oriRectWupin.width, oriRectWupin.height);
					Rect tempNumRect = new Rect (oriRectShuliang.x - guiRes.rects [13].x + (i + j) * oriRectGap, oriRectShuliang.y - guiRes.rects [13].y, oriRectShuliang.width, oriRectShuliang.height);
					Rect tempNameRect = new Rect (oriRectName.x - guiRes.rects [13].x + (i + j) * oriRectGap, oriRectName.y - guiRes.rects [13].y, oriRectName.width, oriRectName.height);
					GUI.DrawTexture (tempWupinRect, CommonTexture2.PropsBGSquare);
					GUI.DrawTexture (tempWupinRect, picTexture);
					// The name is drawn one pixel off in both directions beneath the main label,
					// giving it an outline.
					GUI.Label (new Rect (tempNameRect.x + 1, tempNameRect.y + 1, tempNameRect.width, tempNameRect.height), PackageManager.strEnumReward [(int)suit.prizes [j].type], CommonText.str18middleStyles [11]);
					GUI.Label (new Rect (tempNameRect.x - 1, tempNameRect.y - 1, tempNameRect.width, tempNameRect.height), PackageManager.strEnumReward [(int)suit.prizes [j].type], CommonText.str18middleStyles [11]);
					GUI.Label (tempNameRect, PackageManager.strEnumReward [(int)suit.prizes [j].type], CommonText.str18middleStyles [7]);
					//绘制底图
					GUI.DrawTexture (tempNumRect, guiRes.images [29]);
					GUI.Label (tempNumRect, string.Empty + suit.prizes [j].count, CommonText.str14rightStyles [2]);
				}
			}
		}
		// Closing the inner group first keeps the arrows below from moving with the scroll offset.
		GUI.EndGroup ();
		//滚动箭头
		if (sliderControl != null) {
			sliderControl.DrawFlashingArrow (true);
		}
		GUI.EndGroup ();
		//绘制充值按钮
		if (GUI.Button (guiRes.rects [6], "充值", CommonStyle.buttonStyle2)) {
			GUIEvent (EnumGUIEvent.BTN_CHONGZHI);
			return;
		}
		if (GUI.Button (guiRes.rects [9], string.Empty, CommonStyle.closeButtonStyle2)) {
			GUIEvent (EnumGUIEvent.BTN_CLOSE);
			return;
		}
	}

	public int CurrentClickButton ()
	{
		return 0;
	}

	public void DrawHintBox (Rect targetposition, bool showme, HintType type)
	{
	}
		
	public GuiData GetGUIData ()
	{
		return this.gdata;
	}
	//事件处理
	public void GUIEvent (int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		// The event is recorded first but acted on only while this window has focus and the input
		// manager's state is true.
		if (!this.gdata.isFocus || !Control.inputManager.GetState ())
			return;

		Control.audioManager.PlayUISound ("ui/sg_yx_dianji", false);

		if (eventType == EnumGUIEvent.BTN_CLOSE) {
			Control.guiManager.CloseGUI ();
			return;
		} else if (eventType == EnumGUIEvent.BTN_CHONGZHI) {
			// All windows are closed before the recharge is started.
			Control.guiManager.CloseAllGUI ();
			Control.playerManager.HandleRecharge ();
			return;
		} else if (eventType == EnumGUIEvent.BTN_WUPINTIP) {
			Control.guiManager.OpenGUI (new PropsInfoGUI (tempInt, false));
			return;
		}
	}

	public void SetFoucs (bool ok)
	{
		// Focus is passed on to the slider as well as to the window data.
		gdata.isFocus = ok;

		if (sliderControl != null) {
			sliderControl.SetFoucs (ok);
		}
	}
#endregion
}

/*
 * Shows a centered window of eight recharge options, each a button with an ingot amount, a
 * currency sign and a price, and starts payment for the chosen one. Init picks the ingot and price
 * tables by Config.CHANNEL_PAY and gathers layout rects into four parallel arrays whose index i
 * refers to the same option. MainWindow draws them, and a button click stores its index and calls
 * GUIEvent(1), which opens PayGUI or sends a pay order using that channel's price table. The close
 * button calls GUIEvent(0).
 */
using UnityEngine;

public class RechargeSelectGUI : IGUI {
		GUIResource guiRes = null;
		GuiData gdata = null;

		/// <summary>
		/// These four rect arrays are parallel: index i is the button, currency icon, price and
		/// ingot label of the same option.
		/// </summary>
		Rect[] rectBtns = null;
		Rect[] rectMoneyIcons = null;
		Rect[] rectMoneyValues = null;
		Rect[] rectIngotValues = null;
		int[] aIngotValues = null;
		/// <summary>
		/// Fixed display price strings, used only for CHANNEL_KUNLUN_FT. moneyStr2 is not read
		/// here.
		/// </summary>
		string[] moneyStr = new string[] { "1.99", "4.99", "9.99", "19.99", "34.99", "49.99",  "74.99",  "99.99" };
		string[] moneyStr2 = new string[] { "1.99", "4.99", "9.99", "19.99", "49.99", "74.99",  "99.99", "149.99" };
		int[] aMoneyValues = null;
		/// <summary>
		/// Float prices used only for CHANNEL_QUWAN; in that channel aMoneyValues stays null.
		/// </summary>
		float[] aMoneyValues2 = null;
		/// <summary>
		/// Index of the last clicked option, read by GUIEvent(1) to pick the ingot amount and
		/// price.
		/// </summary>
		int iSelectIndex = 0;

		GUIStyle styleBtn = null;
		
		/// <summary>
		/// Subtracted from every loop bound in MainWindow to hide trailing options; at 0 all eight
		/// are shown and rects[16] is drawn.
		/// </summary>
		int koreaIOSFlag = 0;
		
		public RechargeSelectGUI () {
		}
		
		public void Open () {
				gdata.isShow = true;
		}
		
		public void Close () {
				Free ();
		}
		
		public void Init () {
				gdata = new GuiData ();
				gdata.isShow = false;
				gdata.id = GUIDef.GUI_RechargeSelectGUI;
				guiRes = new GUIResource ("RechargeSelectGUI" , true , -1 , -1);
				gdata.width = guiRes.width;
				gdata.height = guiRes.height;
				// Centers the window, e.g. screen width 1280 and window width 800 give x = 240.
				gdata.x = (Screen.width - gdata.width) / 2;
				gdata.y = (Screen.height - gdata.height) / 2;
				
				
				rectIngotValues = new Rect[]{
						guiRes.rects[32] , guiRes.rects[20], guiRes.rects[21], guiRes.rects[22], guiRes.rects[23] , 
						guiRes.rects[24] , guiRes.rects[25], guiRes.rects[26] };
				
				rectBtns = new Rect[]{
						guiRes.rects[110] , guiRes.rects[28], guiRes.rects[31], guiRes.rects[35], guiRes.rects[38],
						guiRes.rects[41] , guiRes.rects[45], guiRes.rects[48] };
				
				rectMoneyValues = new Rect[]{
						guiRes.rects[111], guiRes.rects[29], guiRes.rects[33] , guiRes.rects[36], guiRes.rects[39],
						guiRes.rects[42] , guiRes.rects[46], guiRes.rects[49] };
				
				rectMoneyIcons = new Rect[]{
						guiRes.rects[27], guiRes.rects[30], guiRes.rects[34] , guiRes.rects[37], guiRes.rects[40],
						guiRes.rects[43] , guiRes.rects[47], guiRes.rects[50] };
				
				styleBtn = new GUIStyle ();
				styleBtn.normal.background = (Texture2D)Resources.Load ("UI3/sys1_chongzhi_button_up", typeof(Texture2D));
				styleBtn.active.background = (Texture2D)Resources.Load ("UI3/sys1_chongzhi_button_down", typeof(Texture2D));
				// Each channel gets its own rates: FT is 15 ingots per unit (90 / 6), Korea 1
				// ingot per 30 units (2400 / 80), the default branch 10 ingots per unit. Any
				// channel not listed, including CHANNEL_ANZHUOYI, uses the default tables.
				if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_FT) {
						aIngotValues = new int[]{90, 225, 450, 900, 1575, 2250, 3375, 4500};
						aMoneyValues = new int[]{6, 15, 30, 60, 105, 150, 225, 300};
				} else if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA) {
						aIngotValues = new int[]{80, 200, 400, 800, 2000, 3200, 4000, 6000};
						aMoneyValues = new int[]{2400, 6000, 12000, 24000, 60000, 96000, 120000, 180000};
				} else if (Config.CHANNEL_PAY == Config.CHANNEL_QUWAN) {
						// The eighth QUWAN entry is 0 ingots at 0 price; MainWindow shows it with
						// an empty ingot label and an other-amount price text.
						aIngotValues = new int[]{100, 500, 1000, 3000, 5000, 7000, 10000, 0};
						aMoneyValues2 = new float[] {0.99f,4.99f,9.99f,29.99f , 49.99f , 69.99f , 99.99f , 0f};
				} else {
						aIngotValues = new int[] { 100, 500, 1000, 2000, 5000, 10000, 50000, 100000 };
						aMoneyValues = new int[] { 10, 50, 100, 200, 500, 1000, 5000, 10000 };
				}
		}
		
		private void Free () {
				if (guiRes != null) {
						guiRes.Free ();
						guiRes = null;
				}
				gdata = null;
				// Unloads both button textures loaded in Init; styleBtn must still be set when
				// Free runs.
				Resources.UnloadAsset (styleBtn.normal.background);
				Resources.UnloadAsset (styleBtn.active.background);
				styleBtn = null;
		}
		
		public void Action () {
				
		}
		
		public void Draw() {
				if (gdata != null && gdata.isShow) {
						// Drawn as a window with an empty style and brought to front every frame
						// so it stays above other windows.
						GUI.Window (gdata.id , new Rect (gdata.x , gdata.y ,gdata.width , gdata.height) , MainWindow , string.Empty, GUIStyle.none);
						GUI.BringWindowToFront (gdata.id);
				}
		}
		
		private void MainWindow (int windowID) {
				
				GUI.DrawTexture (guiRes.rects[7] , guiRes.images[7]);
				GUI.DrawTexture (guiRes.rects[1] , guiRes.images[1]);
				GUI.DrawTexture (guiRes.rects[2] , guiRes.images[2]);
				GUI.DrawTexture (guiRes.rects[3] , guiRes.images[3]);
				GUI.DrawTexture (guiRes.rects[4] , guiRes.images[4]);
				GUI.DrawTexture (guiRes.rects[5] , guiRes.images[5]);
				GUI.DrawTexture (guiRes.rects[6] , guiRes.images[6]);
				GUI.DrawTexture (guiRes.rects[8] , guiRes.images[8]);
				GUI.DrawTexture (guiRes.rects[9] , guiRes.images[9]);
				GUI.DrawTexture (guiRes.rects[10] , guiRes.images[10]);
				GUI.DrawTexture (guiRes.rects[11] , guiRes.images[11]);
				GUI.DrawTexture (guiRes.rects[12] , guiRes.images[12]);
				GUI.DrawTexture (guiRes.rects[13] , guiRes.images[13]);
				GUI.DrawTexture (guiRes.rects[14] , guiRes.images[11]);
				
				
				GUI.DrawTexture (guiRes.rects[15] , guiRes.images[15]);
				
				
				if (koreaIOSFlag == 0) {
						GUI.DrawTexture (guiRes.rects[16] , guiRes.images[16]);
				}
				
				GUI.DrawTexture (guiRes.rects[17] , guiRes.images[17]);

				GUI.DrawTexture (guiRes.rects[18] , guiRes.images[18]);


				GUI.Label (guiRes.rects[44] , "充值" , CommonText.str22middleStyles[0]);

				if (GUI.Button (guiRes.rects[19] , string.Empty, CommonStyle.closeButtonStyle2)) {
						// Returns right away so the rest of the window is not drawn in the frame
						// it closes.
						GUIEvent (0);	
						return;
				}
				
				for (int i = 0; i < rectIngotValues.Length - koreaIOSFlag; i++) {
						if (Config.CHANNEL_PAY != Config.CHANNEL_QUWAN) {
								GUI.Label (rectIngotValues[i] , aIngotValues[i]+"金元宝" , CommonText.str18middleStyles[2]);		
						}else{
								if (i != 7) {
										GUI.Label (rectIngotValues[i] , aIngotValues[i]+"金元宝" , CommonText.str18middleStyles[2]);		
								}else{
										GUI.Label (rectIngotValues[i] , string.Empty , CommonText.str18middleStyles[2]);		
								}
						}
						
				}
				
				for (int i = 0; i < rectBtns.Length - koreaIOSFlag; i++) {
						// The index is stored before GUIEvent because GUIEvent reads it to pick
						// the amounts.
						if (GUI.Button (rectBtns[i] , string.Empty , styleBtn)) {
								iSelectIndex = i;
								GUIEvent (1);
						}
				}
				
				
				for (int i = 0; i < rectMoneyIcons.Length - koreaIOSFlag; i++) {
						// Currency sign: "$" for FT and QUWAN, the won sign for Korea, otherwise
						// image 27 from the resource.
						if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_FT || Config.CHANNEL_PAY == Config.CHANNEL_QUWAN) {
								GUI.Label (rectMoneyIcons[i] , "$" , CommonText.str22middleStyles[2]);
						} else if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA) {
								GUI.Label (rectMoneyIcons[i] , "₩" , CommonText.str18middleStyles[2]);
						} else {
								GUI.DrawTexture (rectMoneyIcons[i], guiRes.images[27]);
						}
				}
				
				for (int i = 0; i < rectMoneyValues.Length - koreaIOSFlag; i++) {
						// FT shows fixed price strings, while the order sends aMoneyValues; other
						// channels show the numeric table values.
						if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_FT) {
								GUI.Label (rectMoneyValues[i] , moneyStr[i] , CommonText.str18leftStyles[2]);
						} else if (Config.CHANNEL_PAY == Config.CHANNEL_KUNLUN_KOREA) {
								GUI.Label (rectMoneyValues[i] , aMoneyValues[i] + string.Empty , CommonText.str14leftStyles[2]);
						} else if (Config.CHANNEL_PAY == Config.CHANNEL_QUWAN) {
								if (i == 7) {
										GUI.Label (rectMoneyValues[i] , "其他金额" , CommonText.str14leftStyles[2]);
								}else{
										GUI.Label (rectMoneyValues[i] , aMoneyValues2[i] + string.Empty , CommonText.str18leftStyles[2]);
								}
						}else {
								GUI.Label (rectMoneyValues[i] , aMoneyValues[i] + string.Empty , CommonText.str18leftStyles[2]);
						}
				}
		}
		
		public int CurrentClickButton() {
				return 0;
		}
		
		public void DrawHintBox (Rect targetposition , bool showme , HintType type) {
				
		}
		
		public GuiData GetGUIData () {
				return gdata;
		}
		
		public void GUIEvent (int eventType) {
				Control.guiManager.currentGUIStatusType = eventType;
				// The status type is set first even when input is then ignored for lack of focus
				// or input state.
				if (!gdata.isFocus || !Control.inputManager.GetState()) {
						return;
				}
				Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
				if (eventType == 0) {
						// Closes the GUI with id 1302 through the GUI manager.
						Control.guiManager.CloseGUI (1302);
				} else if (eventType == 1) {
						// ANZHUOYI opens PayGUI with ingots, price and user name; QUWAN sends the
						// float price; all other channels send the integer price.
						if (Config.CHANNEL_PAY == Config.CHANNEL_ANZHUOYI) {
								Control.guiManager.OpenGUI (new PayGUI(aIngotValues [iSelectIndex], aMoneyValues [iSelectIndex], Config.GetUsernameString ()));	
						}else if (Config.CHANNEL_PAY == Config.CHANNEL_QUWAN) {
								Control.messageEvents.PayOrder(true ,Config.CHANNEL_PAY ,  aIngotValues [iSelectIndex], aMoneyValues2 [iSelectIndex], null);
						} else {
								Control.messageEvents.PayOrder(true ,Config.CHANNEL_PAY ,  aIngotValues [iSelectIndex], aMoneyValues [iSelectIndex], null);
						}
				}
		}
		
		public void SetFoucs (bool ok) {
				gdata.isFocus = ok;
		}
}

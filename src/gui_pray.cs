/*
 * Draws and drives an immediate-mode window for a seven-star praying feature whose state is read
 * from static BlessManager members. Init loads indexed layout rects and images through
 * GUIResource, plus digit textures and button styles. Open shows the window and calls
 * BlessManager.InitBless. Close unloads those assets and clears the pending change list. Action
 * pulses the star materials and hides the rule panel on an outside click. Draw hosts WindowFunc,
 * which renders stars, currencies, costs, buttons and floating change texts and routes clicks
 * through GUIEvent's integer codes; BuyPrayQuest handles the purchase confirmation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 祈禳界面
public class BlessGUI : IGUI{
		GuiData guiData;
		GUIResource guiRes;
		/// <summary>
		/// Digit textures indexed by digit value 0–9; DrawPicNumber refuses to draw unless the
		/// array holds exactly ten entries.
		/// </summary>
		Texture[] numberTextures = new Texture[10];
		/// <summary>
		/// Seven star slots copied from layout rects 16–22 in Init; slot i is the (i+1)-th star,
		/// shared by the star loop in WindowFunc and by DrawFlyInfo.
		/// </summary>
		Rect[] starsPosition = new Rect[7];

		GUIStyle textStyle;
		GUIStyle getBtnStyle;
		GUIStyle prayBtnStyle;
		GUIStyle prayGrayBtnStyle;

		/// <summary>
		/// One material per star so that Action can give each star its own phase-shifted tint;
		/// Close destroys all seven.
		/// </summary>
		Material[] effectMaterials = new Material[]{
			new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")),
			new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")),
			new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")),
			new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")),
			new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")),
			new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended")),
			new Material(Shader.Find("AnZhuoYi/UI Effect/Alpha Blended"))
		};

		Color textClr = new Color(209 / 255f, 163 / 255f, 86 / 255f);
		Color moneyClr = new Color(159 / 255f, 165 / 255f, 199 / 255f);
		
		/// <summary>
		/// Set once in Init; the collect-tip box shows while Time.time minus this value is below
		/// fShowTipsTime.
		/// </summary>
		float fStartShowTipsTime;
		float fShowTipsTime = 10f;	// 提示显示10秒钟

		/// <summary>
		/// Chooses the pray mode: events 5 and 6 clear and set it, and GUIEvent passes it to
		/// BlessManager.Pray as byte 1 or 0.
		/// </summary>
		bool isProPray = false;
		/// <summary>
		/// While true, WindowFunc disables the window's own controls and GUIEvent ignores every
		/// event; Action clears it on a click outside rect 67.
		/// </summary>
		bool isShowRule = false;
		public BlessGUI(){
		}
		
		public void Init (){
			// Every rect and image index used below is a position in this resource's layout, so
			// changing the layout means changing these indices.
			guiRes = new GUIResource ("BlessGUI", true, -1, -1);

			guiData = new GuiData ();
			guiData.isShow = false;
			guiData.id = GUIDef.GUI_BlessGUI;
			guiData.x = ( int )guiRes.ox;
			guiData.y = ( int )guiRes.oy;
			guiData.width = guiRes.width;
			guiData.height = guiRes.height;
		
			for (int i = 0; i < numberTextures.Length; i++){
				// The digit is appended to a fixed path prefix, so i = 3 loads the asset ending in
				// 003.
				numberTextures[i] = Resources.Load("UI3/number/sys1_num_00" + i, typeof(Texture)) as Texture;
			}

			starsPosition[0] = guiRes.rects[16];
			starsPosition[1] = guiRes.rects[17];
			starsPosition[2] = guiRes.rects[18];
			starsPosition[3] = guiRes.rects[19];
			starsPosition[4] = guiRes.rects[20];
			starsPosition[5] = guiRes.rects[21];
			starsPosition[6] = guiRes.rects[22];

			textStyle = new GUIStyle ();
			textStyle.font = CommonFont.commonFont;
			textStyle.fontSize = CommonFont.normalSize;
			textStyle.normal.textColor = Color.white;
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.wordWrap = false;

			getBtnStyle = new GUIStyle ();
			getBtnStyle.font = CommonFont.commonFont;
			getBtnStyle.fontSize = CommonFont.normalSize;
			getBtnStyle.normal.textColor = Color.green;
			getBtnStyle.normal.background = Resources.Load("UI3/sys1_qirang_02btn_up", typeof(Texture2D)) as Texture2D;
			getBtnStyle.active.background = Resources.Load("UI3/sys1_qirang_02btn_down", typeof(Texture2D)) as Texture2D;
			getBtnStyle.alignment = TextAnchor.MiddleCenter;
			
			prayBtnStyle = new GUIStyle ();
			prayBtnStyle.font = CommonFont.commonFont;
			prayBtnStyle.fontSize = CommonFont.normalSize;
			prayBtnStyle.clipping = TextClipping.Overflow;
			prayBtnStyle.wordWrap = true;
      prayBtnStyle.normal.textColor = new Color(209 / 255f, 163 / 255f, 86 / 255f);
			prayBtnStyle.active.textColor = new Color(255 / 255f, 254 / 255f, 190 / 255f);
			prayBtnStyle.normal.background = Resources.Load("UI3/sys1_qirang_01btn_up", typeof(Texture2D)) as Texture2D;
			prayBtnStyle.active.background = Resources.Load("UI3/sys1_qirang_01btn_down", typeof(Texture2D)) as Texture2D;
			prayBtnStyle.alignment = TextAnchor.MiddleCenter;

			prayGrayBtnStyle = new GUIStyle ();
			prayGrayBtnStyle.font = CommonFont.commonFont;
			prayGrayBtnStyle.fontSize = CommonFont.normalSize;
			prayGrayBtnStyle.clipping = TextClipping.Overflow;
			prayGrayBtnStyle.wordWrap = true;
			prayGrayBtnStyle.normal.textColor = new Color(209 / 255f, 163 / 255f, 86 / 255f);
			prayGrayBtnStyle.active.textColor = new Color(255 / 255f, 254 / 255f, 190 / 255f);
			prayGrayBtnStyle.normal.background = Resources.Load("UI3/sys1_qirang_01btn_dis", typeof(Texture2D)) as Texture2D;
			prayGrayBtnStyle.alignment = TextAnchor.MiddleCenter;

			// The tip timer starts when Init runs, not when Open is called.
			fStartShowTipsTime = Time.time;
		}
		
		public void Open (){
			guiData.isShow = true;
			BlessManager.InitBless (true);
		}
		
		public void Close (){
			guiData.isShow = false;
			// These unloads mirror the textures loaded in Init; isShow is cleared first so Draw
			// stops rendering before the assets go away.
			for (int i = 0; i < numberTextures.Length; i++){
				Resources.UnloadAsset (numberTextures[i]);
			}
			guiRes.Free ();
			
			for (int i = 0; i < effectMaterials.Length; i++){
				MonoBehaviour.DestroyImmediate (effectMaterials[i]);
			}

			Resources.UnloadAsset (getBtnStyle.normal.background);
			Resources.UnloadAsset (getBtnStyle.active.background);

			Resources.UnloadAsset (prayGrayBtnStyle.normal.background);
			Resources.UnloadAsset (prayBtnStyle.normal.background);
			Resources.UnloadAsset (prayBtnStyle.active.background);

			// Dropping pending change entries keeps old floating texts from reappearing the next
			// time the window is drawn.
			BlessManager.ListOfChanges.Clear ();
			Graphics.FreeFlyIconAndString ();
		}
		
		public void Action () {
			for (int i = 0; i < effectMaterials.Length; i++){
				// Sine lies in [-1, 1], so alpha ranges from 0.6 to 1.4 at 7 rad/s, each star 0.2
				// s behind the previous one. At Time.time = 0, star 0 has sin(0) = 0, so alpha =
				// 1.0.
				effectMaterials[i].SetColor ("_TintColor", new Color (1f, 1f, 1f, 0.6f + (Mathf.Sin ((Time.time + 0.2f * i) * 7f) + 1) * 0.4f));
			}

      if (isShowRule && Input.GetKeyDown(KeyCode.Mouse0))
      {
          // Input.mousePosition measures y from the bottom of the screen while GUI rects measure
          // from the top, hence Screen.height minus y.
          Rect r = guiRes.rects[67];
          if (!r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
          {
              isShowRule = false;
          }
      }
		}
		
		public void Draw () {
			if (guiData != null && guiData.isShow) {
				// An unfocused window is still drawn but cannot be clicked; enabled is reset to
				// true afterwards so later GUI code is unaffected.
				GUI.enabled = guiData.isFocus;
				GUI.Window (guiData.id, new Rect (guiData.x, guiData.y, guiData.width, guiData.height), WindowFunc, String.Empty);
				GUI.enabled = true;
			}
		}

		void WindowFunc (int id) {
			// Keeps the focus-based state from Draw; every later reset combines it with
			// !isShowRule so an open rule panel blocks the controls beneath it.
			bool oldEnabled = GUI.enabled;
			GUI.enabled = !isShowRule;

			// 背景
			GUI.DrawTexture (guiRes.rects[1], guiRes.images [1]);

			GUI.DrawTexture (guiRes.rects[3], guiRes.images [3]);
			GUI.DrawTexture (guiRes.rects[4], guiRes.images [3]);
			GUI.DrawTexture (guiRes.rects[5], guiRes.images [3]);
			GUI.DrawTexture (guiRes.rects[6], guiRes.images [3]);
			GUI.DrawTexture (guiRes.rects[7], guiRes.images [3]);
			GUI.DrawTexture (guiRes.rects[9], guiRes.images [3]);
			GUI.DrawTexture (guiRes.rects[8], guiRes.images [3]);
		
			GUI.DrawTexture (guiRes.rects[2], guiRes.images [2]);

			// 祈禳标题
			GUI.Label (guiRes.rects[100], "祈禳", CommonText.str22middleStyles[0]);

			// 星星背景
			GUI.DrawTexture (guiRes.rects[10], guiRes.images [10]);
			GUI.DrawTexture (guiRes.rects[11], guiRes.images [11]);
			GUI.DrawTexture (guiRes.rects[12], guiRes.images [12]);
			GUI.DrawTexture (guiRes.rects[13], guiRes.images [13]);
			GUI.DrawTexture (guiRes.rects[14], guiRes.images [14]);
			GUI.DrawTexture (guiRes.rects[15], guiRes.images [15]);

			// Stars below PrayProgress are lit. With PrayProgress = 3, slots 0–2 are drawn with
			// their pulsing materials and slots 3–6 with the unlit image 18. The material draw is
			// issued only on Repaint events.
			for (int i = 0; i < 7; i++){
				if (i < BlessManager.PrayProgress){
					if (Event.current.type.Equals (EventType.Repaint)){
						Graphics.DrawTexture(starsPosition[i], guiRes.images [16], effectMaterials[i]);
					}
				}
				else {
					GUI.DrawTexture(starsPosition[i], guiRes.images [18]);
				}
			}


			// 货币
			GUI.DrawTexture (guiRes.rects[23], guiRes.images [23]);
			GUI.DrawTexture (guiRes.rects[24], guiRes.images [24]);
			// textStyle is shared, so left alignment is switched on for the currency labels and
			// set back to centered afterwards.
			textStyle.alignment = TextAnchor.MiddleLeft;
			GUI.Label(guiRes.rects[55], ViewBlock.ColorText (PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.JinYuanBao] + ":  ", moneyClr) + PlayerManager.player.iIngot, textStyle);

			GUI.DrawTexture (guiRes.rects[57], guiRes.images [57]);
			GUI.Label(guiRes.rects[25], ViewBlock.ColorText (PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.Huangjin] + ":  ", moneyClr) + PlayerManager.player.iGold, textStyle);
			GUI.Label(guiRes.rects[26], ViewBlock.ColorText (PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.YinYuanBao] + ":  ", moneyClr) + PlayerManager.player.iYinPiao, textStyle);
			GUI.Label(guiRes.rects[28], ViewBlock.ColorText (PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.ZhuFu] + ":  ", moneyClr) + PlayerManager.player.iZhuFu, textStyle);
			textStyle.alignment = TextAnchor.MiddleCenter;
		
			// 祈禳次数
			GUI.DrawTexture (guiRes.rects[47], guiRes.images [47]);
			GUI.DrawTexture (guiRes.rects[48], guiRes.images [47]);
      // Invisible buttons over the two mode images: rect 47 sends event 5 (isProPray off) and rect
      // 48 sends event 6 (isProPray on).
      if (GUI.Button(guiRes.rects[47], string.Empty, ""))
      {
          GUIEvent(5);
      }
      if (GUI.Button(guiRes.rects[48], string.Empty, ""))
      {
          GUIEvent(6);
      }
			
			// Swaps images 70 and 71 between the two rects to show which mode is selected.
			if (isProPray){
				GUI.DrawTexture (guiRes.rects[71], guiRes.images [70]);
				GUI.DrawTexture (guiRes.rects[70], guiRes.images [71]);
			}
			else {
				GUI.DrawTexture (guiRes.rects[70], guiRes.images [70]);
				GUI.DrawTexture (guiRes.rects[71], guiRes.images [71]);
			}
			textStyle.alignment = TextAnchor.MiddleLeft;
			// When the cost currency is YinYuanBao and the player holds none (value <= 0), the
			// JinYuanBao name is shown instead; the cost number is unchanged.
			string soucrype = PackageManager.strEnumReward[(int)BlessManager.PrayNormalType];
      if (BlessManager.PrayNormalType == (byte)PlayerManager.EnumPlayerValue.YinYuanBao && PlayerManager.player.GetValue(BlessManager.PrayNormalType) <= 0)
      {
          soucrype = PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.JinYuanBao];
      }
			GUI.Label (guiRes.rects[30], ViewBlock.ColorText ("普通 ", moneyClr) + BlessManager.PrayNormalCost + soucrype, textStyle);

			soucrype = PackageManager.strEnumReward[(int)BlessManager.PrayProType];
      if (BlessManager.PrayProType == (byte)PlayerManager.EnumPlayerValue.YinYuanBao && PlayerManager.player.GetValue(BlessManager.PrayProType) <= 0)
      {
          soucrype = PackageManager.strEnumReward[(int)PlayerManager.EnumPlayerValue.JinYuanBao];
          // On the enhanced line, the substituted currency name is also coloured with
          // textColors[7].
          soucrype = ViewBlock.ColorText(soucrype, CommonText.textColors[7]);
      }
			GUI.Label (guiRes.rects[31], ViewBlock.ColorText ("加强 ", moneyClr) + BlessManager.PrayProCost + soucrype, textStyle);
			textStyle.alignment = TextAnchor.MiddleCenter;

			// 领取祝福
			if (BlessManager.GetBlessRemain <= 0 || BlessManager.BlessPoint <= 0){
				GUI.enabled = false;
			}
			if (GUI.Button(guiRes.rects[34], "领取", getBtnStyle)){
				GUIEvent(2);
			}

			GUI.enabled = oldEnabled && !isShowRule;
			GUI.Label (guiRes.rects[53], ViewBlock.ColorText ("剩余 ", textClr) + ViewBlock.ColorText (BlessManager.GetBlessRemain.ToString (), Color.green) + ViewBlock.ColorText (" 次", textClr), textStyle);

			GUI.DrawTexture (guiRes.rects[60], guiRes.images [60]);
			GUI.DrawTexture (guiRes.rects[45], guiRes.images [45]);
			GUI.DrawTexture (guiRes.rects[49], guiRes.images [24]);
			GUI.DrawTexture (guiRes.rects[51], guiRes.images [24]);
			GUI.DrawTexture (guiRes.rects[46], guiRes.images [46]);

			// 左右翻转绘图
			GUI.DrawTexture (new Rect (guiRes.rects [69].x + guiRes.rects [69].width, guiRes.rects [69].y, -guiRes.rects [69].width, guiRes.rects [69].height), guiRes.images [46]);

      // 一键祈禳
      if (BlessManager.OneKeyPrayTips != null && BlessManager.OneKeyPrayTips.Length > 0 && BlessManager.PrayProgress < 7)
      {
          if (GUI.Button(guiRes.rects[72], "一键\n祈禳", prayBtnStyle))
          {
              GUIEvent(7);
          }
      }
      else
      {
          GUI.Label(guiRes.rects[72], "一键\n祈禳", prayGrayBtnStyle);
      }

			// 祈禳
			if (BlessManager.PrayProgress < 7){
				if (BlessManager.PrayRemainCount <= 0){
          if (GUI.Button(guiRes.rects[32], "购买", prayBtnStyle))
          {
              GUIEvent(4);
          }
				}
				else {
          if (GUI.Button(guiRes.rects[32], "祈禳", prayBtnStyle))
          {
              GUIEvent(4);
          }
				}
			}
			else {
				if (BlessManager.PrayRemainCount <= 0){
          GUI.Label(guiRes.rects[32], "购买", prayGrayBtnStyle);
				}
				else {
          GUI.Label(guiRes.rects[32], "祈禳", prayGrayBtnStyle);
				}
			}
      GUI.enabled = oldEnabled && !isShowRule;
			GUI.Label (guiRes.rects[36], ViewBlock.ColorText ("剩余 ", textClr) + ViewBlock.ColorText (BlessManager.PrayRemainCount.ToString (), Color.green) + ViewBlock.ColorText (" 次", textClr), textStyle);

			// 分隔
			GUI.DrawTexture (guiRes.rects[38], guiRes.images [38]);
			// 祝福点
			float numberX = guiRes.rects[39].xMax - BlessManager.BlessPoint.ToString ().Length * guiRes.rects[39].width;
			DrawPicNumber (new Rect(numberX, guiRes.rects[39].y, guiRes.rects[39].width, guiRes.rects[39].height), BlessManager.BlessPoint, numberTextures);

			// 飞字
			Graphics.DrawUIGBElement (0, guiData.width, guiData.height);
			// Entries whose fly text has finished are collected first and removed after the loop,
			// because removing from ListOfChanges inside the foreach would break the enumeration.
			List<ChangeOfBless> finishPrays = new List<ChangeOfBless> ();
			foreach (ChangeOfBless cob in BlessManager.ListOfChanges){
				if (!DrawFlyInfo(cob)){
					finishPrays.Add (cob);
				}
			}
			foreach (ChangeOfBless cob in finishPrays){
				BlessManager.ListOfChanges.Remove (cob);
			}
			finishPrays.Clear ();

			// 提示领取祝福框
			float showInterval = Time.time - fStartShowTipsTime;
			if (showInterval < fShowTipsTime && BlessManager.GetBlessRemain > 0){
				// If the first effect material is unavailable, the box is drawn without the
				// pulsing tint.
				if (effectMaterials != null && effectMaterials[0] != null){
					Graphics.DrawTexture(guiRes.rects[68], guiRes.images[68], effectMaterials[0]);
				}
				else {
					GUI.DrawTexture (guiRes.rects[68], guiRes.images[68]);
				}
				if (showInterval < 0.33f * fShowTipsTime){
					GUI.Label (guiRes.rects[75], "每日领取次数有限>_<", CommonText.str18middleStyles[2]);
				}
				else if (showInterval < 0.66f * fShowTipsTime){
					GUI.Label (guiRes.rects[76], "多点亮几颗再领取哦！", CommonText.str18middleStyles[2]);
				}
				else {
					GUI.Label (guiRes.rects[77], "或者你可以试试<color=red>一键祈禳</color>！", CommonText.str18middleStyles[2]);
				}
			}
			Graphics.DrawFlyString ();

			// 关闭按钮
			if (GUI.Button (guiRes.rects[42], string.Empty, CommonStyle.closeButtonStyle2)) {
				GUIEvent (0);
				return;
			}
			
			// At this point enabled already includes !isShowRule, so while the panel is open this
			// button is inactive and only the outside click in Action closes the panel.
			if (GUI.Button (guiRes.rects[95], "规则", prayBtnStyle)) {
        isShowRule = !isShowRule;
			}

			// Restored before the rule panel so the panel's own contents are not drawn greyed out.
			GUI.enabled = oldEnabled;

			if (isShowRule){
				GUI.DrawTexture (guiRes.rects[61], guiRes.images [61]);
        GUI.DrawTexture(guiRes.rects[111], guiRes.images[111]);
        GUI.DrawTexture(guiRes.rects[112], guiRes.images[112]);
        GUI.DrawTexture(guiRes.rects[113], guiRes.images[113]);
        GUI.DrawTexture(guiRes.rects[114], guiRes.images[114]);
        GUI.DrawTexture(guiRes.rects[115], guiRes.images[115]);
				GUI.DrawTexture (guiRes.rects[62], guiRes.images [62]);
        GUI.DrawTexture(guiRes.rects[117], guiRes.images[117]);
        GUI.DrawTexture(guiRes.rects[118], guiRes.images[118]);

        GUI.Label(guiRes.rects[120], "规则：", CommonText.str18leftStyles[2]);
        GUI.Label(guiRes.rects[119], "（1）每次祈禳成功可点亮北斗七星，祈禳失败会熄灭星星；", CommonText.str18leftStyles[2]);
				GUI.Label (guiRes.rects[63], "（2）可在开始祈禳后任何时候结束，获得祝福点；", CommonText.str18leftStyles[2]);
				GUI.Label (guiRes.rects[64], "（3）点亮的星星越多，获得祝福点越多；", CommonText.str18leftStyles[2]);
				GUI.Label (guiRes.rects[65], "（4）领取祈禳后可重新开始祈禳，直到当天祈禳次数用完。", CommonText.str18leftStyles[2]);
				GUI.Label (guiRes.rects[66], "（5）使用加强祈禳将大大提高成功率。", CommonText.str18leftStyles[2]);
      }

      // When the window lacks focus and the manager's mask flag is set, a full-screen fade is
      // drawn over it.
      if (guiData != null && !guiData.isFocus && Control.guiManager.maskFlag){
        FadeInOut.DrawAlpha(new Rect(0, 0, Screen.width, Screen.height), -1f);
      }
		}

    /// <summary>
    /// Callback for SelectionBoxGUI with the chosen index. A null, empty or too-short
    /// OneKeyPrayList opens an error tip instead; otherwise that entry's level is passed to
    /// OneKeyPray.
    /// </summary>
    void OnOnekeyPray(int id)
    {
        if (BlessManager.OneKeyPrayList == null || BlessManager.OneKeyPrayList.Length < 1
           || BlessManager.OneKeyPrayList.Length <= id)
        {
            Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "祈禳数据错误,无法一键祈禳", CommonText.textColors[9]));
            return;
        }
        BlessManager.OneKeyPray(true, BlessManager.OneKeyPrayList[id].level);
    }

		/// <summary>
		/// Draws the absolute value of number left to right from rect.x, one rect.width per digit,
		/// each character parsed as an index into texs. For example, 47 draws texs[4] at x and
		/// texs[7] at x + width.
		/// </summary>
		public static void DrawPicNumber(Rect rect, int number, Texture[] texs){
			if (texs == null || texs.Length != 10){
				return;
			}
			number = Mathf.Abs (number);
			string sz = number.ToString ();

			float numWidth = rect.width;
			float numHeight = rect.height;
			float curXPos = rect.x;
			foreach (char v in sz) {
				GUI.DrawTexture(new Rect(curXPos, rect.y, numWidth, numHeight), texs[int.Parse(v.ToString())]);
				curXPos += numWidth;
			}
		}
		
		public int CurrentClickButton () {
		return -1;
		}
		
		public void DrawHintBox (Rect targetposition, bool showme, HintType type) {
		}

		public GuiData GetGUIData () {
			return guiData;
		}
		
		/// <summary>
		/// A filterEvent other than -1 lets only that one code through. The status type is recorded
		/// before the focus and rule-panel check, so it is set even for events that are then
		/// ignored.
		/// </summary>
		public void GUIEvent ( int eventType ){
      if (guiData.filterEvent != -1 && guiData.filterEvent != eventType)
          return;

			Control.guiManager.currentGUIStatusType = eventType;
      if ( !guiData.isFocus ||isShowRule ) {
				return;
			}
			
      switch ( eventType ){
			case 0:
				Control.guiManager.CloseGUI (GUIDef.GUI_BlessGUI);
				break;
			
			case 2:
				BlessManager.GetBlessing (true);
				break;
			
			case 3:
				break;
			
			case 4:
				// With no prays left, event 4 opens a confirmation built from BuyPrayType,
				// BuyPrayPrice and BuyPrayNum, answered by BuyPrayQuest; otherwise it prays in the
				// selected mode.
				if (BlessManager.PrayRemainCount <= 0){
					Color proClr = new Color (223.0f / 255, 189.0f / 255, 91.0f / 255);
					String strText = ViewBlock.ColorText ("是否花费", proClr) + ChallengeGUI.GenCostInfo(BlessManager.BuyPrayType, BlessManager.BuyPrayPrice) + ViewBlock.ColorText ("购买" + BlessManager.BuyPrayNum + "次 ", Color.white) + ViewBlock.ColorText ("祈禳机会", proClr);
					Control.guiManager.OpenGUI (new QuestionGUI (strText, new BuyPrayQuest (), CommonText.str22middleStyles[2]));
				}
				else {
					BlessManager.Pray (true, (byte)(isProPray ? 1 : 0));
				}
				break;
			
			case 5:
				isProPray = false;
				break;
			
			case 6:
				isProPray = true;
				break;

      case 7:
          // The selection box lists OneKeyPrayTips, and the chosen index comes back through
          // OnOnekeyPray.
          Control.guiManager.OpenGUI(new SelectionBoxGUI("花费金元宝一键祈禳,可获得多倍祝福", OnOnekeyPray, BlessManager.OneKeyPrayTips));
          break;
			}
		}
		
		public void SetFoucs ( bool ok ){
			guiData.isFocus = ok;
		}
		
		/// <summary>
		/// Returns true while the text is still visible and false when it should be removed:
		/// Progress outside 1–7 or after a 3 s fade. A gain rises green from star Progress−1, a
		/// loss sinks red from star Progress, and zero drifts right in yellow, all at 30 px/s. At
		/// 1.5 s alpha = 0.5.
		/// </summary>
		public bool DrawFlyInfo (ChangeOfBless cob){
			if (cob.Progress - 1 < 0 || cob.Progress - 1 >= starsPosition.Length){
				return false;
			}
			int progI = cob.Progress - 1;
			float timeLapse = Time.time - cob.ChangeOfTime;
			Vector2 flyVec = new Vector2 ();
			Color clrShow = new Color ();
			if (cob.ChangeOfPoint > 0){
				flyVec.x = 0.0f;
				flyVec.y = -timeLapse * 30;
				clrShow = Color.green;
			}
			else if (cob.ChangeOfPoint < 0){
				flyVec.x = 0.0f;
				flyVec.y = timeLapse * 30;
				clrShow = Color.red;
				progI = cob.Progress;
			}
			else {
				flyVec.x = timeLapse * 30;
				flyVec.y = 0.0f;
				clrShow = Color.yellow;
			}
			
			clrShow.a = (3.0f - timeLapse) / 3.0f;
			if (clrShow.a <= 0.0f){
				return false;
			}
			// A 200-pixel-wide label is centred horizontally on the chosen star and offset by the
			// drift vector.
			Rect flyRect = new Rect (starsPosition[progI].center.x - 100 + flyVec.x, starsPosition[progI].y + flyVec.y, 200, starsPosition[progI].height);
			GUI.Label (flyRect, ViewBlock.ColorText (cob.ChangeOfContent, clrShow), CommonText.str18middleStyles[2]);
			return true;
		}
}

/// <summary>
/// Confirmation handler for buying pray chances: OK asks BlessManager to buy and closes the
/// question dialog, while Cancel only closes it.
/// </summary>
public class BuyPrayQuest : IGUIEvent
{

		public BuyPrayQuest ()
		{
		}

		public void ProcessOK ()
		{
				BlessManager.BuyPrayCount (true);
				Control.guiManager.CloseGUI (GUIDef.GUI_QuestionGUI);
		}
		
		public void ProcessCancel ()
		{
				Control.guiManager.CloseGUI (GUIDef.GUI_QuestionGUI);
		}
}

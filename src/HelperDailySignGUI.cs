/*
 * Daily sign-in panel shown inside a HelperMainGUI. Init builds a 6x7 calendar grid, four
 * monthly-reward slots and five consecutive-login slots by offsetting template rects from the
 * "HelperDailySignGUI" layout. ShowArea then draws them every frame from the static state of
 * DailyLoginManager. Buttons go through GUIEvent, which sends sign and claim requests to
 * Control.dailyLoginManager or opens a RewardInfoGUI popup beside the clicked slot. The index
 * saved there is what FlyGetRewardString later reads, and CanCloseThisUI holds the panel open with
 * a confirm dialog while anything is unclaimed or today is unsigned.
 */
using UnityEngine;

public class HelperDailySignGUI : IGUI 
{
	private GUIResource guiRes;
    private GuiData    gdata;
	/// <summary>
	/// Host window; its GuiData origin plus SonGUIRect converts this panel's local rects to screen
	/// coordinates for hit tests and popup placement.
	/// </summary>
	private HelperMainGUI mainGUI;
	
	private Texture2D texSign;
	private Texture2D texSpecial;
	/// <summary>
	/// Rules overlay flag: set only by event 3, cleared by any other accepted event or by a mouse
	/// press outside rectShowDesA and rectShowDesB.
	/// </summary>
	private bool isShowDes;
	private Rect rectShowDesA;
	private Rect rectShowDesB;
	private Texture2D texLightBox;
	private Texture2D texGrayBox;
	private Texture2D texFlashing;
	
	private Rect[] rectAllDays;
	private Rect[] rectMonthReward;
	private Rect[] rectMonthBtn;
	private Rect[] rectDayReward;
	private Rect[] rectDayNum;
	private Rect[] rectDayBtn;
	private Rect[] rectDayLine;
	
	/// <summary>
	/// Highlight frame over the last clicked reward slot; every accepted GUIEvent resets it to a
	/// zero-size Rect.
	/// </summary>
	private Rect rectSelect;
	/// <summary>
	/// iSelectIndex is written by the drawing loop just before GUIEvent; iSelectRewardIndex copies
	/// it only once the event passes the focus and input checks.
	/// </summary>
	private int iSelectIndex;
	private int iSelectRewardIndex;
	
	public HelperDailySignGUI(HelperMainGUI mainGUI)
    {
		this.mainGUI = mainGUI;
	}

    public void Init() 
	{
        gdata = new GuiData();
        gdata.isShow = false;
        gdata.id = GUIDef.GUI_HelperDailySignGUI;
		guiRes = new GUIResource("HelperDailySignGUI", true, 0, 0);
        gdata.x = (int)guiRes.ox;
        gdata.y = (int)guiRes.oy;
        gdata.width = guiRes.width;
        gdata.height = guiRes.height;
		
		texSign = guiRes.images[17];
		texSpecial = guiRes.images[4];
		// Screen-space copies of rects 22 and 26, because Action tests them against input
		// positions rather than panel-local ones; e.g. host x 100, SonGUIRect.x 20, rect 22 x 300
		// gives 420. They are computed once here.
		rectShowDesA = new Rect(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[22].x, 
		                        mainGUI.GetGUIData().y + mainGUI.SonGUIRect.y + guiRes.rects[22].y, 
		                        guiRes.rects[22].width, guiRes.rects[22].height);
		rectShowDesB = new Rect(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[26].x, 
		                        mainGUI.GetGUIData().y + mainGUI.SonGUIRect.y + guiRes.rects[26].y, 
		                        guiRes.rects[26].width, guiRes.rects[26].height);
		
		// Paired with LoadSelectFrameSquare(false) in Free.
		CommonTexture2.LoadSelectFrameSquare(true);
		texLightBox = (Texture2D)Resources.Load("UI3/sys1_baoxiang_guan", typeof(Texture2D));
		texGrayBox = (Texture2D)Resources.Load("UI3/sys1_baoxiang_kai", typeof(Texture2D));
		texFlashing = (Texture2D)Resources.Load("UI3/sys1_tubiao_jinse", typeof(Texture2D));
		
		rectAllDays = new Rect[42]; // 6个星期 7天为统一布局
		for(int i=0; i<rectAllDays.Length; i++)
		{
			// Cell i sits at column i%7 and row i/7 (the subtraction makes the division exact);
			// e.g. i=9 gives column 2, row 1, so x = rect18.x + 2*width and y = rect18.y + height.
			float tempX = i % 7 * guiRes.rects[18].width;
			float tempY = (i - i % 7) / 7 * guiRes.rects[18].height;
			rectAllDays[i] = new Rect(guiRes.rects[18].x + tempX, guiRes.rects[18].y + tempY, 
				                       guiRes.rects[18].width, guiRes.rects[18].height);
		}
		
		rectMonthReward = new Rect[4];
		rectMonthBtn = new Rect[4];
		for(int i=0; i<rectMonthReward.Length; i++)
		{
			// Reward boxes step by rects[28].width from rect 27, while buttons step by
			// rects[2].width from rect 23; e.g. slot 2 box x = rect27.x + 2*rects[28].width.
			float tempX = i * guiRes.rects[28].width;
			rectMonthReward[i] = new Rect(guiRes.rects[27].x + tempX, guiRes.rects[27].y, 
			                    guiRes.rects[27].width, guiRes.rects[27].height);
			tempX = i * guiRes.rects[2].width;
			rectMonthBtn[i] = new Rect(guiRes.rects[23].x + tempX, guiRes.rects[23].y, 
			                    guiRes.rects[23].width, guiRes.rects[23].height);
		}
		
		rectDayReward = new Rect[5];
		rectDayNum = new Rect[5];
		rectDayBtn = new Rect[5];
		rectDayLine = new Rect[5];
		for(int i=0; i<rectDayReward.Length; i++)
		{
			// The five day slots stack downward by rects[51].height, and reward box, day label,
			// button and divider all share the same offset.
			float tempY = i * guiRes.rects[51].height;
			rectDayReward[i] = new Rect(guiRes.rects[50].x, guiRes.rects[50].y +tempY, 
			                    guiRes.rects[50].width, guiRes.rects[50].height);
			rectDayNum[i] = new Rect(guiRes.rects[64].x, guiRes.rects[64].y + tempY, 
			                    guiRes.rects[64].width, guiRes.rects[64].height);
			rectDayBtn[i] = new Rect(guiRes.rects[67].x, guiRes.rects[67].y + tempY, 
			                    guiRes.rects[67].width, guiRes.rects[67].height);
			rectDayLine[i] = new Rect(guiRes.rects[63].x, guiRes.rects[63].y + tempY, 
			                    guiRes.rects[63].width, guiRes.rects[63].height);
		}
    }

    /**
     * 释放该GUI的资源
     * */
    private void Free() 
	{
		// Releases everything Init loaded and any fly icons or strings still queued in Graphics.
		texSign = null;
		texSpecial = null;
        if (guiRes != null)
        {
            guiRes.Free();
            guiRes = null;
        }
        gdata = null;
		
		CommonTexture2.LoadSelectFrameSquare(false);
		Resources.UnloadAsset(texLightBox);
		Resources.UnloadAsset(texGrayBox);
		Resources.UnloadAsset(texFlashing);
		Graphics.FreeFlyIconAndString();
		// The helper entry's twinkle on the fight GUI is switched off only when
		// CheckIfNeedFlashing reports nothing for today.
		if(!Control.dailyLoginManager.CheckIfNeedFlashing(DailyLoginManager.iCurDay))
			Control.fightGUI.HandleMultiTwinkler(FightGUI.Func.xiaozhushou, false, 1);
    }

    /**
     * 打开该GUI
     * */
    public void Open()
    {
        gdata.isShow = true;
    }

    /**
     * 关闭该GUI
     * */
    public void Close()
    {
        Free();
    }

    /**
     * 该GUI的动作处理
     * */
    public void Action() 
	{
		// A left press outside both the description button and the overlay hides the overlay;
		// presses inside them are left to the button.
		if(!ReferenceEquals(gdata, null) && gdata.isFocus && Control.inputManager.GetMouseButtonDown(0))
		{
			Vector2 vec = Control.inputManager.GetTruePosition();
			if(!rectShowDesA.Contains(vec) && !rectShowDesB.Contains(vec))
				isShowDes = false;
		}
    }

    /**
     * 该GUI的绘制
     * */
    public void Draw()
    {
        if (!ReferenceEquals(gdata, null) && gdata.isShow)
        {
            ShowArea();
        }
    }
	
	//整体界面显示
	private void ShowArea()
	{
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
		GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
		
		GUI.DrawTexture(guiRes.rects[12], guiRes.images[12]); // 星期
        GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
        GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
        GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
        GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
        GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
		
		GUI.DrawTexture(guiRes.rects[13], guiRes.images[54]); // 每行的分割线
		
		GUI.DrawTexture(guiRes.rects[15], guiRes.images[15]); // 区域
		GUI.DrawTexture(guiRes.rects[16], guiRes.images[16]);
		// Day i+1 is placed at grid index iFirstDayWeek + i; e.g. iFirstDayWeek 3, day 10 (i=9)
		// lands at index 12, row 1 column 5. iFirstDayWeek + iMonthDayCount must not exceed 42.
		if(!ReferenceEquals(DailyLoginManager.aLoginDays, null))
		{
			// 显示月签到日期
			for(int i=0; i<DailyLoginManager.iMonthDayCount; i++)
			{
				int index = DailyLoginManager.iFirstDayWeek + i;
				
				if(DailyLoginManager.aLoginDays[i].isSign)
		        	GUI.DrawTexture(rectAllDays[index], texSign);
				// The special mark is drawn after the sign mark, so it shows on top when both
				// apply.
				if(DailyLoginManager.aLoginDays[i].iFlag == 1)
					GUI.DrawTexture(rectAllDays[index], texSpecial);
				
				if(index%7==0 || index%7==6) // 周日及周六的日期为红色
				    GUI.Label(rectAllDays[index], string.Empty + (i+1), CommonText.str18middleStyles[9]);
				else
				    GUI.Label(rectAllDays[index], string.Empty + (i+1), CommonText.str18middleStyles[2]);
			}
		}

        GUI.DrawTexture(guiRes.rects[10], guiRes.images[10]); // 显示月签到文字
		GUI.Label(guiRes.rects[20], 
			string.Format("{0}月已累计签到 <color=green>{1}</color> 天，加油哦！", 
				          DailyLoginManager.iCurMonth, DailyLoginManager.iTotalSignDays), 
			CommonText.str18middleStyles[0]);
		
		// Month slots past the array's end are skipped, and an array longer than four shows only
		// its first four. iFlag 0 draws a grey box with an inert claimed button, 1 a flashing box
		// whose button fires event 0, 2 a lit box with an inert button showing iLoginDays, or "全勤"
		// once iLoginDays reaches iMonthDayCount (e.g. 31 in a 30-day month).
		if(!ReferenceEquals(DailyLoginManager.aMonthLoginRewards, null))
		{
			for(int i=0; i<rectMonthReward.Length; i++)
			{
				if(i > DailyLoginManager.aMonthLoginRewards.Length-1)
					continue;
				
				GUI.DrawTexture(rectMonthReward[i], guiRes.images[27]); // 奖励背景
				if(DailyLoginManager.aMonthLoginRewards[i].iFlag == 0)
				{
					GUI.DrawTexture(rectMonthReward[i], texGrayBox); // 只有灰色奖励箱子
					GUI.Button(rectMonthBtn[i], "已领取", CommonStyle.buttonGrayStyle2);
				}
				else if(DailyLoginManager.aMonthLoginRewards[i].iFlag == 1)
				{
					GUI.DrawTexture(rectMonthReward[i], texLightBox); // 有颜色的奖励箱子及其闪烁图
					Graphics.DrawFlashTexture(rectMonthReward[i], texFlashing);
					if(GUI.Button(rectMonthBtn[i], "领取", CommonStyle.buttonStyle2))
					{
						iSelectIndex = i;
						GUIEvent(0);
					}
				}
				else if(DailyLoginManager.aMonthLoginRewards[i].iFlag == 2)
				{
					GUI.DrawTexture(rectMonthReward[i], texLightBox); // 只有颜色的奖励箱子及背景
					if(DailyLoginManager.aMonthLoginRewards[i].iLoginDays < DailyLoginManager.iMonthDayCount) // 如果领取的奖励 未达到月签到天数
					    GUI.Button(rectMonthBtn[i], DailyLoginManager.aMonthLoginRewards[i].iLoginDays + "天", CommonStyle.buttonGrayStyle2);
					else
						GUI.Button(rectMonthBtn[i], "全勤", CommonStyle.buttonGrayStyle2);
				}
				// 点击显示奖励
				if(GUI.Button(rectMonthReward[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
				{
					iSelectIndex = i;
					GUIEvent(1);
					// Set after GUIEvent, which clears rectSelect, so the frame marks this slot
					// even when the event was rejected.
					rectSelect = rectMonthReward[i];
				}
			}
		}
		
		// 签到按钮
		if(!ReferenceEquals(DailyLoginManager.aLoginDays, null) && !DailyLoginManager.aLoginDays[DailyLoginManager.iCurDay -1].isSign)
		{
			// Today's entry is at iCurDay - 1 because iCurDay counts from 1; if aLoginDays is null
			// or today is signed, an inert grey button is drawn instead.
			if(GUI.Button(guiRes.rects[69], "签到", CommonStyle.buttonGreenStyle2))
				GUIEvent(2);
		}
		else
			GUI.Button(guiRes.rects[69], "签到", CommonStyle.buttonGrayStyle2);
		
		if(GUI.Button(guiRes.rects[22], "说明", CommonStyle.buttonStyle2))
			GUIEvent(3);
		
		GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]); // 显示连续签到文字
        GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);
		// Same flag handling as the month slots, with events 4 (claim) and 5 (popup); flag 2 shows
		// an inert grey "领取".
		if(!ReferenceEquals(DailyLoginManager.aDailyLoginRewards, null))
		{
			for(int i=0; i<rectDayReward.Length; i++)
			{
				if(i > DailyLoginManager.aDailyLoginRewards.Length-1)
					continue;
				
				GUI.DrawTexture(rectDayReward[i], guiRes.images[27]);
				if(DailyLoginManager.aDailyLoginRewards[i].iFlag == 0)
				{
					GUI.DrawTexture(rectDayReward[i], texGrayBox);
					GUI.Button(rectDayBtn[i], "已领取", CommonStyle.buttonGrayStyle2);
				}
				else if(DailyLoginManager.aDailyLoginRewards[i].iFlag == 1)
				{
					GUI.DrawTexture(rectDayReward[i], texLightBox);
					Graphics.DrawFlashTexture(rectDayReward[i], texFlashing);
					if(GUI.Button(rectDayBtn[i], "领取", CommonStyle.buttonStyle2))
					{
						iSelectIndex = i;
						GUIEvent(4);
					}
				}
				else if(DailyLoginManager.aDailyLoginRewards[i].iFlag == 2)
				{
					GUI.DrawTexture(rectDayReward[i], texLightBox);
					GUI.Button(rectDayBtn[i], "领取", CommonStyle.buttonGrayStyle2);
				}
				
				// A divider goes under every slot but the last.
				if(i < rectDayReward.Length -1)
					GUI.DrawTexture(rectDayLine[i], guiRes.images[14]);
				GUI.Label(rectDayNum[i], (i+1) + "天", CommonText.str18middleStyles[2]);
				
				if(GUI.Button(rectDayReward[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
				{
					iSelectIndex = i;
					GUIEvent(5);
					rectSelect = rectDayReward[i];
				}
			}
		}
		
		// Drawn after all slots so the frame covers them; after a reset its zero size shows
		// nothing.
		GUI.DrawTexture(rectSelect, CommonTexture2.SelectFrameSquare);
		// Renders strings queued by FlyGetRewardString.
		Graphics.DrawFlyString();
		
		// Drawn last so the rules overlay covers the rest of the panel.
		if(isShowDes)
		{
			GUI.DrawTexture(guiRes.rects[31], guiRes.images[46]);
			GUI.DrawTexture(guiRes.rects[32], guiRes.images[12]);
	        GUI.DrawTexture(guiRes.rects[33], guiRes.images[52]);
	        GUI.DrawTexture(guiRes.rects[34], guiRes.images[53]);
	        GUI.DrawTexture(guiRes.rects[35], guiRes.images[49]);
			GUI.DrawTexture(guiRes.rects[36], guiRes.images[47]);
	        GUI.DrawTexture(guiRes.rects[37], guiRes.images[57]);
	        GUI.DrawTexture(guiRes.rects[38], guiRes.images[55]);
	        GUI.DrawTexture(guiRes.rects[39], guiRes.images[54]);
			
			GUI.Label(guiRes.rects[25], "说明：", CommonText.str18leftStyles[14]);
			GUI.Label(guiRes.rects[6], "1.点击【签到】按钮即可完成当天的签到。", CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[7], "2.签到总天数到达一定天数时可以领取丰富奖励。", CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[8], "3.带星的日期表示特殊日期，在这些日期签到可以获得额外奖励。", CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[9], "4.签到天数和奖励按月计算，每到下一个月将会重置签到天数和奖励；", CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[11], "若上个月有未领取的签到奖励，到达下个月将无法领取；", CommonText.str18leftStyles[2]);
			GUI.Label(guiRes.rects[21], "签到的同时记得要把奖励领完再退出哦！", CommonText.str18leftStyles[2]);
		}
	}

    /**
     * 获得当前按下的按钮id
     * */
    public int CurrentClickButton()
    {
        return 0;
    }

    /**
     * 绘制提示
     * */
    public void DrawHintBox(Rect targetposition, bool showme, HintType type)
    {

    }

    /**
     * 获得GUI数据
     * */
    public GuiData GetGUIData()
    {
        return gdata;
    }

    /**
     * button事件
     * */
    public void GUIEvent(int eventType)
    {
        // The status type is stored first; the event then stops unless the panel has focus and
        // inputManager.GetState() is true.
        Control.guiManager.currentGUIStatusType = eventType;
		if(!gdata.isFocus || !Control.inputManager.GetState())
			return;
		
		// Any open reward popup or tip is closed so at most one popup belongs to this panel.
		Control.guiManager.CloseGUI(GUIDef.GUI_RewardInfoGUI);
		Control.guiManager.CloseGUI(GUIDef.GUI_TipsInfoGUI);
		
		if(eventType != 3)
			isShowDes = false;
		rectSelect = new Rect();
		if(eventType == 0)
		{
			// Events: 0 claim month reward, 1 month popup, 2 sign, 3 show rules, 4 claim daily
			// reward, 5 daily popup. Claims pass the slot's iLoginDays as a byte.
			iSelectRewardIndex = iSelectIndex;
			Control.dailyLoginManager.GetMonthLoginReward(true, (byte)DailyLoginManager.aMonthLoginRewards[iSelectRewardIndex].iLoginDays, null);
		}
		else if(eventType == 1)
		{
			Control.audioManager.PlayUISound("ui/sg_yx_dianji", false); // 点击月签到奖励图标
			iSelectRewardIndex = iSelectIndex;
			// Popup x is the slot's right edge in screen space; e.g. host 100 + SonGUIRect 20 +
			// slot x 300 + width 64 = 484.
			int x = (int)(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + rectMonthReward[iSelectIndex].x + rectMonthReward[iSelectIndex].width);
			int iDays = DailyLoginManager.aMonthLoginRewards[iSelectRewardIndex].iLoginDays;
			RewardInfoGUI gui = new RewardInfoGUI(rectMonthReward[iSelectIndex].width, string.Format("签到{0}天奖励", iDays));
			gui.SetShowContent(DailyLoginManager.aMonthLoginRewards[iSelectRewardIndex], x);
			Control.guiManager.OpenGUI(gui);
		}
		else if(eventType == 2)
		{
			Control.dailyLoginManager.HandleSign(true, null);
		}
		else if(eventType == 3)
		{
			// Event 3 only shows the overlay; a second click leaves it shown and plays no sound.
			if(!isShowDes)
			{
				Control.audioManager.PlayUISound("ui/sg_yx_dianji", false); // 点击说明
				isShowDes = true;
			}
		}
		else if(eventType == 4)
		{
			iSelectRewardIndex = iSelectIndex;
			Control.dailyLoginManager.GetDailyLoginReward(true, (byte)DailyLoginManager.aDailyLoginRewards[iSelectRewardIndex].iLoginDays, null);
		}
		else if(eventType == 5)
		{
			Control.audioManager.PlayUISound("ui/sg_yx_dianji", false); // 点击连续签到奖励图标
			iSelectRewardIndex = iSelectIndex;
			int x = (int)(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + rectDayReward[iSelectIndex].x + rectDayReward[iSelectIndex].width);
			// The daily popup title uses the slot number i+1, while the month popup uses the
			// reward's iLoginDays.
			RewardInfoGUI gui = new RewardInfoGUI(rectDayReward[iSelectIndex].width, string.Format("登录{0}天奖励", iSelectRewardIndex + 1));
			gui.SetShowContent(DailyLoginManager.aDailyLoginRewards[iSelectRewardIndex], x);
			Control.guiManager.OpenGUI(gui);
		}
    }

    /**
     * 设置焦点
     * */
    public void SetFoucs(bool ok)
    {
        gdata.isFocus = ok;
    }
	
	/// <summary>
	/// iType 0 flies the month reward text, 1 the daily one; other values do nothing. The text
	/// starts at the slot saved in iSelectRewardIndex by the last accepted claim, in a rect three
	/// slots wide.
	/// </summary>
	public void FlyGetRewardString(int iType, int iDays)
	{
		if(iType == 0)
		{
		    Rect rect = new Rect(rectMonthReward[iSelectRewardIndex].x, rectMonthReward[iSelectRewardIndex].y, 
                      3 * rectMonthReward[iSelectRewardIndex].width, rectMonthReward[iSelectRewardIndex].height);
		    Graphics.AddStringReadyToFly(DailyLoginManager.aMonthLoginRewards[iSelectRewardIndex].TipsForPerLine(), 
		                                 gdata, rect, 2, 0, null);
		}
		else if(iType == 1)
		{
		    Rect rect = new Rect(rectDayReward[iSelectRewardIndex].x, rectDayReward[iSelectRewardIndex].y, 
                      3 * rectDayReward[iSelectRewardIndex].width, rectDayReward[iSelectRewardIndex].height);
		    Graphics.AddStringReadyToFly(DailyLoginManager.aDailyLoginRewards[iSelectRewardIndex].TipsForPerLine(), 
		                                 gdata, rect, 2, 0, null);
		}
	}
	
	/// <summary>
	/// Checks in order for a claimable month reward, a claimable daily reward, then an unsigned
	/// today; the first hit opens one QuestionGUI with a CloseHelperGUIQuestion and returns false.
	/// It returns true when none apply, including when the arrays are null.
	/// </summary>
	public bool CanCloseThisUI()
	{
		if(!ReferenceEquals(DailyLoginManager.aMonthLoginRewards, null))
		{
			for(int i=0; i<DailyLoginManager.aMonthLoginRewards.Length; i++)
			{
				if(DailyLoginManager.aMonthLoginRewards[i].iFlag == 1)
				{
					CloseHelperGUIQuestion question = new CloseHelperGUIQuestion();
					QuestionGUI gui = new QuestionGUI("您还有月签到奖励尚未领取，是否确定退出？",question, CommonText.str18middleStyles[2], -1f);
					Control.guiManager.OpenGUI(gui);
					return false;
				}
			}
		}
		
		if(!ReferenceEquals(DailyLoginManager.aDailyLoginRewards, null))
		{
			for(int i=0; i<DailyLoginManager.aDailyLoginRewards.Length; i++)
			{
				if(DailyLoginManager.aDailyLoginRewards[i].iFlag == 1)
				{
					CloseHelperGUIQuestion question = new CloseHelperGUIQuestion();
					QuestionGUI gui = new QuestionGUI("您还有连续登录奖励尚未领取，是否确定退出？",question, CommonText.str18middleStyles[2], -1f);
					Control.guiManager.OpenGUI(gui);
					return false;
				}
			}
		}
		
		// 判断今天是否已经签到
		if(!ReferenceEquals(DailyLoginManager.aLoginDays, null) && !DailyLoginManager.aLoginDays[DailyLoginManager.iCurDay -1].isSign)
		{
			CloseHelperGUIQuestion question = new CloseHelperGUIQuestion();
			QuestionGUI gui = new QuestionGUI("您今日还未进行签到，是否确定退出？",question, CommonText.str18middleStyles[2], -1f);
			Control.guiManager.OpenGUI(gui);
			return false;
		}
		
		return true;
	}
}

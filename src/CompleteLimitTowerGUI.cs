/*
 * Shows the result panel after a limit tower run: clear time, best time, money, experience, a star
 * rating that lights up one star at a time, and up to five reward cards the player flips. The
 * static InitAttribute parses the server result into static fields, and it must run before Init,
 * which reads iAppraisal and awardData to lay out the panel. Each frame Action moves through fixed
 * stages, ending each with an early return: the star pulse, then a 4 second face-up preview and a
 * shuffle, then a flop countdown and a close countdown. Window draws the panel, and card clicks go
 * through GUIEvent to a flop request. HandleFlopCard applies the server's answer, and Close frees
 * the icons and clears the singleton.
 */
using UnityEngine;

public class CompleteLimitTowerGUI : IGUI 
{
	/// <summary>
	/// Countdown that CloseSelf gives the fight GUI when the scene exits on its own.
	/// </summary>
	public const float AUTO_EXIT_TIME = 60;
	private GuiData guiData;
	
	GUIResource guiRes;
	
	/// <summary>
	/// These fields are static so InitAttribute can fill them before any instance exists; Close
	/// clears only awardData and the singleton.
	/// </summary>
	private static string strAppAndFlopTime = null; // 评分和翻牌
	private static string strCurrCompleteTime = null; // 本次通关时间
	private static string strBestCompleteTime = null; // 最佳通关时间
	private static int iAppraisal;			// 评价
		
	private static int iFreeFlopTime;		// 免费翻牌次数
	private static int iPayFlopTime;		// 付费翻牌次数
	private static int iGetExp;				// 获得的经验
	private static int iGetMoney;			// 获得的金钱
	private static int iFlopGoldenIngot;	// 翻牌消耗的金元宝

	/// <summary>
	/// One reward card. The curr* rects and pivot hold the animated position. The fMin* values are
	/// slot 0 positions and the fMax* values are this card's own slot, and they bound the shuffle
	/// slide.
	/// </summary>
	private class Award
	{
		public int iAwardID;				// AwardId
		public Texture2D icon;				// icon
		public string strIcon;				// icon strIcon
		public string strName;				// 名字
		public int iCount;					// 数量
		public int iQuality;				// 质量
		public bool isOpenState;			// 是否打开状态
		public AwardState state;			// 发奖状态
		public float fDuration;				// 打开状态的持续时间
		public string strOpenTips;			// 打开时的提示信息
		public bool hadGetAward;			// 是否已经翻过这个牌
		public bool waitForFlopResult;		// 正在请求翻牌结果
		
		public Rect currIconsRect;
		public Rect currCountRect;
		public Rect currNameRect;
		public Rect currBgRect;
		public Vector2 currPivot;
		public float fMinIconRectX;
		public float fMinBgRectX;
		public float fMinCountRectX;
		public float fMinNameRectX;
		public float fMinPivotRectX;
		public float fMaxIconRectX;
		public float fMaxBgRectX;
		public float fMaxCountRectX;
		public float fMaxNameRectX;
		public float fMaxPivotRectX;
		/// <summary>
		/// Distance from slot 0 to this card's slot. Moving at deltaTime times this width takes
		/// about 1 second, the same time the scale takes to run from 1 to 0 at rate 1.
		/// </summary>
		public float fMoveWidth;
		/// <summary>
		/// Horizontal scale applied around currPivot to fake a card turning over.
		/// </summary>
		public float fCurrScaleX = 1.0f;
		public bool canOpen = true;			// 是否可以再次打开
		
	};
	
	/// <summary>
	/// Normal path is EShow to EShuffle to EWaitForClick. ECloseToOpen is set by HandleFlopCard and
	/// also ends in EWaitForClick.
	/// </summary>
	enum AwardState
	{
		EShow = 1,				// 显示
		EShuffle = 2,			// 洗牌
		ECloseToOpen = 3,		// 扣到开
		EWaitForClick = 4,		// 等待点击
	};
	

	/// <summary>
	/// -1 means stopped. Both timers are armed only when the star pulse ends.
	/// </summary>
	private float fFlopTime;						// 翻牌倒计时
	private bool needAutoFlop;						// 自动翻牌
	private float fAutoClose;						// 回去倒计时
	
	/// <summary>
	/// Index of the star now pulsing, or -1 for none. After the last star it gets +100, so the "i
	/// &lt; iCurScaleApp" test in Window keeps every earned star filled.
	/// </summary>
	private int iCurScaleApp;						// 当前正在闪倍数评价
	private float fCurScale;						// 当前的尺寸
	private Vector2 appPivot;						// 缩放点
	private float lastTime;
	
	
	private bool isFinishShowApp;					// 是否完成了评价
	private bool isFinishShuffle;					// 是否完成了洗牌动画
	private int iFinishShuffleCount;				// 完成洗牌的数量
	/// <summary>
	/// Card index set by the invisible button in Window just before GUIEvent(2) reads it.
	/// </summary>
	private byte iClickCard;						// 玩家点了哪张牌
	private Rect[] awardIconsRect;				    // 奖励图标的Rect	
	private Rect[] awardCountRect;				    // 奖励个数Rect
	private Rect[] awardNameRect;					// 奖励名字
	private Rect[] awardBgRect;						// 奖励背景的Rect
	private Vector2[] awardPivot;					// 奖励进场的缩放点
	/// <summary>
	/// Only feeds the preview countdown label; each card's own fDuration drives its state change.
	/// </summary>
	private float fShowTime; 					    // 洗牌时间
 	private Rect[] apprStarRect;				    // 评价星级Rect	
	
	
	private static CompleteLimitTowerGUI completeFubenGUI;
	private static string strFubenName;
	private static Award[] awardData;	
	
	/// <summary>
	/// -1 means idle. It starts at 0, so the first Action pass after the shuffle runs
	/// ResetWaitForFlopResult once, which sets it to -1.
	/// </summary>
	private float fWaitForFlopResult;
	
	private CompleteLimitTowerGUI(){}
	
    /// <summary>
    /// Lazy singleton. Close nulls completeFubenGUI, so the next call builds a fresh instance that
    /// needs Init again.
    /// </summary>
    public static CompleteLimitTowerGUI Instance()
    {
        if (completeFubenGUI == null)
        {
            completeFubenGUI = new CompleteLimitTowerGUI();
        }

        return completeFubenGUI;
    }
	
	/// <summary>
	/// Reads the message in a fixed order: appraisal byte, current and best time ints, exp, money,
	/// free and paid flop bytes, flop cost int, a short card count, then per card id, name, icon,
	/// quality byte and count. The order must match the sender.
	/// </summary>
	public static void InitAttribute(Message reMsg)
	{
		strFubenName = string.Format("通关<color=yellow>{0}</color>",Control.sceneManager.sceneName);

		iAppraisal = reMsg.GetByte();
		
		int currCompleteTime = reMsg.GetInt();
		int bestCompleteTime = reMsg.GetInt();			
		
		// The best time from the message is read only to advance the message position; it is
		// replaced by the stored record for this scene.
		bestCompleteTime = ChooseLimitTowerGUI.GetCrossingBestTime(SceneManager.serverSceneID);
		// A record of 0 or less means none, so the current time is highlighted. Otherwise the
		// faster time gets the colour. Example: current 95 and best 80 highlight the best; current
		// 70 and best 80 highlight the current.
		if(bestCompleteTime <= 0)
		{
			strCurrCompleteTime = string.Format("本次通关时间:<color={0}>{1}</color>",
				CommonText.strTextColors[3],Utils.IntTimeFormate(currCompleteTime));
			strBestCompleteTime = string.Format("最佳通关时间:无记录" ) ;
		}
		else
		{
			if(currCompleteTime > bestCompleteTime)
			{
				strCurrCompleteTime = string.Format("本次通关时间:{0}",
					Utils.IntTimeFormate(currCompleteTime));
				strBestCompleteTime = string.Format("最佳通关时间:<color={0}>{1}</color>",
					CommonText.strTextColors[3],Utils.IntTimeFormate(bestCompleteTime));
			}
			else
			{
				strCurrCompleteTime = string.Format("本次通关时间:<color={0}>{1}</color>",
					CommonText.strTextColors[3],Utils.IntTimeFormate(currCompleteTime));
				strBestCompleteTime = string.Format("最佳通关时间:{0}",
					Utils.IntTimeFormate(bestCompleteTime) );
			}
		}
		
		iGetExp = reMsg.GetInt();
		iGetMoney = reMsg.GetInt();
		
		iFreeFlopTime = reMsg.GetByte();
		iPayFlopTime = reMsg.GetByte();	

		iFlopGoldenIngot = reMsg.GetInt();

		// Each count shows yellow when above zero and red at zero.
		strAppAndFlopTime = string.Format("<color=yellow>{0}星</color>评分获得<color={1}>{2}</color>次免费翻牌机会<color={3}>{4}</color>次付费翻牌机会",
			iAppraisal,
			iFreeFlopTime > 0 ? "yellow" : "red",
			iFreeFlopTime,
			iPayFlopTime > 0 ? "yellow" : "red",
			iPayFlopTime);								
		
		//奖励物品
		int awardCount = reMsg.GetShort();
		// The count may be above five. The extra cards get data and icons but no slot layout, and
		// Window draws only the first five.
		awardData = new Award[awardCount];
		for(int i = 0;i < awardCount;++i)
		{
			awardData[i] = new Award();
			awardData[i].iAwardID = reMsg.GetInt();
			awardData[i].strName = reMsg.GetString();	
			awardData[i].strIcon = reMsg.GetString();	
			awardData[i].iQuality = reMsg.GetByte();
			awardData[i].iCount = reMsg.GetInt();
			// Quality is clamped to 1..7 because Window uses it as an index into
			// CommonText.str14middleStyles.
			awardData[i].iQuality = Mathf.Clamp(awardData[i].iQuality,1,7);
			
			awardData[i].state = AwardState.EShow;
			// Four seconds face-up before shuffling, matching fShowTime in Init.
			awardData[i].fDuration = (float)4.0;
			awardData[i].isOpenState = true;
			awardData[i].strOpenTips = string.Format("<color={0}>免费</color>开启", CommonText.strTextColors[3]);
		}
		// Runs after the best time was read, so the comparison above uses the previous record.
		ChooseLimitTowerGUI.ModifyCrossingState(SceneManager.serverSceneID,(byte)iAppraisal,currCompleteTime);
	}
	
	public void Init()
	{
		guiData = new GuiData();
		guiData.isShow = false;
		guiData.id = GUIDef.GUI_CompleteLimitTowerGUI;
		guiData.isSingleUI = true;
		
		guiRes = new GUIResource("CompleteLimitTowerGUI", true, -1, -1);		
		// Insets the window by 2 scaled pixels on each side of the resource bounds.
		guiData.width = (int)(guiRes.width - 2f * Utils.scaleX);
		guiData.height = (int)(guiRes.height - 2f * Utils.scaleY);
		guiData.x = (int)(guiRes.ox + 2f * Utils.scaleX);
		guiData.y = (int)(guiRes.oy + 2f * Utils.scaleY);
		
		
		// 取得评价星级RECT
		apprStarRect = new Rect[5];
		apprStarRect[0] = guiRes.rects[8];
		apprStarRect[1] = guiRes.rects[7];
		apprStarRect[2] = guiRes.rects[10];
		apprStarRect[3] = guiRes.rects[11];
		apprStarRect[4] = guiRes.rects[23];
		
		// 计算5个奖励图标的Rect
		awardBgRect = new Rect[5];
		awardIconsRect = new Rect[5];
		awardNameRect = new Rect[5];
		awardCountRect = new Rect[5];
		awardPivot = new Vector2[5];
		// Builds five slots by shifting the base rects right by i times the width of rects[25].
		// Each pivot is the centre of its background rect and is used for the flip scaling.
		for(int i = 0;i < 5;++i)
		{
			awardBgRect[i] = guiRes.rects[1];
			awardIconsRect[i] = guiRes.rects[29];
			awardNameRect[i] = guiRes.rects[64];
			awardCountRect[i] = guiRes.rects[42];
			
			awardBgRect[i].x += i * guiRes.rects[25].width;
			awardIconsRect[i].x += i * guiRes.rects[25].width;
			awardNameRect[i].x += i * guiRes.rects[25].width;
			awardCountRect[i].x += i * guiRes.rects[25].width;
			awardPivot[i] = new Vector2(awardBgRect[i].x + awardBgRect[i].width * 0.5f,awardBgRect[i].y + awardBgRect[i].height * 0.5f);
		}
		
		iCurScaleApp = -1;	
		fAutoClose = -1;
		fFlopTime = -1;
		lastTime = Time.time;
		// With a rating, star 0 starts pulsing. With rating 0 the countdowns start at once.
		if(iAppraisal > 0)
		{
			iCurScaleApp = 0;
			appPivot = new Vector2(apprStarRect[iCurScaleApp].x + apprStarRect[iCurScaleApp].width / 2,apprStarRect[iCurScaleApp].y
								+ apprStarRect[iCurScaleApp].height / 2);
			// Any value above 1 marks the pulse as active; the first Action call replaces it with
			// the eased value.
			fCurScale = 2.0f;
		}
		else
		{
			fAutoClose = 10.0f;
			fFlopTime = 90.0f;
			isFinishShowApp = true;
		}
			
		
		needAutoFlop = true;
		if(awardData != null)
		{
			for(int i = 0;i < awardData.Length;++i)
			{
				awardData[i].icon = Resource.GetIcon(awardData[i].strIcon,60,60);
				if(i < 5)
				{
					awardData[i].currIconsRect = awardIconsRect[i];
					awardData[i].currBgRect = awardBgRect[i];
					awardData[i].currCountRect = awardCountRect[i];
					awardData[i].currNameRect = awardNameRect[i];
					awardData[i].currPivot = awardPivot[i];
					// Example: slot pitch 100 and card 3 give fMoveWidth 300, Min x at slot 0 and
					// Max x at slot 3.
					awardData[i].fMoveWidth = guiRes.rects[25].width * i;
					awardData[i].fMinBgRectX = awardBgRect[0].x;
					awardData[i].fMinIconRectX = awardIconsRect[0].x;
					awardData[i].fMinNameRectX = awardNameRect[0].x;
					awardData[i].fMinCountRectX = awardCountRect[0].x;
					awardData[i].fMinPivotRectX = awardPivot[0].x;
					
					awardData[i].fMaxBgRectX = awardBgRect[i].x;
					awardData[i].fMaxIconRectX = awardIconsRect[i].x;
					awardData[i].fMaxNameRectX = awardNameRect[i].x;
					awardData[i].fMaxCountRectX = awardCountRect[i].x;
					awardData[i].fMaxPivotRectX = awardPivot[i].x;
				}
			}
			fShowTime = 4.0f;
		}
		// Name display is turned off here and turned back on in CloseSelf.
		Config.isDisableShowName = true;

		strFubenName = string.Format("通关<color=yellow>{0}</color>",Control.sceneManager.sceneName);
		// Hides the fight HUD and joystick; Close restores both.
		Control.fightGUI.HideAllUI = true;
		if(InputManager.joySticks != null)
		{
			InputManager.joySticks.SetActive(false);	
		}
	}
	
	public void Open()
	{
		guiData.isShow = true;
		Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_FINISH);
	}
	
	public void Close()
	{
		// FreeIcons must run before awardData is nulled, since it walks awardData to free each
		// icon by name.
		awardIconsRect = null;
		awardCountRect = null;
		apprStarRect = null;
		guiData.isShow = false;
		FreeIcons();
		awardData = null;
		completeFubenGUI = null;
		guiData = null;
		guiRes.Free();
		Control.fightGUI.HideAllUI = false;
		
		if(InputManager.joySticks != null)
		{
			InputManager.joySticks.SetActive(true);	
		}
	}
	
	/// <summary>
	/// Returns c*(t/d)^5 + b. With b=2.5, c=-1.5, d=0.5: t=0 gives 2.5, t=0.25 gives about 2.453,
	/// and t=0.5 gives 1.0, which ends the pulse.
	/// </summary>
	private float QuintEaseIn(float t, float b, float c, float d) 
	{
		float tc = c;
		float td = t/d; 
		t=td;
		return tc*td*t*t*t*t + b;
	}
	
	/// <summary>
	/// Called every frame. Each stage returns early until it is done, so later stages never run
	/// ahead of earlier ones.
	/// </summary>
	public void Action()
	{
		if(guiData == null || !guiData.isShow)
		{
			return;	
		}
		// 闪评价
		if(fCurScale > 1)
		{
			// Uses elapsed time since lastTime, so each star shrinks from 2.5 to 1 over half a
			// second.
			fCurScale = QuintEaseIn(Time.time - lastTime, 2.5f, -1.5f, 0.5f);
			if(fCurScale <= 1)
			{
				iCurScaleApp ++;
				// Moves on while below both the rating and the five star slots. Example: rating 3
				// pulses stars 0, 1 and 2, then index 3 fails the test and the pulse stage ends.
				if(iCurScaleApp < iAppraisal && iCurScaleApp < apprStarRect.Length)
				{
					appPivot = new Vector2(apprStarRect[iCurScaleApp].x + apprStarRect[iCurScaleApp].width / 2,apprStarRect[iCurScaleApp].y
						+ apprStarRect[iCurScaleApp].height / 2);
					fCurScale = 2.0f;
					lastTime = Time.time;
				}
				else
				{
					iCurScaleApp += 100; // 大于最大的星级评价即不显示当前缩放的星级了
					
					// Gives 90 seconds to flip cards, then 10 seconds before the panel closes.
					fAutoClose = 10.0f;
					fFlopTime = 90.0f;
					isFinishShowApp = true;
				}
			}
		}
		
		if(!isFinishShowApp)
		{
			return;
		}
		
		// 洗牌动画
		if(awardData != null)
		{
			foreach(Award award in awardData)
			{
				if(award == null)
				{
					continue;
				}
				
				switch(award.state)
				{
				case AwardState.EShow:
					award.fDuration -= Time.deltaTime;
					if(award.fDuration <= 0)
					{
						award.state = AwardState.EShuffle;
					}
					break;
				case AwardState.EShuffle:
					// First half of the shuffle: the face-up card narrows at rate 1 and slides
					// left toward slot 0, clamped so it never passes it. At scale 0 it turns
					// face-down and snaps to slot 0.
					if(award.isOpenState)
					{
						award.fCurrScaleX -= Time.deltaTime * 1;
						award.currBgRect.x -= Time.deltaTime * (award.fMoveWidth);
						award.currIconsRect.x -= Time.deltaTime * (award.fMoveWidth);
						award.currNameRect.x -= Time.deltaTime * (award.fMoveWidth);
						award.currCountRect.x -= Time.deltaTime * (award.fMoveWidth);
						award.currPivot.x -= Time.deltaTime * (award.fMoveWidth);
						if(award.currBgRect.x < award.fMinBgRectX)
						{
							award.currBgRect.x = award.fMinBgRectX;
						}
						if(award.currIconsRect.x < award.fMinIconRectX)
						{
							award.currIconsRect.x = award.fMinIconRectX;
						}
						if(award.currNameRect.x < award.fMinNameRectX)
						{
							award.currNameRect.x = award.fMinNameRectX;
						}
						if(award.currCountRect.x < award.fMinCountRectX)
						{
							award.currCountRect.x = award.fMinCountRectX;
						}						
						if(award.currPivot.x < award.fMinPivotRectX)
						{
							award.currPivot.x = award.fMinPivotRectX;
						}
						if(award.fCurrScaleX <= 0)
						{
							award.fCurrScaleX = (float)0.01;
							award.isOpenState = false;
							award.currBgRect.x = award.fMinBgRectX;
							award.currCountRect.x = award.fMinCountRectX;
							award.currIconsRect.x = award.fMinIconRectX;
							award.currNameRect.x = award.fMinNameRectX;
							award.currPivot.x = award.fMinPivotRectX;
						}
					}
					else
					{
						// Second half: the face-down card widens and slides back to its own slot,
						// clamped at its Max. At full width it waits for a click and counts toward
						// shuffle completion.
						award.fCurrScaleX += Time.deltaTime * 1;
						award.currBgRect.x += Time.deltaTime * (award.fMoveWidth);
						award.currIconsRect.x += Time.deltaTime * (award.fMoveWidth);
						award.currNameRect.x += Time.deltaTime * (award.fMoveWidth);
						award.currCountRect.x += Time.deltaTime * (award.fMoveWidth);
						award.currPivot.x += Time.deltaTime * (award.fMoveWidth);
						if(award.currBgRect.x > award.fMaxBgRectX)
						{
							award.currBgRect.x = award.fMaxBgRectX;
						}
						if(award.currIconsRect.x > award.fMaxIconRectX)
						{
							award.currIconsRect.x = award.fMaxIconRectX;
						}
						if(award.currNameRect.x > award.fMaxNameRectX)
						{
							award.currNameRect.x = award.fMaxNameRectX;
						}
						if(award.currCountRect.x > award.fMaxCountRectX)
						{
							award.currCountRect.x = award.fMaxCountRectX;
						}
						if(award.currPivot.x > award.fMaxPivotRectX)
						{
							award.currPivot.x = award.fMaxPivotRectX;
						}						
						if(award.fCurrScaleX >= 1)
						{
							award.fCurrScaleX = 1;
							award.state = AwardState.EWaitForClick;
							award.currBgRect.x = award.fMaxBgRectX;
							award.currCountRect.x = award.fMaxCountRectX;
							award.currIconsRect.x = award.fMaxIconRectX;
							award.currNameRect.x = award.fMaxNameRectX;
							award.currPivot.x = award.fMaxPivotRectX;
							iFinishShuffleCount ++;
							// Compared with the full array length, so every card, including any
							// beyond the fifth, must finish its shuffle.
							if(iFinishShuffleCount >= awardData.Length)
							{
								isFinishShuffle = true;
							}
						}
					}
					
					break;
				case AwardState.ECloseToOpen:
					// Flip after a server result, at twice the shuffle speed: 0.5 s to collapse
					// the back, switch to face-up so the new reward shows, then 0.5 s to widen
					// again.
					if(!award.isOpenState) // scale 1 - 0
					{
						award.fCurrScaleX -= Time.deltaTime * 2;
						if(award.fCurrScaleX <= 0)
						{
							award.fCurrScaleX = (float)0.01;
							award.isOpenState = true;
						}
					}
					else // scale 0 - 1
					{
						award.fCurrScaleX += Time.deltaTime * 2;
						if(award.fCurrScaleX >= 1)
						{
							award.fCurrScaleX = 1;
							award.state = AwardState.EWaitForClick;
						}
					}
					break;
				default:
					break;
				}
			}
		}
		
		if(fShowTime > 0)
		{
			fShowTime -= Time.deltaTime;
		}
				
		if(!isFinishShuffle)
		{
			return;
		}
		
		// 翻牌 
		if(guiData.isFocus)
		{
			// The flop timer runs first. At zero it spends the remaining free flips once, and
			// later frames run the close countdown in the else branch.
			if(fFlopTime != -1) // 换牌时间倒计时
			{
				
				fFlopTime -= Time.deltaTime;
				if(fFlopTime <= 0)
				{
					fFlopTime = -1;
					if(needAutoFlop)
					{
						AutoFlop();
					}
				}
			} 
			else if(fAutoClose > 0)
			{
				fAutoClose -= Time.deltaTime;
				if(fAutoClose <= 0)
				{
					fAutoClose = 0;
					CloseSelf();
				}
			}
		}
		
		// Times out a pending flop request so the card can be clicked again.
		if(fWaitForFlopResult != -1)
		{
			fWaitForFlopResult -= Time.deltaTime;
			if(fWaitForFlopResult <= 0)
			{
				ResetWaitForFlopResult();
			}
		}
	}
	
	public void Draw()
	{
		// Draws through the Window callback and keeps this window in front.
		if(guiData != null && guiData.isShow)
		{
			guiData.OnStatus();
			GUI.Window(guiData.id, 
				new Rect(guiData.x, guiData.y, guiData.width, guiData.height), 
				Window,string.Empty,GUIStyle.none);			
			
			GUI.BringWindowToFront(guiData.id);		
		}

		// 不是焦点则绘制模态
		if(!guiData.isFocus)
		{
			FadeInOut.DrawAlpha(new Rect(0,0,Screen.width,Screen.height),-1f);
		}		
	}
	
	void Window(int id)
	{
		GUI.DrawTexture(guiRes.rects[28], guiRes.images[28]);
		GUI.Label(guiRes.rects[16],strCurrCompleteTime,CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[17],strBestCompleteTime,CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[18],string.Format("<color=yellow>金币X{0}</color>",iGetMoney),CommonText.str18leftStyles[2]);
		GUI.Label(guiRes.rects[19],string.Format("<color={0}>经验X{1}</color>", 
				CommonText.strTextColors[3],iGetExp),CommonText.str18leftStyles[2]);

		GUI.DrawTexture(guiRes.rects[237],guiRes.images[237]);
		GUI.DrawTexture(guiRes.rects[13],guiRes.images[237]);
		GUI.DrawTexture(guiRes.rects[14],guiRes.images[237]);
		GUI.DrawTexture(guiRes.rects[15],guiRes.images[237]);
		// 倒计时
		if(isFinishShowApp)
		{
			if(!isFinishShuffle)
			{
				GUI.Label(guiRes.rects[26],"预览倒计时：",CommonText.str18leftStyles[3]);
				GUI.Label(guiRes.rects[27],"" + (int)fShowTime,CommonText.str18leftStyles[2]);
			}
			else if(fFlopTime != -1)
			{
				GUI.Label(guiRes.rects[26],"翻牌倒计时：",CommonText.str18leftStyles[3]);
				GUI.Label(guiRes.rects[27],"" + (int)fFlopTime,CommonText.str18leftStyles[2]);
			}
			else
			{
				GUI.Label(guiRes.rects[26],"关闭倒计时：",CommonText.str18leftStyles[3]);
				GUI.Label(guiRes.rects[27],"" + (int)fAutoClose,CommonText.str18leftStyles[2]);
			}
		}
		
		// 评分
		GUI.Label(guiRes.rects[12],strAppAndFlopTime,CommonText.str18middleStyles[2]);
		
		// fubenName
		GUI.Label(guiRes.rects[20],strFubenName,CommonText.str18middleStyles[2]);
		
		// 评价
		for(int i = 0; i < apprStarRect.Length; ++i)
		{
			GUI.DrawTexture(apprStarRect[i],guiRes.images[8]);
		}
		if(iAppraisal > 0)
		{
			for(int i = 0; i < apprStarRect.Length; ++i)
			{
				// The pulsing star is scaled around its centre. The matrix is restored so later
				// draws are not scaled.
				if(i == iCurScaleApp)
				{
					Matrix4x4 oldMatrix = GUI.matrix;					
					GUIUtility.ScaleAroundPivot(new Vector2(fCurScale,fCurScale),appPivot);				
					GUI.DrawTexture(apprStarRect[i],guiRes.images[7]);
					GUI.matrix = oldMatrix;
				}
				else if(i < iCurScaleApp && i < iAppraisal)
				{
					GUI.DrawTexture(apprStarRect[i],guiRes.images[7]);
				}
			}
		}						
				
		if(awardData != null && awardData.Length > 0) // 金元宝 物品奖励
		{			
			for(int i = 0; i < 5; ++i)
			{
				if(awardData.Length <= i)
				{
					break;
				} 
				
				if(awardData[i] == null)
				{
					continue;
				}
				
				Matrix4x4 oldMatrix = GUI.matrix;
				// Scaling only the x axis around the card's pivot gives the flip look; the matrix
				// is restored after the card.
				GUIUtility.ScaleAroundPivot(new Vector2(awardData[i].fCurrScaleX,1), awardData[i].currPivot);
				if(awardData[i].isOpenState) // 如果是打开状态
				{
					GUI.DrawTexture(awardData[i].currBgRect,guiRes.images[2]);
					GUI.DrawTexture(awardData[i].currIconsRect,guiRes.images[9]);
					if(awardData[i].icon != null)
					{
						GUI.DrawTexture(awardData[i].currIconsRect,awardData[i].icon);
					}					
					GUI.Label(awardData[i].currCountRect,"" + awardData[i].iCount,CommonText.str14rightStyles[2]);
					GUI.DrawTexture(awardData[i].currNameRect,guiRes.images[28]);					
					GUI.Label(awardData[i].currNameRect, awardData[i].strName, CommonText.str14middleStyles[awardData[i].iQuality]);					
					
				}
				else // 如果正在翻牌
				{
					GUI.DrawTexture(awardData[i].currBgRect,guiRes.images[1]);
					
					GUI.DrawTexture(awardData[i].currNameRect,guiRes.images[28]);
					GUI.Label(awardData[i].currNameRect, awardData[i].strOpenTips,CommonText.str14middleStyles[2]);
					
					// An invisible button covers the card back only after the shuffle, and only
					// while the card is openable, not waiting for a reply and not yet flopped.
					if(isFinishShuffle && awardData[i].canOpen 
						&& !awardData[i].waitForFlopResult && !awardData[i].hadGetAward)					
					{
						if(GUI.Button(awardData[i].currBgRect,string.Empty,GUIStyle.none))
						{
							iClickCard = (byte)i;
							GUIEvent(2);					
						}
					}
				}
				
				GUI.matrix = oldMatrix;
				
			}
		}
		else
		{
			// With no rewards, five empty card backs fill the slots.
			for(int i = 0; i < 5; ++i)
			{
				GUI.DrawTexture(awardBgRect[i],guiRes.images[1]);
			}
		}
						
		if(GUI.Button(guiRes.rects[104],"确定",CommonStyle.buttonStyle2))
		{
			GUIEvent(1);
		}
		
	}
	
	/// <summary>
	/// Always returns 0.
	/// </summary>
	public int CurrentClickButton()
	{
		return 0;	
	}
	
	//-------------------------------------------------------------
	public void DrawHintBox(Rect targetposition,bool showme,HintType type)
	{
		
	}
		
	public GuiData GetGUIData()
	{
		return guiData;
	}
	
	public void GUIEvent(int eventType)
	{
		// The event type and touch flag are recorded before the checks, even when the event is
		// then ignored.
		Control.guiManager.currentGUIStatusType = eventType;
		SceneManager.isTouchGUIButton = true;	
		if(!guiData.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		// Input is ignored until both the star pulse and the shuffle are done.
		if(!isFinishShowApp || !isFinishShuffle)
		{
			return;
		}
		switch(eventType)
		{			
		case 1:  // 退出副本
			// Confirm with free flips left spends them, stops the flop timer and gives 5 seconds
			// before closing, instead of closing at once.
			if(iFreeFlopTime > 0)
			{
				AutoFlop();
				fFlopTime = -1;
				fAutoClose = (float)5.0;
			}
			else
			{
				CloseSelf();
			}
			break;
		case 2: // 翻牌
			// 免费翻牌
			if(iFreeFlopTime > 0)
			{
				PlayerManager.wingManager.HandleFlopCard(true,0,iClickCard);				
				return;
			}
			// 付费翻牌
			if(iPayFlopTime > 0)
			{
				// Paid flips open a confirmation dialog that carries the cost and the clicked card
				// index.
				string content = string.Format("确定消耗<color=yellow>金元宝X{0}</color>进行翻牌?",iFlopGoldenIngot);
				QuestionGUI question = new QuestionGUI(content,new PayForFlopCardQuestion(iFlopGoldenIngot,iClickCard));
				Control.guiManager.OpenGUI(question);
				return;
			}
			// 无法翻牌
			Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,"翻牌次数已经用完了!",Color.red));			
			break;
		default:
			break;
		}		
	}
	
	/// <summary>
	/// Sends one free flip request per face-down card, in array order, until a local copy of the
	/// free count runs out. iFreeFlopTime drops only in HandleFlopCard. Example: 2 free flips and
	/// five face-down cards request cards 0 and 1.
	/// </summary>
	private void AutoFlop()
	{
		if(iFreeFlopTime > 0 && awardData != null && awardData.Length > 0)
		{
			int freeFlopTime = iFreeFlopTime;
			for(int i = 0;i < awardData.Length;++i)
			{
				if(!awardData[i].isOpenState)
				{
					PlayerManager.wingManager.HandleFlopCard(true,0,(byte)i);
					freeFlopTime --;
					if(freeFlopTime <= 0)
					{
						break;
					}
				}
			}
			// Cleared so the flop timer cannot trigger a second auto flop.
			needAutoFlop = false;
		}
	}
	
	/// <summary>
	/// When no guide is running, an auto-exit scene gets the 60 second exit countdown; when a guide
	/// is running, the guide advances instead. Then this panel and any info panel close, and a dead
	/// player gets the relive GUI if it is not already open.
	/// </summary>
	private void CloseSelf()
	{
		if(!Control.guideManager.GetState())
		{
			if(Control.sceneManager.isAutoExit)
			{
				Control.fightGUI.fFubenCountDownTime = AUTO_EXIT_TIME;//60
			}
		}
		else
		{
			Control.guideManager.ProcessGuide();
		}
		
		ShowInfoGUI showInfoGUI = (ShowInfoGUI)Control.guiManager.FindGUI(GUIDef.GUI_ShowInfoGUI);
		if(showInfoGUI != null)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_ShowInfoGUI);	
		}
		Control.guiManager.CloseGUI(GUIDef.GUI_CompleteLimitTowerGUI);	
		if(PlayerManager.playerState.IsDead && Control.guiManager.FindGUI(GUIDef.GUI_ReliveGUI) == null)
		{
			// All GUIs are closed before the relive GUI opens.
			Control.guiManager.CloseAllGUI();
			ReliveGUI reliveGUI = new ReliveGUI();
			Control.guiManager.OpenGUI(reliveGUI);
		}
		if(Config.isDisableShowName)
		{
			Config.isDisableShowName = false;
		}
	}
	
	public void SetFoucs(bool ok)
	{
		guiData.isFocus = ok;
	}
	
	/// <summary>
	/// A negative index returns before the timer starts. An out-of-range index still starts the
	/// timer but marks no card.
	/// </summary>
	public void WaitForFlopResult(int index)
	{
		if(index < 0)
		{
			return;
		}
		if(awardData != null && awardData.Length > index && awardData[index] != null)
		{
			awardData[index].waitForFlopResult = true;
		}
		
		// Action counts this down and calls ResetWaitForFlopResult at zero.
		fWaitForFlopResult = (float)NetworkConfig.MSG_DELAY_TIME;
	}
	
	public void ResetWaitForFlopResult()
	{
		// Cards that already received an award keep their flag, so they stay unclickable.
		if(awardData != null)
		{
			foreach(Award award in awardData)
			{
				if(award != null && award.waitForFlopResult && !award.hadGetAward)
				{
					award.waitForFlopResult = false;
				}
			}
		}
		fWaitForFlopResult = -1;
	}
	
	/// <summary>
	/// The reply is a card index byte, gold spent as an int, then the card's data. A positive
	/// amount marks a paid flop, which is deducted locally and recorded.
	/// </summary>
	public void HandleFlopCard(Message reMsg)
	{
		if(reMsg == null)
		{
			return;	
		}
		byte result = reMsg.GetByte();
		int reduceGoldenIngot = reMsg.GetInt();
		bool isPayFlop = false;
		if(reduceGoldenIngot > 0) // 付费翻牌
		{
			isPayFlop = true;
			Control.playerManager.AddOrReducePlayerValue(PlayerManager.EnumPlayerValue.JinYuanBao,-reduceGoldenIngot,1);
			Statistics.UseCoins("金元宝",1,"极限塔付费翻牌",reduceGoldenIngot);
			
		}
		// With an out-of-range index no card data is read, but the counters below still change.
		if(awardData != null && awardData.Length > result)
		{
			if(awardData[result] != null)
			{
				if(awardData[result].icon != null)
				{
					// The old icon is released before its name is overwritten.
					Resource.FreeIcon(awardData[result].strIcon);
				}
				awardData[result].iAwardID = reMsg.GetInt();
				awardData[result].strName = reMsg.GetString();
				awardData[result].strIcon = reMsg.GetString();
				awardData[result].iQuality = reMsg.GetByte();
				awardData[result].iCount = reMsg.GetInt();
				awardData[result].iQuality = Mathf.Clamp(awardData[result].iQuality,1,7);
				// ECloseToOpen starts the flip animation in Action, and hadGetAward blocks further
				// clicks.
				awardData[result].state = AwardState.ECloseToOpen;
				awardData[result].hadGetAward = true;
			}
			else
			{
				awardData[result] = new Award();
				awardData[result].state = AwardState.ECloseToOpen;
				awardData[result].iAwardID = reMsg.GetInt();
				awardData[result].strName = reMsg.GetString();
				awardData[result].iQuality = reMsg.GetByte();
				awardData[result].strIcon = reMsg.GetString();	
				awardData[result].iCount = reMsg.GetInt();			
				awardData[result].iQuality = Mathf.Clamp(awardData[result].iQuality,1,7);
				awardData[result].hadGetAward = true;	
			}
			awardData[result].icon = Resource.GetIcon(awardData[result].strIcon,60,60);
		}
		// Whenever free flips remain, a reply spends one. Example: 1 free and 2 paid drop to 0
		// free, and every card's tip switches to the gold cost.
		if(iFreeFlopTime > 0) // 免费翻牌
		{
			iFreeFlopTime --;
			if(iFreeFlopTime <= 0) // 当免费翻牌用完后
			{
				needAutoFlop = false;
				if(iPayFlopTime > 0) // 如果有可用的付费翻牌
				{
					foreach(Award award in awardData)
					{
						if(award == null)
						{
							continue;
						}
						award.strOpenTips = string.Format("<color=red>{0}金元宝</color>开启", iFlopGoldenIngot);
					}
				}
				else
				{
					// With no paid flips either, every unopened card is locked.
					foreach(Award award in awardData)
					{
						if(award == null || award.hadGetAward)
						{
							continue;
						}
						award.strOpenTips = "<color=red>无法开启</color>";	
						award.canOpen = false;
					}					
				}
			}
		}		
		// Paid replies use up paid flips; at zero every unopened card is locked.
		if(isPayFlop)
		{
			iPayFlopTime --;
			if(iPayFlopTime <= 0)  // 当付费翻牌用完后
			{
				foreach(Award award in awardData)
				{
					if(award == null || award.hadGetAward)
					{
						continue;
					}
					award.strOpenTips = "<color=red>无法开启</color>";
					award.canOpen = false;
				}
			}
		}
		// Rebuilt with the remaining counts.
		strAppAndFlopTime = string.Format("<color=yellow>{0}星</color>评分剩余<color={1}>{2}</color>次免费翻牌机会<color={3}>{4}</color>次付费翻牌机会",
			iAppraisal,
			iFreeFlopTime > 0 ? "yellow" : "red",
			iFreeFlopTime,
			iPayFlopTime > 0 ? "yellow" : "red",
			iPayFlopTime);
	}
	
	
	/// <summary>
	/// Returns -c*(t/d)*((t/d)-2) + b, so t=0 gives b and t=d gives b+c, with the change slowing
	/// near the end.
	/// </summary>
	private float easeIn(float t, float b, float c, float d) {
		float tc = -c;
		float td = t/d; 
		t=td;
		return tc*td*(t-2)+ b;
	}
	
	// free textures
	void FreeIcons()
	{
		// Releases each loaded icon by its strIcon name and clears the reference, so a second call
		// frees nothing twice.
		if(awardData != null)
		{
			for(int i = 0; i < awardData.Length; ++ i)
			{
				if(awardData[i] != null && awardData[i].icon != null)
				{
					Resource.FreeIcon(awardData[i].strIcon);
					awardData[i].icon = null;
				}
			}
		}
	}
}

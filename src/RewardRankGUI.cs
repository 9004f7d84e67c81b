/*
 * Draws the rank-reward panel as a scrollable grid with three slots per row, one per entry of
 * RankManager.RankRewards. Init precomputes slot rects relative to the clip area rects[1] and
 * creates a SliderControl at that area's screen position. While focused, Action reads the vertical
 * offset fSliderY from the slider, and ShowArea uses it to shift the content group. A click counts
 * only when the slider reports IsClick, and it then goes through GUIEvent to GetReward or
 * ViewReward, both of which use iSelectIndex.
 */
using UnityEngine;

public class RewardRankGUI : IGUI
{
	private GUIResource guiRes;

	private GuiData gdata;

	private RewardMainGUI mainGUI;

	/// <summary>
	/// The 0-based index of the last clicked slot, read by GetReward, ViewReward and
	/// FlyGetRewardString.
	/// </summary>
	private int iSelectIndex;

	private int iPerRow = 3;

	private int iRewardCount;

	private Rect rectSelect;

	private Rect[] rectBG;

	private Rect[] rectIcon;

	private Rect[] rectBtn;

	private Rect[] rectTitleBG;

	private Rect[] rectTitleName;

	private SliderControl sliderControl;

	private Rect rectSlider;

	private float fSliderY;

	private float fTotalHeight;

	public RewardRankGUI(RewardMainGUI main)
	{
		mainGUI = main;
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_RewardRankGUI;
		guiRes = new GUIResource("RewardRankGUI", auto: true);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		if (RankManager.RankRewards != null)
		{
			iRewardCount = RankManager.RankRewards.Length;
			rectBG = new Rect[iRewardCount];
			rectIcon = new Rect[iRewardCount];
			rectBtn = new Rect[iRewardCount];
			rectTitleBG = new Rect[iRewardCount];
			rectTitleName = new Rect[iRewardCount];
			for (int i = 0; i < iRewardCount; i++)
			{
				// The column offset is (i % 3) slot widths and the row offset is i / 3 row
				// heights. Each subtracts the clip area's position so rects are relative to the
				// group begun at rects[1]. For example, i = 4 gives column 1, row 1.
				float num = (float)(i % iPerRow) * guiRes.rects[153].width - guiRes.rects[1].x;
				float num2 = (float)((i - i % iPerRow) / iPerRow) * guiRes.rects[153].height - guiRes.rects[1].y;
				rectBG[i] = new Rect(guiRes.rects[30].x + num, guiRes.rects[30].y + num2, guiRes.rects[30].width, guiRes.rects[30].height);
				rectIcon[i] = new Rect(guiRes.rects[151].x + num, guiRes.rects[151].y + num2, guiRes.rects[151].width, guiRes.rects[151].height);
				rectBtn[i] = new Rect(guiRes.rects[95].x + num, guiRes.rects[95].y + num2, guiRes.rects[95].width, guiRes.rects[95].height);
				rectTitleBG[i] = new Rect(guiRes.rects[11].x + num, guiRes.rects[11].y + num2, guiRes.rects[11].width, guiRes.rects[11].height);
				rectTitleName[i] = new Rect(guiRes.rects[18].x + num, guiRes.rects[18].y + num2, guiRes.rects[18].width, guiRes.rects[18].height);
			}
		}
		// Content height is the row count times the row stride, so 7 rewards give ceil(7 / 3) = 3
		// rows. When RankRewards is null, iRewardCount stays 0 and the height is 0.
		fTotalHeight = (int)Mathf.Ceil((float)iRewardCount / (float)iPerRow) * guiRes.rects[153].height;
		// The slider rect is in screen coordinates: main window position plus child area plus clip
		// area offset. It therefore needs the main window's gdata, which RewardMainGUI.Init
		// creates before InitSonGUI.
		rectSlider = new Rect(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[1].x, mainGUI.GetGUIData().y + mainGUI.SonGUIRect.y + guiRes.rects[1].y, guiRes.rects[1].width, guiRes.rects[1].height);
		sliderControl = new SliderControl(rectSlider, Control.inputManager);
	}

	private void Free()
	{
		if (guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
	}

	public void Open()
	{
		gdata.isShow = true;
	}

	public void Close()
	{
		Free();
	}

	public void Action()
	{
		if (gdata != null && gdata.isShow && gdata.isFocus && RankManager.RankRewards != null)
		{
			// The scroll offset updates only while the panel is shown and focused and rewards
			// exist. Otherwise fSliderY keeps its last value.
			fSliderY = sliderControl.SliderUpDown(fTotalHeight, 0f);
		}
	}

	public void Draw()
	{
		if (gdata != null && gdata.isShow)
		{
			ShowArea();
		}
	}

	private void ShowArea()
	{
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
		GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
		GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
		GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
		GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
		GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
		GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
		GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
		if (RankManager.RankRewards == null)
		{
			return;
		}
		GUI.BeginGroup(guiRes.rects[1]);
		// The inner group starts at fSliderY and spans the full content height, so slot rects stay
		// fixed while the whole list moves. The outer group clips it to rects[1].
		GUI.BeginGroup(new Rect(0f, fSliderY, guiRes.rects[1].width, fTotalHeight));
		// The visible area expressed in the inner group's coordinates. It is passed to
		// DrawFlashTexture along with the icon rect shifted by fSliderY.
		Rect area = new Rect(0f, 0f - fSliderY, guiRes.rects[1].width, guiRes.rects[1].height);
		for (int i = 0; i < iRewardCount; i++)
		{
			if (RankManager.RankRewards[i] != null)
			{
				GUI.DrawTexture(rectTitleBG[i], guiRes.images[11]);
				GUI.Label(rectTitleName[i], RankManager.RankRewards[i].strRewardTitle, CommonText.str18leftStyles[0]);
				GUI.DrawTexture(rectBG[i], guiRes.images[30]);
				if (RankManager.RankRewards[i].iFlag == 1)
				{
					if (mainGUI.texLightBox != null)
					{
						GUI.DrawTexture(rectIcon[i], mainGUI.texLightBox);
						Graphics.DrawFlashTexture(area, new Rect(rectIcon[i].x, rectIcon[i].y + fSliderY, rectIcon[i].width, rectIcon[i].height), mainGUI.texFlashing);
					}
					if (GUI.Button(rectBtn[i], "领取", CommonStyle.buttonStyle2) && sliderControl.IsClick)
					{
						iSelectIndex = i;
						GUIEvent(0);
					}
				}
				else if (RankManager.RankRewards[i].iFlag == 0)
				{
					if (mainGUI.texGrayBox != null)
					{
						GUI.DrawTexture(rectIcon[i], mainGUI.texGrayBox);
					}
					GUI.Button(rectBtn[i], "已领取", CommonStyle.buttonGrayStyle2);
				}
				if (GUI.Button(rectIcon[i], string.Empty, CommonStyle.rectEmptyButtonStyle) && sliderControl.IsClick)
				{
					iSelectIndex = i;
					GUIEvent(1);
				}
				continue;
			}
			// A null entry still fills its slot with a placeholder title, label and inert button.
			GUI.DrawTexture(rectTitleBG[i], guiRes.images[11]);
			GUI.Label(rectTitleName[i], "未知奖励", CommonText.str18leftStyles[0]);
			GUI.DrawTexture(rectBG[i], guiRes.images[30]);
			GUI.Label(rectIcon[i], "暂无奖励", CommonText.str18middleStyles[1]);
			GUI.Button(rectBtn[i], "暂无奖励", CommonStyle.buttonGrayStyle2);
		}
		GUI.DrawTexture(rectSelect, CommonTexture2.SelectFrameSquare);
		Graphics.DrawFlyString();
		GUI.EndGroup();
		// The arrow appears only when there is more than one row, that is, more than three
		// rewards. It is drawn outside the scrolled group, so it does not move with the list.
		if (iRewardCount > iPerRow && sliderControl != null)
		{
			sliderControl.DrawFlashingArrow(false);
		}
		GUI.EndGroup();
	}

	public int CurrentClickButton()
	{
		return 0;
	}

	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}

	public GuiData GetGUIData()
	{
		return gdata;
	}

	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		// The status type is recorded even when the event is then ignored. Events act only while
		// this panel is focused and the input manager's state is true.
		if (!gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		Control.audioManager.PlayUISound("ui/sg_yx_dianji");
		Control.guiManager.CloseGUI(GUIDef.GUI_RewardInfoGUI);
		switch (eventType)
		{
		case 0:
			GetReward();
			break;
		case 1:
			ViewReward();
			break;
		}
	}

	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
		// sliderControl must exist, so Init has to run before focus is set.
		sliderControl.SetFoucs(ok);
	}

	public void FlyGetRewardString()
	{
		if (RankManager.RankRewards[iSelectIndex] != null)
		{
			Rect area = new Rect(rectBG[iSelectIndex].x, rectBG[iSelectIndex].y, 2f * rectBG[iSelectIndex].width, rectBG[iSelectIndex].height / 2f);
			Graphics.AddStringReadyToFly(RankManager.RankRewards[iSelectIndex].TipsForPerLine(), gdata, area);
		}
	}

	private void GetReward()
	{
		if (RankManager.RankRewards[iSelectIndex] != null)
		{
			// Claims using the entry's bRankType rather than its slot index.
			RankManager.GetRankRewards(true, RankManager.RankRewards[iSelectIndex].bRankType);
		}
	}

	private void ViewReward()
	{
		// The popup's x also adds the clip area's x, because slot rects are relative to rects[1].
		// The result is the slot's right edge on screen.
		int x = (int)(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + guiRes.rects[1].x + rectBG[iSelectIndex].x + rectBG[iSelectIndex].width);
		rectSelect = rectBG[iSelectIndex];
		RewardInfoGUI rewardInfoGUI = new RewardInfoGUI(rectBG[iSelectIndex].width, RankManager.RankRewards[iSelectIndex].strRewardTitle);
		rewardInfoGUI.SetShowContent(RankManager.RankRewards[iSelectIndex], x);
		Control.guiManager.OpenGUI(rewardInfoGUI);
	}

	public bool IsHaveRewardToGet()
	{
		// True as soon as any non-null entry has iFlag 1.
		if (RankManager.RankRewards != null)
		{
			for (int i = 0; i < RankManager.RankRewards.Length; i++)
			{
				if (RankManager.RankRewards[i] != null && RankManager.RankRewards[i].iFlag == 1)
				{
					return true;
				}
			}
		}
		return false;
	}
}

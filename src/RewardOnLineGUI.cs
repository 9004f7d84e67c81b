/*
 * Draws the online-reward panel inside RewardMainGUI's child area, with one slot per entry of
 * OnLineAwardManager.aOnLineRewards laid out in a single row. Init precomputes the slot rects from
 * template rects, and ShowArea draws each slot according to its iFlag and remaining time. A click
 * goes through GUIEvent, either to claim a round or to open a RewardInfoGUI popup beside the slot.
 * iSelectRound holds the 1-based round of the last click and is shared by GUIEvent and
 * FlyGetRewardString.
 */
using UnityEngine;

public class RewardOnLineGUI : IGUI
{
	private GUIResource guiRes;

	private GuiData gdata;

	private RewardMainGUI mainGUI;

	/// <summary>
	/// This is 1-based: slot i is round i + 1, and array accesses subtract one. It stays 0 until a
	/// slot is clicked.
	/// </summary>
	private int iSelectRound;

	private Rect[] rectBG;

	private Rect[] rectIcon;

	private Rect[] rectTime;

	private Rect[] rectBtn;

	/// <summary>
	/// The highlight frame around the last viewed slot. Before any view it is a zero-size rect.
	/// </summary>
	private Rect rectSelect = default(Rect);

	public RewardOnLineGUI(RewardMainGUI main)
	{
		mainGUI = main;
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_RewardOnLineGUI;
		guiRes = new GUIResource("RewardOnLineGUI", auto: true);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		// With no rewards, the slot arrays stay null and ShowArea draws only the static
		// background.
		if (OnLineAwardManager.aOnLineRewards == null || OnLineAwardManager.aOnLineRewards.Length <= 0)
		{
			return;
		}
		// The slot arrays are sized from the reward count at Init time. ShowArea loops over the
		// array's current length, so it depends on that count not growing after Init.
		int num = OnLineAwardManager.aOnLineRewards.Length;
		rectBG = new Rect[num];
		rectIcon = new Rect[num];
		rectBtn = new Rect[num];
		rectTime = new Rect[num];
		for (int i = 0; i < num; i++)
		{
			// Each slot is shifted right from the template by rects[153].width. For example, with
			// a width of 150, slot 2 sits 300 to the right of slot 0.
			float num2 = (float)i * guiRes.rects[153].width;
			rectBG[i] = new Rect(guiRes.rects[30].x + num2, guiRes.rects[30].y, guiRes.rects[30].width, guiRes.rects[30].height);
			rectIcon[i] = new Rect(guiRes.rects[151].x + num2, guiRes.rects[151].y, guiRes.rects[151].width, guiRes.rects[151].height);
			rectBtn[i] = new Rect(guiRes.rects[95].x + num2, guiRes.rects[95].y, guiRes.rects[95].width, guiRes.rects[95].height);
			rectTime[i] = new Rect(guiRes.rects[13].x + num2, guiRes.rects[13].y, guiRes.rects[13].width, guiRes.rects[13].height);
		}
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
		GUI.DrawTexture(guiRes.rects[2], guiRes.images[2]);
		GUI.DrawTexture(guiRes.rects[3], guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[10], guiRes.images[3]);
		GUI.DrawTexture(guiRes.rects[11], guiRes.images[11]);
		GUI.Label(guiRes.rects[18], "在线奖励", CommonText.str18leftStyles[0]);
		GUI.DrawTexture(guiRes.rects[46], guiRes.images[46]);
		GUI.DrawTexture(guiRes.rects[47], guiRes.images[47]);
		GUI.DrawTexture(guiRes.rects[49], guiRes.images[49]);
		GUI.DrawTexture(guiRes.rects[51], guiRes.images[51]);
		GUI.DrawTexture(guiRes.rects[52], guiRes.images[52]);
		GUI.DrawTexture(guiRes.rects[53], guiRes.images[53]);
		GUI.DrawTexture(guiRes.rects[54], guiRes.images[54]);
		GUI.DrawTexture(guiRes.rects[55], guiRes.images[55]);
		GUI.DrawTexture(guiRes.rects[57], guiRes.images[57]);
		if (OnLineAwardManager.aOnLineRewards == null || rectBG == null)
		{
			return;
		}
		for (int i = 0; i < OnLineAwardManager.aOnLineRewards.Length; i++)
		{
			if (OnLineAwardManager.aOnLineRewards[i] == null)
			{
				continue;
			}
			GUI.DrawTexture(rectBG[i], guiRes.images[30]);
			// iFlag 0 draws the gray box with an inert gray button. iFlag 2 draws the light box
			// with an inert gray button. iFlag 1 draws the light box with the flashing overlay and
			// the only button that raises an event.
			if (OnLineAwardManager.aOnLineRewards[i].iFlag == 0)
			{
				if (mainGUI.texGrayBox != null)
				{
					GUI.DrawTexture(rectIcon[i], mainGUI.texGrayBox);
				}
				GUI.Button(rectBtn[i], "已领取", CommonStyle.buttonGrayStyle2);
			}
			else if (OnLineAwardManager.aOnLineRewards[i].iFlag == 2)
			{
				if (mainGUI.texLightBox != null)
				{
					GUI.DrawTexture(rectIcon[i], mainGUI.texLightBox);
				}
				GUI.Button(rectBtn[i], "等待", CommonStyle.buttonGrayStyle2);
			}
			else if (OnLineAwardManager.aOnLineRewards[i].iFlag == 1)
			{
				if (mainGUI.texLightBox != null)
				{
					GUI.DrawTexture(rectIcon[i], mainGUI.texLightBox);
					// The flash is drawn only when the light box texture is present.
					Graphics.DrawFlashTexture(rectIcon[i], mainGUI.texFlashing);
				}
				if (GUI.Button(rectBtn[i], "领取", CommonStyle.buttonStyle2))
				{
					iSelectRound = i + 1;
					GUIEvent(0);
				}
			}
			// An invisible button over the box opens the info popup whatever the slot's flag is.
			if (GUI.Button(rectIcon[i], string.Empty, CommonStyle.rectEmptyButtonStyle))
			{
				iSelectRound = i + 1;
				GUIEvent(1);
			}
			// A running timer event takes precedence, then the stored seconds. A zero or negative
			// count shows 00:00, except when iFlag is 0, where no time label is drawn.
			if (OnLineAwardManager.aOnLineRewards[i].leftTimeEvent != null)
			{
				GUI.Label(rectTime[i], Utils.TimeFormate(OnLineAwardManager.aOnLineRewards[i].leftTimeEvent.GetSurplusTime()), CommonText.str18middleStyles[10]);
			}
			else if (OnLineAwardManager.aOnLineRewards[i].iOnLineLeftTime > 0)
			{
				GUI.Label(rectTime[i], Utils.TimeFormate(OnLineAwardManager.aOnLineRewards[i].iOnLineLeftTime), CommonText.str18middleStyles[10]);
			}
			else if (OnLineAwardManager.aOnLineRewards[i].iOnLineLeftTime <= 0 && OnLineAwardManager.aOnLineRewards[i].iFlag != 0)
			{
				GUI.Label(rectTime[i], "00:00", CommonText.str18middleStyles[10]);
			}
		}
		// Drawn after the slots so the frame lies on top of them. Fly strings are drawn last.
		GUI.DrawTexture(rectSelect, CommonTexture2.SelectFrameSquare);
		Graphics.DrawFlyString();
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
		if (!gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		Control.guiManager.CloseGUI(GUIDef.GUI_RewardInfoGUI);
		Control.audioManager.PlayUISound("ui/sg_yx_dianji");
		if (eventType == 0)
		{
			// Event 0 asks the manager to claim round iSelectRound.
			Control.onLineAwardManager.GetOnLineAward(true, iSelectRound);
		}
		else if (eventType == 1)
		{
			// The popup's screen x is the slot's right edge: window x + child area x + slot x +
			// slot width. For example, 100 + 20 + 300 + 150 = 570.
			int x = (int)(mainGUI.GetGUIData().x + mainGUI.SonGUIRect.x + rectBG[iSelectRound - 1].x + rectBG[iSelectRound - 1].width);
			rectSelect = rectBG[iSelectRound - 1];
			RewardInfoGUI rewardInfoGUI = new RewardInfoGUI(rectBG[iSelectRound - 1].width, "在线奖励");
			rewardInfoGUI.SetShowContent(OnLineAwardManager.aOnLineRewards[iSelectRound - 1], x);
			Control.guiManager.OpenGUI(rewardInfoGUI);
		}
	}

	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}

	/// <summary>
	/// Uses the last clicked round, so it must follow a click. The fly area starts at the slot's
	/// corner and is twice the slot's width and half its height.
	/// </summary>
	public void FlyGetRewardString()
	{
		Rect area = new Rect(rectBG[iSelectRound - 1].x, rectBG[iSelectRound - 1].y, 2f * rectBG[iSelectRound - 1].width, rectBG[iSelectRound - 1].height / 2f);
		Graphics.AddStringReadyToFly(OnLineAwardManager.aOnLineRewards[iSelectRound - 1].TipsForPerLine(), gdata, area);
	}

	/// <summary>
	/// True as soon as any non-null entry has iFlag 1.
	/// </summary>
	public bool IsHaveRewardToGet()
	{
		if (OnLineAwardManager.aOnLineRewards != null)
		{
			for (int i = 0; i < OnLineAwardManager.aOnLineRewards.Length; i++)
			{
				if (OnLineAwardManager.aOnLineRewards[i] != null && OnLineAwardManager.aOnLineRewards[i].iFlag == 1)
				{
					return true;
				}
			}
		}
		return false;
	}
}

/*
 * Shows a reward window that owns six child panels and draws one of them at a time in a sub-area
 * of its own window. Init builds the window data, loads the shared textures and the tab labels,
 * then creates and initialises the children. Open must come after Init, because it writes to gdata
 * and opens each existing child. Each frame, Draw renders the window through MainWindow, where the
 * tab grid updates iSelectIndex and GUIEvent(1) copies it into iShowIndex. Action and drawing go
 * only to the child at iShowIndex. Close frees the window resources, closes and drops every child,
 * and unloads the textures.
 */
using UnityEngine;

public class RewardMainGUI : IGUI
{
	private GUIResource guiRes;

	private GuiData gdata;

	/// <summary>
	/// Set from Utils.CheckEnable(1) in Init. When true the tab grid gets six labels, otherwise
	/// four, so panels 4 and 5 have no tab.
	/// </summary>
	private bool switcher;

	/// <summary>
	/// These box textures are public so children can read them through their back-reference. They
	/// are loaded in Init and unloaded in Free.
	/// </summary>
	public Texture2D texLightBox;

	public Texture2D texGrayBox;

	public Texture2D texFlashing;

	private string[] selectStrings;

	/// <summary>
	/// iShowIndex is the child that is drawn and receives Action. iSelectIndex is what the tab grid
	/// returned this frame. They differ until GUIEvent(1) copies the selection over.
	/// </summary>
	private int iShowIndex;

	private int iSelectIndex;

	public RewardOnLineGUI rewardOnLineGUI;

	public RewardDailyGUI rewardDailyGUI;

	public RewardVIPGUI rewardVIPGUI;

	public RewardRankGUI rewardRankGUI;

	public RewardInviteGUI rewardInviteGUI;

	public RewardActivityGUI rewardActivityGUI;

	/// <summary>
	/// The area in window coordinates where the active child draws. Children add it to the window
	/// position to turn their own rects into screen coordinates.
	/// </summary>
	public Rect SonGUIRect => guiRes.rects[12];

	private void OpenSonGUI()
	{
		if (rewardOnLineGUI != null)
		{
			rewardOnLineGUI.Open();
		}
		if (rewardDailyGUI != null)
		{
			rewardDailyGUI.Open();
		}
		if (rewardVIPGUI != null)
		{
			rewardVIPGUI.Open();
		}
		if (rewardRankGUI != null)
		{
			rewardRankGUI.Open();
		}
		if (rewardInviteGUI != null)
		{
			rewardInviteGUI.Open();
		}
		if (rewardActivityGUI != null)
		{
			rewardActivityGUI.Open();
		}
	}

	/// <summary>
	/// Each child gets this instance so it can read the shared textures, SonGUIRect and the
	/// window's GuiData. The order matters: children read this window's gdata in their own Init.
	/// </summary>
	private void InitSonGUI()
	{
		rewardOnLineGUI = new RewardOnLineGUI(this);
		rewardOnLineGUI.Init();
		rewardDailyGUI = new RewardDailyGUI(this);
		rewardDailyGUI.Init();
		rewardVIPGUI = new RewardVIPGUI(this);
		rewardVIPGUI.Init();
		rewardRankGUI = new RewardRankGUI(this);
		rewardRankGUI.Init();
		rewardInviteGUI = new RewardInviteGUI(this);
		rewardInviteGUI.Init();
		rewardActivityGUI = new RewardActivityGUI(this);
		rewardActivityGUI.Init();
	}

	/// <summary>
	/// Each field is nulled after Close so that later open, action and focus calls skip that child.
	/// </summary>
	private void FreeSonGUI()
	{
		if (rewardOnLineGUI != null)
		{
			rewardOnLineGUI.Close();
			rewardOnLineGUI = null;
		}
		if (rewardDailyGUI != null)
		{
			rewardDailyGUI.Close();
			rewardDailyGUI = null;
		}
		if (rewardVIPGUI != null)
		{
			rewardVIPGUI.Close();
			rewardVIPGUI = null;
		}
		if (rewardRankGUI != null)
		{
			rewardRankGUI.Close();
			rewardRankGUI = null;
		}
		if (rewardInviteGUI != null)
		{
			rewardInviteGUI.Close();
			rewardInviteGUI = null;
		}
		if (rewardActivityGUI != null)
		{
			rewardActivityGUI.Close();
			rewardActivityGUI = null;
		}
	}

	private void ActionSonGUI(int index)
	{
		switch (index)
		{
		case 0:
			if (rewardOnLineGUI != null)
			{
				rewardOnLineGUI.Action();
			}
			break;
		case 1:
			if (rewardDailyGUI != null)
			{
				rewardDailyGUI.Action();
			}
			break;
		case 2:
			if (rewardVIPGUI != null)
			{
				rewardVIPGUI.Action();
			}
			break;
		case 3:
			if (rewardRankGUI != null)
			{
				rewardRankGUI.Action();
			}
			break;
		case 4:
			if (rewardInviteGUI != null)
			{
				rewardInviteGUI.Action();
			}
			break;
		case 5:
			if (rewardActivityGUI != null)
			{
				rewardActivityGUI.Action();
			}
			break;
		}
	}

	/// <summary>
	/// There are no null checks here, unlike ActionSonGUI, so InitSonGUI must have run. An index
	/// outside 0–5 draws nothing.
	/// </summary>
	private void DrawSonGUI(int index)
	{
		switch (index)
		{
		case 0:
			rewardOnLineGUI.Draw();
			break;
		case 1:
			rewardDailyGUI.Draw();
			break;
		case 2:
			rewardVIPGUI.Draw();
			break;
		case 3:
			rewardRankGUI.Draw();
			break;
		case 4:
			rewardInviteGUI.Draw();
			break;
		case 5:
			rewardActivityGUI.Draw();
			break;
		}
	}

	private void SetSonGUIFoucs(bool ok)
	{
		if (rewardOnLineGUI != null)
		{
			rewardOnLineGUI.SetFoucs(ok);
		}
		if (rewardDailyGUI != null)
		{
			rewardDailyGUI.SetFoucs(ok);
		}
		if (rewardVIPGUI != null)
		{
			rewardVIPGUI.SetFoucs(ok);
		}
		if (rewardRankGUI != null)
		{
			rewardRankGUI.SetFoucs(ok);
		}
		if (rewardInviteGUI != null)
		{
			rewardInviteGUI.SetFoucs(ok);
		}
		if (rewardActivityGUI != null)
		{
			rewardActivityGUI.SetFoucs(ok);
		}
	}

	/// <summary>
	/// Both indices are set so the highlighted tab and the shown panel agree. For example, 3 opens
	/// on the rank panel.
	/// </summary>
	public void SetShowRewardType(int iType)
	{
		iSelectIndex = iType;
		iShowIndex = iType;
	}

	public void Open()
	{
		gdata.isShow = true;
		OpenSonGUI();
	}

	public void Close()
	{
		Free();
	}

	public void Init()
	{
		gdata = new GuiData();
		gdata.isShow = false;
		gdata.id = GUIDef.GUI_RewardMainGUI;
		guiRes = new GUIResource("RewardMainGUI", auto: true);
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		// Centres the window. A 400-wide window on a 1280-wide screen gets x = (1280 - 400) / 2 =
		// 440.
		gdata.x = (Screen.width - gdata.width) / 2;
		gdata.y = (Screen.height - gdata.height) / 2;
		CommonTexture2.LoadSelectFrameSquare(load: true);
		CommonTexture2.LoadPropsColorBGSquare(load: true);
		texLightBox = Resources.Load("UI3/sys1_baoxiang_guan", typeof(Texture2D)) as Texture2D;
		texGrayBox = Resources.Load("UI3/sys1_baoxiang_kai", typeof(Texture2D)) as Texture2D;
		texFlashing = Resources.Load("UI3/sys1_tubiao_jinse", typeof(Texture2D)) as Texture2D;
		switcher = Utils.CheckEnable(1);
		if (switcher)
		{
			selectStrings = new string[6] { "在线奖励", "每日奖励", "VIP奖励", "排行奖励", "邀请奖励", "活动奖励" };
		}
		else
		{
			selectStrings = new string[4] { "在线奖励", "每日奖励", "VIP奖励", "排行奖励" };
		}
		InitSonGUI();
	}

	private void Free()
	{
		if (guiRes != null)
		{
			guiRes.Free();
			guiRes = null;
		}
		gdata = null;
		// Children are closed after gdata is cleared. Queued fly icons and strings are dropped,
		// and the square textures loaded in Init are released.
		FreeSonGUI();
		Graphics.FreeFlyIconAndString();
		CommonTexture2.LoadSelectFrameSquare(load: false);
		CommonTexture2.LoadPropsColorBGSquare(load: false);
		Resources.UnloadAsset(texLightBox);
		Resources.UnloadAsset(texGrayBox);
		Resources.UnloadAsset(texFlashing);
	}

	public void Action()
	{
		ActionSonGUI(iShowIndex);
	}

	public void Draw()
	{
		if (gdata != null && gdata.isShow)
		{
			// The empty title and GUIStyle.none give a frameless window. BringWindowToFront runs
			// every frame to keep it on top.
			GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), MainWindow, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
		}
	}

	private void MainWindow(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
		GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
		GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
		GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
		GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
		if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(0);
			// Returning skips the rest of this frame's drawing once the close event has been
			// raised.
			return;
		}
		// The column count equals the label count, so all tabs sit in one row.
		iSelectIndex = GUI.SelectionGrid(guiRes.rects[84], iSelectIndex, selectStrings, selectStrings.Length, CommonStyle.selectionGridStyle2);
		// A new tab takes effect only through GUIEvent(1). If focus or input gating rejects the
		// event, the two indices stay different and the check runs again next frame.
		if (iSelectIndex != iShowIndex)
		{
			GUIEvent(1);
		}
		// The child draws inside SonGUIRect, so its rects are relative to that area.
		GUI.BeginGroup(guiRes.rects[12]);
		DrawSonGUI(iShowIndex);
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
		// The status type is recorded even when the event is then ignored. Events act only while
		// this window has focus and the input manager's state is true. Every accepted event first
		// closes any open RewardInfoGUI popup.
		Control.guiManager.currentGUIStatusType = eventType;
		if (!gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		Control.guiManager.CloseGUI(GUIDef.GUI_RewardInfoGUI);
		Control.audioManager.PlayUISound("ui/sg_yx_dianji");
		switch (eventType)
		{
		case 0:
			Control.guiManager.CloseGUI(GUIDef.GUI_RewardMainGUI);
			break;
		case 1:
			iShowIndex = iSelectIndex;
			// Clears fly icons and strings queued by the previous panel when switching panels.
			Graphics.FreeFlyIconAndString();
			break;
		}
	}

	/// <summary>
	/// Focus is passed on to every existing child, because each child gates its own events on its
	/// gdata.isFocus.
	/// </summary>
	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
		SetSonGUIFoucs(ok);
	}

	/// <summary>
	/// Forwards to the shown panel. An index of 5 or more does nothing here.
	/// </summary>
	public void FlyGetReward()
	{
		switch (iShowIndex)
		{
		case 0:
			if (rewardOnLineGUI != null)
			{
				rewardOnLineGUI.FlyGetRewardString();
			}
			break;
		case 1:
			if (rewardDailyGUI != null)
			{
				rewardDailyGUI.FlyGetRewardString();
			}
			break;
		case 2:
			if (rewardVIPGUI != null)
			{
				rewardVIPGUI.FlyGetRewardString();
			}
			break;
		case 3:
			if (rewardRankGUI != null)
			{
				rewardRankGUI.FlyGetRewardString();
			}
			break;
		case 4:
			if (rewardInviteGUI != null)
			{
				rewardInviteGUI.FlyGetRewardString();
			}
			break;
		}
	}
}

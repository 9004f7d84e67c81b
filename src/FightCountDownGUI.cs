/*
 * Shows a seconds countdown for a fight, either as a plain timer (guiType 1, 15 seconds) or as a
 * team PVP invitation with accept and reject (guiType 2, 10 seconds). Time is measured from
 * construction. Each frame, Action derives the seconds left, which Window draws as two digit
 * images. Reaching zero raises the reject event, as the reject and close buttons do. For
 * invitations, GUIEvent then sends the refusal for roleId, and every accept or reject closes the
 * GUI.
 */
using System;
using UnityEngine;

public class FightCountDownGUI : IGUI
{
	private GuiData gdata;	
	private GUIResource guiRes;
	private Texture2D[] numberTextures;
	
	/// <summary>
	/// A value of 1 is the plain countdown, and any other value uses the 10-second count. Only 2
	/// draws accept and reject buttons and sends invite replies.
	/// </summary>
	private int guiType;
	private int roleId;
	/// <summary>
	/// Captured in the constructor, not in Init or Open, so the countdown runs from creation.
	/// </summary>
	private float startTime;
	/// <summary>
	/// temp_count_1 is the total number of seconds. temp_count_2 is the seconds left that Window
	/// draws, and it stays 0 until the first Action.
	/// </summary>
	private int temp_count_1;
	private int temp_count_2;
	private static int COUNT_1 = 15;
	private static int COUNT_2 = 10;
	/// <summary>
	/// When false, Action stops updating temp_count_2 and the time-out never fires.
	/// </summary>
	public bool isNeedCount = true;
	private int currentclientbtnIndex = -1;
	
	// guiType 1:倒计时界面 2:组队PVP邀请界面
	public FightCountDownGUI (int guiType)
	{
		this.guiType = guiType;
		startTime = Time.realtimeSinceStartup;
	}
	
	public FightCountDownGUI (int guiType, int roleId)
	{
		this.guiType = guiType;
		this.roleId = roleId;
		startTime = Time.realtimeSinceStartup;
	}

	public void Init ()
	{
		gdata = new GuiData();
		gdata.id = GUIDef.GUI_FightCountDownGUI;
		guiRes = new GUIResource("FightCountDownGUI", true, -1, -1);
		gdata.x = (int)guiRes.ox;
		gdata.y = (int)guiRes.oy;
		gdata.width = guiRes.width;
		gdata.height = guiRes.height;
		
		numberTextures = new Texture2D[10];
		for (int i = 0; i < 10; i++)
		{
			// Textures are loaded in digit order, so numberTextures[d] shows digit d.
			numberTextures[i] = (Texture2D)Resources.Load("UI3/number/sys1_num_00" + i, typeof(Texture2D));
		}
		
		if (guiType == 1)
		{
			temp_count_1 = COUNT_1;
		}
		else
		{
			temp_count_1 = COUNT_2;
		}
	}

	public void Open ()
	{
		gdata.isShow = true;
	}

	public void Close ()
	{
		if (guiRes != null) 
		{
			guiRes.Free ();
			guiRes = null;
		}

		gdata = null;
		
		for (int i = 0; i < numberTextures.Length; i++)
		{
			// Init must have run first, since numberTextures is used here without a null check.
			Resources.UnloadAsset(numberTextures[i]);
			numberTextures[i] = null;
		}
	}
	
	public void Action ()
	{
		if (gdata != null && gdata.isShow)
        {
			if (isNeedCount)
			{
				// Elapsed time is truncated: with 15 seconds and 4.7 elapsed, (int)4.7 is 4, so 11
				// is shown.
				temp_count_2 = temp_count_1 - (int)(Time.realtimeSinceStartup - startTime);
				// At zero the count is clamped and a reject is raised. If the window lacks focus,
				// GUIEvent returns early and this repeats every frame.
				if (temp_count_2 <= 0)
				{
					temp_count_2 = 0;
					GUIEvent((int)EnumFCGStatus.FCG_REJECTBTN);
					return;
				}
			}
        }
	}

	public void Draw ()
	{
		if (gdata != null && gdata.isShow)
        {
			GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), Window, string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(gdata.id);
        }
	}

	private void Window(int windowID)
	{
		GUI.DrawTexture(guiRes.rects[31], guiRes.images[31]);
		GUI.DrawTexture(guiRes.rects[41], guiRes.images[41]);
		GUI.DrawTexture(guiRes.rects[43], guiRes.images[43]);
		GUI.DrawTexture(guiRes.rects[32], guiRes.images[32]);
		GUI.DrawTexture(guiRes.rects[33], guiRes.images[33]);
		GUI.DrawTexture(guiRes.rects[34], guiRes.images[34]);
		GUI.DrawTexture(guiRes.rects[35], guiRes.images[35]);
		GUI.DrawTexture(guiRes.rects[36], guiRes.images[36]);
		GUI.DrawTexture(guiRes.rects[37], guiRes.images[37]);
		GUI.DrawTexture(guiRes.rects[38], guiRes.images[38]);
		GUI.DrawTexture(guiRes.rects[39], guiRes.images[39]);
		
		if (Control.playerManager.fightTip != null)
        {
			GUI.DrawTexture(guiRes.rects[4], guiRes.images[4]);
            GUI.Label(guiRes.rects[25], Control.playerManager.fightTip, CommonText.str18middleStyles[2]);
        }

		// Draws the tens and ones digits: 11 draws numberTextures[1] twice. Two digits cover 0 to
		// 99, above the largest count of 15.
		GUI.DrawTexture(guiRes.rects[1], numberTextures[temp_count_2 / 10]);
        GUI.DrawTexture(guiRes.rects[2], numberTextures[temp_count_2 % 10]);

		if (guiType == 2)
		{
			// Each button returns right after its event, so nothing more is drawn in a frame where
			// the window has asked to close.
			if (GUI.Button(guiRes.rects[50], "拒绝", CommonStyle.buttonStyle2))
			{
				GUIEvent((int)EnumFCGStatus.FCG_REJECTBTN);
				return;
			}
			
			if (GUI.Button(guiRes.rects[82], "接受", CommonStyle.buttonGreenStyle2))
			{
				GUIEvent((int)EnumFCGStatus.FCG_ACCEPTBTN);
				return;
			}
			
			if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
			{
				GUIEvent((int)EnumFCGStatus.FCG_REJECTBTN);
				return;
			}
		}
		else
		{
			if (GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
			{
				GUIEvent((int)EnumFCGStatus.FCG_REJECTBTN);
				return;
			}
		}
	}

	public int CurrentClickButton ()
	{
		return currentclientbtnIndex;
	}

	public void DrawHintBox (Rect targetposition, bool showme, HintType type)
	{
	}
	
	public GuiData GetGUIData()
	{
		return gdata;
	}
	
	public void GUIEvent(int eventType)
	{
		// When filterEvent is not -1, only that event type passes, and others are dropped before
		// being recorded.
		if (gdata.filterEvent != -1 && gdata.filterEvent != eventType)
			return;

		Control.guiManager.currentGUIStatusType = eventType;

		if (!gdata.isFocus)
			return;
		
		switch (eventType)
		{
		case (int)EnumFCGStatus.FCG_CLOSEBTN:
			Control.guiManager.CloseGUI();
			break;
		case (int)EnumFCGStatus.FCG_ACCEPTBTN:
			// A second argument of 0 accepts the invite from roleId, and 1 rejects it.
			Control.playerManager.HandleReplyFightInvite(true, 0, roleId, null);
			Control.guiManager.CloseGUI();
			break;
		case (int)EnumFCGStatus.FCG_REJECTBTN:
			// Only invitations send a refusal. Plain countdowns just close.
			if (guiType == 2)
			{
				Control.playerManager.HandleReplyFightInvite(true, 1, roleId, null);
			}

			Control.guiManager.CloseGUI();
			break;
		}
	}

	public void SetFoucs(bool ok)
	{
		gdata.isFocus = ok;
	}
}

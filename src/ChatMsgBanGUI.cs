/*
 * A dialog for choosing which chat channels are muted. Init copies the chat system's
 * banned-channel bitmask into a working copy. Draw shows each bannable channel in a three-column
 * grid with a state image. Clicking a cell records that channel and flips its bit through
 * GUIEvent. Save writes the working mask to both Config and ChatSystemGUI and closes, while the
 * close button discards it.
 */
using System;
using UnityEngine;

public class ChatMsgBanGUI : IGUI
{
	public const int GUIEVENT_CLICK = 1;

	public const int GUIEVENT_SAVE  = 2;

	private GUIResource	guiRes;

	private GuiData		guiData;

	/// <summary>
	/// Working copy of the mask: bit n set means the channel whose value is n is muted; nothing
	/// outside this dialog sees it until save.
	/// </summary>
	private int bannedMask = 0;

	private ChatMessageChannel selectedChannel = ChatMessageChannel.EMSGTYPE_ALL;

	public ChatMsgBanGUI()
	{
	}

	public void Init()
	{
		guiRes  = new GUIResource("ChatMsgBanGUI", true,-1,-1);

		guiData = new GuiData();

		guiData.isShow = false;
		guiData.id	   = GUIDef.GUI_ChatMsgBanGUI;

		guiData.x      = (int)guiRes.ox;
		guiData.y	   = (int)guiRes.oy;

		guiData.width  = guiRes.width;
		guiData.height = guiRes.height;

		// Init must run before Open or Draw, since guiData and guiRes are only created here.
		bannedMask = ChatSystemGUI.ChatMsgBannedMask;
	}

	public void Open()
	{
		guiData.isShow = true;
	}
	
	public void Close()
	{
		guiData.isShow = false;
		guiRes.Free();
	}
	
	public void Action()
	{
	}

	public void Draw()
	{
		if (guiData != null && guiData.isShow) {
			bool lastGUIEnabled = GUI.enabled;

			// The window takes input only while focused; the old GUI.enabled is restored so later
			// drawing is unaffected.
			GUI.enabled = guiData.isFocus;
					
			GUI.Window(guiData.id, new Rect(guiData.x, guiData.y, guiData.width, guiData.height), DrawWindow, string.Empty, GUIStyle.none);
			
			GUI.enabled = lastGUIEnabled;
			
			GUI.BringWindowToFront(guiData.id);
		}
	}

	private void DrawWindow(int id)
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

		GUI.DrawTexture(guiRes.rects[14], guiRes.images[14]);

		GUI.Label(guiRes.rects[17], "接收消息设置", CommonText.str18middleStyles[0]);

		Vector2 pos = Vector2.zero;

		//clickable area
		Rect btnRect = new Rect(guiRes.rects[40]);
		// Only the left 80% of each cell responds to clicks.
		btnRect.width = btnRect.width * 0.8f;

		for (int i = 0; i < ChatSystemGUI.channel_can_banned.Count; i++)
		{
			// Cells fill rows of three: for i = 4, the offset is one cell width right and one cell
			// height down.
			pos.x = (i % 3) * guiRes.rects[40].width;
			pos.y = (i / 3) * guiRes.rects[40].height;
			
			ChatMessageChannel channel = ChatSystemGUI.channel_can_banned[i];

			// An unset bit draws images[30] and a set bit draws images[29].
			if ((bannedMask & (1<<(short)channel)) == 0)
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[3], pos), guiRes.images[30]);
			}
			else
			{
				GUI.DrawTexture(OffsetRect(guiRes.rects[3], pos), guiRes.images[29]);
			}

			GUI.Label (OffsetRect (guiRes.rects[4], pos), ViewBlock.ColorText(ChatSystemGUI.ChatChannelTitle[channel] + "消息",
			                              ChatSystemGUI.messageChannelColor[channel]), 
			           CommonText.str18leftStyles[2]);

			if (GUI.Button(OffsetRect(btnRect, pos), string.Empty, CommonStyle.rectEmptyButtonStyle))
			{
				selectedChannel = channel;
				GUIEvent(GUIEVENT_CLICK);
			}
		}

		if (GUI.Button (guiRes.rects[52], "保存配置", CommonStyle.buttonStyle2)) 
		{
			GUIEvent(GUIEVENT_SAVE);
		}
		else if(GUI.Button(guiRes.rects[9], string.Empty, CommonStyle.closeButtonStyle2))
		{
			GUIEvent(0);	
		}
	}

	Rect OffsetRect(Rect rect, Vector2 pos)
	{
		return new Rect(rect.x + pos.x, rect.y + pos.y, rect.width, rect.height);
	}

	public int CurrentClickButton()
	{
		return -1;
	}
	
	public void DrawHintBox(Rect targetposition, bool showme, HintType type)
	{
	}
	
	public GuiData GetGUIData()
	{
		return guiData;
	}
	
	public void GUIEvent(int eventType)
	{
		// The status is recorded even when the event is then ignored for lack of focus or input
		// state.
		Control.guiManager.currentGUIStatusType = eventType;

		if (guiData.isFocus == false || Control.inputManager.GetState () == false)
		{
			return;
		}

		if (eventType == 0)
		{
			Control.guiManager.CloseGUI (this);
		} 
		else
		{
			switch ((int)eventType)
			{
				case GUIEVENT_CLICK:
					// XOR toggles one bit: for channel value 3, mask 0 becomes 8 and a second
					// click returns it to 0.
					bannedMask = bannedMask ^ (1<<(short)selectedChannel);
					break;	
				case GUIEVENT_SAVE:
					// Event 0 closes without this step, so unsaved toggles are dropped.
					Config.ChatMsgBannedMask = ChatSystemGUI.ChatMsgBannedMask = bannedMask;
					Control.guiManager.CloseGUI(this);
					break;
				default: break;
			}
		}
	}
	
	public void SetFoucs(bool ok)
	{
		// Focus gates both GUI.enabled in Draw and event handling in GUIEvent.
		guiData.isFocus = ok;
	}
}

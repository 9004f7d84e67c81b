/*
 * Shows the first step of password recovery as a fixed-position window with two choice buttons and
 * a close button, and hands the player's choice on to FoundPwdWindowGUI. Init must run before Open
 * or Draw, because it creates gdata and loads the GUIResource whose rects and images ShowWindow
 * indexes. Draw calls GUI.Window with ShowWindow as the body. A button press calls GUIEvent, which
 * closes this window through Control.guiManager and, for a recovery choice, opens a
 * FoundPwdWindowGUI with the matching type code.
 */
using System;
using UnityEngine;

public class FoundPwdGUI : IGUI
{
	private GUIResource guiRes;

	private GuiData gdata;

	public FoundPwdGUI()
	{
	}

	public void Init()
	{
		this.gdata = new GuiData();
		this.gdata.isShow = false;
		this.gdata.id = GUIDef.GUI_FoundPwdGUI;
		// The position comes from the resource's own ox/oy origin, not from centring on the screen
		// as FoundPwdWindowGUI does.
		this.guiRes = new GUIResource("FoundPwdGUI", true, -1, -1);
		this.gdata.x = (int)this.guiRes.ox;
		this.gdata.y = (int)this.guiRes.oy;
		this.gdata.width = this.guiRes.width;
		this.gdata.height = this.guiRes.height;
	}

	private void Free()
	{
		this.gdata = null;
		if (this.guiRes != null)
		{
			this.guiRes.Free();
			this.guiRes = null;
		}
	}

	public void Open()
	{
		this.gdata.isShow = true;
	}

	public void Close()
	{
		this.Free();
	}

	public void Action()
	{
	}

	public void Draw()
	{
		if (this.gdata.isShow)
		{
			GUI.Window(this.gdata.id, new Rect((float)this.gdata.x, (float)this.gdata.y, (float)this.gdata.width, (float)this.gdata.height), new GUI.WindowFunction(this.ShowWindow), string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(this.gdata.id);
		}
	}

	private void ShowWindow(int windowID)
	{
		GUI.DrawTexture(this.guiRes.rects[1], this.guiRes.images[1]);
		GUI.DrawTexture(this.guiRes.rects[27], this.guiRes.images[27]);
		GUI.DrawTexture(this.guiRes.rects[28], this.guiRes.images[28]);
		GUI.DrawTexture(this.guiRes.rects[29], this.guiRes.images[29]);
		GUI.DrawTexture(this.guiRes.rects[30], this.guiRes.images[30]);
		GUI.DrawTexture(this.guiRes.rects[31], this.guiRes.images[31]);
		GUI.DrawTexture(this.guiRes.rects[32], this.guiRes.images[32]);
		GUI.DrawTexture(this.guiRes.rects[33], this.guiRes.images[33]);
		GUI.DrawTexture(this.guiRes.rects[34], this.guiRes.images[34]);
		GUI.DrawTexture(this.guiRes.rects[35], this.guiRes.images[35]);
		GUI.Label(this.guiRes.rects[17], "忘记密码", CommonText.str22middleStyles[0]);
		// The else-if chain lets at most one GUIEvent fire per frame, and buttons after a clicked
		// one are not drawn in that frame.
		if (GUI.Button(this.guiRes.rects[2], "邮箱找回", CommonStyle.buttonStyle2))
		{
			this.GUIEvent(1);
		}
		else if (GUI.Button(this.guiRes.rects[6], "联系客服", CommonStyle.buttonStyle2))
		{
			this.GUIEvent(3);
		}
		else
		{
			// Only the close button is disabled while the window lacks focus; GUI.enabled goes
			// back to true when that button is not clicked.
			GUI.enabled = this.gdata.isFocus;
			if (GUI.Button(this.guiRes.rects[15], string.Empty, CommonStyle.closeButtonStyle2))
			{
				this.GUIEvent(4);
			}
			else
			{
				GUI.enabled = true;
			}
		}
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
		return this.gdata;
	}

	public void GUIEvent(int eventType)
	{
		Control.guiManager.currentGUIStatusType = eventType;
		// currentGUIStatusType is written before this check, so even an ignored event is recorded;
		// the action itself needs focus and a true input state.
		if (!this.gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		// Codes 1 to 3 open FoundPwdWindowGUI with the same number as its type (1 email, 2 phone,
		// 3 contact page); code 4 only closes this window.
		if (eventType == 1)
		{
			Control.guiManager.CloseGUI(this);
			Control.guiManager.OpenGUI(new FoundPwdWindowGUI(1));
		}
		else if (eventType == 2)
		{
			Control.guiManager.CloseGUI(this);
			Control.guiManager.OpenGUI(new FoundPwdWindowGUI(2));
		}
		else if (eventType == 3)
		{
			Control.guiManager.CloseGUI(this);
			Control.guiManager.OpenGUI(new FoundPwdWindowGUI(3));
		}
		else if (eventType == 4)
		{
			Control.guiManager.CloseGUI(this);
		}
	}

	public void SetFoucs(bool ok)
	{
		this.gdata.isFocus = ok;
	}
}

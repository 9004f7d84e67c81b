/*
 * Runs the second step of password recovery as a screen-centred form whose layout depends on the
 * type passed in: 1 asks for an account and an email, 2 for an account and a phone number, and 3
 * shows a static contact page. Text typed in ShowWindow is stored in the username, email and
 * phonenum fields. Each frame, Action re-checks those fields with Utils and keeps the results in
 * the is...True flags. ShowWindow uses the flags for the valid or error marks, and GUIEvent uses
 * them to decide whether to submit. Init must run before Open, Draw or ShowWindow, since it
 * creates gdata and guiRes.
 */
using System;
using UnityEngine;

public class FoundPwdWindowGUI : IGUI
{
	private GUIResource guiRes;

	private GuiData gdata;

	private string username = string.Empty;

	private string email = string.Empty;

	private string phonenum = string.Empty;

	/// <summary>
	/// Any value other than 1, 2 or 3 draws no title, and the form shows only the account row and
	/// the cancel button.
	/// </summary>
	private int iCurGUItype;

	/// <summary>
	/// These flags are written only by Action and ResetInput, so they hold the result of the last
	/// check and stay false until Action has run while the window is shown and focused.
	/// </summary>
	private bool isUsernameTrue;

	private bool isPhonenumTrue;

	private bool isEmailTrue;

	private string usernameTips = "账号为6-12位英文和数字组成.";

	private string phonenumTips = "手机号码为11位纯数字组成.";

	private string emailTips = "邮箱格式必须为****@****.";

	public FoundPwdWindowGUI(int type)
	{
		this.iCurGUItype = type;
	}

	public void Open()
	{
		this.gdata.isShow = true;
	}

	public void Close()
	{
		this.Free();
	}

	public void Init()
	{
		this.gdata = new GuiData();
		this.gdata.isShow = false;
		this.gdata.id = GUIDef.GUI_FoundPwdWindowGUI;
		this.guiRes = new GUIResource("FoundPwdWindowGUI", true, -1, -1);
		this.gdata.width = this.guiRes.width;
		this.gdata.height = this.guiRes.height;
		// Centres the window. With a 1280-pixel screen and a 400-pixel resource width, x = (1280 -
		// 400) / 2 = 440; integer division drops the half pixel when the difference is odd.
		this.gdata.x = (Screen.width - this.gdata.width) / 2;
		this.gdata.y = (Screen.height - this.gdata.height) / 2;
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

	public void Action()
	{
		// Validation runs only while the window is shown and focused; gdata is null after Close,
		// and the null test stops a later Action call from dereferencing it.
		if (this.gdata != null && this.gdata.isShow && this.gdata.isFocus)
		{
			// Type 3 has no input, so the account is checked only for types 1 and 2, and email and
			// phone are each checked only for their own type.
			if (this.iCurGUItype != 3)
			{
				this.isUsernameTrue = Utils.CheckUserName(this.username);
			}
			if (this.iCurGUItype == 1)
			{
				this.isEmailTrue = Utils.CheckEamil(this.email);
			}
			else if (this.iCurGUItype == 2)
			{
				this.isPhonenumTrue = Utils.CheckPhonenum(this.phonenum);
			}
		}
	}

	public void Draw()
	{
		if (this.gdata != null && this.gdata.isShow)
		{
			GUI.Window(this.gdata.id, new Rect((float)this.gdata.x, (float)this.gdata.y, (float)this.gdata.width, (float)this.gdata.height), new GUI.WindowFunction(this.ShowWindow), string.Empty, GUIStyle.none);
			GUI.BringWindowToFront(this.gdata.id);
		}
	}

	private void ShowWindow(int windowID)
	{
		GUI.DrawTexture(this.guiRes.rects[1], this.guiRes.images[1]);
		GUI.DrawTexture(this.guiRes.rects[32], this.guiRes.images[32]);
		GUI.DrawTexture(this.guiRes.rects[33], this.guiRes.images[33]);
		GUI.DrawTexture(this.guiRes.rects[10], this.guiRes.images[10]);
		GUI.DrawTexture(this.guiRes.rects[28], this.guiRes.images[28]);
		GUI.DrawTexture(this.guiRes.rects[36], this.guiRes.images[36]);
		GUI.DrawTexture(this.guiRes.rects[37], this.guiRes.images[37]);
		GUI.DrawTexture(this.guiRes.rects[38], this.guiRes.images[38]);
		GUI.DrawTexture(this.guiRes.rects[39], this.guiRes.images[39]);
		GUI.DrawTexture(this.guiRes.rects[35], this.guiRes.images[35]);
		if (this.iCurGUItype == 1)
		{
			GUI.Label(this.guiRes.rects[11], "邮箱找回", CommonText.str22middleStyles[0]);
		}
		else if (this.iCurGUItype == 2)
		{
			GUI.Label(this.guiRes.rects[11], "手机号找回", CommonText.str22middleStyles[0]);
		}
		else if (this.iCurGUItype == 3)
		{
			GUI.Label(this.guiRes.rects[11], "联系客服", CommonText.str22middleStyles[0]);
		}
		// Clicking the top close button sends event 0 and skips the rest of the form for this
		// frame.
		if (GUI.Button(this.guiRes.rects[7], string.Empty, CommonStyle.closeButtonStyle2))
		{
			this.GUIEvent(0);
		}
		else
		{
			if (this.iCurGUItype != 3)
			{
				GUI.Label(this.guiRes.rects[4], "账号：", CommonText.str18middleStyles[2]);
				GUI.DrawTexture(this.guiRes.rects[21], this.guiRes.images[21]);
				if (this.gdata.isFocus)
				{
					// The text area is drawn only while the window is focused, so an unfocused
					// window neither shows nor edits the typed text, only its mark. The 12 caps
					// the account length, as 50 and 11 cap email and phone below.
					this.username = GUI.TextArea(this.guiRes.rects[16], this.username, 12, CommonText.str18leftStyles[0]);
				}
				// Empty input shows a prompt in place of the field. Otherwise the mark follows the
				// flag from the last Action, and the format tip is added when the input is
				// invalid.
				if (this.username.Length == 0)
				{
					GUI.Label(this.guiRes.rects[16], "请输入账号.", CommonText.str18leftStyles[12]);
				}
				else if (this.isUsernameTrue)
				{
					GUI.DrawTexture(this.guiRes.rects[22], this.guiRes.images[22]);
				}
				else
				{
					GUI.DrawTexture(this.guiRes.rects[20], this.guiRes.images[20]);
					GUI.Label(this.guiRes.rects[27], this.usernameTips, CommonText.str18leftStyles[9]);
				}
				if (this.iCurGUItype == 1)
				{
					GUI.Label(this.guiRes.rects[2], "邮箱：", CommonText.str18middleStyles[2]);
					GUI.DrawTexture(this.guiRes.rects[5], this.guiRes.images[21]);
					if (this.gdata.isFocus)
					{
						this.email = GUI.TextArea(this.guiRes.rects[3], this.email, 50, CommonText.str18leftStyles[0]);
					}
					if (this.email.Length == 0)
					{
						GUI.Label(this.guiRes.rects[3], "请输入绑定的邮箱.", CommonText.str18leftStyles[12]);
					}
					else if (this.isEmailTrue)
					{
						GUI.DrawTexture(this.guiRes.rects[24], this.guiRes.images[22]);
					}
					else
					{
						GUI.DrawTexture(this.guiRes.rects[23], this.guiRes.images[20]);
						GUI.Label(this.guiRes.rects[19], this.emailTips, CommonText.str18leftStyles[9]);
					}
					if (this.gdata == null)
					{
						return;
					}
					if (GUI.Button(this.guiRes.rects[9], "确定", CommonStyle.buttonStyle2))
					{
						this.GUIEvent(1);
						return;
					}
				}
				else if (this.iCurGUItype == 2)
				{
					GUI.Label(this.guiRes.rects[2], "手机：", CommonText.str18middleStyles[2]);
					GUI.DrawTexture(this.guiRes.rects[5], this.guiRes.images[21]);
					if (this.gdata.isFocus)
					{
						this.phonenum = GUI.TextArea(this.guiRes.rects[3], this.phonenum, 11, CommonText.str18leftStyles[0]);
					}
					if (this.phonenum.Length == 0)
					{
						GUI.Label(this.guiRes.rects[3], "请输入绑定的手机号码.", CommonText.str18leftStyles[12]);
					}
					else if (this.isPhonenumTrue)
					{
						GUI.DrawTexture(this.guiRes.rects[24], this.guiRes.images[22]);
					}
					else
					{
						GUI.DrawTexture(this.guiRes.rects[23], this.guiRes.images[20]);
						GUI.Label(this.guiRes.rects[19], this.phonenumTips, CommonText.str18leftStyles[9]);
					}
					if (this.gdata == null)
					{
						return;
					}
					if (GUI.Button(this.guiRes.rects[9], "确定", CommonStyle.buttonStyle2))
					{
						this.GUIEvent(2);
						return;
					}
				}
			}
			else
			{
				// The contact page has no fields; its confirm button sends event 3, which only
				// closes the window.
				GUI.Label(this.guiRes.rects[13], "客服QQ：10000001", CommonText.str18leftStyles[2]);
				GUI.Label(this.guiRes.rects[14], "玩家QQ群：10000002", CommonText.str18leftStyles[2]);
				GUI.Label(this.guiRes.rects[15], "客服电话：000-00000000（10000000000）", CommonText.str18leftStyles[2]);
				GUI.Label(this.guiRes.rects[17], "官方论坛：http://forum.example/", CommonText.str18leftStyles[2]);
				GUI.Label(this.guiRes.rects[18], "温馨提示：如有疑问或问题，请通过以上渠道与工作人员联系.", CommonText.str18leftStyles[2]);
				if (this.gdata == null)
				{
					return;
				}
				if (GUI.Button(this.guiRes.rects[9], "确定", CommonStyle.buttonStyle2))
				{
					this.GUIEvent(3);
					return;
				}
			}
			// Cancel is shared by all three types and sends event 0, which closes the window by
			// its id.
			if (GUI.Button(this.guiRes.rects[8], "取消", CommonStyle.buttonStyle2))
			{
				this.GUIEvent(0);
				return;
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
		// The status type is recorded before the focus and input checks, so a blocked event still
		// changes currentGUIStatusType.
		if (!this.gdata.isFocus || !Control.inputManager.GetState())
		{
			return;
		}
		Control.audioManager.PlayUISound("ui/sg_yx_dianji", false);
		// Events 0 and 3 close this window by its id. Event 1 submits the account and email
		// through Control.messageHandler only when both flags from Action are true; otherwise it
		// opens a TipsInfoGUI saying the input is wrong.
		if (eventType == 0)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_FoundPwdWindowGUI);
		}
		else if (eventType == 1)
		{
			if (this.isEmailTrue && this.isUsernameTrue)
			{
				Control.messageHandler.FindPassword(this.username, this.email);
			}
			else
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1, 2, "信息填写不正确！", false));
			}
		}
		else if (eventType == 3)
		{
			Control.guiManager.CloseGUI(GUIDef.GUI_FoundPwdWindowGUI);
		}
	}

	public void SetFoucs(bool ok)
	{
		this.gdata.isFocus = ok;
	}

	/// <summary>
	/// Clears the three inputs and sets every flag to false, so the marks show prompts and a submit
	/// is refused until Action re-validates new text.
	/// </summary>
	public void ResetInput()
	{
		this.username = string.Empty;
		this.email = string.Empty;
		this.phonenum = string.Empty;
		this.isUsernameTrue = false;
		this.isPhonenumTrue = false;
		this.isEmailTrue = false;
	}
}
